/*
 * Button handlers that forward to DataManager.instance.GM or change DataManager directly. They
 * cover a game reset, gold, the wave reset call, the automation checks, the monster gauge display
 * and a grant of equipment materials.
 */
using UnityEngine;

public class CheetPopup : DormeBex.PopupBase 
{
	public	UILabel			EquipmentMaterialLabel;

	protected override void InitializePopup()
	{
		m_MeObject			= this.gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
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
	
	protected override void LateUpdatePopup()
	{
	}

	public void GameReset()
	{
		DataManager.instance.GM.GameInitButton();

		ClosePopup();
	}

	public void GoldPlus()
	{
		DataManager.instance.GM.GameMoney1000Button();
	}
	
	public void MagicStonePlus()
	{
		DataManager.instance.GM.GameWaveResetButton();
	}

	public void AutoSkill()
	{
		DataManager.instance.GM.AutoSkillCheck();
	}

	public void AutoAI()
	{
		DataManager.instance.GM.AutoAchievementCheck();
	}

	public void AutoStatUpgrade()
	{
		DataManager.instance.GM.AutoStatUpgradeCheck();
	}

	public void GaugeOnOff()
	{
		// The shared flag is flipped first, then its new value is applied to every monster in
		// MonsterManager.
		DataManager.instance.GaugeOnOffFlag	= !DataManager.instance.GaugeOnOffFlag;

		for(int i = 0; i < DataManager.instance.MonsterManager.Count; i++)
		{
			DataManager.instance.MonsterManager[i].GaugeOnOff(DataManager.instance.GaugeOnOffFlag);
		}
	}

	public void EquipmentMaterial()
	{
		for(int i = 0; i < 4; i++)
		{
			// int.Parse throws a FormatException when the label text is not an integer. Otherwise
			// the same amount goes to drop items 0 to 3.
			DataManager.instance.AddDropItem(i, int.Parse(EquipmentMaterialLabel.text));
		}
	}
}
