/*
 * Sets up a generic text popup. Only the OK label receives localized text here; TextLabel and
 * CancelLabel get only their fonts and keep whatever text is assigned elsewhere.
 */
using UnityEngine;

public class TextPopup : DormeBex.PopupBase
{
	public UILabel TextLabel;
	public UILabel OKLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup()
	{
        m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		OKLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");

		HDTextLanguage.TextManager.instance.SetFont(OKLabel);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);
	}
	protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup(){}
    protected override void UpdatePopup(){}
    protected override void LateUpdatePopup(){}
	public void PopupStyleSetting(DefineEnum.PopupStyle Style)
	{
	}
	
}
