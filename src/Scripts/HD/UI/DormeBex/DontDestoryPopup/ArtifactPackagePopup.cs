/*
 * Shows the artifact package offer. On initialization it fills the localized title, subtitle and
 * description and the store price of PACKAGE_ARTIFACT. The buy button starts that in-app purchase
 * through Purchaser. Closing goes through DeletePopup, which is also registered as DeleteDelegate,
 * so a ranking registration request is sent before the base class closes the popup.
 */
using UnityEngine;

public class ArtifactPackagePopup : DormeBex.PopupBase
{
    #region UI

    public UILabel TitleLabel;
    public UILabel CommentTitleLabel;
    public UILabel CommentLabel;
    public UILabel CostLabel;

    #endregion

    #region Member Variable

    DataManager DM;

    #endregion

    #region Life Cycle

    /// <summary>
    /// Caches the child tween components and the UIPanel into the PopupBase fields, picks the
    /// Scale2 appear animation, then sets fonts and localized texts.
    /// </summary>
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
        DM = DataManager.instance;

        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(CommentTitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(CostLabel);
        HDTextLanguage.TextManager.instance.SetFont(CommentLabel);

        TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactBuyPackageTitleText"); 
        CommentTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactBuyPackageLittleTitleText"); 
        CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactBuyPackageCommentText"); 
        
        // A null or empty localized price shows a dash. Otherwise the price string is fetched a
        // second time and shown as it is.
        if (string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_ARTIFACT)))
        {
            this.CostLabel.text = "-";
        }
        else
        {
            this.CostLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_ARTIFACT);
        }


        DeleteDelegate = new CloseDelegate(DeletePopup);


        
    }

    protected override void StartPopup()
    {
        // Sorting order 1 is set once the popup starts, after initialization has cached m_Panel.
        m_Panel.sortingOrder = 1;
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

    #endregion

    #region UI Methods

    public void CloseGamblePopup()
    {
        DeletePopup();
    }

    #endregion

    #region Delegate Methods

    void DeletePopup()
    {
        // The request's result goes to the game manager's InfiniteRankingCallback, and the popup
        // closes right after the request is issued.
        HDNetwork.NetworkManager.instance.Web_Request(new Web_RegistIDRanking(new HDNetwork.NetworkCallBack(DataManager.instance.GM.InfiniteRankingCallback)), false);

        
        ClosePopup();
    }
    #endregion

    #region IAP 구입

    /// <summary>
    /// The busy flag, loading indicator and purchase delegate are all set before BuyProduct is
    /// called, so they are in place when the purchase starts.
    /// </summary>
    public void ClickBuyButton()
    {
        HDStore.StoreManager.instance.m_bNowBuyFlag = true;
        Indicator.instance.SetIndicator(true);
        HDStore.StoreManager.instance.SetPurchaseDelegate();
        Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_ARTIFACT);
    }

    #endregion

}
