/*
 * A popup with no content of its own: it passes its tweens, panel and BackgroundPanel child to the
 * base class, picks the Scale2 appear animation and leaves every other lifecycle hook empty.
 */
using UnityEngine;

public class ExamplePopup : DormeBex.PopupBase
{
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        // FindChild returns null when no child is named BackgroundPanel, and .gameObject then
        // throws.
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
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
}
