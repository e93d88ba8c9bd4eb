/*
 * Drives one cell of a fairy list inside a FairyChangePopup. DataSetting binds the cell to an
 * attacker or healer fairy by type and index, reads that fairy's entry and level data from
 * DataManager, and fills the sprite, skill texts and purchase-state buttons. ButtonClick then buys
 * a fairy in the Purchase state with magic stones, or calls FairyChange for one in the Open state,
 * and saves afterwards; a purchase also refreshes this cell, the parent popup and the character
 * stat list. InformationUpdate and CellUpdate redraw parts of the cell and ClickUpgradeFairy opens
 * an upgrade popup, all relying on the type, index and entry that DataSetting stored.
 */
using UnityEngine;
using HDTextLanguage;
using DormeBex;

//펫 세부 셀
public class FairyCellObject : MonoBehaviour {
    /// <summary>
    /// Resized in DataSetting so its width matches FairyBackgroundRect's width.
    /// </summary>
    public UISprite FairySprite;
    public UIWidget FairyBackgroundRect;

    public UILabel FairyTextLabel;
    public UILabel FairyButtonLabel;
    public UILabel FairyUseButtonLabel;

    /// <summary>
    /// Position of the fairy inside the list chosen by eType. The visual switches handle 0 to 5;
    /// for any other valid index the skill widgets keep whatever state they had.
    /// </summary>
    public int m_nIndex;

    public UILabel FairyNameLabel;

    public UISprite FairySkillSprite;
    public UILabel FairySkillLabel;
    public UILabel FairySkillCommentLabel;
    public UISprite ButtonSprite;

    public UISprite MGSprite;
    public UILabel MGLabel;

    /// <summary>
    /// Shown only for index 0, where the skill sprite and both skill labels are hidden.
    /// </summary>
    public GameObject FirstFairyTextLabelObject;
    public UILabel FairyNormalLabel;

    /// <summary>
    /// Switched on for index 5 of either type; nothing in this class switches it off again.
    /// </summary>
    public GameObject FairyBackgroundEffect;

    public UILabel FairyUseLabel;

    public UILabel FairyUpgradeLabel;

    /// <summary>
    /// Visible only when GetFairyPossibleUpgrade is true in the Open and Use states, and hidden in
    /// the Purchase state.
    /// </summary>
    public GameObject FairyUpgradeButton;
    public GameObject FairyUseButton;
    public GameObject BuyButton;
    
    /// <summary>
    /// Selects vAttackerFairyInfo or vHealerFairyInfo. DataSetting sets it, and ButtonClick and
    /// InformationUpdate read it.
    /// </summary>
    DefineEnum.FairyType eType;
    /// <summary>
    /// FairyInfo is a reference type (newfairy starts as null), so this holds the entry from
    /// DataManager's list. Writes through it, such as the ePurchaseState change in ButtonClick,
    /// change that shared entry.
    /// </summary>
    DefineStruct.FairyInfo m_FairyInfo;

    /// <summary>
    /// For indices 1 to 3 it shows "Lv." plus the level, an empty string, or "Lv.Max".
    /// </summary>
    public UILabel LevelLabel;

    /// <summary>
    /// Its DataUpdate is called after a successful purchase.
    /// </summary>
    FairyChangePopup m_Parent;

    /// <summary>
    /// Sets local z to 0 while keeping x and y, fills the two fixed labels from localized keys, and
    /// passes each text label through TextManager.SetFont before any fairy data is bound.
    /// </summary>
    void Awake() {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
        FairyUseButtonLabel.text = TextManager.instance.GetText("PetChangePopup_NowPutOn");
        FairyNormalLabel.text = TextManager.instance.GetText("PetChangePopup_NoAbility");
        TextManager.instance.SetFont(FairyTextLabel);
        TextManager.instance.SetFont(FairyButtonLabel);
        TextManager.instance.SetFont(FairyUseButtonLabel);
        TextManager.instance.SetFont(FairyUseLabel);
        TextManager.instance.SetFont(FairyNameLabel);
        TextManager.instance.SetFont(FairySkillLabel);
        TextManager.instance.SetFont(FairySkillCommentLabel);
        TextManager.instance.SetFont(MGLabel);
        TextManager.instance.SetFont(FairyNormalLabel);
        TextManager.instance.SetFont(FairyUpgradeLabel);
    }

