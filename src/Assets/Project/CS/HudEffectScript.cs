using UnityEngine;

// A damage text over a unit: it keeps its place over the unit it was made for as the unit moves. TA/TP are its
// fade and rise tweens (the prefab's, else the first ones under it).
public class HudEffectScript : MonoBehaviour
{
	public TweenAlpha TA;
	public TweenPosition TP;

	private GameObject m_ParentObject;
	private Vector3 m_vOffset;
	private bool m_bOffsetSet;

	private void Awake()
	{
		if (TA == null)
			TA = GetComponentInChildren<TweenAlpha>();
		if (TP == null)
			TP = GetComponentInChildren<TweenPosition>();
	}

	public void SetParentObject(GameObject parent)
	{
		m_ParentObject = parent;
		m_bOffsetSet = false;
	}

	private void LateUpdate()
	{
		if (m_ParentObject == null || !m_ParentObject.activeInHierarchy)
			return;
		Vector3 anchor = Util.instance.UbpToUsp(m_ParentObject.transform.position);
		if (!m_bOffsetSet)
		{
			m_vOffset = transform.localPosition - anchor;
			m_bOffsetSet = true;
		}
		transform.localPosition = anchor + m_vOffset;
	}
}
