/*
 * Fills one reusable store list cell from a StoreCellData record and carries out the purchase when
 * its buy button is pressed. UpdateData stores the record and sets labels and sprites for each
 * store type. BuyButtonClick, the ad callback and LateUpdate all read that stored record later, so
 * UpdateData must run before any of them. Magic-stone purchases check and deduct the balance on
 * DataManager. Cash and buff-package purchases go through Purchaser, and ad buffs go through
 * AdsManager, with DataManager.AdPlayFlag set before an ad or purchase and cleared when the ad
 * result arrives.
 */
using System;
using System.Text;
using UnityEngine;
using DormeBex;
using HDTextLanguage;

public class StoreCellObject : UIReuseScrollViewCell
{				
	/// <summary>
	/// Holds the record last given to UpdateData. The cell is reused for different rows, so every
	/// other method acts on whichever row this currently holds.
	/// </summary>
	StoreCellData m_nCellData;			

	public UILabel PriceLabel;			
	public UILabel TextLabel;			
	public UILabel ProductLabel;		
	public UISprite ProductSprite;		
	public UISprite BackgroundSprite;	
	public UISprite ProductBackgroundSprite; 
	public UISprite ProductLabelBackground;	

	public UISprite BonusSprite;		
	public UILabel BonusPercentLabel;	

	/// <summary>
	/// The wave that Gold was last computed for. It starts at 0, so the gold amount is only
	/// recalculated once the highest revival wave differs from the cached one.
	/// </summary>
	int LastWaveRefresh;
	string Korean = "₩1,000";
	long Gold = 0;

	/// <summary>
	/// Buffer reused for the Buff description text and cleared before each build.
	/// </summary>
	StringBuilder sb;
	DataManager DM;
	/// <summary>
	/// Applies the shared font to the four text labels and caches DataManager for the package data
	/// lookup in BuyButtonClick.
	/// </summary>
	private void Awake()
	{		
		sb = new StringBuilder();

		TextManager.instance.SetFont(PriceLabel);
		TextManager.instance.SetFont(TextLabel);
		TextManager.instance.SetFont(ProductLabel);
		TextManager.instance.SetFont(BonusPercentLabel);

		DM = DataManager.instance;
	}

	/// <summary>
	/// Keeps the gold offer text current while the cell is visible. The amount is recomputed only
	/// when the highest revival wave changes, not every frame.
	/// </summary>
	void LateUpdate()
	{
		if(m_nCellData.eType == DefineEnum.StoreType.Gold)
		{
			if (LastWaveRefresh != DataManager.instance.mHighRevivalWave)
			{
				LastWaveRefresh = DataManager.instance.mHighRevivalWave;
				// Gold grows with each started block of 100 waves: wave 250 gives CeilToInt(2.5) =
				// 3, so 3 × StoreDefaultBuyGold, and wave 300 also gives 3.
				Gold = Mathf.CeilToInt((DataManager.instance.mHighRevivalWave) / 100f) *  CommonHeader.StoreDefaultBuyGold;
				TextLabel.text = string.Format(TextManager.instance.GetText("StoreCell_GoldTreasureComment"), Gold);
			}
		}
	}

