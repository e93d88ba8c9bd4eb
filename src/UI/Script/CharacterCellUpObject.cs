/*
 * A list cell that shows the hero's stats, equipment and accumulated bonuses, the story gold bonus
 * percentage, and a marker when any rune can level up. Awake caches localized format strings into
 * fields and then calls UpdateCell, which fills those strings with values read from DataManager,
 * so the strings must be set before the cell is refreshed. UpdateCell runs again on refresh type 1
 * and after a successful auto-upgrade, which also refreshes two other list views and plays effects
 * and sounds. Update hides the lock once the highest revival wave reaches 21. Repeated taps on a
 * hidden counter send a coupon request.
 */
using UnityEngine;
using HDNetwork;
using DormeBex;

public class CharacerCellUpObject : CellBase 
{
	/// <summary>
	/// UpdateCell fills these by position: even slots take base stats and odd slots the matching
	/// equipment or accumulated line, so at least twelve entries are needed.
	/// </summary>
	public UILabel[] StatLabelList;
	public GameObject AutoUpgrade;
	public GameObject CharacterFaceSprite;
	public GameObject Lock;
	public UILabel StoryCompleteAccPercentLabel;

	public UILabel NameLabel;
	public UILabel StoryCompleteRewardTextLabel;
	public UILabel AttackTextLabel;
	public UILabel DefTextLabel;
	public UILabel AutoUpgradeLabel;
	public UILabel LockLabel;
	public UILabel RuneUpgradeLabel;

	public GameObject RuneUpgradePossibleSprite;

	/// <summary>
	/// Counts taps in ClickPreBook and goes back to zero on every tenth tap.
	/// </summary>
	private int PreBookCount = 0;

	private string att;
	private string swordatt;
	private string cri;
	private string hp;
	private string def;
	private string heal;
	private string equipmentString;
	private string criString;
	private string accString;
	private DataManager DM;
	/// <summary>
	/// Rounds to a whole number with thousands separators, e.g. 1234.6 becomes "1,235%".
	/// </summary>
	private string StoryCompleteString = "{0:#,##0}%";

	void Awake()
	{
		DM = DataManager.instance;

		// UpdateCell formats these strings, so they are loaded before the UpdateCell call below.
		att = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_AttackAbility");
		swordatt = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_BlessAbility");
		cri = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_CriticalAbility");
		hp = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_HpAbility");
		def = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_DefAbility");
		heal = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_RecoveryAbility");
		equipmentString = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Equip");
		criString = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_CriticalEquip");
		accString = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Acc");

		UpdateCell();

		// Zeroes the z coordinate and keeps x and y.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0f);

		NameLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_Name");
		StoryCompleteRewardTextLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_MapRewardMent");
		AttackTextLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_AttackText");
		DefTextLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_DefText");
		AutoUpgradeLabel.text = HDTextLanguage.TextManager.instance.GetText("CharacterInfo_UpgradeButton");
		// The wave number 21 matches the unlock check in Update.
		LockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 21);
		RuneUpgradeLabel.text = HDTextLanguage.TextManager.instance.GetText("RuneUpgradeButtonText");

