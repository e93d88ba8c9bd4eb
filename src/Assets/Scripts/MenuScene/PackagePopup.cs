/*
 * Displays a purchasable package and runs its in-app purchase. PackageSetting must run first. It
 * pauses the game, stores the package data the later calls read, and fills titles, prices, sprites
 * and comment text according to nPackageIndex. BuyPackage maps that index to an IAP product and
 * starts the purchase with the loading indicator shown. On success, PurchaseDelegator grants every
 * listed product, then unpauses and closes through ExitButton. On failure it shows a text popup
 * instead. UpdatePopup spins the back light.
 */
using UnityEngine;
using System.Text;
public class PackagePopup : DormeBex.PopupBase {

	public UISprite ProductSprite1;
	public UISprite ProductSprite2;
	public UISprite ProductSprite3;
	public UILabel TitleLabel;
	public UILabel PackageTitleLabel;
	public UILabel SaleCostLabel;
	public UILabel PackageCommentLabel;
	/// <summary>
	/// Assigned only in PackageSetting; BuyPackage and PurchaseDelegator read it, so both depend on
	/// PackageSetting having run.
	/// </summary>
	private DefineStruct.PackageProductData PackageInfo;

	public UISprite LeftTopSprite;
	public UnityEngine.GameObject CenterRebonSprite;
	public UnityEngine.GameObject LowCostCommentSprite;
	public UnityEngine.GameObject LowCostCommentSprite2;
	public UILabel GetLabel;
	public UnityEngine.GameObject BackLight;
	public UILabel LeftTopRebonLabel;
	public UnityEngine.GameObject CostBackground;
	public UnityEngine.GameObject CostBackgroundKR;
	public UILabel PrevCostLabelKR;
	public UILabel SaleCostLabelKR;
	public UnityEngine.GameObject LowCostOtherObject;
	public UILabel LowCostSpirteOtherCommentLabel;
	public UILabel LowCostSpriteOtherSaleLabel;
	public UILabel ProductLabel1;
	public UILabel ProductLabel2;
	public UILabel ProductLabel3;

