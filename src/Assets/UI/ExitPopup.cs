/*
 * Asks the player to confirm leaving the game. InitializePopup fills the localized texts. Cancel
 * resumes play and closes the popup; confirm clears the default Google Plus account and then quits
 * the application.
 */
using UnityEngine;

public class ExitPopup : DormeBex.PopupBase
{
    public UILabel ExitTopLabel;
    public UILabel ExitTextLabel;
    public UILabel ExitBottomLabel;
    public UILabel ExitButtonLabel;
    public UILabel ExitCancelLabel;

    protected override void InitializePopup()
    {
        // Only the root object is passed to the base class here; no tweens, panel or background
        // object are assigned.
        m_MeObject = gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        ExitTopLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_ExitTitle");
        HDTextLanguage.TextManager.instance.SetFont(ExitTopLabel);

        ExitTextLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_ExitTitle2");
        HDTextLanguage.TextManager.instance.SetFont(ExitTextLabel);

        ExitBottomLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_ExitTitle3");
        HDTextLanguage.TextManager.instance.SetFont(ExitBottomLabel);

        ExitButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Exit");
        HDTextLanguage.TextManager.instance.SetFont(ExitButtonLabel);

        ExitCancelLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_Coupon_Cancel");
        HDTextLanguage.TextManager.instance.SetFont(ExitCancelLabel);
    }
    protected override void StartPopup()
    {

    }
    protected override void EnablePopup()
    {

    }
    protected override void DisablePopup()
    {

    }
    protected override void UpdatePopup()
    {
    }
    protected override void LateUpdatePopup() { }

    /// <summary>
    /// Resumes the game through GamePause(false) before closing the popup.
    /// </summary>
    public void CancelButtonClick()
    {
        DataManager.instance.GamePause(false);
        ClosePopup();
    }
    public void OKButtonClick()
    {
        // Clears the default account before Application.Quit, which ends the app in a built player
        // but not in the editor.
        SA.Common.Pattern.Singleton<GooglePlusAPI>.Instance.ClearDefaultAccount();
        Application.Quit();
    }
}
