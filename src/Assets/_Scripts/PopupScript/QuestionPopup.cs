/*
 * Generic yes/no dialog. The caller fills the three labels through TextSetting and registers
 * optional callbacks through CallbackSetting. Yes runs its callback and then closes. No, and any
 * close routed through DeleteDelegate, run the No callback if there is one and then close.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;
using DG.Tweening;

public class QuestionPopup : PopupBase
{
    public delegate void ButtonDelegate();

    public UILabel TextLabel;
    public UILabel OkLabel;
    public UILabel CancelLabel;

    private bool bEnjoyfulFlag;

    public ButtonDelegate mYesDelegate;
    public ButtonDelegate mNoDelegate;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;

        // The tween components, the panel and the BackgroundPanel child are looked up for
        // PopupBase's animations. The child must exist, or .gameObject is read from a null result
        // and throws.
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        TextManager.instance.SetFont(TextLabel);
        TextManager.instance.SetFont(OkLabel);
        TextManager.instance.SetFont(CancelLabel);

        // Pointing DeleteDelegate at DeleteMethod makes any close that PopupBase starts through
        // that delegate behave like the No button.
        DeleteDelegate = DeleteMethod;
    }

    public void TextSetting(string Comment, string OkayButtonText, string CloseButtonText)
    {
        TextLabel.text = Comment;
        OkLabel.text = OkayButtonText;
        CancelLabel.text = CloseButtonText;
    }

    /// <summary>
    /// Both callbacks default to null, in which case the matching button only closes the popup.
    /// </summary>
    public void CallbackSetting(ButtonDelegate yes = null, ButtonDelegate no = null)
    {
        mYesDelegate = yes;
        mNoDelegate = no;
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

    public void ClickYesButton()
    {
        if(mYesDelegate!=null)
        mYesDelegate();
        ClosePopup();
    }

    public void ClickNoButton()
    {
        DeleteMethod();
    }

    private void DeleteMethod()
    {
        if (mNoDelegate != null)
        {
            mNoDelegate();
            ClosePopup();
        }
        else
            ClosePopup();
    }
}
