using UnityEngine;

/// <summary>
/// Offers to jump to the store tab.
/// </summary>
public class GotoStorePopup : DormeBex.PopupBase {
    public UILabel CloseLabel;
    public UILabel GotoButtonLabel;
    public UILabel TextLabel;

    protected override void InitializePopup()
    {
        // 팝업에서 사용하는 메모리 생성.
        m_MeObject = gameObject;

        // 해당 팝업이 등장 시 애니메이션 타입. ex) Scale, Expand..등등
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        // 다국어
        TextLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_GotoStoreText");
        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(TextLabel);

        GotoButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_GotoStoreButtonText");
        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(GotoButtonLabel);

        CloseLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");
        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(CloseLabel);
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

    /// <summary>
    /// Shows and resets the store view, marks the store as the active tab, refreshes products, then
    /// closes every popup, this one included.
    /// </summary>
    public void GotoStoreButtonClick()
    {
        DataManager.instance.GM.StoreToggleObject.Set(true, true);
        DataManager.instance.GM.StoreScrollView.ResetPosition();
        DataManager.instance.GM.StoreScrollGrid.UpdateAllCellData();

        DataManager.instance.m_eActiveTabType = DefineEnum.ActiveTabType.Store;
        // The hide tab is toggled only while the hide flag is set.
        if (DataManager.instance.m_bHideFlag)
            DataManager.instance.GM.ClickHideTab();
        
        DataManager.instance.StoreProductRefresh();
        DormeBex.PopupManager.instance.CloseAllPopup();
    }
}
