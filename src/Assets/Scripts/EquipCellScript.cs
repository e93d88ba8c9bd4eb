/*
 * Drives one equipment row in the upgrade list. It shows the current tier's sprite, name and stat,
 * previews the next tier, and shows the owned material count against the count needed. SetEquip or
 * AllRefresh pull the tier data from DataManager and redraw the whole row, ending in CountRefresh,
 * which only recolors the make button and rewrites the count label. Upgrades spend either
 * materials (NormalUpgrade) or magic stones (MagicStoneUpgrade), then redraw this row and every
 * entry registered under the equipment-all list. A short glow after each upgrade is timed by
 * Update.
 */
using System;
using System.Text;
using UnityEngine;

public class EquipCellScript : CellBase
{
	public UILabel EquipNameLabel;

	public UILabel EquipMaterialLabel;

	public UILabel MakeButtonLabel;

	public UILabel ItemCountLabel;

	public UISprite MakeEquipSprite;

	public UISprite AdSprite;

	public UILabel AdLabel;

	public UISprite AdShadowSprite;

	public GameObject ExclamationMark;

	public UILabel EquipStepLabel;

	public UILabel NowAbilityLabel;

	public UILabel UpgradeAbilityLabel;

	public UILabel UpgradeEquipLabel;

	public UISprite MakeButtonSprite;

	public UIButton MakeButton;

	public GameObject QuestionMark;

	public UISprite Equip2DSprite;

	public UISprite RectBasic;

	public UISprite MaterialSprite;

	public GameObject MaterialBackground;

	public GameObject MagicStoneMakeButton;

	public GameObject BackLight;

	public GameObject CompleteStampSprite;

	/// <summary>
	/// Which equipment slot this row shows. It picks the DataManager record, the sprite sizing case
	/// and the stat text, and is set by SetEquip.
	/// </summary>
	public DefineEnum.EquipmentType eType;

	private float completeTime;

	/// <summary>
	/// Record for the current tier, cached by SetEquip and reloaded by AllRefresh. nTypeIndex + 1
	/// names the next tier, and nMaterialNeedCount is the cost of reaching it.
	/// </summary>
	private DefineStruct.EquipmentData data;

	/// <summary>
	/// Set once the last tier is reached, and nothing here clears it. While it is set, the needed
	/// count shows as a question mark.
	/// </summary>
	private bool CompleteFlag;

	private float alpha;

	private float updateTime;

	private int nStep;

	/// <summary>
	/// True while the upgrade glow is showing; Update advances the glow timer only while this is
	/// set.
	/// </summary>
	private bool CreateEquipmentBackgroudLightFlag;

	/// <summary>
	/// Accumulated glow time. It is reset to zero on each upgrade, so a second upgrade restarts the
	/// glow.
	/// </summary>
	private float CreateEquipmentBackgroundLightTime;

	public UILabel EquipUseLabel;

	public UILabel EquipAdAfterGetMaterialLabel;

	public UILabel MaterialLabel;

	public UILabel UseMagicStoneLabel;

