/*
 * Shows a purchase offer for a hero evolution package. Setting loads the hero's progress and info
 * from DataManager, prices the matching store product and picks a title, then calls
 * InfomationRefresh to fill in the gold reward, the ability labels and the before and after
 * sprites. A flag passed to Setting switches between the next-stage package and the master
 * package, which jumps to stage 5. The price display and ClickBuyButton both read that flag and
 * the unlock state, so the price shown matches the product bought. Setting must run after the
 * popup is created and before anything else, because every other method reads the fields it fills.
 */
using UnityEngine;

public class EvolutionPackagePopup : DormeBex.PopupBase
{
    public UILabel TitleLabel;
    public UILabel LevelLabel;
    public UILabel LeftAbilityUpLabel;
    public UILabel RightAbilityUpLabel;
    public UILabel GoldLabel;
    public UILabel PriceLabel;

    public UISprite LeftCharacterSprite;
    public UISprite RightCharacterSprite;

    public GameObject BackLight;
    
    public GameObject LockObject;
    public UILabel CommentLabel;
    public UILabel AbilityLabel;
    public UILabel SpeacialCommentLabel;

    /// <summary>
    /// Sprite name pattern "{hero type value + 1}-{evolution stage}". Stage 1 is the first look,
    /// and stage 5 is the highest this popup shows.
    /// </summary>
    string ImageNameOpen = "{0}-{1}";
    /// <summary>
    /// Wraps an ability sentence in parentheses before it goes into AbilityLabel.
    /// </summary>
    string CommentLabelText = "({0})";

    private DefineEnum.ConquerorType mType;
    /// <summary>
    /// Progress state read from DataManager in Setting; its unlock flag, evolution level and
    /// current level decide every branch below.
    /// </summary>
    private DefineStruct.ConquerorData cd;
    /// <summary>
    /// Fixed info for the hero, read in Setting: the required level per evolution stage and the
    /// text keys for the comment and ability labels.
    /// </summary>
    private DefineStruct.ConquerorInfo ci;

    /// <summary>
    /// True when offering the master package instead of the next-stage one; only Setting writes it.
    /// </summary>
    private bool mMaxFlag;


    /// <summary>
    /// Hands the child tweens, the panel and the BackgroundPanel child to the base class fields
    /// used for the Scale2 appear animation, then applies the localized font to each label. If no
    /// child is named exactly BackgroundPanel, FindChild returns null and .gameObject throws.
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
        HDTextLanguage.TextManager.instance.SetFont(LeftAbilityUpLabel);
        HDTextLanguage.TextManager.instance.SetFont(RightAbilityUpLabel);
        HDTextLanguage.TextManager.instance.SetFont(GoldLabel);
        HDTextLanguage.TextManager.instance.SetFont(PriceLabel);

