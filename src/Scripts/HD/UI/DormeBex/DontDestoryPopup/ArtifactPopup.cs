/*
 * Drives the artifact screen: a recycled inventory list, eight equip slots and two gamble kinds,
 * each with a paid and a free button. InitializePopup fills labels and prices. StartPopup sizes
 * the inventory and sets slot and button state. UpdatePopup scrolls the inventory by moving six
 * cells. Each gamble handler changes DataManager state, opens an ArtifactGamblePopup with the
 * result, saves and raises ArtifactPopupRefreshFlag; LateUpdatePopup consumes that flag and
 * redraws cells, slots, buttons and the balance. DeleteMethod, the close delegate, turns off slot
 * effects and clears ArtifactChangeFlag.
 */
using UnityEngine;

public class ArtifactPopup : DormeBex.PopupBase 
{
    #region UI

    public Transform InventoryTrans;

    public UIScrollView InventoryScrollView;
    public UIGrid InventoryGrid;
    public InventoryCell[] vInventoryCell;
    public UseArtifactObject[] vUseArtifactObjects;
    public UISprite InventoryParent;

    /// <summary>
    /// How many index steps the current InventoryUpdate pass moves cells by; it is recomputed on
    /// each pass.
    /// </summary>
    int InvenCellPlusMinus = 0;
    /// <summary>
    /// Scroll window position: the six cells hold indices InventoryCellIndex - 2 through
    /// InventoryCellIndex + 3. The starting value 2 matches the indices 0 to 5 that
    /// InventoryInitialize hands out.
    /// </summary>
    int InventoryCellIndex = 2;
    int InventInitCount = 0;

    /// <summary>
    /// When a cell wraps to the bottom it gets InventoryCellIndex + DefaultInventoryCount - 1, that
    /// is InventoryCellIndex + 3.
    /// </summary>
    public static readonly int DefaultInventoryCount = 4;

    bool InventoryInitFlag = false;
    Vector2 InventoryCellSize;

    public UIPanel InvenPanel;

    #endregion

    #region Member Variable

    DataManager DM;

    public GameObject mBlackGoldGambleButton;
    public GameObject mMagicStoneGambleButton;

    public GameObject mBlackGoldFreeGambleButton;
    public GameObject mMagicStoneFreeGambleButton;

    public UILabel GambleACostLabel;
    public UILabel GambleAButtonLabel;

    public UILabel GambleBCostLabel;
    public UILabel GambleBButtonLabel;

    public UILabel GambleAFreeButtonLabel;
    public UILabel GambleAFreeCostLabel;

    public UILabel GambleBFreeButtonLabel;
    public UILabel GambleBFreeCostLabel;

    public UILabel BlackGoldLabel;
    public UILabel TitleLabel;

    public GameObject SalePopObject;
    public UILabel SaleLabel;

    /// <summary>
    /// Upper limit for InventoryCellIndex, computed once in InitializePopup.
    /// </summary>
    int ItemMaxCount = 0;
    #endregion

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
        DM = DataManager.instance;

               



        // DeleteMethod runs when the popup is closed, and OpeningMethod runs after it has opened.
        DeleteDelegate = new CloseDelegate(DeleteMethod);
        OpenAfterDelegate = new OpenDelegate(OpeningMethod);
        
