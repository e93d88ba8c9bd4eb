/*
 * Drives one row of the character stat upgrade list. CharacterStatCellDataSet reads the level,
 * stat value and upgrade cost for the row's HeroStatType from DataManager and fills the labels.
 * For SwordAtt and Heal rows it also draws the five fairy skill icons and the first fairy in use.
 * UpgradeButtonClick levels the stat, rebuilds the row and notifies other systems, while
 * GoldCheckUpdate dims the button whenever gold is below the cached cost. UpdateData lets the list
 * manager choose between a gold-only refresh and a full rebuild.
 */
using UnityEngine;
using HDTextLanguage;
using DormeBex;
using System.Text;
using DefineEnum;

public class PetCellObject : CellBase
{
    public UILabel LevelLabel;
    public UILabel StatLabel;
    public UILabel CommentLabel;
    public UIButton UpgradeButton;
    public UILabel UpgradeButtonLabel;
    public UISprite EquipSprite;

    public UISprite ButtonSprite;

    /// <summary>
    /// Chooses which hero stat the row shows. CharacterStatCellDataSet sets it and every other
    /// method here reads it, so it must be set before UpgradeButtonClick, UseFairyIconSetting or
    /// UpdateData run.
    /// </summary>
    public DefineEnum.HeroStatType StatType;

    public GameObject YesMoneyLabel;

    public UISprite PetSprite;
    public UILabel PetSkillLabel;

    public UIWidget PetBackgroundRect;

    public UISprite[] FairySkillSprite;
    public UILabel[] FairySkillLabel;
    public UILabel StrongLabel;
    public UISprite GoldSprite;

    /// <summary>
    /// Cost of the next level, cached from DataManager. GoldCheckUpdate compares gold against this
    /// value, so it is 0 and the button looks affordable until the first data set.
    /// </summary>
    long UpgradeCost;

    /// <summary>
    /// Level seen at the last data set, compared with DataManager's live level in
    /// isChangeInfomation.
    /// </summary>
    private int m_nLevel;

    /// <summary>
    /// Format strings with two placeholders, filled with the stat's level value and its upgrade
    /// data for SwordAtt and Heal rows.
    /// </summary>
    private string swordString;
    private string healString;

    public UILabel GoldTextLabel;
    public UILabel SkinChangeLabel;

    /// <summary>
    /// Row handed in by the caller; it is refreshed with UpdateCell after each upgrade and passed
    /// back in on rebuilds.
    /// </summary>
    CharacerCellUpObject InfoObject;

    void Awake()
    {
        // Keeps x and y but flattens z to 0, so the row lies in its parent's plane.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        // Localized texts are fetched once here; the two format strings are fetched again later if
        // they are still empty.
        GoldTextLabel.text = TextManager.instance.GetText("Gold");
        SkinChangeLabel.text = TextManager.instance.GetText("PetChangeButton");
        swordString = TextManager.instance.GetText("CharacterCell_BlessText");
        healString = TextManager.instance.GetText("CharacterCell_RecoveryText");
        StrongLabel.text = TextManager.instance.GetText("PetCellStrongText");

        TextManager.instance.SetFont(LevelLabel);
        TextManager.instance.SetFont(StatLabel);
        TextManager.instance.SetFont(CommentLabel);
        TextManager.instance.SetFont(UpgradeButtonLabel);
        TextManager.instance.SetFont(PetSkillLabel);
        TextManager.instance.SetFont(StrongLabel);

        TextManager.instance.SetFont(GoldTextLabel);
        TextManager.instance.SetFont(SkinChangeLabel);

        TextManager.instance.SetFont(PetSkillLabel);

        // Each fairy skill label also gets the localized font; the array length comes from the
        // inspector.
        int nFiarySkillLabelCount = FairySkillLabel.Length;
        for (int i = 0; i < nFiarySkillLabelCount; i++) TextManager.instance.SetFont(FairySkillLabel[i]);
    }