	/// <summary>
	/// Fills the fixed captions from the text table and gives every label the font of the current
	/// language, before any data is shown.
	/// </summary>
	private void Awake()
	{
		EquipUseLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipCellUseText");
		EquipAdAfterGetMaterialLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipCellAdAfterMaterialGetText");
		MaterialLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipCellUseMaterial");
		UseMagicStoneLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipCellUseMagicStone");
		HDTextLanguage.TextManager.instance.SetFont(EquipNameLabel);
		HDTextLanguage.TextManager.instance.SetFont(EquipMaterialLabel);
		HDTextLanguage.TextManager.instance.SetFont(MakeButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(ItemCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(AdLabel);
		HDTextLanguage.TextManager.instance.SetFont(EquipStepLabel);
		HDTextLanguage.TextManager.instance.SetFont(NowAbilityLabel);
		HDTextLanguage.TextManager.instance.SetFont(UpgradeAbilityLabel);
		HDTextLanguage.TextManager.instance.SetFont(UpgradeEquipLabel);
		HDTextLanguage.TextManager.instance.SetFont(EquipUseLabel);
		HDTextLanguage.TextManager.instance.SetFont(EquipAdAfterGetMaterialLabel);
		HDTextLanguage.TextManager.instance.SetFont(MaterialLabel);
		HDTextLanguage.TextManager.instance.SetFont(UseMagicStoneLabel);
	}

	/// <summary>
	/// Refresh hook for list refreshes. A value of 0 redraws everything and 1 redraws only the
	/// material count and button state; any other value does nothing.
	/// </summary>
	public override void UpdateData(int refreshType)
	{
		switch (refreshType)
		{
		case 0:
			AllRefresh();
			break;
		case 1:
			CountRefresh();
			break;
		}
	}

	/// <summary>
	/// Runs every frame but only does work while an upgrade glow is pending.
	/// </summary>
	private void Update()
	{
		if (CreateEquipmentBackgroudLightFlag)
		{
			EquipmentUpgradeEffectFlagOff();
		}
	}

	/// <summary>
	/// Binds the row to a slot and redraws it. The plain count written here is replaced by
	/// CountRefresh's formatted text at the end of AllRefresh.
	/// </summary>
	public void SetEquip(DefineEnum.EquipmentType type)
	{
		eType = type;
		data = DataManager.instance.GetEquipToIndex((int)type);
		ItemCountLabel.text = DataManager.instance.GetDroptItemCount((int)type).ToString();
		AllRefresh();
	}

	/// <summary>
	/// Recolors the make button and rewrites the count label from the current owned count, in one
	/// of three states: last tier reached (question mark, no preview), enough materials (white
	/// button, exclamation mark, preview shown) or too few (gray button, question mark). The label
	/// uses NGUI color tags. For example, 12 owned of 10 needed gives [FFFFFF]12[-][FFFFFF]/10[-],
	/// and 5 of 10 gives [ff430f]5[-][FFFFFF]/10[-].
	/// </summary>
	public void CountRefresh()
	{
		int droptItemCount = DataManager.instance.GetDroptItemCount((int)eType);
		StringBuilder stringBuilder = new StringBuilder();
		int equipDataCount = DataManager.instance.GetEquipDataCount(eType);
		// True when nTypeIndex is already the last index. For example, with 5 tiers (indices 0 to
		// 4) this holds at index 4, since 4 + 1 > 4, so there is no next tier.
		if (data.nTypeIndex + 1 > equipDataCount - 1)
		{
			QuestionMark.SetActive(true);
			MakeEquipSprite.gameObject.SetActive(false);
		}
		else if (data.nMaterialNeedCount <= droptItemCount)
		{
			MakeButtonSprite.color = new Color(1f, 1f, 1f);
			MakeButton.defaultColor = new Color(1f, 1f, 1f);
			MakeButton.hover = new Color(1f, 1f, 1f);
			MakeButton.pressed = new Color(1f, 1f, 1f);
			ExclamationMark.SetActive(true);
			MakeEquipSprite.gameObject.SetActive(true);
			NextEquipSpriteSizeRefresh();
			QuestionMark.SetActive(false);
			stringBuilder.Append("[FFFFFF]");
		}
		else
		{
			MakeButtonSprite.color = new Color(0.3176f, 0.3176f, 0.3176f);
			MakeButton.defaultColor = new Color(0.3176f, 0.3176f, 0.3176f);
			MakeButton.hover = new Color(0.3176f, 0.3176f, 0.3176f);
			MakeButton.pressed = new Color(0.3176f, 0.3176f, 0.3176f);
			ExclamationMark.SetActive(false);
			MakeEquipSprite.gameObject.SetActive(false);
			QuestionMark.SetActive(true);
			stringBuilder.Append("[ff430f]");
		}
		stringBuilder.Append(droptItemCount);
		stringBuilder.Append("[-]");
		stringBuilder.Append("[FFFFFF]");
		stringBuilder.Append("/");
		// Once the row is complete there is no further cost, so a question mark replaces the
		// needed count.
		if (!CompleteFlag)
		{
			stringBuilder.Append(data.nMaterialNeedCount);
		}
		else
		{
			stringBuilder.Append("?");
		}
		// Only the Korean country code appends a counting word after the needed count.
		if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
		{
			stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_Count"));
		}
		stringBuilder.Append("[-]");
		ItemCountLabel.text = stringBuilder.ToString();
	}

	/// <summary>
	/// Fits the current-tier sprite to the frame. MakePixelPerfect first restores the native size,
	/// so the scaling never compounds across refreshes. The factor is frame width over native width
	/// minus 0.05. For example, a frame of 100 and a native width of 200 give a factor of 0.45, so
	/// the width becomes 90 and the height is scaled by the same 0.45.
	/// </summary>
	private void EquipSpriteSetting()
	{
		Equip2DSprite.MakePixelPerfect();
		float num = (float)(int)RectBasic.width / (float)Equip2DSprite.width - 0.05f;
		Equip2DSprite.width = (int)((float)Equip2DSprite.width * num);
		Equip2DSprite.height = (int)((float)Equip2DSprite.height * num);
	}

	/// <summary>
	/// Same fit as EquipSpriteSetting, applied to the next-tier preview sprite.
	/// </summary>
	private void EquipNextSpriteSetting()
	{
		MakeEquipSprite.MakePixelPerfect();
		float num = (float)(int)RectBasic.width / (float)MakeEquipSprite.width - 0.05f;
		MakeEquipSprite.width = (int)((float)MakeEquipSprite.width * num);
		MakeEquipSprite.height = (int)((float)MakeEquipSprite.height * num);
	}

	/// <summary>
	/// Loads the next tier's record and shows its sprite in the preview, sized the same way as the
	/// current-tier sprite. It can run twice per AllRefresh, once directly and once through
	/// CountRefresh; the pixel-perfect reset gives the same size both times.
	/// </summary>
	private void NextEquipSpriteSizeRefresh()
	{
		// An index past 999 is not looked up; the question mark is shown instead.
		if (data.nTypeIndex + 1 > 999)
		{
			QuestionMark.SetActive(true);
			return;
		}
		DefineStruct.EquipmentData localData = DataManager.instance.GetEquipLocalData((DefineEnum.EquipmentType)data.nType, data.nTypeIndex + 1);
		switch (eType)
		{
		case DefineEnum.EquipmentType.Weapon:
			if (!MakeEquipSprite.spriteName.Equals(localData.nImageIndex))
			{
				MakeEquipSprite.spriteName = localData.nImageIndex;
			}
			EquipNextSpriteSetting();
			// Weapons and shields are turned 45 degrees, armor is shrunk to 60% and helmets to
			// 80%, each after fitting.
			MakeEquipSprite.transform.eulerAngles = new Vector3(0f, 0f, 45f);
			break;
		case DefineEnum.EquipmentType.Armor:
			if (!MakeEquipSprite.spriteName.Equals(localData.nImageIndex))
			{
				MakeEquipSprite.spriteName = localData.nImageIndex;
			}
			EquipNextSpriteSetting();
			MakeEquipSprite.width = (int)((float)MakeEquipSprite.width * 0.6f);
			MakeEquipSprite.height = (int)((float)MakeEquipSprite.height * 0.6f);
			break;
		case DefineEnum.EquipmentType.Shield:
			if (!MakeEquipSprite.spriteName.Equals(localData.nImageIndex))
			{
				MakeEquipSprite.spriteName = localData.nImageIndex;
			}
			EquipNextSpriteSetting();
			MakeEquipSprite.transform.eulerAngles = new Vector3(0f, 0f, 45f);
			break;
		case DefineEnum.EquipmentType.Helmet:
			if (!MakeEquipSprite.spriteName.Equals(localData.nImageIndex))
			{
				MakeEquipSprite.spriteName = localData.nImageIndex;
			}
			EquipNextSpriteSetting();
			MakeEquipSprite.width = (int)((float)MakeEquipSprite.width * 0.8f);
			MakeEquipSprite.height = (int)((float)MakeEquipSprite.height * 0.8f);
			break;
		}
	}

	/// <summary>
	/// Rereads the tier record, then redraws the sprite, material icon and name, with the tier
	/// shown as the stored level plus one. It then writes the current stat and either the completed
	/// state or the next tier's stat and name (stored level plus two). It ends in CountRefresh so
	/// the button and count match the new data.
	/// </summary>
	private void AllRefresh()
	{
		data = DataManager.instance.GetEquipToIndex((int)eType);
		// Next tier's record, used for the preview stat. It is looked up even at the last tier,
		// where its values are not shown.
		DefineStruct.EquipmentData localData = DataManager.instance.GetEquipLocalData((DefineEnum.EquipmentType)data.nType, data.nTypeIndex + 1);
		switch (eType)
		{
		case DefineEnum.EquipmentType.Weapon:
			Equip2DSprite.spriteName = data.nImageIndex;
			EquipSpriteSetting();
			Equip2DSprite.transform.eulerAngles = new Vector3(0f, 0f, 45f);
			NextEquipSpriteSizeRefresh();
			EquipMaterialLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipMaterialText1");
			MaterialSprite.spriteName = "equipment_ui_11";
			EquipNameLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSword1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Weapon] + 1);
			break;
		case DefineEnum.EquipmentType.Armor:
			Equip2DSprite.spriteName = data.nImageIndex;
			EquipSpriteSetting();
			// Same per-slot sizing as the preview: armor is shrunk to 60% here and helmets to 80%
			// below, while weapons and shields are turned 45 degrees.
			Equip2DSprite.width = (int)((float)Equip2DSprite.width * 0.6f);
			Equip2DSprite.height = (int)((float)Equip2DSprite.height * 0.6f);
			NextEquipSpriteSizeRefresh();
			EquipMaterialLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipMaterialText2");
			MaterialSprite.spriteName = "equipment_ui_12";
			EquipNameLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipArmor1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Armor] + 1);
			break;
		case DefineEnum.EquipmentType.Shield:
			Equip2DSprite.spriteName = data.nImageIndex;
			EquipSpriteSetting();
			Equip2DSprite.transform.eulerAngles = new Vector3(0f, 0f, 45f);
			NextEquipSpriteSizeRefresh();
			EquipMaterialLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipMaterialText3");
			MaterialSprite.spriteName = "equipment_ui_13";
			EquipNameLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipShield1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Shield] + 1);
			break;
		case DefineEnum.EquipmentType.Helmet:
			Equip2DSprite.spriteName = data.nImageIndex;
			EquipSpriteSetting();
			Equip2DSprite.width = (int)((float)Equip2DSprite.width * 0.8f);
			Equip2DSprite.height = (int)((float)Equip2DSprite.height * 0.8f);
			NextEquipSpriteSizeRefresh();
			EquipMaterialLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipMaterialText4");
			MaterialSprite.spriteName = "equipment_ui_14";
			EquipNameLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipHelmet1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Helmet] + 1);
			break;
		}
		StringBuilder stringBuilder = new StringBuilder();
		switch (eType)
		{
		case DefineEnum.EquipmentType.Weapon:
			stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Att"));
			stringBuilder.Append(data.nAbilityValue);
			break;
		case DefineEnum.EquipmentType.Armor:
			stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Hp"));
			stringBuilder.Append(data.nAbilityValue);
			break;
		case DefineEnum.EquipmentType.Shield:
			stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Critical"));
			// The shield stat is stored in thousandths and shown with two decimals. For example,
			// 1500 gives 1.50, and the percent sign added below makes 1.50%.
			stringBuilder.Append(string.Format("{0:#,##0.00}", (float)data.nAbilityValue * 0.001f));
			break;
		case DefineEnum.EquipmentType.Helmet:
			stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Def"));
			stringBuilder.Append(data.nAbilityValue);
			break;
		}
		// Every stat line ends in a percent sign, including the whole-number stats.
		stringBuilder.Append("%");
		NowAbilityLabel.text = stringBuilder.ToString();
		int equipDataCount = DataManager.instance.GetEquipDataCount(eType);
		// Last tier: hides both upgrade buttons and the preview, shows the complete stamp and
		// marks the row complete.
		if (data.nTypeIndex + 1 > equipDataCount - 1)
		{
			UpgradeAbilityLabel.text = string.Empty;
			UpgradeEquipLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipmentUpgradeCompleteText");
			MakeButton.gameObject.SetActive(false);
			MagicStoneMakeButton.SetActive(false);
			CompleteStampSprite.SetActive(true);
			ExclamationMark.SetActive(true);
			MakeEquipSprite.gameObject.SetActive(false);
			CompleteFlag = true;
		}
		else
		{
			// Empties the builder so it can be reused for the next tier's stat.
			stringBuilder.Remove(0, stringBuilder.Length);
			switch (eType)
			{
			case DefineEnum.EquipmentType.Weapon:
				stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Att"));
				stringBuilder.Append(localData.nAbilityValue);
				UpgradeEquipLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipSword1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Weapon] + 2);
				break;
			case DefineEnum.EquipmentType.Armor:
				stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Hp"));
				stringBuilder.Append(localData.nAbilityValue);
				UpgradeEquipLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipArmor1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Armor] + 2);
				break;
			case DefineEnum.EquipmentType.Shield:
				stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Critical"));
				stringBuilder.Append(string.Format("{0:#,##0.00}", (float)localData.nAbilityValue * 0.001f));
				UpgradeEquipLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipShield1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Shield] + 2);
				break;
			case DefineEnum.EquipmentType.Helmet:
				stringBuilder.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Def"));
				stringBuilder.Append(localData.nAbilityValue);
				UpgradeEquipLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("EquipHelmet1"), DataManager.instance.m_vEquipStorage[DefineEnum.EquipmentType.Helmet] + 2);
				break;
			}
			stringBuilder.Append("%");
			UpgradeAbilityLabel.text = stringBuilder.ToString();
		}
		CountRefresh();
	}

	/// <summary>
	/// Does nothing unless enough materials are owned. Otherwise it spends them and raises the
	/// tier, then redraws this row and rebuilds hero stats. Next it refreshes all equipment
	/// entries, counts the achievement and updates the equipment badge. Finally it restarts the
	/// glow and refreshes store products. The items are spent before UpgradeEquip, while data still
	/// holds the current tier's cost.
	/// </summary>
	public void NormalUpgrade()
	{
		if (DataManager.instance.GetDroptItemCount((int)eType) >= data.nMaterialNeedCount)
		{
			DataManager.instance.UseItem((int)eType, data.nMaterialNeedCount);
			DataManager.instance.UpgradeEquip(eType, 0);
			// SetEquip reloads data for the new tier, so the checks below use the raised index.
			SetEquip(eType);
			DataManager.instance.GameHeroDataInit(true, false);
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyEquipment);
			AllRefresh();
			DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, DataManager.instance.isEquipUpgradePossible());
			int equipDataCount = DataManager.instance.GetEquipDataCount(eType);
			if (data.nTypeIndex + 1 > equipDataCount - 1)
			{
				UpgradeAbilityLabel.text = string.Empty;
				UpgradeEquipLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipmentUpgradeCompleteText");
				MakeButton.gameObject.SetActive(false);
				MagicStoneMakeButton.SetActive(false);
				CompleteStampSprite.SetActive(true);
				ExclamationMark.SetActive(true);
				MakeEquipSprite.gameObject.SetActive(false);
				CompleteFlag = true;
			}
			// Both branches restart the glow the same way, so a glow that is already showing runs
			// again from zero.
			if (!BackLight.activeSelf)
			{
				CreateEquipmentBackgroudLightFlag = true;
				CreateEquipmentBackgroundLightTime = 0f;
				BackLight.SetActive(true);
			}
			else
			{
				CreateEquipmentBackgroudLightFlag = true;
				CreateEquipmentBackgroundLightTime = 0f;
				BackLight.SetActive(true);
			}
			DataManager.instance.StoreProductRefresh();
		}
	}

	/// <summary>
	/// Adds Time.fixedDeltaTime once per rendered frame, so the limit of 2 counts frames. For
	/// example, a 0.02 fixed step reaches it after 100 frames, then the light is hidden and the
	/// timer stops.
	/// </summary>
	private void EquipmentUpgradeEffectFlagOff()
	{
		CreateEquipmentBackgroundLightTime += Time.fixedDeltaTime;
		if (CreateEquipmentBackgroundLightTime >= 2f)
		{
			BackLight.SetActive(false);
			CreateEquipmentBackgroudLightFlag = false;
		}
	}

	/// <summary>
	/// Opens the ad popup over the current UI and hands it this row through MaterialSetting.
	/// </summary>
	public void AdUpgrade()
	{
		GameObject gameObject = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.EquipAdPopup, DefineEnum.PopupAddType.Overlap);
		gameObject.GetComponent<EquipAdPopup>().MaterialSetting(this);
	}

	/// <summary>
	/// Upgrades for magic stones when the balance covers the configured cost; otherwise it opens
	/// the store popup. Unlike NormalUpgrade, it spends no materials, logs a gem event and does not
	/// refresh store products. The stones are deducted after the upgrade and the hero rebuild.
	/// </summary>
	public void MagicStoneUpgrade()
	{
		if (DataManager.instance.m_nMagicStone >= CommonHeader.GetInstance().UpgradeEquipCostToMagicStone)
		{
			DataManager.instance.UpgradeEquip(eType, 0);
			SetEquip(eType);
			DataManager.instance.GameHeroDataInit(true, false);
			DataManager.instance.UseMagicStone(CommonHeader.GetInstance().UpgradeEquipCostToMagicStone);
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyEquipment);
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_EQUIPMENT, LogEventDetail.NONE, 0);
			AllRefresh();
			DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, DataManager.instance.isEquipUpgradePossible());
			int equipDataCount = DataManager.instance.GetEquipDataCount(eType);
			if (data.nTypeIndex + 1 > equipDataCount - 1)
			{
				UpgradeAbilityLabel.text = string.Empty;
				UpgradeEquipLabel.text = HDTextLanguage.TextManager.instance.GetText("EquipmentUpgradeCompleteText");
				MakeButton.gameObject.SetActive(false);
				MagicStoneMakeButton.SetActive(false);
				CompleteStampSprite.SetActive(true);
				ExclamationMark.SetActive(true);
				MakeEquipSprite.gameObject.SetActive(false);
				CompleteFlag = true;
			}
			if (!BackLight.activeSelf)
			{
				CreateEquipmentBackgroudLightFlag = true;
				CreateEquipmentBackgroundLightTime = 0f;
				BackLight.SetActive(true);
			}
			else
			{
				CreateEquipmentBackgroudLightFlag = true;
				CreateEquipmentBackgroundLightTime = 0f;
				BackLight.SetActive(true);
			}
		}
		else
		{
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap);
		}
	}
}
