/*
 * Lets the player spend conqueror points to raise a hero's evolution by one stage, or open the
 * package offer instead. Setting loads the hero's progress and info from DataManager and calls
 * InfomationRefresh. That shows the required level, point cost, before and after bonuses and
 * sprites for the next stage, or a completion state at evolution level 4.
 * ClickEvolutionUpgradeButton checks the level and point requirements, upgrades through
 * DataManager, then refreshes this popup, the hero list and the store list. ClickPackageButton
 * opens EvolutionPackagePopup on top of this one.
 */
using UnityEngine;

public class EvolutionPopup : DormeBex.PopupBase
{
    public UILabel TitleLabel;
    public UILabel LevelLabel;
    public UILabel LeftAbilityUpLabel;
    public UILabel RightAbilityUpLabel;
    public UILabel EvolutionButtonLabel;
    public UILabel EvolutionPointLabel;
    public UILabel PackageButtonLabel;
    public UILabel LevelLessLabel;

    public UISprite LeftCharacterSprite;
    public UISprite RightCharacterSprite;

    public GameObject LevelLessObject;
    public GameObject PackageButtonObject;

    public UILabel CommentLabel;
    public UILabel AbilityLabel;
    public UILabel SpeacialCommentLabel;

    /// <summary>
    /// Sprite name pattern "{hero type value + 1}-{stage}", where the stage is evolution level + 1.
    /// </summary>
    string ImageNameOpen = "{0}-{1}";
    string CommentLabelText = "({0})";

    private DefineEnum.ConquerorType mType;
    private DefineStruct.ConquerorData cd;
    private DefineStruct.ConquerorInfo ci;
    