    /// <summary>
    /// Rebuilds the whole row for type and stores Info for later refreshes. The order of steps
    /// matters. The first switch writes gray defaults for the fairy icons, UseFairyIconSetting then
    /// recolors them by fairy state, and the second switch shows the fairy in use. GoldCheckUpdate
    /// runs last so it sees the new UpgradeCost. A type outside the six handled cases leaves the
    /// labels unchanged but still updates the cost and the button color.
    /// </summary>
    public void CharacterStatCellDataSet(DefineEnum.HeroStatType type, CharacerCellUpObject Info)
    {

        // The Heal and SwordAtt branches pass these strings to string.Format, so they are reloaded
        // if Awake has not filled them.
        if (string.IsNullOrEmpty(swordString))
        {
            swordString = TextManager.instance.GetText("CharacterCell_BlessText");
        }

        if (string.IsNullOrEmpty(healString))
        {
            healString = TextManager.instance.GetText("CharacterCell_RecoveryText");
        }

        // Shared builder. It first holds the level text, then is cleared and reused for the pet
        // skill line.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        this.StatType = type;
        InfoObject = Info;

        switch (StatType)
        {
            // Plain stats show only the level and the upgrade data. These four cases leave the
            // fairy icons, the pet sprite and the pet skill label untouched.
            case HeroStatType.Att:
                CommentLabel.text = "공격력";
                sb.Append("LV. ");
                sb.Append(DataManager.instance.m_nHeroAttLevel);
                LevelLabel.text = sb.ToString();
                m_nLevel = DataManager.instance.m_nHeroAttLevel;
                this.StatLabel.text = DataManager.instance.GetHeroStatToUpgradeData(StatType).ToString();
                break;
            case HeroStatType.Hp:
                CommentLabel.text = "체력";
                sb.Append("LV. ");
                sb.Append(DataManager.instance.m_nHeroHpLevel);
                LevelLabel.text = sb.ToString();
                m_nLevel = DataManager.instance.m_nHeroHpLevel;
                this.StatLabel.text = DataManager.instance.GetHeroStatToUpgradeData(StatType).ToString();
                break;
            case HeroStatType.Def:
                CommentLabel.text = "방어력";
                sb.Append("LV. ");
                sb.Append(DataManager.instance.m_nHeroDefLevel);
                LevelLabel.text = sb.ToString();
                m_nLevel = DataManager.instance.m_nHeroDefLevel;
                this.StatLabel.text = DataManager.instance.GetHeroStatToUpgradeData(StatType).ToString();
                break;
            case HeroStatType.CtPower:
                CommentLabel.text = "치명타";
                sb.Append("LV. ");
                sb.Append(DataManager.instance.m_nHeroCriticalLevel);
                LevelLabel.text = sb.ToString();
                m_nLevel = DataManager.instance.m_nHeroCriticalLevel;
                this.StatLabel.text = DataManager.instance.GetHeroStatToUpgradeData(StatType).ToString();
                break;
            // Heal and SwordAtt rows list five fairy skill slots. Slots 0 to 2 share the tier 1
            // icon and title, slot 3 uses tier 2 and slot 4 uses tier 3. All of them start gray
            // here, and the arrays must hold at least five entries or these lines throw.
            case HeroStatType.Heal:
                CommentLabel.text = TextManager.instance.GetText("Character_Comment6");
                sb.Append("LV. ");
                sb.Append(DataManager.instance.m_nHeroRecoveryLevel);
                LevelLabel.text = sb.ToString();
                m_nLevel = DataManager.instance.m_nHeroRecoveryLevel;
                this.StatLabel.text = string.Format(healString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));

                EquipSprite.spriteName = "characterupgrade_5";

                FairySkillSprite[0].spriteName = "fairyhealupgrade_1_gray";
                FairySkillSprite[1].spriteName = "fairyhealupgrade_1_gray";
                FairySkillSprite[2].spriteName = "fairyhealupgrade_1_gray";
                FairySkillSprite[3].spriteName = "fairyhealupgrade_2_gray";
                FairySkillSprite[4].spriteName = "fairyhealupgrade_3_gray";


                FairySkillLabel[0].text = TextManager.instance.GetText("PetAbilityTitle4");
                FairySkillLabel[1].text = TextManager.instance.GetText("PetAbilityTitle4");
                FairySkillLabel[2].text = TextManager.instance.GetText("PetAbilityTitle4");
                FairySkillLabel[3].text = TextManager.instance.GetText("PetAbilityTitle5");
                FairySkillLabel[4].text = TextManager.instance.GetText("PetAbilityTitle6");

                break;
            case HeroStatType.SwordAtt:
                CommentLabel.text = TextManager.instance.GetText("Character_Comment2");
                sb.Append("LV. ");
                sb.Append(DataManager.instance.m_nHeroSwordLevel);
                LevelLabel.text = sb.ToString();
                m_nLevel = DataManager.instance.m_nHeroSwordLevel;
                this.StatLabel.text = string.Format(swordString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));

                EquipSprite.spriteName = "characterupgrade_6";

                FairySkillSprite[0].spriteName = "fairyattackupgrade_1_gray";
                FairySkillSprite[1].spriteName = "fairyattackupgrade_1_gray";
                FairySkillSprite[2].spriteName = "fairyattackupgrade_1_gray";
                FairySkillSprite[3].spriteName = "fairyattackupgrade_2_gray";
                FairySkillSprite[4].spriteName = "fairyattackupgrade_3_gray";