    /// <summary>
    /// Stores type, index and parent first, because ButtonClick, InformationUpdate and CellUpdate
    /// depend on them later. It then lays out the skill area by index, rescales the sprite, stores
    /// the entry, and sets the name and buttons by purchase state.
    /// </summary>
    public void DataSetting(DefineEnum.FairyType type, int index, FairyChangePopup parent) {
        m_nIndex = index;
        eType = type;
        m_Parent = parent;

        // Computed once and reused both by the level text in the 1–3 cases and by the upgrade
        // button visibility at the end.
        bool possibleUpgrade = DataManager.instance.GetFairyPossibleUpgrade(type, index);

        // Filled from the list that matches type; the scaling, name and button steps below all
        // read it.
        DefineStruct.FairyInfo newfairy = null;

        

        // Attacker branch. The healer branch below follows the same per-index layout with
        // "fairyheal" sprite names and the PetAbilityTitle4_2 to 6_2 keys.
        switch (type) {
            case DefineEnum.FairyType.Attaker:
                newfairy = DataManager.instance.vAttackerFairyInfo[index];

                // Sprite names are 1-based: index 0 gives "fairyattack1" and index 5 gives
                // "fairyattack6".
                FairySprite.spriteName = "fairyattack" + (index + 1);
                // Index 0 hides the skill widgets. Indices 1 to 3 share one skill sprite and show
                // a percentage together with a level. Indices 4 and 5 show plain comment text, and
                // 5 also turns on the background effect.
                switch (index) {
                    case 0:
                        FairySkillSprite.gameObject.SetActive(false);
                        FairySkillLabel.gameObject.SetActive(false);
                        FairySkillCommentLabel.gameObject.SetActive(false);
                        FirstFairyTextLabelObject.SetActive(true);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyattackupgrade_1";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle1_2");
                        FairyUpgradeLabel.text = TextManager.instance.GetText("Common_Upgrade");

                        // Ability turned into a whole percent rounded up. For example, 0.125 times
                        // 100 is 12.5, which becomes 13.
                        int Percent = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(type, index, 0) * 100);

                        LevelLabel.gameObject.SetActive(true);

                        // Upgradable at a nonzero level shows the level (level 3 gives "Lv.3") and
                        // the argument-0 percent. Upgradable at level 0 shows no level and formats
                        // with GetFairyLevelAbility called with 1. With no upgrade possible, it
                        // shows "Lv.Max" and the argument-0 percent. The localized comment acts as
                        // a format string with the percent as its first argument.
                        if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) != 0) {
                            LevelLabel.text = "Lv." + DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex);
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        } else if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) == 0) {
                            LevelLabel.text = string.Empty;
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(type, index, 1) * 100));
                        } else {
                            LevelLabel.text = "Lv.Max";
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        }
                        break;
                    case 4:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyattackupgrade_2";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle2_2");
                        // For indices 4 and 5 the localized comment is used as is, with no percent
                        // substituted.
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        break;
                    case 5:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyattackupgrade_3";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle3_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        FairyBackgroundEffect.SetActive(true);
                        break;
                }
                break;
            case DefineEnum.FairyType.Healer:
                // The healer list is indexed with the same index, so it must hold an entry at that
                // position.
                newfairy = DataManager.instance.vHealerFairyInfo[index];

                FairySprite.spriteName = "fairyheal" + (index + 1);
                switch (index) {
                    case 0:
                        FairySkillSprite.gameObject.SetActive(false);
                        FairySkillLabel.gameObject.SetActive(false);
                        FairySkillCommentLabel.gameObject.SetActive(false);
                        FirstFairyTextLabelObject.SetActive(true);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairyUpgradeLabel.text = TextManager.instance.GetText("Common_Upgrade");
                        FairySkillSprite.spriteName = "fairyhealupgrade_1";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle4_2");
                        // Same rounding as the attacker case: 0.125 gives 13.
                        int Percent = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(type, index, 0) * 100);

                        if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) != 0) {
                            LevelLabel.text = "Lv." + DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex);
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        } else if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) == 0) {
                            LevelLabel.text = string.Empty;
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(type, index, 1) * 100));
                        } else {
                            LevelLabel.text = "Lv.Max";
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        }
                        break;
                    case 4:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyhealupgrade_2";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle5_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        break;
                    case 5:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyhealupgrade_3";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle6_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        FairyBackgroundEffect.SetActive(true);
                        break;
                }
                break;
        }

        // Resets the sprite to the native size of the newly named sprite, so the factor below
        // starts from that size rather than from any earlier size.
        FairySprite.MakePixelPerfect();

        // Fits the sprite's width to the background. A background width of 200 and a native width
        // of 100 give a factor of 2.0, so a 100x80 sprite becomes 200x160. Height uses the same
        // factor to keep the aspect ratio, and the int casts drop any fraction.
        float scaleValue = (float)FairyBackgroundRect.width / FairySprite.width;

        FairySprite.width = (int)((float)FairySprite.width * scaleValue);
        FairySprite.height = (int)((float)FairySprite.height * scaleValue);

        // Stored only here, after the visuals are set; ButtonClick re-reads the entry itself,
        // while CellUpdate and ClickUpgradeFairy use this stored value.
        m_FairyInfo = newfairy;

        // The entry's name is a localization key, not display text.
        FairyNameLabel.text = TextManager.instance.GetText(newfairy.strName);

        // Open shows the use button, Purchase shows the buy button with its price, and Use shows
        // the use label instead of a button. Any other state leaves the buttons as they were.
        switch (newfairy.ePurchaseState) {
            case DefineEnum.FairyState.Open:
                FairyUpgradeButton.SetActive(possibleUpgrade);
                FairyUseButton.SetActive(true);
                BuyButton.SetActive(false);
                FairyUseButtonLabel.gameObject.SetActive(false);
                break;
            case DefineEnum.FairyState.Purchase:
                FairyUpgradeButton.SetActive(false);
                FairyUseButton.SetActive(false);
                BuyButton.SetActive(true);
                // Price shown as "x " followed by nFairyPrice, for example "x 300".
                MGLabel.text = "x " + newfairy.nFairyPrice;
                FairyUseButtonLabel.gameObject.SetActive(false);
                break;
            case DefineEnum.FairyState.Use:
                FairyUpgradeButton.SetActive(possibleUpgrade);
                FairyUseButton.SetActive(false);
                BuyButton.SetActive(false);
                FairyUseButtonLabel.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Re-reads the entry, then branches on its state: Purchase spends stones or opens the store
    /// popup, Open calls FairyChange, and any other state does nothing.
    /// </summary>
    public void ButtonClick() {
        switch (eType) {
            case DefineEnum.FairyType.Attaker:
                // Re-reading the list each click means a state written to the entry since
                // DataSetting ran is the one checked below.
                m_FairyInfo = DataManager.instance.vAttackerFairyInfo[m_nIndex];
                break;
            case DefineEnum.FairyType.Healer:
                m_FairyInfo = DataManager.instance.vHealerFairyInfo[m_nIndex];
                break;
        }
        if (m_FairyInfo.ePurchaseState == DefineEnum.FairyState.Purchase) {
            // Affordable when the price is at most m_nMagicStone. With a price of 300, 300 stones
            // buys and 299 stones falls through to the store popup without spending anything.
            if (m_FairyInfo.nFairyPrice <= DataManager.instance.m_nMagicStone) {
                DataManager.instance.UseMagicStone(m_FairyInfo.nFairyPrice);
                // Changes the shared DataManager entry through the reference held in m_FairyInfo.
                m_FairyInfo.ePurchaseState = DefineEnum.FairyState.Open;

                // Log detail is offset by index. Attacker uses 12 plus index and healer uses 17
                // plus index, so attacker index 2 logs 14 and healer index 0 logs 17.
                switch(eType) {
                    case DefineEnum.FairyType.Attaker:
                        HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_FAIRY, (LogEventDetail)(12 + m_nIndex));
                        break;
                    case DefineEnum.FairyType.Healer:
                        HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_FAIRY, (LogEventDetail)(17 + m_nIndex));
                        break;
                }

                // After FairyChange the buttons take the layout DataSetting uses for the Use
                // state, with upgrade visibility queried again after the purchase.
                DataManager.instance.FairyChange(eType, m_nIndex);

                FairyUpgradeButton.SetActive(DataManager.instance.GetFairyPossibleUpgrade(eType, m_nIndex));
                FairyUseButton.SetActive(false);
                BuyButton.SetActive(false);
                FairyUseButtonLabel.gameObject.SetActive(true);

                // An nFairySkillType of 1 goes to LevelupFairy, and any other value goes to
                // FairyBuy. Both calls take the entry's own type and index fields rather than
                // eType and m_nIndex.
                if (m_FairyInfo.nFairySkillType != 1)
                    DataManager.instance.FairyBuy(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex);
                else
                    DataManager.instance.LevelupFairy(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex);

                // Runs after the buy or level-up call so the level and skill texts are recomputed
                // from DataManager's current values.
                InformationUpdate();

                // The parent popup, the character stat list and the store products are refreshed
                // in turn after this cell.
                m_Parent.DataUpdate();
                ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);

                DataManager.instance.StoreProductRefresh();

                // Saving comes last, after the stone spend, the state change and the buy or
                // level-up call.
                DataManager.instance.SaveDataFile();
            } else {
                // Nothing is spent and the state is unchanged; the store popup is laid over the
                // current one.
                PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap);
            }
        } else if (m_FairyInfo.ePurchaseState == DefineEnum.FairyState.Open) {
            // This path does not redraw this cell's buttons; it only refreshes the character stat
            // list and saves.
            DataManager.instance.FairyChange(eType, m_nIndex);

            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);

            DataManager.instance.SaveDataFile();
        }

    }

    /// <summary>
    /// Toggles buttons from the stored m_FairyInfo without re-reading the list. Only Open and Use
    /// are handled, so in Purchase or any other state the buttons stay as they are. The stored
    /// reference shares state with the list entry, so its ePurchaseState reflects writes made
    /// through that entry.
    /// </summary>
    public void CellUpdate() {
        switch (m_FairyInfo.ePurchaseState) {
            case DefineEnum.FairyState.Open:
                FairyUpgradeButton.SetActive(DataManager.instance.GetFairyPossibleUpgrade(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex));
                FairyUseButton.SetActive(true);
                BuyButton.SetActive(false);
                FairyUseButtonLabel.gameObject.SetActive(false);
                break;
            case DefineEnum.FairyState.Use:
                FairyUpgradeButton.SetActive(DataManager.instance.GetFairyPossibleUpgrade(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex));
                FairyUseButton.SetActive(false);
                BuyButton.SetActive(false);
                FairyUseButtonLabel.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Repeats the sprite-name and per-index skill and level part of DataSetting using the stored
    /// eType and m_nIndex. It does not repeat MakePixelPerfect, the rescale, the name, the upgrade
    /// label text or the buttons, so the sprite keeps the size set when the cell was bound.
    /// </summary>
    public void InformationUpdate() {
        // Queried again so the level text follows the current upgrade availability, for example
        // right after a purchase.
        bool possibleUpgrade = DataManager.instance.GetFairyPossibleUpgrade(eType, m_nIndex);

        DefineStruct.FairyInfo newfairy = null;

        switch (eType) {
            case DefineEnum.FairyType.Attaker:
                newfairy = DataManager.instance.vAttackerFairyInfo[m_nIndex];

                FairySprite.spriteName = "fairyattack" + (m_nIndex + 1);
                switch (m_nIndex) {
                    case 0:
                        FairySkillSprite.gameObject.SetActive(false);
                        FairySkillLabel.gameObject.SetActive(false);
                        FairySkillCommentLabel.gameObject.SetActive(false);
                        FirstFairyTextLabelObject.SetActive(true);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyattackupgrade_1";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle1_2");
                        // Percent takes its type and index from m_FairyInfo's fields, while the
                        // level checks below use newfairy, freshly read from the list.
                        int Percent = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex, 0) * 100);

                        LevelLabel.gameObject.SetActive(true);

                        if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) != 0) {
                            LevelLabel.text = "Lv." + DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex);
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        } else if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) == 0) {
                            LevelLabel.text = string.Empty;
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(newfairy.nFairyType, newfairy.nFairyIndex, 1) * 100));
                        } else {
                            LevelLabel.text = "Lv.Max";
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        }
                        break;
                    case 4:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyattackupgrade_2";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle2_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        break;
                    case 5:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyattackupgrade_3";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle3_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        FairyBackgroundEffect.SetActive(true);
                        break;
                }
                break;
            case DefineEnum.FairyType.Healer:
                newfairy = DataManager.instance.vHealerFairyInfo[m_nIndex];

                FairySprite.spriteName = "fairyheal" + (m_nIndex + 1);
                switch (m_nIndex) {
                    case 0:
                        FairySkillSprite.gameObject.SetActive(false);
                        FairySkillLabel.gameObject.SetActive(false);
                        FairySkillCommentLabel.gameObject.SetActive(false);
                        FirstFairyTextLabelObject.SetActive(true);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyhealupgrade_1";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle4_2");
                        // Same split as the attacker case: the percent comes from m_FairyInfo's
                        // fields, and the level checks use newfairy.
                        int Percent = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex, 0) * 100);

                        if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) != 0) {
                            LevelLabel.text = "Lv." + DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex);
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        } else if (possibleUpgrade && DataManager.instance.GetFairyNowLevel(newfairy.nFairyType, newfairy.nFairyIndex) == 0) {
                            LevelLabel.text = string.Empty;
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(newfairy.nFairyType, newfairy.nFairyIndex, 1) * 100));
                        } else {
                            LevelLabel.text = "Lv.Max";
                            FairySkillCommentLabel.text = string.Format(TextManager.instance.GetText(newfairy.strSkillComment), Percent);
                        }
                        break;
                    case 4:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyhealupgrade_2";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle5_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        break;
                    case 5:
                        FairySkillSprite.gameObject.SetActive(true);
                        FairySkillLabel.gameObject.SetActive(true);
                        FairySkillCommentLabel.gameObject.SetActive(true);
                        FirstFairyTextLabelObject.SetActive(false);
                        FairySkillSprite.spriteName = "fairyhealupgrade_3";
                        FairySkillLabel.text = TextManager.instance.GetText("PetAbilityTitle6_2");
                        FairySkillCommentLabel.text = TextManager.instance.GetText(newfairy.strSkillComment);
                        FairyBackgroundEffect.SetActive(true);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Opens the upgrade popup as an overlay and hands it the stored entry and this cell.
    /// DataSetting must have run first, or m_FairyInfo is still null.
    /// </summary>
    public void ClickUpgradeFairy() {
        GameObject obj = PopupManager.instance.CreatePopup(DefineEnum.PopupType.FairyUpgradePopup, DefineEnum.PopupAddType.Overlap);
        obj.GetComponent<FairyUpgradePopup>().FairySetting(m_FairyInfo, this);
    }
}