    /// <summary>
    /// Passes the tweens, panel and BackgroundPanel child to the base class for the Scale2 appear
    /// animation, sets fonts, then fills the texts that do not depend on the hero.
    /// </summary>
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(LevelLabel);
        HDTextLanguage.TextManager.instance.SetFont(CommentLabel);        
        HDTextLanguage.TextManager.instance.SetFont(LeftAbilityUpLabel);
        HDTextLanguage.TextManager.instance.SetFont(RightAbilityUpLabel);
        HDTextLanguage.TextManager.instance.SetFont(EvolutionButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(PackageButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(EvolutionPointLabel);
        HDTextLanguage.TextManager.instance.SetFont(LevelLessLabel);

        HDTextLanguage.TextManager.instance.SetFont(AbilityLabel);
        HDTextLanguage.TextManager.instance.SetFont(SpeacialCommentLabel);

        TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("EvolutionTitleText");
        EvolutionPointLabel.text = HDTextLanguage.TextManager.instance.GetText("EvolutionPointText");
        PackageButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("EvolutionPopup_PackageText");
        LevelLessLabel.text = HDTextLanguage.TextManager.instance.GetText("EvolutionLevelLessText");
        EvolutionButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Point");
    }

    /// <summary>
    /// Must be called after creation, because InfomationRefresh and both click handlers read the
    /// fields set here.
    /// </summary>
    public void Setting(DefineEnum.ConquerorType eType)
    {
        mType = eType;
        cd = DataManager.instance.GetConquerorData(mType);
        ci = DataManager.instance.GetConquerorInfo(mType);
        CommentLabel.text = HDTextLanguage.TextManager.instance.GetText(ci.strConquerorText);
        InfomationRefresh();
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

    void InfomationRefresh()
    {
        // Evolution level 4 counts as complete: the point label shows the complete text and the
        // package button is hidden. Other labels keep whatever they last showed.
        if (cd.nConquerorEvolutionLevel == 4)
        {
            EvolutionPointLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Complete");
            PackageButtonObject.SetActive(false);
        }
        else
        {
            PackageButtonObject.SetActive(true);
            // Shows the level-shortage notice while the current level is below the level required
            // for the next evolution, the same test ClickEvolutionUpgradeButton applies.
            LevelLessObject.SetActive(cd.nConquerorNowLevel < ci.nEvolutionPossibleLevel[cd.nConquerorEvolutionLevel]);

            LevelLabel.text = "Lv." + ci.nEvolutionPossibleLevel[cd.nConquerorEvolutionLevel];
            // Point cost of the next evolution, indexed by the current evolution level.
            EvolutionPointLabel.text = string.Format(CommonHeader.GoldFormat, ci.nEvolutionCost[cd.nConquerorEvolutionLevel]);

            // Left shows the bonus at the current evolution level and right shows the bonus one
            // stage up, so each table needs an entry at evolution level + 1 for every level below
            // 4. Priest and Paladin use their own tables and show SpeacialCommentLabel in place of
            // the comment and ability labels.
            switch (mType)
            {
                case DefineEnum.ConquerorType.Priest:
                    LeftAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePriestCommentText"), CommonHeader.ConquerorPriestEvolutionAbility[cd.nConquerorEvolutionLevel]);
                    RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePriestCommentText"), CommonHeader.ConquerorPriestEvolutionAbility[cd.nConquerorEvolutionLevel + 1]);
                    SpeacialCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), CommonHeader.ConquerorPriestEvolutionAbility[0]);
                    SpeacialCommentLabel.gameObject.SetActive(true);
                    AbilityLabel.gameObject.SetActive(false);
                    CommentLabel.gameObject.SetActive(false);
                    break;
                case DefineEnum.ConquerorType.Paladin:
                    LeftAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePaladinCommentText"), CommonHeader.ConquerorPaladinEvolutionAbility[cd.nConquerorEvolutionLevel]);
                    RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePaladinCommentText"), CommonHeader.ConquerorPaladinEvolutionAbility[cd.nConquerorEvolutionLevel + 1]);
                    SpeacialCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), CommonHeader.ConquerorPaladinEvolutionAbility[0]);
                    SpeacialCommentLabel.gameObject.SetActive(true);
                    AbilityLabel.gameObject.SetActive(false);
                    CommentLabel.gameObject.SetActive(false);
                    break;
                default:
                    AbilityLabel.text = string.Format(CommentLabelText,string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), DataManager.instance.GetConquerorUIAbility(mType, cd.nConquerorNowLevel)));
                    LeftAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[cd.nConquerorEvolutionLevel]);
                    RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[cd.nConquerorEvolutionLevel + 1]);
                    break;
            }
            

            // For example, hero type value 0 at evolution level 2 shows "1-3" on the left and
            // "1-4" on the right.
            LeftCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), cd.nConquerorEvolutionLevel + 1);
            RightCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), cd.nConquerorEvolutionLevel + 2);
        }
    }

    public void ClickEvolutionUpgradeButton()
    {
        // Checks run in order: already at level 4, current level below the requirement, then too
        // few conqueror points. Each failing check shows a toast and leaves the data unchanged.
        if (cd.nConquerorEvolutionLevel == 4)
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EvolutionMaxText"));
            return;
        }

        if (cd.nConquerorNowLevel < ci.nEvolutionPossibleLevel[cd.nConquerorEvolutionLevel])
        {
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EvolutionLevelLessText"));
        }
        else
        {
            if (cd.nConquerorNowLevel >= ci.nEvolutionPossibleLevel[cd.nConquerorEvolutionLevel] && DataManager.instance.ConquerorPoint < ci.nEvolutionCost[cd.nConquerorEvolutionLevel])
            {
                DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_ConquerorLess"));
            }
            else
            {
                // Upgrades one stage, then redraws this popup and refreshes the hero list cells
                // and the store products so they show the new level.
                DataManager.instance.ConquerorEvolutionUpgrade(mType, 1);

                InfomationRefresh();

                ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);

                DataManager.instance.StoreProductRefresh(); // 스토어 목록 리프레쉬

                // On reaching ConquerorEvolutionLevelMax, the button text changes to the max
                // message and the popup closes.
                if (cd.nConquerorEvolutionLevel == CommonHeader.ConquerorEvolutionLevelMax)
                {
                    EvolutionButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("EvolutionMaxText");
                    ClosePopup();
                }
            }
        }
    }

    public void ClickPackageButton()
    {
        // Evolution level 0 or 1 gets the master package offer; higher levels get the next-stage
        // package.
        GameObject obj = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.EvolutionPackagePopup, DefineEnum.PopupAddType.Overlap);

        if (cd.nConquerorEvolutionLevel <= 1)
        {
            obj.GetComponent<EvolutionPackagePopup>().Setting(mType, true);
        }
        else
        {
            obj.GetComponent<EvolutionPackagePopup>().Setting(mType);
        }
    }
}
