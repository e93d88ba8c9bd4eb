/*
 * Offers a rewarded ad that grants extra items for one equipment type. MaterialSetting must be
 * called first: it stores the cell and sets the sprite and text, and the ad callback later uses
 * that cell's eType. AdPlayClick asks AdsManager to show an ad and marks DataManager.AdPlayFlag.
 * The callback grants the reward, refreshes the equipment list and swaps the buttons, and clears
 * the flag whatever the outcome.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;


public class EquipAdPopup : PopupBase
{
	public EquipCellScript EquipCell;

	public GameObject CloseButton;
	public GameObject AdButton;
	public GameObject OkButton;

	public UISprite MaterialSprite;

	public UILabel TextLabel;

	public UILabel OkButtonLabel;
	public UILabel CloseButtonLabel;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (PopupAnimationType.Scale2);

		OkButtonLabel.text=HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText2");
		HDTextLanguage.TextManager.instance.SetFont (OkButtonLabel);
		
		CloseButtonLabel.text=HDTextLanguage.TextManager.instance.GetText("Common_Close");
		HDTextLanguage.TextManager.instance.SetFont (CloseButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont (TextLabel);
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

	protected override void UpdatePopup ()
	{
	}

	protected override void LateUpdatePopup ()
	{
	}

	public void MaterialSetting(EquipCellScript Cell)
	{
		EquipCell = Cell;

		// Any eType other than these four leaves the sprite and text as they were.
		switch(EquipCell.eType)
		{
		case DefineEnum.EquipmentType.Weapon:
			MaterialSprite.spriteName="equipment_ui_11";
			// The localized material name is passed as the argument to the "Popup_EquipText"
			// format string.
			TextLabel.text=string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_EquipText"),HDTextLanguage.TextManager.instance.GetText("MaterialText_Weapon"));
			break;
		case DefineEnum.EquipmentType.Armor:
			MaterialSprite.spriteName="equipment_ui_12";
			TextLabel.text=string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_EquipText"),HDTextLanguage.TextManager.instance.GetText("MaterialText_Armor"));
			break;
		case DefineEnum.EquipmentType.Shield:
			MaterialSprite.spriteName="equipment_ui_13";
			TextLabel.text=string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_EquipText"),HDTextLanguage.TextManager.instance.GetText("MaterialText_Shield"));
			break;
		case DefineEnum.EquipmentType.Helmet:
			MaterialSprite.spriteName="equipment_ui_14";
			TextLabel.text=string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_EquipText"),HDTextLanguage.TextManager.instance.GetText("MaterialText_Helmet"));
			break;
		}
	}

	public void AdPlayClick()
	{
		AdsManager ads = AdsManager.Instance;

		bool isAdShow = ads.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack);
		// When ShowAd returns false, AdPlayFlag is left unset and an overlapping text popup
		// reports the failure.
		if (!isAdShow)
		{
			PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADImpossible"),PopupAddType.Overlap);
		}
		else
		{
			// The flag stays true until OnAdsShowResultCallBack clears it.
			DataManager.instance.AdPlayFlag = true;
		}
	}

	private void OnAdsShowResultCallBack(bool finished)
	{
		if (finished)
		{
			DataManager.instance.UpAddAchievementCount(AchievementConditionType.WatchAD);

			// The enum value is cast to an index, so each equipment type adds
			// EquipAdAfterAddItemCount to its own slot in m_vHeroItemData.
			DataManager.instance.m_vHeroItemData[(int)EquipCell.eType].nItemCount+=CommonHeader.GetInstance().EquipAdAfterAddItemCount;
			
			
			// All equipment cells are refreshed so the new item count appears in the list.
			ListManager.GetInstance().UpgradeAllCell(ListViewType.EquipmentAll);
			
			DataManager.instance.UpAddAchievementCount(AchievementConditionType.BuyEquipment);
			
			// After a reward only the OK button stays visible, so this popup cannot start another
			// ad.
			OkButton.SetActive(true);
			CloseButton.SetActive(false);
			AdButton.SetActive(false);
			TextLabel.text=HDTextLanguage.TextManager.instance.GetText("Coupon_GetText");	
			
			HDTextLanguage.TextManager.instance.SetFont (TextLabel);
			
			// The equipment new-button badge is recomputed from whether an upgrade is now
			// possible.
			DataManager.instance.SetNewButtonActive(GameNewButtonUIType.EQUIPMENT, DataManager.instance.isEquipUpgradePossible());			
			
		}
		else
		{
			PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"),PopupAddType.Overlap);
		}
		
		// The flag is cleared on both the finished and the failed path.
		DataManager.instance.AdPlayFlag = false;
	}





}
