/*
 * A confirmation popup for saving game data. InitializePopup caches the tween components, the
 * panel and the "BackgroundPanel" child for the base class, then fills the three labels with
 * localized text. SaveClick hands the save request to HDSocial.SocialManager.
 */
using UnityEngine;

public class SaveDataPopup : DormeBex.PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup()
	{
        m_MeObject = gameObject;

        m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();

		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		TextLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_DataSaveText");
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);

		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);

		CancelLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);
	}
    protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup(){}
    protected override void UpdatePopup(){}
    protected override void LateUpdatePopup(){}

	public void SaveClick()
	{
		// Only issues the request; this method does not close the popup.
		HDSocial.SocialManager.instance.ActionNewGameSaveRequest();
	}
}