        HDTextLanguage.TextManager.instance.SetFont(GambleACostLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleAButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleBCostLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleBButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleAFreeButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleAFreeCostLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleBFreeButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(GambleBFreeCostLabel);
        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(BlackGoldLabel);
        HDTextLanguage.TextManager.instance.SetFont(SaleLabel);

        GambleAButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactBuyText"); 
        GambleBButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("AdvancedArtifactBuyText"); 
        GambleAFreeButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactBuyText"); 
        GambleBFreeButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("AdvancedArtifactBuyText"); 
        
        SaleLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactSaleText");

        // The free labels show the remaining free gamble counts, and LateUpdatePopup rewrites them
        // after each refresh.
        GambleAFreeCostLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyFreeText"), DM.ArtifactBuyFreeCount);
        GambleBFreeCostLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyFreeText"), DM.ArtifactBestBuyFreeCount);

        // The black-gold price grows with GambleCount: with a base cost of 100 and a GambleCount
        // of 3 the label shows 300.
        GambleACostLabel.text = string.Format(CommonHeader.GoldFormat, (CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount));

        // During a sale, NGUI's [s] markup strikes through the normal price, followed by an arrow
        // and the sale price, and the sale badge is shown.
        if (DataManager.instance.ArtifactSaleFlag)
        {
            GambleBCostLabel.text = string.Format("[s]{0}[/s]→{1}", CommonHeader.ArtifactBuyCost, CommonHeader.ArtifactBuySaleCost);
            SalePopObject.SetActive(true);
        }
        else
        {
            GambleBCostLabel.text = string.Format(CommonHeader.GoldFormat, (CommonHeader.ArtifactBuyCost));
            SalePopObject.SetActive(false);
        }


        TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactTitleText");
        
        BlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, DM.BlackGold);

