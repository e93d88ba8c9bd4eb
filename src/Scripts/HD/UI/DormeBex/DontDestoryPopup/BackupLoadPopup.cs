/*
 * Asks whether to load the backup data file. Initialization caches the tween and panel components
 * PopupBase uses, picks the Scale2 appear animation and sets the localized texts and fonts of the
 * three labels; the other lifecycle hooks are empty.
 */
using UnityEngine;

public class BackupLoadPopup : DormeBex.PopupBase
{
    #region UI

    public UILabel TextLabel;
    public UILabel OkButtonLabel;
    public UILabel CloseButtonLabel;

    #endregion

    protected override void InitializePopup()
    {
        m_MeObject = this.gameObject;

        m_TweenPosition = this.GetComponentInChildren<TweenPosition>();
        m_TweenRotation = this.GetComponentInChildren<TweenRotation>();
        m_TweenScale = this.GetComponentInChildren<TweenScale>();
        m_TweenAlpha = this.GetComponentInChildren<TweenAlpha>();

        m_Panel = this.GetComponent<UIPanel>();
        BackgroundObject = this.transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        CloseButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");
        TextLabel.text = HDTextLanguage.TextManager.instance.GetText("BackUpFileLoadPopupText");
        OkButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");

        HDTextLanguage.TextManager.instance.SetFont(CloseButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(OkButtonLabel);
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

    protected override void LateUpdatePopup()
    {

    }

    /// <summary>
    /// Confirm handler. The load flag is set first, so it is already true when TouchNextScene runs,
    /// and the popup closes last.
    /// </summary>
    public void ClickBackupData()
    {
        DataManager.instance.m_bBackupFileLoadFlag = true;
        DataManager.instance.TouchNextScene();
        ClosePopup();
    }
    
}
