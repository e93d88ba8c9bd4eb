using UnityEngine;

// The "please wait" cover shown while a purchase, an ad, a network call or a cloud save is under way;
// while it is up the back key does nothing.
public class Indicator : MonoBehaviour
{
	private static Indicator _instance = null;

	public static Indicator instance
	{
		get
		{
			// An instance already in the scene wins; otherwise an empty persistent holder is made.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Indicator)) as Indicator;

				if (_instance == null)
				{
					GameObject container = new GameObject("Indicator");
					DontDestroyOnLoad(container);
					_instance = container.AddComponent<Indicator>();
				}
			}
			return _instance;
		}
	}

	public GameObject IndicatorObject;
	public bool m_bIndicatorFlag;

	public void SetIndicator(bool flag)
	{
		m_bIndicatorFlag = flag;
		// With no assigned cover an empty child is made, so the flag still toggles but nothing is
		// drawn.
		if (IndicatorObject == null)
		{
			IndicatorObject = new GameObject("IndicatorObject");
			IndicatorObject.transform.parent = transform;
		}
		IndicatorObject.SetActive(flag);
	}
}
