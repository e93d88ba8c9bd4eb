/*
 * Shows one upgradeable hero stat as a list cell, with its level, stat text, description, icon and
 * gold cost, and raises that stat when its button is pressed. Awake caches the localized stat
 * templates and applies fonts, then CharacterStatCellDataSet reads the stat's level and values
 * from DataManager, fills the labels and caches the level and cost. GoldCheckUpdate tints the
 * button white or grey against that cached cost. A click levels the stat through DataManager,
 * redraws the cell and refreshes the linked header cell, other lists, indicators, effects and
 * logs. UpdateData lets a list refresh either just the tint or the whole cell.
 */
using UnityEngine;

public class CharacterCellObject : CellBase
{
    public UILabel LevelLabel;
    public UILabel StatLabel;
    public UILabel CommentLabel;

    public UIButton UpgradeButton;
    public UILabel UpgradeButtonLabel;
    public UISprite EquipSprite;
    public UISprite ButtonSprite;

    /// <summary>
    /// The stat this cell edits; every switch below picks its DataManager level field, texts and
    /// log key from it.
    /// </summary>
    public DefineEnum.HeroStatType StatType;

    public GameObject YesMoneyLabel;

    /// <summary>
    /// Cost cached by CharacterStatCellDataSet and the click handler; GoldCheckUpdate compares gold
    /// against this value, not a fresh lookup.
    /// </summary>
    long UpgradeCost;
    /// <summary>
    /// Header cell passed in at setup; a successful upgrade calls its UpdateCell so it shows the
    /// new totals.
    /// </summary>
    CharacerCellUpObject InfoObject;

    public UISprite GoldSprite;

    /// <summary>
    /// Level seen at the last CharacterStatCellDataSet; isChangeInfomation compares it with
    /// DataManager to see if the stat moved since then.
    /// </summary>
    int m_nLevel;

    /// <summary>
    /// Format templates, one per stat type; CharacterStatCellDataSet fills the chosen one with two
    /// values from DataManager.
    /// </summary>
    string attackString;
    string hpString;
    string defString;
    string criString;
    string swordString;
    string healString;

    public UILabel GoldTextLabel;

    void Awake()
    {
        // Keeps x and y and sets only z to 0.
        transform.localPosition = new Vector3(
            transform.localPosition.x,
            transform.localPosition.y,
            0f
        );

        GoldTextLabel.text = HDTextLanguage.TextManager.instance.GetText("Gold");

        attackString = HDTextLanguage.TextManager.instance.GetText("CharacterCell_AttackText");
        hpString = HDTextLanguage.TextManager.instance.GetText("CharacterCell_HpText");
        defString = HDTextLanguage.TextManager.instance.GetText("CharacterCell_DefText");
        criString = HDTextLanguage.TextManager.instance.GetText("CharacterCell_CriticalText");
        swordString = HDTextLanguage.TextManager.instance.GetText("CharacterCell_BlessText");
        healString = HDTextLanguage.TextManager.instance.GetText("CharacterCell_RecoveryText");

        HDTextLanguage.TextManager.instance.SetFont(LevelLabel);
        HDTextLanguage.TextManager.instance.SetFont(StatLabel);
        HDTextLanguage.TextManager.instance.SetFont(CommentLabel);
        HDTextLanguage.TextManager.instance.SetFont(UpgradeButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(GoldTextLabel);

    }

    /// <summary>
    /// For each stat type, sets the description, the "LV. n" label, the cached level, the formatted
    /// stat text and the icon sprite, then the cost label and button tint. A type not listed leaves
    /// those labels unchanged, but the cost and tint are still updated.
    /// </summary>
    public void CharacterStatCellDataSet(DefineEnum.HeroStatType type, CharacerCellUpObject Info)
    {
        StatType = type;

        InfoObject = Info;

        switch (StatType)
        {
            case DefineEnum.HeroStatType.Att:
                CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("Character_Comment1");
                LevelLabel.text = "LV. " + DataManager.instance.m_nHeroAttLevel.ToString();
                m_nLevel = DataManager.instance.m_nHeroAttLevel;
                StatLabel.text = string.Format(attackString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));
                EquipSprite.spriteName = "characterupgrade_1";
                break;
            case DefineEnum.HeroStatType.Hp:

                string t = CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("Character_Comment3");
                CommentLabel.text = t;

                LevelLabel.text = "LV. " + DataManager.instance.m_nHeroHpLevel.ToString();
                m_nLevel = DataManager.instance.m_nHeroHpLevel;
                StatLabel.text = string.Format(hpString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));


                EquipSprite.spriteName = "characterupgrade_2";
                break;
            case DefineEnum.HeroStatType.Def:
                // t was declared in the Hp case; a declaration in one switch section is in scope
                // for the whole switch block, so later cases can assign it without declaring it.
                t = CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("Character_Comment4");
                CommentLabel.text = t;
                LevelLabel.text = "LV. " + DataManager.instance.m_nHeroDefLevel.ToString();
                m_nLevel = DataManager.instance.m_nHeroDefLevel;
                StatLabel.text = string.Format(defString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));
                EquipSprite.spriteName = "characterupgrade_3";
                break;
            case DefineEnum.HeroStatType.CtPower:

                t = CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("Character_Comment5");
                CommentLabel.text = t;

                LevelLabel.text = "LV. " + DataManager.instance.m_nHeroCriticalLevel.ToString();
                m_nLevel = DataManager.instance.m_nHeroCriticalLevel;
                StatLabel.text = string.Format(criString, DataManager.instance.GetHeroStatToLevel(), DataManager.instance.GetHeroStatToUpgradeData(StatType));
                EquipSprite.spriteName = "characterupgrade_4";
                break;
            case DefineEnum.HeroStatType.SwordAtt:
                t = CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("Character_Comment2");
                CommentLabel.text = t;
                LevelLabel.text = "LV. " + DataManager.instance.m_nHeroSwordLevel.ToString();
                m_nLevel = DataManager.instance.m_nHeroSwordLevel;
                StatLabel.text = string.Format(swordString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));
                EquipSprite.spriteName = "characterupgrade_6";
                break;
            case DefineEnum.HeroStatType.Heal:

                t = CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("Character_Comment6");
                CommentLabel.text = t;

                LevelLabel.text = "LV. " + DataManager.instance.m_nHeroRecoveryLevel.ToString();
                m_nLevel = DataManager.instance.m_nHeroRecoveryLevel;
                StatLabel.text = string.Format(healString, DataManager.instance.GetHeroStatToLevel(StatType), DataManager.instance.GetHeroStatToUpgradeData(StatType));
                EquipSprite.spriteName = "characterupgrade_5";
                break;
        }

        
        // Must come before GoldCheckUpdate, which reads UpgradeCost; calling it first would tint
        // the button against the previous level's cost.
        UpgradeCost = DataManager.instance.GetHeroStatToUpgradeCostData(StatType);
        UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, UpgradeCost);

        GoldCheckUpdate();
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Returns true only when the cached level for this stat differs from DataManager's current
    /// level; a type not listed returns false.
    /// </summary>
    bool isChangeInfomation()
    {
        switch (StatType)
        {
            case DefineEnum.HeroStatType.Att:
                if (m_nLevel != DataManager.instance.m_nHeroAttLevel)
                    return true;
                break;
            case DefineEnum.HeroStatType.SwordAtt:
                if (m_nLevel != DataManager.instance.m_nHeroSwordLevel)
                    return true;
                break;
            case DefineEnum.HeroStatType.Hp:
                if (m_nLevel != DataManager.instance.m_nHeroHpLevel)
                    return true;
                break;
            case DefineEnum.HeroStatType.Def:
                if (m_nLevel != DataManager.instance.m_nHeroDefLevel)
                    return true;
                break;
            case DefineEnum.HeroStatType.CtPower:
                if (m_nLevel != DataManager.instance.m_nHeroCriticalLevel)
                    return true;
                break;
            case DefineEnum.HeroStatType.Heal:
                if (m_nLevel != DataManager.instance.m_nHeroRecoveryLevel)
                    return true;
                break;
        }

        return false;
    }

    public void UpgradeButtonClick()
    {
        // Checks against a fresh cost lookup rather than the cached UpgradeCost, so a stale cache
        // cannot allow or block the purchase; with too little gold nothing at all happens.
        if (DataManager.instance.m_nGold >= DataManager.instance.GetHeroStatToUpgradeCostData(StatType))
        {
            DataManager.instance.CharacterStatLevelUp(StatType);
            // Re-reads the new level so the labels, m_nLevel and the cached cost match the
            // upgraded stat.
            CharacterStatCellDataSet(StatType, InfoObject);
            UpgradeCost = DataManager.instance.GetHeroStatToUpgradeCostData(StatType);
            UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, UpgradeCost);


            DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.CharacterUpgrade);

            // Hero data is rebuilt after the level-up so the header cell and the skill unlock list
            // refreshed next see the new stat values.
            DataManager.instance.GameHeroDataInit();
            InfoObject.UpdateCell();
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);

            // The character new-button marker stays on if DataManager reports an upgrade as
            // possible or any of rune types 0 to 4 can level up; the loop stops at the first rune
            // that can.
            bool isChange = DataManager.instance.isUpgradePossible();
            for (int i = 0; i < 5; i++)
            {
                if (DataManager.instance.isPossibleRuneLevelup((DefineEnum.RuneType)i))
                {
                    isChange = true;
                    break;
                }
                
            }
            DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isChange);

            EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect, EquipSprite.transform);
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press);
            // The Part6 tutorial is ended only while the highest revival wave is below 6.
            if (DataManager.instance.mHighRevivalWave < 6)
            {
                TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part6);
            }
            // The level-up effect is placed on the hero at index 0 of HeroManager, both in the
            // world and as a HUD effect.
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
            EffectManager.instance.HudEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform);
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Recovery_02);

            // Logs the stat's level after the upgrade under a per-stat key, e.g. attack going from
            // 4 to 5 logs 5.
            switch (StatType)
            {
                case DefineEnum.HeroStatType.Att:
                    {
                        HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_ATTACK, DataManager.instance.m_nHeroAttLevel);
                        break;
                    }
                case DefineEnum.HeroStatType.Def:
                    {
                        HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_DEFENCE, DataManager.instance.m_nHeroDefLevel);
                        break;
                    }
                case DefineEnum.HeroStatType.Hp:
                    {
                        HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HP, DataManager.instance.m_nHeroHpLevel);
                        break;
                    }
                case DefineEnum.HeroStatType.Heal:
                    {
                        HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HEAL, DataManager.instance.m_nHeroRecoveryLevel);
                        break;
                    }
                case DefineEnum.HeroStatType.SwordAtt:
                    {
                        HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_BREATH, DataManager.instance.m_nHeroSwordLevel);
                        break;
                    }
                case DefineEnum.HeroStatType.CtPower:
                    {
                        HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_CRITICAL, DataManager.instance.m_nHeroCriticalLevel);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Refresh hook called by list refreshes: 0 updates only the gold tint, 1 rebuilds the whole
    /// cell, and any other value does nothing.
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
    /// Full white when the player can afford the cached cost, otherwise a uniform dark grey of
    /// 81/255 on the button, its hover and pressed states and the gold icon, so hover or press
    /// never shows the button as available.
    /// </summary>
    public void GoldCheckUpdate()
    {
        if (DataManager.instance.m_nGold >= UpgradeCost)
        {
            ButtonSprite.color = new Color(1f, 1f, 1f);
            UpgradeButton.defaultColor = new Color(1f, 1f, 1f);
            UpgradeButton.hover = new Color(1f, 1f, 1f);
            UpgradeButton.pressed = new Color(1f, 1f, 1f);
            GoldSprite.color = new Color(1f, 1f, 1f);
        }
        else
        {
            ButtonSprite.color = new Color(81/255f,81/255f,81/255f);
            UpgradeButton.defaultColor = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            UpgradeButton.hover = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            UpgradeButton.pressed = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            GoldSprite.color = new Color(81 / 255f, 81 / 255f, 81 / 255f);
        }
    }
}
