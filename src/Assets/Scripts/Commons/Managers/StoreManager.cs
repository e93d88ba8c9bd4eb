/*
 * Grants in-app purchase rewards and shows the store's result popups. SetPurchaseDelegate hooks
 * PurchaseDelegator and PurchaseFailDelegator into Purchaser.Instance, so the purchaser calls back
 * into this component when a purchase succeeds or fails. On success, a chain of product checks
 * adds magic stones, buffs, gold or conqueror upgrades, or hands package products to PakageBuy,
 * which applies each item of a DataManager package entry. Both callbacks finish by clearing
 * AdPlayFlag, the indicator and m_bNowBuyFlag. The artifact package opens its popup later, from
 * Update, through the ArtifactPackageOpen flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using DormeBex;
using Model;
using DefineEnum;
using DefineStruct;
using UnityEngine.UI;
using DG.Tweening;

namespace HDStore
{
    public class StoreManager : MonoBehaviour
    {
        /// <summary>
        /// Cached singleton. The instance getter fills it on first use.
        /// </summary>
        static StoreManager _instance;
        /// <summary>
        /// DataManager used to read store and package tables. Awake sets it to
        /// DataManager.instance. Reward calls go straight through DataManager.instance.
        /// </summary>
        public DataManager DM;

        /// <summary>
        /// Checked when a success result arrives. While it is false, the "prev purchase success"
        /// text popup is shown. Both callbacks reset it to false when they finish.
        /// </summary>
        public bool m_bNowBuyFlag;
        /// <summary>
        /// Set by the artifact package purchase and consumed by the next Update. That call creates
        /// the artifact popup after the callback has already closed all popups.
        /// </summary>
        bool ArtifactPackageOpen;
        /// <summary>
        /// Conqueror that the hero-star packages act on. It must be set before the purchase result
        /// arrives, because every PACKAGE_HEROSTAR branch reads it.
        /// </summary>
        public DefineEnum.ConquerorType eConquerorType;

        public static StoreManager instance
        {
            get
            {
                // Looks for an existing component first. A new persistent GameObject is created
                // only if none exists in the scene.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<StoreManager>();
                    if (_instance == null)
                    {
                        var obj = new GameObject("StoreManager");
                        // Marked DontDestroyOnLoad so the created manager, with its purchase
                        // callbacks, survives scene loads. An instance found in the scene is not
                        // marked here.
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent<StoreManager>();
                    }
                }
                return _instance;
            }
        }
        void Awake()
        {
            // AddComponent runs Awake right away on an active object, so DM is already set when
            // the getter returns a newly created instance.
            DM = DataManager.instance;
        }
        void Update()
        {
            // The flag is cleared before the popup is created, so a single purchase opens exactly
            // one ArtifactGamblePackagePopup, on the frame after the callback.
            if (ArtifactPackageOpen)
            {
                ArtifactPackageOpen = false;
                GameObject newPopup;
                newPopup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactGamblePackagePopup, DefineEnum.PopupAddType.Overlap);
                ArtifactGamblePackagePopup AGPP = newPopup.GetComponent<ArtifactGamblePackagePopup>();
                AGPP.Setting();
            }
        }

        public void SetPurchaseDelegate()
        {
            // Plain assignment replaces any handlers already set on the purchaser. This must run
            // before a purchase is made, or these methods are never called back.
            Purchaser.Instance.PurchaseResult = new Purchaser.PurchaseResultDelegator(PurchaseDelegator);
            Purchaser.Instance.PurchaseFailedResult = new Purchaser.PurchaseFailedDelegator(PurchaseFailDelegator);
        }
        public void PurchaseFailDelegator(Purchaser.IAPProduct product, PurchaseFailureReason failureReason)
        {
            // Each known failure reason maps to its own localized text, shown as an overlapping
            // popup.
            switch (failureReason)
            {
                case PurchaseFailureReason.ExistingPurchasePending:
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StoreExistingPurchasePendingText"), PopupAddType.Overlap);
                    break;
                case PurchaseFailureReason.PaymentDeclined:
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorePaymentDeclinedText"), PopupAddType.Overlap);
                    break;
                case PurchaseFailureReason.ProductUnavailable:
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StoreProductUnavailableText"), PopupAddType.Overlap);
                    break;
                case PurchaseFailureReason.PurchasingUnavailable:
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorePurchasingUnavailableText"), PopupAddType.Overlap);
                    break;
                case PurchaseFailureReason.SignatureInvalid:
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StoreSignatureInvalidText"), PopupAddType.Overlap);
                    break;
                // UserCancelled and Unknown share one message. A reason not listed here shows no
                // popup, but the cleanup below still runs.
                case PurchaseFailureReason.UserCancelled:
                case PurchaseFailureReason.Unknown:
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StoreUserCancelledText"), PopupAddType.Overlap);
                    break;
            }
            // The cleanup runs for every failure reason. It clears the ad flag, hides the
            // indicator and ends the in-progress purchase state.
            DataManager.instance.AdPlayFlag = false;
            Indicator.instance.SetIndicator(false);
            m_bNowBuyFlag = false;
        }
        public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
        {
            // PurchaseFlag is set even when succeed is false.
            DataManager.instance.PurchaseFlag = true;
            if (succeed == true)
            {
                if (product == Purchaser.IAPProduct.GEM20)
                {
                    // Each gem product reads a fixed row of vStoreCashInfo, from 0 for GEM20 to 5
                    // for GEM2800. The grant is that row's reward plus its base. For example, a
                    // row with nRewardMagicStone 5 and nCashBase 20 adds 25.
                    DataManager.instance.AddMagicStone(DM.vStoreCashInfo[0].nRewardMagicStone + DM.vStoreCashInfo[0].nCashBase, true);
                }
                else if (product == Purchaser.IAPProduct.GEM100)
                {
                    DataManager.instance.AddMagicStone(DM.vStoreCashInfo[1].nRewardMagicStone + DM.vStoreCashInfo[1].nCashBase, true);
                }
                else if (product == Purchaser.IAPProduct.GEM220)
                {
                    DataManager.instance.AddMagicStone(DM.vStoreCashInfo[2].nRewardMagicStone + DM.vStoreCashInfo[2].nCashBase, true);
                }
                else if (product == Purchaser.IAPProduct.GEM480)
                {
                    DataManager.instance.AddMagicStone(DM.vStoreCashInfo[3].nRewardMagicStone + DM.vStoreCashInfo[3].nCashBase, true);
                }
                else if (product == Purchaser.IAPProduct.GEM1300)
                {
                    DataManager.instance.AddMagicStone(DM.vStoreCashInfo[4].nRewardMagicStone + DM.vStoreCashInfo[4].nCashBase, true);
                }
                else if (product == Purchaser.IAPProduct.GEM2800)
                {
                    DataManager.instance.AddMagicStone(DM.vStoreCashInfo[5].nRewardMagicStone + DM.vStoreCashInfo[5].nCashBase, true);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_FAIRY_1)
                {
                    // These package products use fixed rows of vPackageProductData: 4, 5 and 6.
                    PakageBuy(4);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_EVENT_1)
                {
                    PakageBuy(5);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_FAIRY_2)
                {
                    PakageBuy(6);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_GOLD_1)
                {
                    // Gold scales with the highest revival wave, in steps of 100, rounded up. Wave
                    // 250 gives CeilToInt(2.5) = 3, so 12,000,000 gold. Wave 100 gives 4,000,000.
                    // Wave 0 gives nothing.
                    DataManager.instance.StoreAndAchievAddGold(4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, 1800, false);
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, 1800, false);
                    PopupManager.instance.CloseAllPopup();

                    // This branch returns early after doing the same cleanup itself and unpausing
                    // the game. The shared success popup and cleanup at the end of the method do
                    // not run for this product.
                    DataManager.instance.AdPlayFlag = false;
                    Indicator.instance.SetIndicator(false);
                    m_bNowBuyFlag = false;
                    DataManager.instance.GamePause(false);
                    return;
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1)
                {
                    // The package row is the product's underlying enum value minus 7. For example,
                    // a value of 10 would read vPackageProductData[3]. Reordering the IAPProduct
                    // enum shifts which row each battle-support product grants.
                    PakageBuy((int)product - 7);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2)
                {
                    PakageBuy((int)product - 7);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3)
                {
                    PakageBuy((int)product - 7);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4)
                {
                    PakageBuy((int)product - 7);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BUFF_1)
                {
                    //전투속도 버프 스타터 패키지
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, 18000, false);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BUFF_2)
                {
                    // The buff starter packages each give 18000 units of a single buff. Unlike the
                    // gold package, they do not unpause the game or close popups.
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, 18000, false);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_BUFF_3)
                {
                    //자동 스킬  버프 스타터 패키지
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSkill, 18000, false);
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_HEROSTAR_1)
                {
                    // Star 1 unlocks the conqueror. Stars 2 to 5 raise its evolution by one level
                    // instead. Every hero-star branch then refreshes the conqueror list, grants
                    // wave-scaled gold and closes popups.
                    DataManager.instance.SetConquerorUnlock(eConquerorType, 1);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
                    DataManager.instance.StoreAndAchievAddGold(4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.StoreProductRefresh();
                    PopupManager.instance.CloseAllPopup();
                    // Builds a Slack message and pushes it to the Server channel. The text is the
                    // package name returned by GetBuyPackageName, formatted with the star label.
                    Slack slk = new Slack();
                    slk.addParam("email", "Good Boy");
                    slk.Push(Slack.Channel.Server, string.Format(DM.GetBuyPackageName(eConquerorType), "1성") + "를 구매하였습니다.", string.Format(DM.GetBuyPackageName(eConquerorType), "1성"));
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_HEROSTAR_2)
                {
                    DataManager.instance.ConquerorEvolutionUpgrade(eConquerorType, 1);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
                    DataManager.instance.StoreAndAchievAddGold(4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.StoreProductRefresh();
                    PopupManager.instance.CloseAllPopup();
                    Slack slk = new Slack();
                    slk.addParam("email", "Good Boy");
                    // The star label is the enum value minus 16, concatenated with the suffix. The
                    // subtraction happens first, so, for example, a value of 18 yields "2"
                    // followed by the suffix.
                    slk.Push(Slack.Channel.Server, string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성") + "를 구매하였습니다.", string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성"));
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_HEROSTAR_3)
                {
                    DataManager.instance.ConquerorEvolutionUpgrade(eConquerorType, 1);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
                    DataManager.instance.StoreAndAchievAddGold(4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.StoreProductRefresh();
                    PopupManager.instance.CloseAllPopup();
                    Slack slk = new Slack();
                    slk.addParam("email", "Good Boy");
                    slk.Push(Slack.Channel.Server, string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성") + "를 구매하였습니다.", string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성"));
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_HEROSTAR_4)
                {
                    DataManager.instance.ConquerorEvolutionUpgrade(eConquerorType, 1);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
                    DataManager.instance.StoreAndAchievAddGold(4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.StoreProductRefresh();
                    PopupManager.instance.CloseAllPopup();
                    Slack slk = new Slack();
                    slk.addParam("email", "Good Boy");
                    slk.Push(Slack.Channel.Server, string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성") + "를 구매하였습니다.", string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성"));
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_HEROSTAR_5)
                {
                    DataManager.instance.ConquerorEvolutionUpgrade(eConquerorType, 1);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
                    DataManager.instance.StoreAndAchievAddGold(4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.StoreProductRefresh();
                    PopupManager.instance.CloseAllPopup();
                    Slack slk = new Slack();
                    slk.addParam("email", "Good Boy");
                    slk.Push(Slack.Channel.Server, string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성") + "를 구매하였습니다.", string.Format(DM.GetBuyPackageName(eConquerorType), (int)product - 16 + "성"));
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_HEROSTAR_MASTER)
                {
                    // The master package unlocks the conqueror directly and moves its level from 0
                    // to 1 if it was never levelled.
                    DataManager.instance.m_vConquerorDataList[eConquerorType].bConquerorUnlockFlag = true;
                    if (DataManager.instance.m_vConquerorDataList[eConquerorType].nConquerorNowLevel == 0)
                    {
                        DataManager.instance.m_vConquerorDataList[eConquerorType].nConquerorNowLevel = 1;
                    }
                    // The conqueror is raised to evolution level 4 in one call. For example,
                    // evolution level 1 gives nLevelUp 3, and level 4 gives 0.
                    int nLevelUp = 4 - DataManager.instance.m_vConquerorDataList[eConquerorType].nConquerorEvolutionLevel;
                    DataManager.instance.ConquerorEvolutionUpgrade(eConquerorType, nLevelUp);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
                    // Same wave scaling as the other gold grants, with a 20,000,000 base. Wave 150
                    // gives 2 × 20,000,000 = 40,000,000.
                    DataManager.instance.StoreAndAchievAddGold(20000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f));
                    DataManager.instance.StoreProductRefresh();
                    PopupManager.instance.CloseAllPopup();
                    Slack slk = new Slack();
                    slk.addParam("email", "Good Boy");
                    slk.Push(Slack.Channel.Server, string.Format(DM.GetBuyPackageName(eConquerorType), "5성") + "를 구매하였습니다.", string.Format(DM.GetBuyPackageName(eConquerorType), "5성"));
                }
                else if (product == Purchaser.IAPProduct.PACKAGE_ARTIFACT)
                {
                    PopupManager.instance.CloseAllPopup();
                    // The popup is not created here. The next Update opens it, after CloseAllPopup
                    // above.
                    ArtifactPackageOpen = true;
                }
                // The success text appears only when the result arrives while m_bNowBuyFlag is
                // false. A purchase flagged as in progress skips it.
                if (m_bNowBuyFlag == false)
                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorPrevePurchaseSuccessText"), PopupAddType.Overlap);
            }
            else
            {
                // A result reported with succeed false grants nothing. It shows the generic
                // failure text, then runs the same cleanup.
                PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Popup_StorePurchaseFailedText"), PopupAddType.Overlap);
            }
            // This cleanup runs for every success branch except PACKAGE_GOLD_1, which returned
            // earlier.
            DataManager.instance.AdPlayFlag = false;
            Indicator.instance.SetIndicator(false);
            m_bNowBuyFlag = false;
        }
        void PakageBuy(int ProductIndex)
        {
            // ProductIndex must be a valid row of vPackageProductData. Each row lists typed items,
            // and eProductValue is read as an amount, a level count or a fairy index, depending on
            // the type.
            PackageProductData PPD = DM.vPackageProductData[ProductIndex];

            // Items are applied in table order. An item whose type is not matched below is
            // skipped.
            for (int i = 0; i < PPD.PackageProductInfo.Count; i++)
            {
                if (PPD.PackageProductInfo[i].eProductType == PackageProductType.Gold)
                {
                    DataManager.instance.StoreAndAchievAddGold(PPD.PackageProductInfo[i].eProductValue);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.GoldBuff)
                {
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, PPD.PackageProductInfo[i].eProductValue, false);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.EquipArmor)
                {
                    DataManager.instance.UpgradeEquip(DefineEnum.EquipmentType.Armor, PPD.PackageProductInfo[i].eProductValue);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.EquipHelmet)
                {
                    DataManager.instance.UpgradeEquip(DefineEnum.EquipmentType.Helmet, PPD.PackageProductInfo[i].eProductValue);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.EquipShield)
                {
                    DataManager.instance.UpgradeEquip(DefineEnum.EquipmentType.Shield, PPD.PackageProductInfo[i].eProductValue);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.EquipWeapon)
                {
                    DataManager.instance.UpgradeEquip(DefineEnum.EquipmentType.Weapon, PPD.PackageProductInfo[i].eProductValue);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.MagicStone)
                {
                    DataManager.instance.AddMagicStone(PPD.PackageProductInfo[i].eProductValue, true);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.CharacterLevelUp)
                {
                    // One character-level item raises all six hero stats by the same amount. It
                    // then rechecks skill unlocks, rebuilds hero data and refreshes the stat and
                    // skill lists.
                    DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Att, PPD.PackageProductInfo[i].eProductValue);
                    DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Def, PPD.PackageProductInfo[i].eProductValue);
                    DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Heal, PPD.PackageProductInfo[i].eProductValue);
                    DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Hp, PPD.PackageProductInfo[i].eProductValue);
                    DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.CtPower, PPD.PackageProductInfo[i].eProductValue);
                    DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.SwordAtt, PPD.PackageProductInfo[i].eProductValue);
                    DataManager.instance.CheckSkillUnlock();
                    DataManager.instance.GameHeroDataInit(true, false);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
                    ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
                    // The character "new" button is shown if a general upgrade is possible or if
                    // any of rune types 0 to 4 can level up. The loop stops at the first rune that
                    // can.
                    bool bflag = DataManager.instance.isUpgradePossible();
                    for (int j = 0; j < 5; j++)
                    {
                        if (DataManager.instance.isPossibleRuneLevelup((DefineEnum.RuneType)j)) { bflag = true; break; }
                    }
                    DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, bflag);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.AttackFairy)
                {
                    // eProductValue indexes the attacker fairy list. The fairy is marked Open
                    // before it is bought or levelled.
                    FairyInfo fi = DataManager.instance.vAttackerFairyInfo[PPD.PackageProductInfo[i].eProductValue];
                    fi.ePurchaseState = DefineEnum.FairyState.Open;
                    // A fairy whose nFairySkillType is 1 is levelled up instead of bought. In both
                    // cases, FairyChange then runs for that fairy.
                    if (fi.nFairySkillType != 1)
                    {
                        DataManager.instance.FairyBuy(fi.nFairyType, fi.nFairyIndex);
                    }
                    else
                    {
                        DataManager.instance.LevelupFairy(fi.nFairyType, fi.nFairyIndex);
                    }
                    DataManager.instance.FairyChange(fi.nFairyType, fi.nFairyIndex);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.HealFairy)
                {
                    // Same flow as the attack fairy, but it indexes vHealerFairyInfo.
                    FairyInfo fi = DataManager.instance.vHealerFairyInfo[PPD.PackageProductInfo[i].eProductValue];
                    fi.ePurchaseState = DefineEnum.FairyState.Open;
                    if (fi.nFairySkillType != 1)
                    {
                        DataManager.instance.FairyBuy(fi.nFairyType, fi.nFairyIndex);
                    }
                    else
                    {
                        DataManager.instance.LevelupFairy(fi.nFairyType, fi.nFairyIndex);
                    }
                    DataManager.instance.FairyChange(fi.nFairyType, fi.nFairyIndex);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.AutoFairyAttackBuff)
                {
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, PPD.PackageProductInfo[i].eProductValue, false);
                }
                else if (PPD.PackageProductInfo[i].eProductType == PackageProductType.AutoFairyHealBuff)
                {
                    DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, PPD.PackageProductInfo[i].eProductValue, false);
                }
            }
            // After all items are applied, the equipment list and store products are refreshed,
            // popups are closed and the game is unpaused. This happens once per package, not once
            // per item.
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
            DataManager.instance.StoreProductRefresh();
            PopupManager.instance.CloseAllPopup();
            DataManager.instance.GamePause(false);
        }
    }
}