        HDTextLanguage.TextManager.instance.SetFont(CommentLabel);
        HDTextLanguage.TextManager.instance.SetFont(AbilityLabel);
        HDTextLanguage.TextManager.instance.SetFont(SpeacialCommentLabel);
    }
    public void Setting(DefineEnum.ConquerorType eType , bool MaxFlag = false)
    {
        mType = eType;
        cd = DataManager.instance.GetConquerorData(mType);
        ci = DataManager.instance.GetConquerorInfo(mType);
        mMaxFlag = MaxFlag;

        // Picks the price. The master product is used when the flag is set. Otherwise a locked
        // hero gets the first package, and an unlocked hero gets HEROSTAR_1 plus its evolution
        // level; at level 2 that is the value two after HEROSTAR_1, so the package products must
        // stay consecutive in the enum.
        if (!mMaxFlag)
        {
            if (!cd.bConquerorUnlockFlag)
            {
                PriceLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_HEROSTAR_1);
            }
            else
            {
                PriceLabel.text = Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)((int)Purchaser.IAPProduct.PACKAGE_HEROSTAR_1 + cd.nConquerorEvolutionLevel));
            }
        }
        else
        {
            PriceLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_HEROSTAR_MASTER);
        }
        
        // Random.Range with ints excludes the upper bound, so each call picks one of title
        // templates 0 to 4. The hero name key is the hero type value plus 12; type value 3, for
        // example, reads StoreCell_PackageText15.
        TitleLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageRandomText" + Random.Range(0, 5)), HDTextLanguage.TextManager.instance.GetText("StoreCell_PackageText" + (12 + (int)eType)));
        CommentLabel.text = HDTextLanguage.TextManager.instance.GetText(ci.strConquerorText);

        // Runs last because it reads cd, ci and mMaxFlag, which are set above.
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
        // Spins the back light clockwise around Z by 20 times the fixed timestep, in degrees, on
        // each update call.
        BackLight.transform.Rotate(new Vector3(0f, 0f, -20f * Time.fixedDeltaTime));
    }
    protected override void LateUpdatePopup() { }

    void InfomationRefresh()
    {
        // The gold reward grows in steps of 100 waves of the highest revival wave, rounded up.
        // Wave 250 gives ceil(2.5) = 3, so 12,000,000 gold, and 60,000,000 for the master package
        // below; wave 0 gives 0.
        int getcost = 4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f);

        if(mMaxFlag)
        GoldLabel.text = string.Format(CommonHeader.GoldFormat, getcost * 5) + " " + HDTextLanguage.TextManager.instance.GetText("Gold");
        else
        GoldLabel.text = string.Format(CommonHeader.GoldFormat, getcost) + " " + HDTextLanguage.TextManager.instance.GetText("Gold");

        // Locked hero: no required level is shown, the lock overlay is on, and the offer is
        // previewed from the first stage.
        if (!cd.bConquerorUnlockFlag)
        {
            LevelLabel.text = string.Empty;
            LockObject.SetActive(true);

            switch (mType)
            {
                // Priest and Paladin show their special stat in SpeacialCommentLabel and hide the
                // comment and ability labels. The right label shows entry 0 of their table, or
                // entry 4 for the master package.
                case DefineEnum.ConquerorType.Priest:
                    LeftAbilityUpLabel.text = string.Empty;
                    SpeacialCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), CommonHeader.ConquerorPriestEvolutionAbility[0]);
                    SpeacialCommentLabel.gameObject.SetActive(true);
                    AbilityLabel.gameObject.SetActive(false);
                    CommentLabel.gameObject.SetActive(false);

                    if (!mMaxFlag)
                    {
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePriestCommentText"), CommonHeader.ConquerorPriestEvolutionAbility[0]);
                    }
                    else
                    {
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePriestCommentText"), CommonHeader.ConquerorPriestEvolutionAbility[4]);
                    }
                    break;
                case DefineEnum.ConquerorType.Paladin:
                    LeftAbilityUpLabel.text = string.Empty;
                    SpeacialCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), CommonHeader.ConquerorPaladinEvolutionAbility[0]);
                    SpeacialCommentLabel.gameObject.SetActive(true);
                    AbilityLabel.gameObject.SetActive(false);
                    CommentLabel.gameObject.SetActive(false);

                    if (!mMaxFlag)
                    {
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePaladinCommentText"), CommonHeader.ConquerorPaladinEvolutionAbility[0]);
                    }
                    else
                    {
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePaladinCommentText"), CommonHeader.ConquerorPaladinEvolutionAbility[4]);
                    }
                    break;
                // Other heroes: the left side stays empty, and the right side shows the shared
                // evolution bonus at index 0, or index 4 for the master package. AbilityLabel
                // shows the level 1 ability in both cases.
                default:
                    LeftAbilityUpLabel.text = string.Empty;

                    if (mMaxFlag)
                    {
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[4]);
                        AbilityLabel.text = string.Format(CommentLabelText, string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), DataManager.instance.GetConquerorUIAbility(mType, 1)));
                    }
                    else
                    {
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[0]);
                        AbilityLabel.text = string.Format(CommentLabelText, string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), DataManager.instance.GetConquerorUIAbility(mType, 1)));
                    }

                    break;
            }

            // A next-stage offer for a locked hero shows the stage 1 image on both sides, with the
            // left one tinted dark. The master offer shows stage 1 on the left and stage 5 on the
            // right.
            if(!mMaxFlag)
            {
                LeftCharacterSprite.color = new Color(0.27450982f, 0.27450982f, 0.27450982f);
                LeftCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), 1);
                RightCharacterSprite.spriteName = LeftCharacterSprite.spriteName;
            }
            else
            {
                LeftCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), 1);
                RightCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), 5);
            }
        }

        else
        {
            // Unlocked hero: shows the level required at the current evolution stage, so the
            // evolution level must be a valid index into nEvolutionPossibleLevel.
            LevelLabel.text = "Lv." + ci.nEvolutionPossibleLevel[cd.nConquerorEvolutionLevel];
            LockObject.SetActive(false);

            // For every hero type here, the left label shows the bonus at the current evolution
            // level and the right label shows the index 4 bonus, whether or not mMaxFlag is set.
            // Priest and Paladin again use SpeacialCommentLabel.
            switch (mType)
            {
                case DefineEnum.ConquerorType.Priest:
                    LeftAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePriestCommentText"), CommonHeader.ConquerorPriestEvolutionAbility[cd.nConquerorEvolutionLevel]);
                    SpeacialCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), CommonHeader.ConquerorPriestEvolutionAbility[0]);
                    SpeacialCommentLabel.gameObject.SetActive(true);
                    AbilityLabel.gameObject.SetActive(false);
                    CommentLabel.gameObject.SetActive(false);
                    RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePriestCommentText"), CommonHeader.ConquerorPriestEvolutionAbility[4]); break;
                case DefineEnum.ConquerorType.Paladin:
                    LeftAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePaladinCommentText"), CommonHeader.ConquerorPaladinEvolutionAbility[cd.nConquerorEvolutionLevel]);
                    SpeacialCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), CommonHeader.ConquerorPaladinEvolutionAbility[0]);
                    SpeacialCommentLabel.gameObject.SetActive(true);
                    AbilityLabel.gameObject.SetActive(false);
                    CommentLabel.gameObject.SetActive(false);
                    RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackagePaladinCommentText"), CommonHeader.ConquerorPaladinEvolutionAbility[4]); break;
                default:
                    LeftAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[cd.nConquerorEvolutionLevel]);
                    if(mMaxFlag)
                    {
                        // For the master offer, a current level of 0 falls back to the level 1
                        // ability; the next-stage offer passes the current level unchanged.
                        if(cd.nConquerorNowLevel == 0)
                            AbilityLabel.text = string.Format(CommentLabelText, string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), DataManager.instance.GetConquerorUIAbility(mType, 1)));
                        else
                            AbilityLabel.text = string.Format(CommentLabelText, string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), DataManager.instance.GetConquerorUIAbility(mType, cd.nConquerorNowLevel)));

                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[4]);
                    }
                    else
                    {
                        AbilityLabel.text = string.Format(CommentLabelText, string.Format(HDTextLanguage.TextManager.instance.GetText(ci.strConquerorAbilityText), DataManager.instance.GetConquerorUIAbility(mType, cd.nConquerorNowLevel)));
                        RightAbilityUpLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SubHeroPackageAbilityAccText"), CommonHeader.ConquerorEvolutionAbility[4]);
                    }
                    break;
            }

            // Left shows the current stage image (evolution level + 1). Right shows stage 5 for
            // the master offer and the next stage otherwise. Hero type value 2 at evolution level
            // 1 gives left "3-2" and right "3-3", or "3-5" for the master offer.
            LeftCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), cd.nConquerorEvolutionLevel + 1);
            if (mMaxFlag)
                RightCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), 5);
            else
                RightCharacterSprite.spriteName = string.Format(ImageNameOpen, (int)(cd.eConquerorType + 1), cd.nConquerorEvolutionLevel + 2);
        }
    }
    

    /// <summary>
    /// Sets the hero type and buying flag on StoreManager, shows the busy indicator and registers
    /// the purchase delegate, all before BuyProduct, so the store state is in place when the
    /// purchase starts.
    /// </summary>
    public void ClickBuyButton()
    {
        HDStore.StoreManager.instance.eConquerorType = mType;
        HDStore.StoreManager.instance.m_bNowBuyFlag = true;
        Indicator.instance.SetIndicator(true);
        HDStore.StoreManager.instance.SetPurchaseDelegate();

        // The product choice mirrors the price selection in Setting, so the product bought is the
        // one whose price was shown.
        if (mMaxFlag)
        {
            Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_HEROSTAR_MASTER);
        }
        else
        {
            if (!cd.bConquerorUnlockFlag)
            {
                Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_HEROSTAR_1);
            }
            else
            {
                Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)((int)Purchaser.IAPProduct.PACKAGE_HEROSTAR_1 + cd.nConquerorEvolutionLevel));
            }
        }
    }
}
