/*
 * Shows the result of a random equipment draw: InitializePopup picks one of four equipment types,
 * loads the entry at m_nEquipIndex and compares its ability value with the currently equipped one.
 * A stronger item gets a comparison message and the use or waste choice. Otherwise wasteEquip runs
 * at once and only the confirm button is left. useEquip equips the item through DataManager, while
 * WasteOkButton saves data and raises the stat refresh flags before closing.
 */
using UnityEngine;
using DormeBex;
using DefineEnum;
using DefineStruct;

using System.Text;

public class EquipGamblePopup : PopupBase
{
	public UILabel EquipName;
	
	public UILabel UseButtonLabel;
	public UILabel WasteButtonLabel;
	
	public UILabel MentLabel;
	
	public GameObject WasteOkButtonObject;
	public GameObject WasteButtonObject;
	public GameObject UseButtonObject;
	
	
	private EquipmentData GambleData;
	
	/// <summary>
	/// Chosen at initialization; Random.Range(0,4) excludes 4, so it covers the four EquipmentType
	/// cases.
	/// </summary>
	public EquipmentType eType;
	/// <summary>
	/// Must be set before InitializePopup runs, because the data lookup there reads it.
	/// </summary>
	public int m_nEquipIndex;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(EquipName);
		HDTextLanguage.TextManager.instance.SetFont(UseButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(WasteButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(MentLabel);
		
		eType = (EquipmentType)UnityEngine.Random.Range(0,4);
		
		GambleData = DataManager.instance.GetEquipLocalData(eType, m_nEquipIndex);
		
		EquipName.text=GambleData.strName; 
		
		// Only a strictly higher ability offers equipping; an equal or lower value goes straight
		// to the waste path.
		if(GambleData.nAbilityValue > DataManager.instance.GetEquipAbility((int)eType))
		{
			StringBuilder text = new StringBuilder();
			
			text.Append("축하합니다.\n\n");text.Append(GambleData.strName);text.Append("를 획득 하였습니다. \n 착용하시겠습니까? \n\n ");
			switch(eType)
			{
			case EquipmentType.Weapon:
				// The new value is wrapped in NGUI color tags: [ff0000] turns the text red and [-]
				// ends the color.
				text.Append("현재 : 공격력 + ");text.Append(DataManager.instance.GetEquipAbility((int)eType));text.Append("\n착용후 : 공격력 + [ff0000]");text.Append(GambleData.nAbilityValue);text.Append("[-]");break;
			case EquipmentType.Armor:
				text.Append("현재 : 체력 + ");text.Append(DataManager.instance.GetEquipAbility((int)eType));text.Append("\n착용후 : 체력 + [ff0000]");text.Append(GambleData.nAbilityValue);text.Append("[-]");break;
			case EquipmentType.Shield:
				text.Append("현재 : 치명타 + ");text.Append(DataManager.instance.GetEquipAbility((int)eType));text.Append("\n착용후 : 치명타 + [ff0000]");text.Append(GambleData.nAbilityValue);text.Append("[-]");break;
			case EquipmentType.Helmet:
				text.Append("현재 : 방어력 + ");text.Append(DataManager.instance.GetEquipAbility((int)eType));text.Append("\n착용후 : 방어력 + [ff0000]");text.Append(GambleData.nAbilityValue);text.Append("[-]");break;

			}
			MentLabel.text=text.ToString();
			
			
		}
		else
		{
			wasteEquip();
		}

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

	/// <summary>
	/// Equips the drawn type and index and closes; no save or refresh flag is set on this path,
	/// unlike WasteOkButton.
	/// </summary>
	public void useEquip()
	{
		DataManager.instance.SetEquip(eType, m_nEquipIndex);
		ClosePopup();
	}

	/// <summary>
	/// Builds the waste message for the drawn type from the hero's level stat and the current
	/// equipment ability; it reads values but changes no data.
	/// </summary>
	private void SetDeactivateMode()
	{
		StringBuilder text = new StringBuilder();
		text.Append("멋져요!\n\n");text.Append(GambleData.strName);
		switch(eType)
		{
		case EquipmentType.Weapon:
			text.Append("를 분해하여 공격력이 영구적으로 상승했습니다.\n\n분해 전 : 기본 공격력 ");text.Append(DataManager.instance.GetHeroStatToLevel(HeroStatType.Att));text.Append(" + 장비 공격력 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));
			text.Append("\n현재 : 기본 공격력 + [ff0000]");text.Append(DataManager.instance.GetHeroStatToLevel(HeroStatType.Att));text.Append("[-]");text.Append(" + 장비 공격력 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));break;
		case EquipmentType.Armor:
			text.Append("를 분해하여 체력이 영구적으로 상승했습니다.\n\n분해 전 : 기본 체력 ");text.Append(DataManager.instance.GetHeroStatToLevel(HeroStatType.Hp));text.Append(" + 장비 체력 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));
			text.Append("\n현재 : 기본 체력 + [ff0000]");text.Append(DataManager.instance.GetHeroStatToLevel(HeroStatType.Hp));text.Append("[-]");text.Append(" + 장비 체력 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));break;
		case EquipmentType.Shield:
			text.Append("를 분해하여 치명타이 영구적으로 상승했습니다.\n\n분해 전 : 기본 치명타 + ");text.Append(DataManager.instance.GetHeroStatToLevel());text.Append(" + 장비 치명타 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));
			text.Append("\n현재 : 기본 치명타 + [ff0000]");text.Append(DataManager.instance.GetHeroStatToLevel());text.Append("[-]");text.Append(" + 장비 치명타 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));break;
		case EquipmentType.Helmet:
			text.Append("를 분해하여 방어력이 영구적으로 상승했습니다.\n\n분해 전 : 기본 방어력 ");text.Append(DataManager.instance.GetHeroStatToLevel(HeroStatType.Def));text.Append(" + 장비 방어력 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));
			text.Append("\n현재 : 기본 방어력 + [ff0000]");text.Append(DataManager.instance.GetHeroStatToLevel(HeroStatType.Def));text.Append("[-]");text.Append(" + 장비 방어력 ");text.Append(DataManager.instance.GetEquipAbility((int)eType));break;
			
		}
		
		MentLabel.text=text.ToString();
		
	}
	
	public void wasteEquip()
	{
		SetDeactivateMode();
		// Leaves only the confirm button, so equipping is no longer offered once the waste text is
		// shown.
		WasteOkButtonObject.SetActive(true);
		WasteButtonObject.SetActive(false);
		UseButtonObject.SetActive(false);
	}
	
	public void WasteOkButton()
	{
		// Persists data and raises DataManager's equipment and character stat refresh flags before
		// the popup closes.
		DataManager.instance.SaveDataFile();
		DataManager.instance.m_bEquipStatRefreshFlag = true;
		DataManager.instance.m_bChangeCharacterStatRefreshFlag = true;
		ClosePopup();
	}


}
