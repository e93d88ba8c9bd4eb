using UnityEngine;

// A reused hero damage / miss text: Reset plays its tweens again from the start.
public class HeroHudEffectScript : MonoBehaviour
{
	public TweenAlpha TA;
	public TweenPosition TP;
	public TweenScale TS;

	private void Awake()
	{
		FindTweens();
	}

	private void FindTweens()
	{
		if (TA == null)
			TA = GetComponentInChildren<TweenAlpha>();
		if (TP == null)
			TP = GetComponentInChildren<TweenPosition>();
		if (TS == null)
			TS = GetComponentInChildren<TweenScale>();
	}

	public void Reset()
	{
		FindTweens();
		Replay(TA);
		Replay(TP);
		Replay(TS);
	}

	private static void Replay(UITweener tween)
	{
		if (tween == null)
			return;
		tween.ResetToBeginning();
		tween.Play(true);
	}
}
