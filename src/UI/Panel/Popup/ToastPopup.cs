/*
 * Shows a short message that drifts upward and fades. UpdatePopup advances a timer each frame,
 * moves the popup up and ties the text's alpha to the background's. After one unit of time it
 * fades the background out over 0.3 and destroys the object.
 */
using UnityEngine;

public class ToastPopup : DormeBex.PopupBase
{
	public UILabel TextLabel;

	float DeleteTime = 0;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();

		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Toast);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
	}
	protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup(){}
	protected override void UpdatePopup()
	{
		DeleteTime += Time.fixedDeltaTime;
		transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 40*Time.fixedDeltaTime,transform.localPosition.z);
		// Text alpha is the background alpha divided by 0.733, so it is fully opaque at the
		// background's 0.733 level. It reads the alpha before this frame's fade, so the text lags
		// by one frame.
		TextLabel.alpha = (BackgroudnSprite.alpha * 100.0f/73.3f)/100.0f;
		if(DeleteTime>=1)
		{
			// A DeleteTime of 1.15 gives a tempF of 0.5 and a background alpha of 0.3665.
			float tempF = (DeleteTime - 1)/0.3f;
			
			BackgroudnSprite.alpha = (0.733f - (0.733f*tempF));
			if(tempF >= 1)
			{
				BackgroudnSprite.alpha = 0;
				TextLabel.alpha = 0;
				
				Destroy(this.gameObject);
			}
		}
	}
    protected override void LateUpdatePopup(){}

}