		// Applies the localized font to every stat label.
		for (int i = 0; i < StatLabelList.Length; i++) {
			HDTextLanguage.TextManager.instance.SetFont(StatLabelList[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(StoryCompleteAccPercentLabel);
		HDTextLanguage.TextManager.instance.SetFont(NameLabel);
		HDTextLanguage.TextManager.instance.SetFont(StoryCompleteRewardTextLabel);
		HDTextLanguage.TextManager.instance.SetFont(AttackTextLabel);
		HDTextLanguage.TextManager.instance.SetFont(DefTextLabel);
		HDTextLanguage.TextManager.instance.SetFont(AutoUpgradeLabel);
		HDTextLanguage.TextManager.instance.SetFont(LockLabel);
		HDTextLanguage.TextManager.instance.SetFont(RuneUpgradeLabel);
	}

	public void UpdateCell() {
		// Fetched again in case UpdateCell runs before Awake has cached the instance.
		if(DM == null) {
			DM = DataManager.instance;
		}

		StatLabelList[0].text = string.Format(att, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att));
		// The equipment line is the level stat times the equipment ability, truncated by the long
		// cast; e.g. 150 × 1.25 = 187.5 shows as 187.
		StatLabelList[1].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Att) * DM.GetEquipAbility(0)));
		
		float swordlevelStat = DM.GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
		// The rune bonus is a percentage of the level stat, rounded up: 150 with a rune value of
		// 10 gives ceil(15.0) = 15, and 155 gives ceil(15.5) = 16.
		float RuneSwordAddStat = Mathf.CeilToInt(swordlevelStat * DM.GetRuneAbillityValue(DefineEnum.RuneType.Attack, 0) * 0.01f);
		StatLabelList[2].text = string.Format(swordatt, swordlevelStat);
		// The accumulated line adds the fairy multiplier times the level stat to the rune bonus.
		StatLabelList[3].text = string.Format(accString, swordlevelStat * DM.GetFairyAbility(DefineEnum.FairyType.Attaker,DefineEnum.FairyAbilityType.AddHeal10Percent) + RuneSwordAddStat);

		StatLabelList[4].text = string.Format(cri, DM.GetHeroStatToLevel());
		StatLabelList[5].text = string.Format(criString, DM.GetEquipAbility(2));

		StatLabelList[6].text = string.Format(hp, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp));
		StatLabelList[7].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) * DM.GetEquipAbility(1)));

		StatLabelList[8].text = string.Format(def, DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def));
		StatLabelList[9].text = string.Format(equipmentString, (long)(DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Def) * DM.GetEquipAbility(3)));

		float levelStat = DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
		float RuneAddStat = Mathf.CeilToInt(levelStat * DM.GetRuneAbillityValue(DefineEnum.RuneType.Heal, 0) * 0.01f);
		StatLabelList[10].text = string.Format(heal, levelStat);
		StatLabelList[11].text = string.Format(accString, levelStat * DM.GetFairyAbility(DefineEnum.FairyType.Healer,DefineEnum.FairyAbilityType.AddHeal10Percent) + RuneAddStat);

		StoryCompleteAccPercentLabel.text = string.Format(StoryCompleteString, DataManager.instance.StoryGoldBonus());


		//룬 레벨업 가능 여부 처리.
		bool possibleRuneLevelupFlag = false;
		// Checks rune types 0 to 4 and stops at the first that can level up; the marker shows if
		// any can.
		for (int i = 0; i < 5; i++) {
			if(DataManager.instance.isPossibleRuneLevelup( (DefineEnum.RuneType)i) ) {
				possibleRuneLevelupFlag = true;
				break;
			}
		}
		RuneUpgradePossibleSprite.SetActive(possibleRuneLevelupFlag);
	}

	void Update()
	{
		// Runs every frame, but once the lock is hidden the activeSelf test fails first and the
		// wave is no longer read.
		if (Lock.activeSelf && DataManager.instance.mHighRevivalWave >= 21) {
			Lock.SetActive(false);
		}

	}

	public override void UpdateData(int refreshType)
	{
		// Type 0 and any other unlisted value do nothing; only type 1 rebuilds the text.
		switch (refreshType) {
			case 0:
				break;
			case 1:
				//캐릭터 업데이트.
				UpdateCell();
				break;
		}
	}

	public void AutoUpgradeButtonClick()
	{
		// The refresh, effects and sounds below happen only when the upgrade call returns true.
		bool HeroAutoUpgrade = DataManager.instance.HeroStatAutoUpgrade();

		if (HeroAutoUpgrade == true) {
			//화면 갱신.
			UpdateCell();
			// Other list views that depend on hero stats are refreshed so they match the new
			// levels.
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);

			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);

			// The level-up effects play at the first entry in HeroManager.
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
			EffectManager.instance.HudEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform, 0, false);
			EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect, CharacterFaceSprite.transform);

			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1.0f);
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Recovery_02, false, 0.5f, 1.0f);
		}
	}

	public void ClickRuneButton() {
        // Opens the rune popup in overlap mode on top of any current popup.
        GameObject RunePopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.RunePopup, DefineEnum.PopupAddType.Overlap);
    }

	//prebook

	public void ClickPreBook()
	{
		// Taps count only while PrebookFlag is false. On the tenth tap the counter resets, the
		// network flag is set and a coupon request with a fixed code is sent.
		if (!DataManager.instance.PrebookFlag)
		{
			PreBookCount++;
			if(PreBookCount >= 10)
			{
				PreBookCount = 0;
				DataManager.instance.PrebookNetworkFlag = true;

				Web_Coupon request = new Web_Coupon(null);
				request.couponText = "prebook0308";
				HDNetwork.NetworkManager.instance.Web_Request(request,false);
			}
		}
	}
}
