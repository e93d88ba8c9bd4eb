/*
 * Shows a full-screen banner that pauses the game while open. LateUpdatePopup keeps the image at
 * full alpha until DeleteMethod unpauses the game and sets closeFlag; after that the alpha is no
 * longer forced. DeleteMethod runs from the exit button or as DeleteDelegate. zombieSetting swaps
 * to an alternate sprite and target. A click sends a logging request with the device's unique ID
 * and opens the matching app store page.
 */
using UnityEngine;

public class BannerPopup : DormeBex.PopupBase
{
    public UISprite Image;

    /// <summary>
    /// False unless zombieSetting was called; it picks the alternate sprite's click branch.
    /// </summary>
    bool zombie;
    bool closeFlag = false;
    

    #region Life Cycle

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

        // The game is paused as soon as the popup initializes, and DeleteMethod undoes this.
        DataManager.instance.GamePause(true);

        DeleteDelegate = new CloseDelegate(DeleteMethod);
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
        // The image is reset to full opacity every frame while open, so anything else changing its
        // alpha is overridden until closing starts.
        if (Image.alpha != 1 && !closeFlag)
        {
            Image.alpha = 1;
        }
    }
    #endregion


    public void zombieSetting() {
        Image.spriteName = "ui_zombieAd";
        zombie = true;
    }


    #region Delegate Methods

    /// <summary>
    /// Unpauses the game and sets closeFlag, which stops LateUpdatePopup from forcing the image's
    /// alpha.
    /// </summary>
    public void DeleteMethod()
    {
        DataManager.instance.GamePause(false);
        closeFlag = true;
    }

    #endregion
    /// <summary>
    /// The game is unpaused before ClosePopup runs.
    /// </summary>
    public void ExitButton() {
        DeleteMethod();
        ClosePopup();
    }
    public void ClickBannerButton() {
        // The two branches differ only in the event label logged and the store page opened.
        if(zombie) {
            string url = "http://logger.example:8080/logger/event?appName=assassin&deviceId={";
            url = url + DataManager.instance.UniqueID + "}&osType={and}&label=bigbanner_zombieshooter";
            // The logging request is sent before the store page opens.
            HDNetwork.NetworkManager.instance.Web_DirectRequest(url);
            Application.OpenURL("market://details?id=com.example.zombieshooter");

        } else {
            string url = "http://logger.example:8080/logger/event?appName=assassin&deviceId={";
            url = url + DataManager.instance.UniqueID + "}&osType={and}&label=bigbanner_herostores";
            HDNetwork.NetworkManager.instance.Web_DirectRequest(url);

            Application.OpenURL("market://details?id=com.example.herostores");
        } 
    }
}