                FairySkillLabel[0].text = TextManager.instance.GetText("PetAbilityTitle1");
                FairySkillLabel[1].text = TextManager.instance.GetText("PetAbilityTitle1");
                FairySkillLabel[2].text = TextManager.instance.GetText("PetAbilityTitle1");
                FairySkillLabel[3].text = TextManager.instance.GetText("PetAbilityTitle2");
                FairySkillLabel[4].text = TextManager.instance.GetText("PetAbilityTitle3");
                break;
        }

        // The cost is cached so that GoldCheckUpdate and the button label use the same number.
        UpgradeCost = DataManager.instance.GetHeroStatToUpgradeCostData(StatType);

        UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, UpgradeCost);

        // Empties the builder so the level text does not prefix the pet skill line.
        sb.Remove(0, sb.Length);

        UseFairyIconSetting();

        // Only the first fairy in the Use state is shown, because the inner break stops the scan.
        // If no fairy is in use, PetSkillLabel and PetSprite keep whatever they showed before.
        switch (StatType)
        {
            case HeroStatType.SwordAtt:
                int fairyAttackerCount = DataManager.instance.vAttackerFairyInfo.Count;
                for(int i = 0; i<fairyAttackerCount; i++)
                {
                    if (DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == FairyState.Use)
                    {
                        // The ability is a fraction turned into a whole percent rounded up. For
                        // example, 0.125 becomes 12.5 and then 13, which fills the skill comment's
                        // placeholder.
                        int nPercent = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(DataManager.instance.vAttackerFairyInfo[i].nFairyType, DataManager.instance.vAttackerFairyInfo[i].nFairyIndex, 0)* 100f);
                        sb.Append(TextManager.instance.GetText(DataManager.instance.vAttackerFairyInfo[i].strName));
                        sb.Append(" : ");
                        sb.Append(string.Format(TextManager.instance.GetText(DataManager.instance.vAttackerFairyInfo[i].strSkillComment), nPercent));
                        PetSkillLabel.text = sb.ToString();

                        // Sprite names count from 1 while the list counts from 0, so the fairy at
                        // index 2 draws fairyattack3.
                        PetSprite.spriteName = "fairyattack" + (i+1).ToString();
                        // Resets the sprite to its native size, then scales both sides by the
                        // background width over the native width. A 100x150 sprite in a 200-wide
                        // background becomes 200x300 and keeps its aspect ratio; the int casts
                        // truncate any fractions.
                        PetSprite.MakePixelPerfect();
                        float fPersonalData = (float)PetBackgroundRect.width / (float)PetSprite.width;
                        PetSprite.width = (int)(PetSprite.width * fPersonalData);
                        PetSprite.height = (int)(PetSprite.height * fPersonalData);
                        break;
                    }
                }
                break;
            case HeroStatType.Heal:
                int fairyHealerCount = DataManager.instance.vHealerFairyInfo.Count;
                for(int i = 0; i<fairyHealerCount; i++)
                {
                    if (DataManager.instance.vHealerFairyInfo[i].ePurchaseState == FairyState.Use)
                    {
                        int nPercent = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(DataManager.instance.vHealerFairyInfo[i].nFairyType, DataManager.instance.vHealerFairyInfo[i].nFairyIndex, 0)* 100f);
                        sb.Append(TextManager.instance.GetText(DataManager.instance.vHealerFairyInfo[i].strName));
                        sb.Append(" : ");
                        sb.Append(string.Format(TextManager.instance.GetText(DataManager.instance.vHealerFairyInfo[i].strSkillComment), nPercent));
                        PetSkillLabel.text = sb.ToString();

                        // Uses the same naming and width fitting as the attacker branch, with
                        // fairyheal sprite names.
                        PetSprite.spriteName = "fairyheal" + (i+1).ToString();
                        PetSprite.MakePixelPerfect();

                        float fPersonalData = (float)PetBackgroundRect.width / (float)PetSprite.width;
                        PetSprite.width = (int)(PetSprite.width * fPersonalData);
                        PetSprite.height = (int)(PetSprite.height * fPersonalData);
                        break;
                    }
                }
                break;
            default:
                break;
        }
        GoldCheckUpdate();
    }

    /// <summary>
    /// Colors the five fairy skill icons for SwordAtt and Heal rows from each fairy's purchase
    /// state; other stat types do nothing. Fairy i in the list maps to icon slot i-1, so the fairy
    /// at index 0 changes no icon and indexes above 5 are ignored. A fairy in the NotPurchase or
    /// Use state gets the full-color icon, and any other state gets the gray one.
    /// </summary>
    public void UseFairyIconSetting()
    {
        switch (StatType)
        {
            case HeroStatType.SwordAtt:
                int fairyAttackerCount = DataManager.instance.vAttackerFairyInfo.Count;
                for (int i = 0; i < fairyAttackerCount; i++)
                {
                    if (DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == FairyState.NotPurchase || DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == FairyState.Use)
                    {
                        // Indexes 1 to 3 use tier 1 art, 4 uses tier 2 and 5 uses tier 3, matching
                        // the titles set in CharacterStatCellDataSet.
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                FairySkillSprite[i - 1].spriteName = "fairyattackupgrade_1";
                                break;
                            case 4:
                                FairySkillSprite[i - 1].spriteName = "fairyattackupgrade_2";
                                break;
                            case 5:
                                FairySkillSprite[i - 1].spriteName = "fairyattackupgrade_3";
                                break;
                        }
                    }
                    else
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                FairySkillSprite[i - 1].spriteName = "fairyattackupgrade_1_gray";
                                break;
                            case 4:
                                FairySkillSprite[i - 1].spriteName = "fairyattackupgrade_2_gray";
                                break;
                            case 5:
                                FairySkillSprite[i - 1].spriteName = "fairyattackupgrade_3_gray";
                                break;
                        }
                    }
                }
                break;
            // Same slot mapping for the healer list, with fairyheal art.
            case HeroStatType.Heal:
                int fairyHealerCount = DataManager.instance.vHealerFairyInfo.Count;
                for (int i = 0; i < fairyHealerCount; i++)
                {
                    if (DataManager.instance.vHealerFairyInfo[i].ePurchaseState == FairyState.NotPurchase || DataManager.instance.vHealerFairyInfo[i].ePurchaseState == FairyState.Use)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                FairySkillSprite[i - 1].spriteName = "fairyhealupgrade_1";
                                break;
                            case 4:
                                FairySkillSprite[i - 1].spriteName = "fairyhealupgrade_2";
                                break;
                            case 5:
                                FairySkillSprite[i - 1].spriteName = "fairyhealupgrade_3";
                                break;
                        }
                    }
                    else
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                FairySkillSprite[i - 1].spriteName = "fairyhealupgrade_1_gray";
                                break;
                            case 4:
                                FairySkillSprite[i - 1].spriteName = "fairyhealupgrade_2_gray";
                                break;
                            case 5:
                                FairySkillSprite[i - 1].spriteName = "fairyhealupgrade_3_gray";
                                break;
                        }
                    }
                }
                break;
        }
    }

    void LateUpdate()
    {
     
    }

    /// <summary>
    /// Reports whether DataManager's level for StatType differs from m_nLevel, which means the row
    /// is out of date. Types without a case return false.
    /// </summary>
    private bool isChangeInfomation()
    {
        switch(StatType)
        {
            case HeroStatType.Att:
                if (m_nLevel != DataManager.instance.m_nHeroAttLevel) return true;
                break;
            case HeroStatType.SwordAtt:
                if (m_nLevel != DataManager.instance.m_nHeroSwordLevel) return true;
                break;
            case HeroStatType.Hp:
                if (m_nLevel != DataManager.instance.m_nHeroHpLevel) return true;
                break;
            case HeroStatType.Def:
                if (m_nLevel != DataManager.instance.m_nHeroDefLevel) return true;
                break;
            case HeroStatType.CtPower:
                if (m_nLevel != DataManager.instance.m_nHeroCriticalLevel) return true;
                break;
            case HeroStatType.Heal:
                if (m_nLevel != DataManager.instance.m_nHeroRecoveryLevel) return true;
                break;
        }
        return false;
    }


    /// <summary>
    /// Runs only when gold covers the live cost for StatType; with too little gold the click does
    /// nothing. After the level-up it rebuilds the row and raises both stat refresh flags. It then
    /// re-reads the cost for the label, counts the achievement, reinitializes hero data and
    /// refreshes InfoObject and all SkillUnlockCheck cells. Finally it plays effects and sounds and
    /// logs the new level.
    /// </summary>
    public void UpgradeButtonClick()
    {
        if (DataManager.instance.m_nGold >= DataManager.instance.GetHeroStatToUpgradeCostData(StatType))
        {
            DataManager.instance.CharacterStatLevelUp(StatType);
            // Rebuilds after the level change so the labels, cost and button color show the new
            // level.
            CharacterStatCellDataSet(StatType, InfoObject);
            DataManager.instance.m_bChangeCharacterStatRefreshFlag = true;
            DataManager.instance.m_bEquipCharacterStatRefreshFlag = true;

            UpgradeCost = DataManager.instance.GetHeroStatToUpgradeCostData(StatType);

            UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, UpgradeCost);

            DataManager.instance.UpAddAchievementCount(AchievementConditionType.CharacterUpgrade);

            DataManager.instance.GameHeroDataInit();

            InfoObject.UpdateCell();

            ListManager.GetInstance().UpgradeAllCell(ListViewType.SkillUnlockCheck);

            // While mHighRevivalWave is below 6, an upgrade also ends the Part6 tutorial.
            if (DataManager.instance.mHighRevivalWave < 6) TutorialManager.instance.TutorialEnd(TutorialType.Part6);

            EffectManager.instance.UIEffect(EffectType.CharacterUpgradeEffect, EquipSprite.transform);
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, volume: 0.5f);
            // The level-up effects play on the first entry of HeroManager, so that list must not
            // be empty.
            EffectManager.instance.PlayEffect(EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
            EffectManager.instance.HudEffect(EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform, 0, false);
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Recovery_02, volume: 0.5f);

            DataManager.instance.FairyAttackSpriteChange();

            // Logs the stat's level after the upgrade under that stat's log key; types without a
            // case are not logged.
            switch (StatType)
            {
                case HeroStatType.Att:
                    HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_ATTACK, DataManager.instance.m_nHeroAttLevel);
                    break;

                case HeroStatType.Def:
                    HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_DEFENCE, DataManager.instance.m_nHeroDefLevel);
                    break;

                case HeroStatType.Hp:
                    HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HP, DataManager.instance.m_nHeroHpLevel);
                    break;

                case HeroStatType.Heal:
                    HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HEAL, DataManager.instance.m_nHeroRecoveryLevel);
                    break;

                case HeroStatType.SwordAtt:
                    HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_BREATH, DataManager.instance.m_nHeroSwordLevel);
                    break;

                case HeroStatType.CtPercent:
                    HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_CRITICAL, DataManager.instance.m_nHeroCriticalLevel);
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the fairy change popup over the current popups. It sets the popup to attacker fairies
    /// for SwordAtt or healer fairies for Heal; for other stat types the popup opens without
    /// DataSetting being called.
    /// </summary>
    public void FairyChangePopupClick()
    {
        GameObject popup = PopupManager.instance.CreatePopup(PopupType.FairyChangePopup, DefineEnum.PopupAddType.Overlap);

        switch(StatType)
        {
            case HeroStatType.SwordAtt:
                popup.GetComponent<FairyChangePopup>().DataSetting(FairyType.Attaker);
                break;
            case HeroStatType.Heal:
                popup.GetComponent<FairyChangePopup>().DataSetting(FairyType.Healer);
                break;
        }
    }

    /// <summary>
    /// A refreshType of 0 only rechecks gold against the cached cost, 1 rebuilds the row from
    /// DataManager, and any other value does nothing.
    /// </summary>
    public override void UpdateData(int refreshType)
    {
        switch (refreshType)
        {
            case 0:
                GoldCheckUpdate();
                break;
            case 1:
                CharacterStatCellDataSet(StatType, InfoObject);
                break;
        }
    }

    /// <summary>
    /// Compares current gold with the cached UpgradeCost, so the result is only correct after
    /// CharacterStatCellDataSet has set that cost. Affordable rows get white button, hover, press
    /// and gold icon colors. Otherwise all of them get the same dark gray, so hover and press show
    /// no visual change.
    /// </summary>
    public void GoldCheckUpdate()
    {
        if (DataManager.instance.m_nGold >= UpgradeCost)
        {
            ButtonSprite.color = new Color(1, 1, 1);
            UpgradeButton.defaultColor = new Color(1, 1, 1);
            UpgradeButton.hover = new Color(1, 1, 1);
            UpgradeButton.pressed = new Color(1, 1, 1);
            GoldSprite.color = new Color(1, 1, 1);
        }
        else
        {
            ButtonSprite.color = new Color(0.3176f, 0.3176f, 0.3176f);
            UpgradeButton.defaultColor = new Color(0.3176f, 0.3176f, 0.3176f);
            UpgradeButton.hover = new Color(0.3176f, 0.3176f, 0.3176f);
            UpgradeButton.pressed = new Color(0.3176f, 0.3176f, 0.3176f);
            GoldSprite.color = new Color(0.3176f, 0.3176f, 0.3176f);

        }
    }
}