	/// <summary>
	/// Rebinds the cell to a new row. Each branch sets the labels and the product sprite, and for
	/// most types also the three background sprites and the bonus badge, because a reused cell
	/// still shows whatever the previous row set.
	/// </summary>
	public override void UpdateData(IReuseCellData CellData)
	{
		StoreCellData scellData = CellData as StoreCellData;
		// Data of any other type is ignored, and the cell keeps its previous record and look.
		if(scellData == null)
			return;

		m_nCellData = scellData;

		switch (m_nCellData.eType) {

		case DefineEnum.StoreType.Cash:
			ProductLabel.text = TextManager.instance.GetText("Common_MagicStone");
			// The format arguments are the base amount, the bonus amount and their sum, e.g. base
			// 100 and bonus 20 give 100, 20, 120.
			TextLabel.text = string.Format(TextManager.instance.GetText("StoreCell_MagicStoneBonusText"),
				m_nCellData.CashInfo.nCashBase, m_nCellData.CashInfo.nRewardMagicStone, m_nCellData.CashInfo.nRewardMagicStone +  m_nCellData.CashInfo.nCashBase);
			BonusSprite.gameObject.SetActive(true);
			BonusPercentLabel.text = string.Format(TextManager.instance.GetText("StoreCell_AccGetText"));
			// Both country branches resolve the price the same way: the store's localized price
			// once Purchaser is initialized, otherwise a dash.
			if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR) {
				if (Purchaser.Instance.IsInitialized()) {
					// CashInfo.nIndex is cast straight to IAPProduct, so cash rows must be indexed
					// in the same order as that enum.
					PriceLabel.text = Purchaser.Instance.GetLocalizePrice ((Purchaser.IAPProduct)m_nCellData.CashInfo.nIndex);
				} else {
					PriceLabel.text = "-";
				}
			} else {
				if (Purchaser.Instance.IsInitialized()) {
					PriceLabel.text = Purchaser.Instance.GetLocalizePrice ((Purchaser.IAPProduct)m_nCellData.CashInfo.nIndex);
				} else {
					PriceLabel.text = "-";
				}
			}
			ProductSprite.spriteName = "ui_store_8";

			// Sprite names are only written when they differ, so a reused cell that already shows
			// this look is left as it is.
			if (!BackgroundSprite.spriteName.Equals ("ui_5"))
				BackgroundSprite.spriteName = "ui_5";
			if (!ProductLabelBackground.spriteName.Equals ("ui_7"))
				ProductLabelBackground.spriteName = "ui_7";
			if (!ProductBackgroundSprite.spriteName.Equals ("ui_store_2"))
				ProductBackgroundSprite.spriteName = "ui_store_2";
			break;

		case DefineEnum.StoreType.Equipment:
			ProductLabel.text = TextManager.instance.GetText("StoreCell_BuyEquipMaterialText");
			// The magic-stone price is shown as the number followed by the localized currency
			// name.
			PriceLabel.text = m_nCellData.BuffInfo.nPrice + TextManager.instance.GetText("Common_MagicStone");
			ProductSprite.spriteName = "ui_store_13";
			if (!BackgroundSprite.spriteName.Equals ("ui_store_12"))
				BackgroundSprite.spriteName = "ui_store_12";
			if (!ProductBackgroundSprite.spriteName.Equals ("ui_store_9"))
				ProductBackgroundSprite.spriteName = "ui_store_9";
			if (!ProductLabelBackground.spriteName.Equals ("ui_store_55"))
				ProductLabelBackground.spriteName = "ui_store_55";
			TextLabel.text = TextManager.instance.GetText("StoreCellEquipmentmaterial");
			BonusSprite.gameObject.SetActive(false);
			break;

		case DefineEnum.StoreType.Ticket:
			ProductLabel.text = TextManager.instance.GetText("Store_TicketTitle");
			PriceLabel.text = CommonHeader.GetInstance().TicketMagicStone + TextManager.instance.GetText("Common_MagicStone");
			ProductSprite.spriteName = "ui_store_15";
			if (!BackgroundSprite.spriteName.Equals ("ui_store_12"))
				BackgroundSprite.spriteName = "ui_store_12";
			if (!ProductBackgroundSprite.spriteName.Equals ("ui_store_9"))
				ProductBackgroundSprite.spriteName = "ui_store_9";
			if (!ProductLabelBackground.spriteName.Equals ("ui_store_55"))
				ProductLabelBackground.spriteName = "ui_store_55";
			// Uses the same wave step as the gold offer plus one, then minus two below, so the
			// boss row used is ceil(wave / 100) - 1. For example, wave 250 gives 3 + 1 = 4 and row
			// 2, and the offer is twice that boss's ticket requirement.
			int WorldBossListindex = Mathf.CeilToInt((DataManager.instance.mHighRevivalWave)/ 100f) + 1;
			int TicketCount = DataManager.instance.vWorldBossMonsterInfo[WorldBossListindex - 2].nNeedTicketValue * 2;
			TextLabel.text = string.Format(TextManager.instance.GetText("Store_TicketComment"), TicketCount);
			BonusSprite.gameObject.SetActive(false);
			break;
			
		case DefineEnum.StoreType.Package:
			ProductLabel.text = TextManager.instance.GetText(m_nCellData.BuffInfo.strBuffName);
			TextLabel.text = TextManager.instance.GetText(m_nCellData.BuffInfo.strBuffText);
			switch (m_nCellData.BuffInfo.packType) {

			case DefineEnum.StorePackageType.NormalPackage:
				ProductSprite.spriteName = "ui_store_41";
				PriceLabel.text = TextManager.instance.GetText("Common_Okay");
				break;

			case DefineEnum.StorePackageType.BuffPackage:
				ProductSprite.spriteName = "ui_store_41";
				if (Purchaser.Instance.IsInitialized()) {
					// Buff packages map to purchase products by offset: package index nIndex gives
					// product 14 + (nIndex - 8), e.g. index 9 gives product 15. BuyButtonClick
					// uses the same formula.
					PriceLabel.text = Purchaser.Instance.GetLocalizePrice ((Purchaser.IAPProduct)(14 + (m_nCellData.BuffInfo.nIndex - 8)));
				} else {
					PriceLabel.text = "-";
				}
				break;

			case DefineEnum.StorePackageType.SubHeroPackage:
				ProductSprite.spriteName = "ui_store_51";
				// An nPrice of 5 marks the second sub-hero entry built by StoreTabScript.AddList
				// (j == 1). That entry gets the extra text here and the true flag when its popup
				// opens.
				if(m_nCellData.BuffInfo.nPrice == 5)
					TextLabel.text += " + Max";
				PriceLabel.text = TextManager.instance.GetText("Common_Okay");
				break;
			}


			break;

		case DefineEnum.StoreType.Rune:
			ProductLabel.text = TextManager.instance.GetText("Store_RuneTitle");
			PriceLabel.text = CommonHeader.GetInstance().RuneMagicStone + TextManager.instance.GetText("Common_MagicStone");
			ProductSprite.spriteName = "ui_store_14";
			if (!BackgroundSprite.spriteName.Equals ("ui_store_12"))
				BackgroundSprite.spriteName = "ui_store_12";
			if (!ProductBackgroundSprite.spriteName.Equals ("ui_store_9"))
				ProductBackgroundSprite.spriteName = "ui_store_9";
			if (!ProductLabelBackground.spriteName.Equals ("ui_store_55"))
				ProductLabelBackground.spriteName = "ui_store_55";
			TextLabel.text = TextManager.instance.GetText("Store_RuneComment");
			BonusSprite.gameObject.SetActive(false);
			break;

		case DefineEnum.StoreType.Gold:
			ProductLabel.text = TextManager.instance.GetText("StoreCell_GoldTreasureOpenText");
			PriceLabel.text = m_nCellData.BuffInfo.nPrice + TextManager.instance.GetText("Common_MagicStone");
			ProductSprite.spriteName = "ui_store_10";
			if (!BackgroundSprite.spriteName.Equals ("ui_5"))
				BackgroundSprite.spriteName = "ui_5";
			if (!ProductLabelBackground.spriteName.Equals ("ui_7"))
				ProductLabelBackground.spriteName = "ui_7";
			if (!ProductBackgroundSprite.spriteName.Equals ("ui_store_2"))
				ProductBackgroundSprite.spriteName = "ui_store_2";

			// Reuses the cached amount unless the wave has changed since LateUpdate or an earlier
			// bind computed it.
			if (LastWaveRefresh != DataManager.instance.mHighRevivalWave) {
				LastWaveRefresh = DataManager.instance.mHighRevivalWave;
				Gold = Mathf.CeilToInt ((DataManager.instance.mHighRevivalWave) / 100f) * CommonHeader.StoreDefaultBuyGold;
			}
			TextLabel.text = string.Format (TextManager.instance.GetText ("StoreCell_GoldTreasureComment"), Gold);
			BonusSprite.gameObject.SetActive (false);
			break;

		case DefineEnum.StoreType.Buff:
			ProductLabel.text = TextManager.instance.GetText(m_nCellData.BuffInfo.strBuffName);
			
			// The buffer is shared across binds, so it is emptied before the new text is built.
			sb.Remove(0, sb.Length);
			// Wraps the description in NGUI colour markup, where [-] closes the colour.
			sb.Append("[dfe1e5]");
			
			// The localized buff text takes one number: 3 for the KR country code and 1 otherwise.
			if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
				sb.Append(string.Format(TextManager.instance.GetText(m_nCellData.BuffInfo.strBuffText) , 3));
			else
				sb.Append(string.Format(TextManager.instance.GetText(m_nCellData.BuffInfo.strBuffText) ,1));
			sb.Append("[-]");

			
			TextLabel.text = sb.ToString();
			
			// nIndex % 5 picks the icon, so purchasable buffs and their ad-offer rows five indices
			// higher share one icon: index 2 and index 7 both map to buff type 2.
			switch ((DefineEnum.StoreBuffType)(m_nCellData.BuffInfo.nIndex % 5)) {
				
			case DefineEnum.StoreBuffType.AutoSword:
				ProductSprite.spriteName = "ui_store_4";
				break;
				
			case DefineEnum.StoreBuffType.AutoHeal:
				ProductSprite.spriteName = "ui_store_5";
				break;
				
			case DefineEnum.StoreBuffType.AutoSkill:
				ProductSprite.spriteName = "ui_store_3";
				break;
				
			case DefineEnum.StoreBuffType.GameSpeed:
				ProductSprite.spriteName = "ui_store_6";
				break;
				
			case DefineEnum.StoreBuffType.Gold:
				ProductSprite.spriteName = "ui_store_7";
				break;
			}
			
			// Ad-type buffs show the ad button text instead of a stone price.
			if ((int)m_nCellData.BuffInfo.nType == (int)DefineEnum.BuffBuyType.Ad)
				PriceLabel.text = TextManager.instance.GetText("TreasurePopup_ButtonText2");
			else
				PriceLabel.text = m_nCellData.BuffInfo.nPrice + TextManager.instance.GetText("Common_MagicStone");


			if (!BackgroundSprite.spriteName.Equals ("ui_5"))
				BackgroundSprite.spriteName = "ui_5";
			if (!ProductLabelBackground.spriteName.Equals ("ui_7"))
				ProductLabelBackground.spriteName = "ui_7";
			if (!ProductBackgroundSprite.spriteName.Equals ("ui_store_2"))
				ProductBackgroundSprite.spriteName = "ui_store_2";
			BonusSprite.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// On success, adds the bound record's nRewardMagicStone amount. On failure, shows an
	/// overlapping failure popup.
	/// </summary>
	public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
	{
		if (succeed) {
			DataManager.instance.AddMagicStone(m_nCellData.CashInfo.nRewardMagicStone, true);
		} else {
			PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("StoreCell_FailedText"), DefineEnum.PopupAddType.Overlap);
		}
	}

