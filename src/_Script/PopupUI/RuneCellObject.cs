/*
 * Shows one rune upgrade row inside RunePopup. DataSetting stores the rune type, index and parent
 * and picks the icon and title. It then shows either the current-to-next value with the next cost
 * or, once the rune is complete, the final value with the button replaced by a complete mark.
 * Update recolors the button every frame from isPossibleRuneLevelup. ButtonClick levels the rune,
 * redraws the row, refreshes the parent popup and the character stat list, and sets the character
 * new-button badge.
 */
using UnityEngine;
using DefineEnum;

using HDTextLanguage;
using DefineStruct;
using DormeBex;

public class RuneCellObject : MonoBehaviour
{
    public UISprite RuneSprite;
    public UILabel RuneTitleLabel;
    public UILabel RuneTextLabel;
    public UILabel RuneBuyLabel;
    public UILabel RuneLevelLabel;

    public GameObject UpgradeButtonObject;
    public GameObject CompleteObject;

    public UIButton UpgradeButton;
    public UISprite UpgradeButtonSprite;

    /// <summary>
    /// Rune this row shows. GetDefaultValue, Update and ButtonClick all read it, so DataSetting
    /// must run first.
    /// </summary>
    private RuneType eType;

    FairyInfo m_FairyInfo;
    string format = "{0:0.00}";
    /// <summary>
    /// Two decimals and a percent sign, so 7.5 prints as 7.50%.
    /// </summary>
    string formatPer = "{0:0.00}%";
    RunePopup m_Parent;

    public int m_nIndex;

