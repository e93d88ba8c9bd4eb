using UnityEngine;

public class InfiniteStageOpenPopup : DormeBex.PopupBase {
    public UILabel TextLabel;
    public UILabel OkLabel;

    bool bEnjoyfulFlag = false;

    protected override void InitializePopup()
    {
        // 팝업에서 사용하는 메모리 생성.
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        // 백그라운드 오브젝트 설정.
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;
        // 해당 팝업이 등장 시 애니메이션 타입. ex) Scale, Expand..등등
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(OkLabel);

        TextLabel.text = HDTextLanguage.TextManager.instance.GetText("InfiniteOpenText");
        OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");

        // This popup does not pause the game, but its DeleteMethod always unpauses it, whoever
        // paused it.
        DeleteDelegate = this.DeleteMethod;
    }

    // 해당 메소드는 중복 생성 시 한번만 호출되는 함수이다. 이 메소드를 제외한 
    // 아래 4개의 메소드는 팝업이 켜지고 꺼질 시 호출되는 함수이다.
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

    public void ClickOKButton()
    {
        DeleteMethod();
    }

    /// <summary>
    /// Unpauses the game before closing the popup.
    /// </summary>
    public void DeleteMethod()
    {
        DataManager.instance.GamePause(false);
        ClosePopup();
    }
}