	/// <summary>
	/// Performs the action for the bound row. Cash rows and buff packages start a store purchase,
	/// normal and sub-hero packages open a popup, ad buffs play an ad, and the remaining types
	/// spend magic stones after a balance check.
	/// </summary>
	public void BuyButtonClick()
	{
		switch (m_nCellData.eType) {
		case DefineEnum.StoreType.Cash:
			if(Purchaser.Instance.IsInitialized()) {
				// Shows the busy indicator and sets the purchase flags and delegate before
				// BuyProduct is called.
				Indicator.instance.SetIndicator(true);
				HDStore.StoreManager.instance.m_bNowBuyFlag = true;
				HDStore.StoreManager.instance.SetPurchaseDelegate();
				DataManager.instance.AdPlayFlag = true;
				Purchaser.Instance.BuyProduct ((Purchaser.IAPProduct)m_nCellData.CashInfo.nIndex);
			} else {
				PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("Popup_StorePurchasingUnavailableText"), DefineEnum.PopupAddType.Overlap);
			}
			break;
		case DefineEnum.StoreType.Package:

			switch (m_nCellData.BuffInfo.packType) {
                case DefineEnum.StorePackageType.NormalPackage:
				GameObject PackageTmp = null;
				PackageTmp = PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup, DefineEnum.PopupAddType.Overlap);
				// Maps the package index to a product data row: 1–4 map to rows 0–3, 0 maps to row
				// 4, and 5–10 keep their own row, so nIndex 2 uses row 1. Other indices open the
				// popup without calling PackageSetting.
				if ((m_nCellData.BuffInfo.nIndex >= 1 && 4 >= m_nCellData.BuffInfo.nIndex)) {
					PackageTmp.GetComponent<PackagePopup> ().PackageSetting (DM.vPackageProductData [m_nCellData.BuffInfo.nIndex - 1]);
				} else if (m_nCellData.BuffInfo.nIndex == 0) {
					PackageTmp.GetComponent<PackagePopup> ().PackageSetting (DM.vPackageProductData [4]);

				} else if (m_nCellData.BuffInfo.nIndex >= 5 && m_nCellData.BuffInfo.nIndex <= 10) {
					PackageTmp.GetComponent<PackagePopup> ().PackageSetting (DM.vPackageProductData [m_nCellData.BuffInfo.nIndex]);
				}
				break;

			case DefineEnum.StorePackageType.BuffPackage:
				if (Purchaser.Instance.IsInitialized()) {
					Indicator.instance.SetIndicator(true);
					HDStore.StoreManager.instance.m_bNowBuyFlag = true;
					HDStore.StoreManager.instance.SetPurchaseDelegate();
					DataManager.instance.AdPlayFlag = true;
					Purchaser.Instance.BuyProduct ((Purchaser.IAPProduct)(14 + (m_nCellData.BuffInfo.nIndex - 8)));
				} else {
					PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("Popup_StorePurchasingUnavailableText"), DefineEnum.PopupAddType.Overlap);
				}
				break;