        // Rows of four stored artifacts, rounded up, minus three. For example, 30 artifacts give
        // ceil(7.5) = 8, so the limit is 5. Scrolling down needs a limit above 2, so with 20 or
        // fewer artifacts the cells never move.
        ItemMaxCount = Mathf.CeilToInt(DataManager.instance.mArtifactStorageList.Count / 4.0f) - 3;
        
    }


    protected override void StartPopup()
    {   
        // One depth step and one render-queue step above this popup's panel, with the same sorting
        // order, so the inventory draws over the popup.
        InvenPanel.depth = m_Panel.depth + 1;
        InvenPanel.startingRenderQueue = m_Panel.startingRenderQueue + 1;
        InvenPanel.sortingOrder = m_Panel.sortingOrder;

        // Cells scale with the inventory frame's width against a 720-unit base. A 1080-wide frame
        // gives 1.5, so cells are 1027.5 by 255.
        var _scaleX = InventoryParent.width / 720f;

        InventoryCellSize = new Vector2(685f * _scaleX, 170f * _scaleX);
        
        InventoryInitialize();

        for (int i = 0; i < 8; i++)
        {
            // A slot opens if its data is already marked open or the highest revival wave reached
            // meets its unlock condition; otherwise it shows the lock.
            if (DM.mArtifactSlotDataList[i].mOpenFlag || CommonHeader.ArtifactSlotLockCondition[i] <= DM.mHighRevivalWave)
            {
                vUseArtifactObjects[i].Open(i);
            }
            else
            {
                vUseArtifactObjects[i].LockSetting(i);
            }
        }
        // Exactly one button of each paid/free pair is visible: the free one while its count is
        // above zero.
        mBlackGoldGambleButton.SetActive(DM.ArtifactBuyFreeCount <= 0);
        mBlackGoldFreeGambleButton.SetActive(DM.ArtifactBuyFreeCount > 0);
        mMagicStoneGambleButton.SetActive(DM.ArtifactBestBuyFreeCount <= 0);
        mMagicStoneFreeGambleButton.SetActive(DM.ArtifactBestBuyFreeCount > 0);
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        InventoryUpdate();
    }

    protected override void LateUpdatePopup()
    {
        // The flag is cleared before redrawing, so a flag raised during the redraw is handled on
        // the next frame.
        if (DataManager.instance.ArtifactPopupRefreshFlag == true)
        {
            DataManager.instance.ArtifactPopupRefreshFlag = false;

            // Redraws the six recycled cells and the eight slots, then repeats the button and
            // label updates so they match the counts and balance after a gamble.
            for (int i = 0; i < 6; i++)
            {
                vInventoryCell[i].Refresh();
            }

            for (int i = 0; i < 8; i++)
            {
                vUseArtifactObjects[i].Refresh();
            }
            mBlackGoldGambleButton.SetActive(DM.ArtifactBuyFreeCount <= 0);
            mBlackGoldFreeGambleButton.SetActive(DM.ArtifactBuyFreeCount > 0);
            mMagicStoneGambleButton.SetActive(DM.ArtifactBestBuyFreeCount <= 0);
            mMagicStoneFreeGambleButton.SetActive(DM.ArtifactBestBuyFreeCount > 0);
            GambleAFreeCostLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyFreeText"), DM.ArtifactBuyFreeCount);
            GambleBFreeCostLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyFreeText"), DM.ArtifactBestBuyFreeCount);

            BlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, (DM.BlackGold));
        }
    }

    /// <summary>
    /// Plays the opening effect on all eight slot objects after the popup has opened.
    /// </summary>
    void OpeningMethod()
    {
        for (int i = 0; i < 8; i++)
        {
            vUseArtifactObjects[i].OpenCelemonny();
        }
    }

    /// <summary>
    /// Sizes the grid and every cell to InventoryCellSize and lets UIGrid.Reposition lay them out.
    /// Only then are the first six cells given indices 0 to 5.
    /// </summary>
    void InventoryInitialize()
    {
        var _scaleX = InventoryParent.width / 720f;

        InventoryCellSize = new Vector2(685f * _scaleX, 170f * _scaleX);

        InventoryGrid.cellWidth = InventoryCellSize.x;
        InventoryGrid.cellHeight = InventoryCellSize.y;

        for (int i = 0; i < vInventoryCell.Length; i++)
        {
            // The cast truncates, so a width of 1027.5 becomes 1027.
            vInventoryCell[i].GetComponent<UIWidget>().width = (int) InventoryCellSize.x;    
            vInventoryCell[i].GetComponent<UIWidget>().height = (int) InventoryCellSize.y;
            vInventoryCell[i].EnableInit();
        }

        InventoryGrid.Reposition();

        for (int i = 0; i < 6; i++)
        {
            vInventoryCell[i].Init(i);
        }
    }

    /// <summary>
    /// Recycles six cells as the list scrolls. Moving down, the top cell jumps six rows lower and
    /// takes the next index. Moving up, the bottom cell jumps six rows higher. The up threshold
    /// sits one row below the down threshold, so small movement near a boundary does not swap cells
    /// back and forth.
    /// </summary>
    void InventoryUpdate()
    {
        if (InventoryTrans.localPosition.y > InventoryCellIndex * InventoryCellSize.y && ItemMaxCount > InventoryCellIndex)
        {
            // Rows passed beyond the threshold, rounded up. With a row height of 170, index 2 and
            // y at 520, (520 - 340) / 170 = 1.06, so two cells move.
            InvenCellPlusMinus = Mathf.CeilToInt((InventoryTrans.localPosition.y - (InventoryCellIndex * InventoryCellSize.y)) / InventoryCellSize.y);
            for (var i = 0; i < InvenCellPlusMinus; i++)
            {
                if (ItemMaxCount == InventoryCellIndex)
                {
                    break;
                }

                // (InventoryCellIndex - 2) % 6 is the cell holding the top index: index 2 picks
                // cell 0 and index 7 picks cell 5.
                InventoryCell tObj = vInventoryCell[((InventoryCellIndex - 2) % 6)];
                Vector3 tPos = tObj.CellTrans.localPosition;
                tPos.y -= InventoryCellSize.y * 6.0f;
                tObj.CellTrans.localPosition = tPos;
                InventoryCellIndex++;
                // After the increment, cell 0 moving from index 2 receives 3 + 4 - 1 = 6, one past
                // the previous bottom index 5.
                tObj.Init(InventoryCellIndex + DefaultInventoryCount - 1);
            }
            // The content moved, so the scroll bounds are recalculated and any running spring is
            // stopped so it does not pull the view back.
            InventoryScrollView.UpdateBounds();
            InventoryScrollView.DisableSpring();
        }
        else if (InventoryCellIndex > 2)
        {
            // With InventoryCellIndex 3 and a row height of 170, cells move down once y passes 510
            // but move back only when y drops below 340.
            if (InventoryTrans.localPosition.y < (InventoryCellIndex - 1) * InventoryCellSize.y)
            {
                InvenCellPlusMinus = Mathf.CeilToInt(((InventoryCellIndex - 1) * InventoryCellSize.y - InventoryTrans.localPosition.y) / InventoryCellSize.y);
                for (var i = 0; i < InvenCellPlusMinus; i++)
                {
                    if (InventoryCellIndex == 2)
                    {
                        break;
                    }

                    // (InventoryCellIndex + 3) % 6 is the cell holding the bottom index: index 3
                    // picks cell 0, which holds 6.
                    InventoryCell tObj = vInventoryCell[((InventoryCellIndex + 3) % 6)];
                    Vector3 tPos = tObj.CellTrans.localPosition;
                    tPos.y += InventoryCellSize.y * 6.0f;
                    tObj.CellTrans.localPosition = tPos;
                    InventoryCellIndex--;
                    // After the decrement, index 3 becomes 2 and the cell receives index 0 again.
                    tObj.Init(InventoryCellIndex - 2);
                }
                InventoryScrollView.UpdateBounds();
                InventoryScrollView.DisableSpring();
            }
        }
    }

    #endregion

    #region UI Methods
    public void ClickGambleBlackGold()
    {
        // Every gamble handler first clears ArtifactChangeFlag and raises the refresh flag, so the
        // screen redraws even when the gamble is refused.
        DM.ArtifactChangeFlag = false;
        DM.ArtifactPopupRefreshFlag = true;
        if(DM.GetArtifactGambleisPossible(DefineEnum.ArtifactGambleType.BlackGold) == true)
        {
            if (DM.BlackGold >= (CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount))
            {
                DefineStruct.ArtifactDataChild tData = DM.ArtifactGamble(DefineEnum.ArtifactGambleType.BlackGold);
                GameObject tPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactGamblePopup, DefineEnum.PopupAddType.Overlap);
                tPopup.GetComponent<ArtifactGamblePopup>().Setting(tData.eType, tData.mGrade, true);
                // The charge uses the current GambleCount and the count rises afterwards. With a
                // count of 3 the player pays three times the base, and the label then shows four
                // times the base.
                DM.UseBlackGold(CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount);

                DM.GambleCount++;
                // Re-evaluates the artifact new-button marker now that gold and count have
                // changed.
                DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.ARTIFACT, DM.ArtifactBuyPossibleCheck());
                GambleACostLabel.text = string.Format(CommonHeader.GoldFormat, (CommonHeader.ArtifactBuyBlackgoldCost * DM.GambleCount));
                DataManager.instance.ArtifactPopupRefreshFlag = true;
                DataManager.instance.SaveDataFile();
            }
            else
            {
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBlackGoldLack"));
            }
        }
        else
        {
            // Shown when DataManager reports that no gamble of this type is possible.
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyCompleteText"));
        }
    }
    /// <summary>
    /// Uses one free black-gold gamble. If no free count is left, nothing happens apart from the
    /// refresh flag.
    /// </summary>
    public void ClickGambleFree()
    {
        DM.ArtifactChangeFlag = false;
        DM.ArtifactPopupRefreshFlag = true;
        if (DM.ArtifactBuyFreeCount > 0)
        {
            if (DM.GetArtifactGambleisPossible(DefineEnum.ArtifactGambleType.BlackGold) == true)
            {
                // The count drops before the gamble. No gold is charged and GambleCount does not
                // change, so free gambles do not raise the paid price.
                DM.ArtifactBuyFreeCount--;
                DefineStruct.ArtifactDataChild tData = DM.ArtifactGamble(DefineEnum.ArtifactGambleType.BlackGold);
                GameObject tPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactGamblePopup, DefineEnum.PopupAddType.Overlap);
                tPopup.GetComponent<ArtifactGamblePopup>().Setting(tData.eType, tData.mGrade, true);
                DataManager.instance.ArtifactPopupRefreshFlag = true;
                DataManager.instance.SaveDataFile();
            }
            else
            {
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyCompleteText"));
            }
        }
    }

    /// <summary>
    /// Same as ClickGambleFree, but for the MagicStone gamble and ArtifactBestBuyFreeCount.
    /// </summary>
    public void ClickBestGambleFree()
    {
        DM.ArtifactChangeFlag = false;
        DM.ArtifactPopupRefreshFlag = true;
        if (DM.ArtifactBestBuyFreeCount > 0)
        {
            if (DM.GetArtifactGambleisPossible(DefineEnum.ArtifactGambleType.MagicStone) == true)
            {
                DM.ArtifactBestBuyFreeCount--;
                DefineStruct.ArtifactDataChild tData = DM.ArtifactGamble(DefineEnum.ArtifactGambleType.MagicStone);
                GameObject tPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactGamblePopup, DefineEnum.PopupAddType.Overlap);
                tPopup.GetComponent<ArtifactGamblePopup>().Setting(tData.eType, tData.mGrade, true);
                DataManager.instance.ArtifactPopupRefreshFlag = true;
                DataManager.instance.SaveDataFile();
            }
            else
            {
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyCompleteText"));
            }
        }
    }

    public void ClickGambleMagicStone()
    {
        DM.ArtifactChangeFlag = false;
        DM.ArtifactPopupRefreshFlag = true;
        if (DM.GetArtifactGambleisPossible(DefineEnum.ArtifactGambleType.MagicStone) == true)
        {
            // The price matches the one on GambleBCostLabel: the sale cost while ArtifactSaleFlag
            // is set, the full cost otherwise.
            int cost = DataManager.instance.ArtifactSaleFlag ? CommonHeader.ArtifactBuySaleCost : CommonHeader.ArtifactBuyCost;
            if (DM.m_nMagicStone >= cost)
            {
                // Magic stones are deducted before the gamble runs.
                DataManager.instance.UseMagicStone(cost);
                DefineStruct.ArtifactDataChild tData = DM.ArtifactGamble(DefineEnum.ArtifactGambleType.MagicStone);
                GameObject tPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactGamblePopup, DefineEnum.PopupAddType.Overlap);
                tPopup.GetComponent<ArtifactGamblePopup>().Setting(tData.eType, tData.mGrade, false);
                DataManager.instance.ArtifactPopupRefreshFlag = true;

                // After a paid magic-stone gamble the sale flag is set and ArtifactSaleTime
                // restarts at zero, so the next magic-stone gamble is offered at
                // ArtifactBuySaleCost with the struck-through label.
                DataManager.instance.ArtifactSaleFlag = true;
                DataManager.instance.ArtifactSaleTime = 0f;

                if (DataManager.instance.ArtifactSaleFlag)
                {
                    GambleBCostLabel.text = string.Format("[s]{0}[/s]→{1}", CommonHeader.ArtifactBuyCost,
                        CommonHeader.ArtifactBuySaleCost);
                    SalePopObject.SetActive(true);
                }
                else
                {
                    GambleBCostLabel.text = string.Format(CommonHeader.GoldFormat, (CommonHeader.ArtifactBuyCost));
                    SalePopObject.SetActive(false);
                }
                DataManager.instance.SaveDataFile();
            }
            else 
            {
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"));
            }
        }
        else
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("ArtifactBuyCompleteText"));
        }
    }

    #endregion

    #region Delegate Methods

    /// <summary>
    /// Turns off the rect effect on every slot object and clears ArtifactChangeFlag before closing.
    /// </summary>
    public void DeleteMethod()
    {

        for (int i = 0; i < vUseArtifactObjects.Length; i++)
        {
            vUseArtifactObjects[i].RectEffectOff();
        }

        
        DM.ArtifactChangeFlag = false;
        ClosePopup();
    }

    #endregion
}
