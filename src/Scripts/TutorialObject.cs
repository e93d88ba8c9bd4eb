using UnityEngine;
using System.Collections;

// A tutorial speech bubble (UISprite on the root, its text in Label) with an arrow on each side (Arrow[], indexed by
// DefineEnum.TutorialArrow); TutorialManager marks in arrowActive the arrows to show and places the bubble.
public class TutorialObject : MonoBehaviour
{
	public GameObject[] Arrow;
	public bool[] arrowActive = new bool[5];
	public UILabel Label;
	public int m_nIndex;

	public void LabelSetting(string text)
	{
		if (Label == null)
			Label = GetComponentInChildren<UILabel>();
		if (Label == null)
			return;
		HDTextLanguage.TextManager.instance.SetFont(Label);
		Label.text = text;
	}

	public void ArrowActiveSetting()
	{
		for (int i = 0; i < Arrow.Length; i++)
		{
			if (Arrow[i] != null)
				Arrow[i].SetActive(i < arrowActive.Length && arrowActive[i]);
		}
	}

	public void Delete()
	{
		Destroy(gameObject);
	}

	// Pops the bubble (it swells and shrinks away) and removes it.
	public void Bomb()
	{
		StartCoroutine(BombEffect(0.3f));
	}

	private IEnumerator BombEffect(float time)
	{
		Vector3 scale = transform.localScale;
		float elapsed = 0f;
		while (elapsed < time)
		{
			float t = elapsed / time;
			// The bubble swells from 1 to 1.3 over the first 30% of the time, then shrinks
			// linearly to 0. For example, at t = 0.65, s = 1.3 * 0.5 = 0.65.
			float s = t < 0.3f ? 1f + t : 1.3f * (1f - (t - 0.3f) / 0.7f);
			transform.localScale = scale * s;
			yield return null;
			// Time is added after the yield, so the first frame shows t = 0, where the scale is
			// unchanged.
			elapsed += Time.deltaTime;
		}
		Destroy(gameObject);
	}
}