			case DefineEnum.StorePackageType.SubHeroPackage:
				// Both branches open the same popup, and the flag passed is true only for the
				// nPrice 5 entry.
				if(m_nCellData.BuffInfo.nPrice == 5)
				{
					GameObject Package = null;
					Package = PopupManager.instance.CreatePopup(DefineEnum.PopupType.EvolutionPackagePopup, DefineEnum.PopupAddType.Overlap);
					Package.GetComponent<EvolutionPackagePopup>().Setting( m_nCellData.BuffInfo.packConquerorType, true);
				}
				else
				{
					GameObject Package = null;
					Package = PopupManager.instance.CreatePopup(DefineEnum.PopupType.EvolutionPackagePopup, DefineEnum.PopupAddType.Overlap);
					Package.GetComponent<EvolutionPackagePopup>().Setting(m_nCellData.BuffInfo.packConquerorType, false);
				}
				break;
			}
			break;

		case DefineEnum.StoreType.Buff:
			// KR plays the ad without a cooldown check, while other regions first ask DataManager
			// whether this ad buff can be watched.
			if (m_nCellData.BuffInfo.nType == DefineEnum.BuffBuyType.Ad) {
				if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR) {
					bool _bADPlayFlag = AdsManager.Instance.ShowAd (AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack);
					if (_bADPlayFlag) {
						DataManager.instance.AdPlayFlag = true;
					} else {
						PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("ADImpossible"), DefineEnum.PopupAddType.Overlap);
					}
				}else{
					// Ad buff rows sit five indices above their buff type, so nIndex - 5 is the
					// slot used for the cooldown, e.g. nIndex 7 uses slot 2.
					if(DataManager.instance.getAdViewPossibleFlag((m_nCellData.BuffInfo.nIndex - 5))){
						bool _bADPlayFlag = AdsManager.Instance.ShowAd (AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack);
						if (_bADPlayFlag) {
							DataManager.instance.AdPlayFlag = true;
						} else {
							PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("ADImpossible"), DefineEnum.PopupAddType.Overlap);
						}
					}else{
						// The remaining wait comes in seconds and is split into minutes and
						// seconds for the message, e.g. 125 seconds shows 2 and 5.
						TimeSpan timeSpan = TimeSpan.FromSeconds(DataManager.instance.getAdWaitMinTime(m_nCellData.BuffInfo.nIndex - 5));
						PopupManager.instance.CreateTextPopup(string.Format(TextManager.instance.GetText("Ad_TimeLImitText"),timeSpan.Minutes,timeSpan.Seconds), DefineEnum.PopupAddType.Overlap);
					}
				}
			} else {
				// Stones are deducted before the buff is applied. With too few stones, the
				// go-to-store popup is shown instead.
				if (m_nCellData.BuffInfo.nPrice <= DataManager.instance.m_nMagicStone) {
					DataManager.instance.UseMagicStone (m_nCellData.BuffInfo.nPrice);
					// Here nIndex is the buff type itself with no offset, and the flag is false,
					// unlike the KR ad path, which passes true.
					DataManager.instance.UseBuffItem ((DefineEnum.StoreBuffType)m_nCellData.BuffInfo.nIndex, m_nCellData.BuffInfo.nTime, false);
					switch ((DefineEnum.StoreBuffType)m_nCellData.BuffInfo.nIndex) {
					case DefineEnum.StoreBuffType.AutoSword:
						HDLogger.Instance.Event (LogEventCategory.GEM, LogEventItem.PURCHASE_BUFF, LogEventDetail.BUFF_AUTOATTACK, 0);
						break;
					case DefineEnum.StoreBuffType.GameSpeed:
						HDLogger.Instance.Event (LogEventCategory.GEM, LogEventItem.PURCHASE_BUFF, LogEventDetail.BUFF_SPEED2X, 0);
						break;
					case DefineEnum.StoreBuffType.AutoHeal:
						HDLogger.Instance.Event (LogEventCategory.GEM, LogEventItem.PURCHASE_BUFF, LogEventDetail.BUFF_AUTOHEAL, 0);
						break;	
					case DefineEnum.StoreBuffType.Gold:
						HDLogger.Instance.Event (LogEventCategory.GEM, LogEventItem.PURCHASE_BUFF, LogEventDetail.BUFF_GOLD2X, 0);
						break;
					case DefineEnum.StoreBuffType.AutoSkill:
						HDLogger.Instance.Event (LogEventCategory.GEM, LogEventItem.PURCHASE_BUFF, LogEventDetail.BUFF_AUTOSKILL, 0);
						break;
					}
				} else {
					PopupManager.instance.CreatePopup (DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap);
				}
			}
			break;

		case DefineEnum.StoreType.Equipment:
			if (m_nCellData.BuffInfo.nPrice <= DataManager.instance.m_nMagicStone) {
				DataManager.instance.UseMagicStone (m_nCellData.BuffInfo.nPrice);
				GameObject Tmp = null;
				Tmp = PopupManager.instance.CreatePopup (DefineEnum.PopupType.EquipmentMaterialPopup, DefineEnum.PopupAddType.Overlap);
				Tmp.GetComponent<EquipmentMaterialPopup> ().GambleMaterial ();
			} else {
				PopupManager.instance.CreateTextPopup (TextManager.instance.GetText("MagicStoneLack"), DefineEnum.PopupAddType.Overlap);
			}
			break;

		case DefineEnum.StoreType.Ticket:
			// The ticket price comes from CommonHeader rather than from the row's nPrice.
			if (CommonHeader.GetInstance().TicketMagicStone <= DataManager.instance.m_nMagicStone) {
				DataManager.instance.UseMagicStone (CommonHeader.GetInstance().TicketMagicStone);
				// Recomputes, from the current highest wave, the same ticket count that UpdateData
				// displayed, then grants it.
				int WorldBossListindex = Mathf.CeilToInt((DataManager.instance.mHighRevivalWave)/ 100f) + 1;
				int TicketCount = DataManager.instance.vWorldBossMonsterInfo[WorldBossListindex - 2].nNeedTicketValue * 2;
				PopupManager.instance.CreateTextPopup(string.Format(TextManager.instance.GetText("BuyTicketText"), TicketCount), DefineEnum.PopupAddType.Overlap);
				DataManager.instance.AddTicket(TicketCount, true);
			} else {
				DormeBex.PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("MagicStoneLack"), DefineEnum.PopupAddType.Overlap);
			}
			break;


		case DefineEnum.StoreType.Rune:
			if (CommonHeader.GetInstance().RuneMagicStone <= DataManager.instance.m_nMagicStone) {
				DataManager.instance.UseMagicStone(CommonHeader.GetInstance().RuneMagicStone);
				GameObject RuneTmp = null;
				RuneTmp = PopupManager.instance.CreatePopup(DefineEnum.PopupType.RuneBuyPopup, DefineEnum.PopupAddType.Overlap);
				RuneTmp.GetComponent<RuneBuyPopup>().GambleMaterial();
			} else {
				PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("MagicStoneLack"), DefineEnum.PopupAddType.Overlap);
			}
			break;
		
		case DefineEnum.StoreType.Gold:
			// Spends the row's nPrice, which is 10 for the row built in StoreTabScript.AddList,
			// then opens the gold popup.
			if (m_nCellData.BuffInfo.nPrice <= DataManager.instance.m_nMagicStone) {
				DataManager.instance.UseMagicStone(m_nCellData.BuffInfo.nPrice);
				PopupManager.instance.CreatePopup(DefineEnum.PopupType.GoldBuyPopup, DefineEnum.PopupAddType.Overlap);
				HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_GOLD, LogEventDetail.NONE, 0);
			} else {
				PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("MagicStoneLack"), DefineEnum.PopupAddType.Overlap);
			}
			break;
		}
		
	}

	/// <summary>
	/// Completion handler passed to ShowAd. It grants the ad buff for the bound row only when the
	/// ad finished.
	/// </summary>
	private void OnAdsShowResultCallBack(bool finished)
	{
		if (finished) {
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);
			
			if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR) {
				// KR applies the row's own duration with the true flag. Other regions start the
				// cooldown for the slot and apply a fixed 60 with false.
				DataManager.instance.UseBuffItem((DefineEnum.StoreBuffType)(m_nCellData.BuffInfo.nIndex - 5), m_nCellData.BuffInfo.nTime, true);
			}else{
				DataManager.instance.setAdLimitTime(m_nCellData.BuffInfo.nIndex - 5);
				DataManager.instance.UseBuffItem((DefineEnum.StoreBuffType)(m_nCellData.BuffInfo.nIndex - 5), 60, false);
			}
			switch ((DefineEnum.StoreBuffType)(m_nCellData.BuffInfo.nIndex - 5)) {
			case DefineEnum.StoreBuffType.AutoSword:
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_AUTOATTACK, LogEventDetail.BUFF_PURCHASE_ADS, 0);
				break;
			case DefineEnum.StoreBuffType.GameSpeed:
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_SPEED2X, LogEventDetail.BUFF_PURCHASE_ADS, 0);
				break;
			case DefineEnum.StoreBuffType.AutoHeal:
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_AUTOHEAL, LogEventDetail.BUFF_PURCHASE_ADS, 0);
				break;	
			case DefineEnum.StoreBuffType.Gold:
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_GOLD2X, LogEventDetail.BUFF_PURCHASE_ADS, 0);
				break;
			case DefineEnum.StoreBuffType.AutoSkill:
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_AUTOSKILL, LogEventDetail.BUFF_PURCHASE_ADS, 0);
				break;
			}
		}
		// Cleared whether or not the ad finished, ending the ad-play state set in BuyButtonClick.
		DataManager.instance.AdPlayFlag = false;
	}
}