	private float BuyTime;
	private bool buyFlag;
	private string Korean = "₩1,000";
	protected override void InitializePopup ()
	{
		m_MeObject					= this.gameObject;
		m_TweenPosition				= GetComponentInChildren<TweenPosition>();
		m_TweenRotation				= GetComponentInChildren<TweenRotation>();
		m_TweenScale				= GetComponentInChildren<TweenScale>();
		m_TweenAlpha				= GetComponentInChildren<TweenAlpha>();
		m_Panel						= GetComponent<UIPanel>();
		BackgroundObject			= this.transform.FindChild("BackgroundPanel").gameObject;		
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		GetLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_PackageBuyButtonText");
		LeftTopRebonLabel.text = HDTextLanguage.TextManager.instance.GetText("PackagePopup_LeftTopRebonText");

		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(PackageTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(SaleCostLabel);
		HDTextLanguage.TextManager.instance.SetFont(PackageCommentLabel);
		HDTextLanguage.TextManager.instance.SetFont(GetLabel);
		HDTextLanguage.TextManager.instance.SetFont(LeftTopRebonLabel);

		HDTextLanguage.TextManager.instance.SetFont(PrevCostLabelKR);
		HDTextLanguage.TextManager.instance.SetFont(SaleCostLabelKR);
		HDTextLanguage.TextManager.instance.SetFont(LowCostSpirteOtherCommentLabel);
		HDTextLanguage.TextManager.instance.SetFont(LowCostSpriteOtherSaleLabel);

		HDTextLanguage.TextManager.instance.SetFont(ProductLabel1);
		HDTextLanguage.TextManager.instance.SetFont(ProductLabel2);
		HDTextLanguage.TextManager.instance.SetFont(ProductLabel3);
	}
	
	protected override void StartPopup ()
	{
		
	}
	
	protected override void EnablePopup ()
	{
	}	
	
	protected override void DisablePopup ()
	{
	}	
	
	protected override	void	UpdatePopup()
	{
		// Turns the back light around Z by −20 degrees per second of fixed-step time.
		BackLight.transform.Rotate (new Vector3 (0.0f, 0.0f, -20.0f * Time.fixedDeltaTime));

		if(buyFlag && Time.realtimeSinceStartup - BuyTime > 5.0f) {
			buyFlag = false;
			Indicator.instance.SetIndicator(false);
		}
	}
	
	protected override void LateUpdatePopup ()
	{
		
	}

	/// <summary>
	/// Undoes the pause set in PackageSetting before closing; a successful purchase also leaves
	/// through here.
	/// </summary>
	public void ExitButton() {
		DataManager.instance.GamePause (false);
		ClosePopup ();
	}

	/// <summary>
	/// Walks PackageProductInfo and grants each entry whose type appears in the switch; any other
	/// type is skipped. On failure nothing is granted and the popup stays open.
	/// </summary>
	public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
	{
		if(succeed)
		{
			for(int i = 0; i < PackageInfo.PackageProductInfo.Count; i++) {
				switch(PackageInfo.PackageProductInfo[i].eProductType) {
				case DefineEnum.PackageProductType.Gold:
					DataManager.instance.StoreAndAchievAddGold(PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.GoldBuff:
					DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, PackageInfo.PackageProductInfo[i].eProductValue, false);
					break;
				case DefineEnum.PackageProductType.EquipArmor:
					// The first argument follows the mapping in these four cases: weapon 0, armor
					// 1, shield 2, helmet 3.
					DataManager.instance.AddDropItem(1, PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.EquipHelmet:
					DataManager.instance.AddDropItem(3, PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.EquipShield:
					DataManager.instance.AddDropItem(2, PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.EquipWeapon:
					DataManager.instance.AddDropItem(0, PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.MagicStone:
					DataManager.instance.AddMagicStone(PackageInfo.PackageProductInfo[i].eProductValue, true);
					break;
				case DefineEnum.PackageProductType.CharacterLevelUp:
					// All six hero stats are raised by the same value. Skill unlocks, hero data
					// and the stat and skill-unlock lists are then refreshed to reflect the new
					// levels.
					DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Att, PackageInfo.PackageProductInfo[i].eProductValue);
					DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Def, PackageInfo.PackageProductInfo[i].eProductValue);
					DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Heal, PackageInfo.PackageProductInfo[i].eProductValue);
					DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.Hp, PackageInfo.PackageProductInfo[i].eProductValue);
					DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.CtPower, PackageInfo.PackageProductInfo[i].eProductValue);
					DataManager.instance.CharacterStatLevelUp(DefineEnum.HeroStatType.SwordAtt, PackageInfo.PackageProductInfo[i].eProductValue);
					DataManager.instance.CheckSkillUnlock();
					DataManager.instance.GameHeroDataInit(true, false);
					ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
					ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
					// The character tab's new marker turns on if an upgrade is possible or if any
					// of rune types 0 to 4 can level up. The loop stops at the first rune that
					// can.
					bool NewFlag = DataManager.instance.isUpgradePossible();
					for(int ii = 0; ii < 5; ii++) {
						if(DataManager.instance.isPossibleRuneLevelup((DefineEnum.RuneType)ii)) {
							NewFlag = true;
							break;
						}
					}
					DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, NewFlag);
					break;
				case DefineEnum.PackageProductType.AttackFairy:
					DataManager.instance.FairyBuy(DefineEnum.FairyType.Attaker, PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.HealFairy:
					DataManager.instance.FairyBuy(DefineEnum.FairyType.Healer, PackageInfo.PackageProductInfo[i].eProductValue);
					break;
				case DefineEnum.PackageProductType.AutoFairyAttackBuff:
					DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, PackageInfo.PackageProductInfo[i].eProductValue, false);
					break;
				case DefineEnum.PackageProductType.AutoFairyHealBuff:
					DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, PackageInfo.PackageProductInfo[i].eProductValue, false);
					break;
				}

			}
			// Equipment cells are refreshed once, after all products are granted, because several
			// cases may add items.
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
			ExitButton();
		}
		else
		{
			// The failure text is overlapped on this popup, which is not closed.
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("StoreCell_FailedText"),DefineEnum.PopupAddType.Overlap);
		}
	}

	/// <summary>
	/// Sets the store's buying flag, shows the indicator and registers the purchase delegate before
	/// the purchase starts. Indices 4 to 7 map to named products. Any other index becomes product 7
	/// + index; for example, index 2 gives enum value 9.
	/// </summary>
	public void BuyPackage() {
		HDStore.StoreManager.instance.m_bNowBuyFlag = true;
		Indicator.instance.SetIndicator(true);
		BuyTime = Time.realtimeSinceStartup;
		HDStore.StoreManager.instance.SetPurchaseDelegate();
		if(PackageInfo.nPackageIndex == 4) {
			Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_FAIRY_1);
		}
		else if(PackageInfo.nPackageIndex == 5) {
			Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_EVENT_1);
		}
		else if(PackageInfo.nPackageIndex == 6) {
			Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_FAIRY_2);
		}
		else if(PackageInfo.nPackageIndex == 7) {
			Purchaser.Instance.BuyProduct(Purchaser.IAPProduct.PACKAGE_GOLD_1);
		}
		else 
			Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex));
	}
	/// <summary>
	/// Pauses the game; only ExitButton unpauses it.
	/// </summary>
	public void PackageSetting(DefineStruct.PackageProductData Data) {
		DataManager.instance.GamePause (true);
		PackageInfo = Data;
		TitleLabel.text = Data.strPackageTitle;
		PackageTitleLabel.text = Data.strPackageLittleTitle;
		StringBuilder Builder = new StringBuilder ();
		// Default cost layout; the branches below may hide it or switch to the KR layout.
		CostBackground.SetActive (true);
		CostBackgroundKR.SetActive (false);
		// When the purchaser is initialized, SaleCostLabel gets the localized price, or empty if
		// there is none, and indices 5 to 7 also hide CostBackground. Otherwise the KR layout is
		// shown with both of its labels blank.
		if(Purchaser.Instance.IsInitialized()) {
			switch(PackageInfo.nPackageIndex) {
			case 4:
				if(!string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_1))) {
					SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_1);
				}
				else
					SaleCostLabel.text = string.Empty;
				break;
			case 5:
				CostBackground.SetActive(false);
				if(!string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_EVENT_1))) {
					SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_EVENT_1);
				}
				else
					SaleCostLabel.text = string.Empty;
				break;
			case 6:
				CostBackground.SetActive(false);
				if(!string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_2))) {
					SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_2);
				}
				else
					SaleCostLabel.text = string.Empty;
				break;
			case 7:
				CostBackground.SetActive(false);
				if(!string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_GOLD_1))) {
					SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_GOLD_1);
				}
				else
					SaleCostLabel.text = string.Empty;
				break;
			default:
				// Uses the same 7 + index mapping as BuyPackage, so the price shown belongs to the
				// product that would be bought.
				if(!string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex)))) {
					SaleCostLabel.text = Purchaser.Instance.GetLocalizePrice((Purchaser.IAPProduct)(7 + PackageInfo.nPackageIndex));
				}
				else
					SaleCostLabel.text = string.Empty;
				break;
			}
		}
		else {
			CostBackground.SetActive(false);
			CostBackgroundKR.SetActive (true);
			PrevCostLabelKR.text = string.Empty;
			SaleCostLabelKR.text = string.Empty;
		}
		Builder.Remove (0, Builder.Length);
		switch(Data.nPackageIndex) {
		// Packages 0 to 3 read PackageProductInfo at fixed positions, so the list needs at least
		// seven entries. The format receives element 2, element 0, element 1 divided by 60,
		// element 6, and the stat upgrade cost for element 6, in that order.
		case 0:
		case 1:
		case 2:
		case 3:
			PackageCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PackageProductText"), Data.PackageProductInfo[2].eProductValue ,Data.PackageProductInfo[0].eProductValue,Data.PackageProductInfo[1].eProductValue / 60, Data.PackageProductInfo[6].eProductValue, DataManager.instance.GetPackageStatUpgradeCost(Data.PackageProductInfo[6].eProductValue));
			break;
		case 4:
			ProductSprite1.spriteName = "ui_package_19";
			ProductSprite2.spriteName = "ui_package_20";
			ProductSprite3.spriteName = "ui_package_21";
			// Only the first product's value is inserted into this format.
			PackageCommentLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PackageProductText2"),Data.PackageProductInfo[0].eProductValue );
			break;
		case 5:
			ProductSprite1.spriteName = "ui_packagepopup_2";
			ProductSprite2.spriteName = "ui_packagepopup_3";
			ProductSprite3.spriteName = "ui_packagepopup_1";
			CenterRebonSprite.SetActive(false);
			ProductLabel1.text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyAttack");
			ProductLabel1.gameObject.SetActive(true);
			ProductLabel2.text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyHeal");
			ProductLabel2.gameObject.SetActive(true);
			ProductLabel3.text = "500,000" + "\n" + HDTextLanguage.TextManager.instance.GetText("Gold");
			ProductLabel3.gameObject.SetActive(true);
			// With no localized price, the plain comment text is shown. With a price, the comment
			// label and the low-cost sprite are hidden, and the alternate object shows the comment
			// next to that price.
			if(string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_EVENT_1))) {
				PackageCommentLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageCommentText1");
			}
			else {
				PackageCommentLabel.gameObject.SetActive(false);
				LowCostCommentSprite.SetActive(false);
				LowCostOtherObject.SetActive(true);
				LowCostSpirteOtherCommentLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageCommentText1");
				LowCostSpriteOtherSaleLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_EVENT_1);
			}
			break;
		case 6:
			ProductSprite1.spriteName = "ui_package2_3";
			ProductSprite2.spriteName = "ui_package2_2";
			ProductSprite3.spriteName = "ui_package2_4";
			CenterRebonSprite.SetActive(false);
			LowCostCommentSprite.SetActive(false);
			ProductLabel1.text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyAttack");
			ProductLabel1.gameObject.SetActive(true);
			ProductLabel2.text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyHeal");
			ProductLabel2.gameObject.SetActive(true);
			// int + string concatenates, giving "150" followed by the localized name.
			ProductLabel3.text = 150 + HDTextLanguage.TextManager.instance.GetText("Common_MagicStone");
			ProductLabel3.gameObject.SetActive(true);
			if(string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_2))) {
				PackageCommentLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageCommentText2");
			}
			else {
				PackageCommentLabel.gameObject.SetActive(false);
				LowCostCommentSprite2.SetActive(false);
				LowCostOtherObject.SetActive(true);
				LowCostSpirteOtherCommentLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageCommentText2");
				LowCostSpriteOtherSaleLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_FAIRY_2);
			}
			break;
		case 7:
			ProductSprite1.spriteName = "ui_packagepopup_1";
			ProductSprite2.spriteName = "ui_packagepopup_2";
			ProductSprite3.spriteName = "ui_packagepopup_3";
			CenterRebonSprite.SetActive(false);
			LowCostCommentSprite.SetActive(false);
			// Gold is 4,000,000 for each started block of 100 in mHighRevivalWave. Wave 250 gives
			// ceil(2.5) = 3, so "12000000" is printed with no separators.
			ProductLabel1.text = 4000000 * Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100.0f)+ HDTextLanguage.TextManager.instance.GetText("Gold");
			ProductLabel1.gameObject.SetActive(true);
			ProductLabel2.text = HDTextLanguage.TextManager.instance.GetText("StoreCell_GameSpeedUpTitleText");
			ProductLabel2.gameObject.SetActive(true);
			ProductLabel3.text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_Gold2X");
			ProductLabel3.gameObject.SetActive(true);
			if(string.IsNullOrEmpty(Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_GOLD_1))) {
				PackageCommentLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageCommentText2");
			}
			else {
				// The alternate comment is the gold line plus two formatted lines, each given 1800
				// (180 × 10), joined by newlines.
				Builder.Append(ProductLabel1.text);
				Builder.Append("\n");
				Builder.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText10"),180 * 10));
				Builder.Append("\n");
				Builder.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_PlayReward_NowText11"),180 * 10));
				PackageCommentLabel.gameObject.SetActive(false);
				LowCostCommentSprite2.SetActive(false);
				LowCostOtherObject.SetActive(true);
				LowCostSpirteOtherCommentLabel.text = Builder.ToString();
				LowCostSpriteOtherSaleLabel.text = Purchaser.Instance.GetLocalizePrice(Purchaser.IAPProduct.PACKAGE_GOLD_1);
			}
			break;
		}
	}
}