    void Awake()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        RuneTitleLabel.text = TextManager.instance.GetText("RunePopupTitleText");
        RuneTextLabel.text = TextManager.instance.GetText("RunePopupLittleText");
        TextManager.instance.SetFont(RuneTitleLabel);
        TextManager.instance.SetFont(RuneTextLabel);
        TextManager.instance.SetFont(RuneBuyLabel);
    }

    /// <summary>
    /// Each shown value is a base from GetDefaultValue plus the rune's ability at offset 0
    /// (current) or 1 (next). For example, a base of 5 with abilities 2.5 and 3 reads 7.50% -&gt;
    /// 8.00%.
    /// </summary>
    public void DataSetting(RuneType type, int index, RunePopup parent)
    {
        m_nIndex = index;
        eType = type;
        m_Parent = parent;
        float nDefaultValue = GetDefaultValue();

        switch (type)
        {
            case RuneType.Speed:
                RuneSprite.spriteName = "ui_runic_1";
                RuneTitleLabel.text = TextManager.instance.GetText("RunePopup_AttackSpeed");
                break;
            case RuneType.Critical:
                RuneSprite.spriteName = "ui_runic_5";
                RuneTitleLabel.text = TextManager.instance.GetText("RunePopup_Critical");                
                break;
            case RuneType.Escape:
                RuneSprite.spriteName = "ui_runic_2";
                RuneTitleLabel.text = TextManager.instance.GetText("RunePopup_Dex");                
                break;
            case RuneType.Attack:
                RuneSprite.spriteName = "ui_runic_3";
                RuneTitleLabel.text = TextManager.instance.GetText("RunePopup_FairyAttack");                
                break;
            case RuneType.Heal:
                RuneSprite.spriteName = "ui_runic_4";
                RuneTitleLabel.text = TextManager.instance.GetText("RunePopup_FairyHeal");                
                break;

        }
        // An incomplete rune shows the cost for its stored level, followed by the localized
        // RunePopupTitleText text.
        bool isComplete = DataManager.instance.isCompleteRuneLevelUp(eType);
        if (isComplete == false)
        {
            if (eType == RuneType.Speed)
            {
                RuneTextLabel.text = string.Format(formatPer, nDefaultValue + DataManager.instance.GetRuneAbillityValue(type, 0)) + " -> " + string.Format(formatPer, nDefaultValue + DataManager.instance.GetRuneAbillityValue(type, 1));
            }
            else
            {
                RuneTextLabel.text = string.Format(formatPer, nDefaultValue + DataManager.instance.GetRuneAbillityValue(type, 0)) + " -> " + string.Format(formatPer, nDefaultValue + DataManager.instance.GetRuneAbillityValue(type, 1));
            }
            RuneBuyLabel.text = DataManager.instance.GetRuneData(eType, DataManager.instance.m_vRuneInfoList[eType].nRuneLevel).nCost + TextManager.instance.GetText("RunePopupTitleText");
            UpgradeButton.normalSprite = "ui_skinbt_01";
            UpgradeButtonSprite.spriteName = "ui_skinbt_01";
        }
        else
        {
            if (eType == RuneType.Speed)
            {
                RuneTextLabel.text = string.Format(formatPer, nDefaultValue + DataManager.instance.GetRuneAbillityValue(eType, 0));
            }
            else
            {
                RuneTextLabel.text = string.Format(formatPer, nDefaultValue + DataManager.instance.GetRuneAbillityValue(eType, 0));
            }
            // A finished rune swaps the upgrade button for the complete mark, which also stops
            // Update from changing the button.
            UpgradeButtonObject.SetActive(false);
            CompleteObject.SetActive(true);            
        }
        // Stored levels start at 0, so a stored level of 0 shows as Lv.1.
        RuneLevelLabel.text = "Lv." + (DataManager.instance.m_vRuneInfoList[eType].nRuneLevel + 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame so the button art follows changes made elsewhere without needing a
        // callback.
        if (CompleteObject.activeSelf == false)
        {
            if (DataManager.instance.isPossibleRuneLevelup(eType) == true)
            {
                UpgradeButton.normalSprite = "ui_skinbt_01";
                UpgradeButtonSprite.spriteName = "ui_skinbt_01";
            }
            else
            {
                UpgradeButton.normalSprite = "ui_skill_19";
                UpgradeButtonSprite.spriteName = "ui_skill_19";
            }
        }
    }

    /// <summary>
    /// Base value the rune bonus is added to. It is the hero's CtPercent value for Critical, the
    /// Dex value for Escape, and 0 for Speed, Attack and Heal.
    /// </summary>
    private float GetDefaultValue()
    {
        float nDefaultValue = 0;

        switch (eType)
        {

            case RuneType.Speed:
                nDefaultValue = 0;
                break;

            case RuneType.Critical:
                nDefaultValue = DataManager.instance.GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);                
                break;
            case RuneType.Escape:
                nDefaultValue = DataManager.instance.GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
                break;
            default:

                break;
        }
        return nDefaultValue;
    }

    /// <summary>
    /// Does nothing unless the rune can level up. The text is rebuilt with GetDefaultValue called
    /// again, so the Critical and Escape bases reflect current hero stats.
    /// </summary>
    public void ButtonClick()
    {
        if (DataManager.instance.isPossibleRuneLevelup(eType))
        {            
            DataManager.instance.RuneLevelup(eType);
            bool isComplete = DataManager.instance.isCompleteRuneLevelUp(eType);
            if (isComplete == false)
            {
                if (eType == RuneType.Speed)
                {
                    RuneTextLabel.text = string.Format(formatPer, GetDefaultValue()  + DataManager.instance.GetRuneAbillityValue(eType, 0)) + " -> " + string.Format(formatPer, GetDefaultValue() + DataManager.instance.GetRuneAbillityValue(eType, 1));
                }
                else
                {
                    RuneTextLabel.text = string.Format(formatPer, GetDefaultValue() + DataManager.instance.GetRuneAbillityValue(eType, 0)) + " -> " + string.Format(formatPer, GetDefaultValue() + DataManager.instance.GetRuneAbillityValue(eType, 1));
                }
                RuneBuyLabel.text = DataManager.instance.GetRuneData(eType, DataManager.instance.m_vRuneInfoList[eType].nRuneLevel).nCost + TextManager.instance.GetText("RunePopupTitleText");
            }
            else
            {
                if (eType == RuneType.Speed)
                {
                    RuneTextLabel.text = string.Format(formatPer, GetDefaultValue() + DataManager.instance.GetRuneAbillityValue(eType, 0));
                }
                else
                {
                    RuneTextLabel.text = string.Format(formatPer, GetDefaultValue() + DataManager.instance.GetRuneAbillityValue(eType, 0));
                }
                UpgradeButtonObject.SetActive(false);
                CompleteObject.SetActive(true);
            }
            // Tells the parent popup and the character stat tab list to refresh their own views.
            m_Parent.DataUpdate();

            ListManager.GetInstance().UpgradeAllCell(ListViewType.CharacterStatTab);

            RuneLevelLabel.text = "Lv." + (DataManager.instance.m_vRuneInfoList[eType].nRuneLevel + 1);
            EffectManager.instance.UIEffect(EffectType.CharacterUpgradeEffect, RuneSprite.transform);
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, volume: 0.5f);
            // The character new-button badge stays on if isUpgradePossible is true or if any rune
            // type cast from 0 to 4 can still level up. The scan stops at the first match.
            bool RuneButtonCheck = DataManager.instance.isUpgradePossible();
            for (int i = 0; i < 5; i++)
            {
                if(DataManager.instance.isPossibleRuneLevelup((RuneType)i))
                {
                    RuneButtonCheck = true;
                    break;
                }
            }
            DataManager.instance.SetNewButtonActive(GameNewButtonUIType.CHARACTER, RuneButtonCheck);
        }
    }

    public void CellUpdate()
    {

    }

 
}
