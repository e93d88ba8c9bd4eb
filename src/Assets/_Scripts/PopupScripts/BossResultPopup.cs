/*
 * Shows the outcome of a world boss run and pays out its rewards. InitializePopup reads the
 * 1-based stage number from DataManager.instance.BossStageIndex, rolls each reward once, fills the
 * labels and updates the stored best score and best step. The rolled amounts stay in private
 * fields until DeleteMethod, reached from the OK button, adds them to DataManager, reopens the
 * boss stage list and closes this popup.
 */
using UnityEngine;

public class BossResultPopup : DormeBex.PopupBase 
{
	/// <summary>
	/// Rolled reward amounts are set in InitializePopup, shown in RewardLabels and paid in
	/// DeleteMethod. Any amount that is zero is skipped at payout.
	/// </summary>
	private int WMaterial	= 0;
	private int AMaterial	= 0;
	private int SMaterial	= 0;
	private int HMaterial	= 0;
	private int SRune		= 0;
	private int CRune		= 0;
	private int ERune		= 0;
	private int ARune		= 0;
	private int HRune		= 0;
	private int Gold		= 0;
	private int MagicStone	= 0;

	public UILabel			PopupTitleLabel;

	public UILabel			PrevScoreTitleLabel;
	public UILabel			NowScoreTitleLabel;
	public UILabel			PrevScoreLabel;
	public UILabel			NowScoreLabel;

	/// <summary>
	/// Needs at least 11 entries. Slots 0 to 10 hold, in order, the weapon, armor, shield and
	/// helmet materials, then the speed, critical, escape, attack and heal runes, then gold and
	/// magic stone.
	/// </summary>
	public UILabel[]		RewardLabels;

	public UILabel			ButtonLabel;

	public GameObject		NewRecordSprite;
	public UILabel			NewRecordLabel;

	/// <summary>
	/// .NET custom format with group separators, so 1234567 shows as 1,234,567 (the separator
	/// follows the current culture) and 0 shows as 0. It is used for scores as well as rewards.
	/// </summary>
	private string			GoldFormat		= "{0:#,##0}"; 


	protected override void InitializePopup()
	{
		m_MeObject			= this.gameObject;

		m_TweenPosition		= this.GetComponentInChildren<TweenPosition>();
		m_TweenRotation		= this.GetComponentInChildren<TweenRotation>();
		m_TweenScale		= this.GetComponentInChildren<TweenScale>();
		m_TweenAlpha		= this.GetComponentInChildren<TweenAlpha>();

		m_Panel				= this.GetComponent<UIPanel>();

		BackgroundObject	= transform.FindChild("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		// DeleteMethod becomes the base class's delete delegate, and ClickOkButton calls the same
		// method.
		DeleteDelegate = DeleteMethod;


		// 폰트 설정
		HDTextLanguage.TextManager.instance.SetFont(PopupTitleLabel);

		HDTextLanguage.TextManager.instance.SetFont(PrevScoreTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(NowScoreTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(PrevScoreLabel);
		HDTextLanguage.TextManager.instance.SetFont(NowScoreLabel);

		for(int i = 0; i < RewardLabels.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(RewardLabels[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(ButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(NewRecordLabel);


		// 문구 설정
		ButtonLabel.text				= HDTextLanguage.TextManager.instance.GetText("Common_Okay");

		PrevScoreTitleLabel.text		= HDTextLanguage.TextManager.instance.GetText("BossResultPopup_PrevScoreTitleText");
		NowScoreTitleLabel.text			= HDTextLanguage.TextManager.instance.GetText("BossResultPopup_NowScoreTitleText");

		NewRecordLabel.text				= HDTextLanguage.TextManager.instance.GetText("BossResultPopup_NewRecordText");


		
		
		// 보스 클리어 성공 : 실패
		if(DataManager.instance.BossClearFlag == true)
		{
			// BossClearFlag only picks the title text. The reward rolls below run the same way
			// whether the boss was cleared or not.
			PopupTitleLabel.text		= HDTextLanguage.TextManager.instance.GetText("BossResultPopup_ClearText");
		}
		else
		{
			PopupTitleLabel.text		= HDTextLanguage.TextManager.instance.GetText("BossResultPopup_FailedText");
		}


		// 해당 던전 정보 받아오기
		DefineStruct.WorldBossMonsterInfo	defineInfo		= DataManager.instance.vWorldBossMonsterInfo[DataManager.instance.BossStageIndex - 1];


		// 보상 계산
		WMaterial		= Random.Range(defineInfo.WeaponMaterial.Min, 		defineInfo.WeaponMaterial.Max 		+ 1);
		// Each reward is a roll in [Min, Max] inclusive, plus the floor of that roll times
		// GetBossStageUpStepReward(). The roll includes Max because the int overload of
		// Random.Range excludes its upper bound and the line above adds 1. For a roll of 10 and a
		// factor of 0.25, the result is 10 + floor(2.5) = 12. The same pattern repeats for every
		// reward except magic stone.
		WMaterial		= WMaterial 	+ Mathf.FloorToInt(WMaterial 		* DataManager.instance.GetBossStageUpStepReward());
		
		AMaterial		= Random.Range(defineInfo.ArmorMaterial.Min, 		defineInfo.ArmorMaterial.Max 		+ 1);
		AMaterial		= AMaterial 	+ Mathf.FloorToInt(AMaterial 		* DataManager.instance.GetBossStageUpStepReward());
		
		SMaterial		= Random.Range(defineInfo.ShieldMaterial.Min, 		defineInfo.ShieldMaterial.Max 		+ 1);
		SMaterial		= SMaterial 	+ Mathf.FloorToInt(SMaterial 		* DataManager.instance.GetBossStageUpStepReward());
		
		HMaterial		= Random.Range(defineInfo.HelmetMaterial.Min, 		defineInfo.HelmetMaterial.Max 		+ 1);
		HMaterial		= HMaterial 	+ Mathf.FloorToInt(HMaterial 		* DataManager.instance.GetBossStageUpStepReward());
		
		SRune			= Random.Range(defineInfo.SRune.Min, 				defineInfo.SRune.Max 				+ 1);
		SRune			= SRune 		+ Mathf.FloorToInt(SRune 			* DataManager.instance.GetBossStageUpStepReward());
		
		CRune			= Random.Range(defineInfo.CRune.Min, 				defineInfo.CRune.Max 				+ 1);
		CRune			= CRune 		+ Mathf.FloorToInt(CRune 			* DataManager.instance.GetBossStageUpStepReward());
		
		ERune			= Random.Range(defineInfo.ERune.Min, 				defineInfo.ERune.Max 				+ 1);
		ERune			= ERune 		+ Mathf.FloorToInt(ERune 			* DataManager.instance.GetBossStageUpStepReward());
		
		ARune			= Random.Range(defineInfo.ARune.Min, 				defineInfo.ARune.Max 				+ 1);
		ARune			= ARune 		+ Mathf.FloorToInt(ARune 			* DataManager.instance.GetBossStageUpStepReward());
		
		HRune			= Random.Range(defineInfo.HRune.Min, 				defineInfo.HRune.Max 				+ 1);
		HRune			= HRune 		+ Mathf.FloorToInt(HRune 			* DataManager.instance.GetBossStageUpStepReward());
		
		Gold			= Random.Range(defineInfo.Gold.Min, 				defineInfo.Gold.Max 				+ 1);
		Gold			= Gold 			+ Mathf.FloorToInt(Gold 			* DataManager.instance.GetBossStageUpStepReward());
		
		if(DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].bStageClearFlag == false)
		{
			// The first clear of a stage always grants MagicStone.Max. The stage is also marked
			// cleared here, as the popup opens, not later at payout.
			MagicStone	= defineInfo.MagicStone.Max;
			DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].bStageClearFlag = true;
		}
		else
		{
			// On later runs MagicStone.Min works as a percent chance. Random.Range(0, 100) yields
			// 0 to 99, so a Min of 30 wins on 30 of the 100 values. On a miss, MagicStone stays 0.
			if(Random.Range(0, 100) < defineInfo.MagicStone.Min)
			{
				MagicStone	= defineInfo.MagicStone.Max;
			}
		}


		// This shows the stored best before it is updated below, so a new record still displays
		// the old best next to the current score.
		PrevScoreLabel.text				= string.Format(GoldFormat, DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].nBestScore);
		NowScoreLabel.text				= string.Format(GoldFormat, DataManager.instance.BossStageScore);


		RewardLabels[0].text			= string.Format(GoldFormat, WMaterial);
		RewardLabels[1].text			= string.Format(GoldFormat, AMaterial);
		RewardLabels[2].text			= string.Format(GoldFormat, SMaterial);
		RewardLabels[3].text			= string.Format(GoldFormat, HMaterial);
		RewardLabels[4].text			= string.Format(GoldFormat, SRune);
		RewardLabels[5].text			= string.Format(GoldFormat, CRune);
		RewardLabels[6].text			= string.Format(GoldFormat, ERune);
		RewardLabels[7].text			= string.Format(GoldFormat, ARune);
		RewardLabels[8].text			= string.Format(GoldFormat, HRune);
		RewardLabels[9].text			= string.Format(GoldFormat, Gold);
		RewardLabels[10].text			= string.Format(GoldFormat, MagicStone);


		// 최고 기록인 경우
		if(DataManager.instance.BossStageScore > DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].nBestScore)
		{
			NewRecordSprite.SetActive(true);
			// The test is strictly greater: a score equal to the best shows no new-record sprite
			// and leaves the stored value unchanged.
			DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].nBestScore	= DataManager.instance.BossStageScore;
		}
		
		// 최고 단계인 경우
		if(DataManager.instance.BossStageStep > DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].nBestStep)
		{
			// The best step is checked separately from the score, so a run can raise one without
			// the other.
			DataManager.instance.vWorldBossStageData[DataManager.instance.BossStageIndex - 1].nBestStep	= DataManager.instance.BossStageStep;
		}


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
	
	public void DeleteMethod()
	{
		// Drop item indices 0 to 3 follow the order in which the materials were rolled: weapon,
		// armor, shield, helmet.
		if(WMaterial != 0)
		{
			DataManager.instance.AddDropItem(0, WMaterial);
		}
		if(AMaterial != 0)
		{
			DataManager.instance.AddDropItem(1, AMaterial);
		}
		if(SMaterial != 0)
		{
			DataManager.instance.AddDropItem(2, SMaterial);
		}
		if(HMaterial != 0)
		{
			DataManager.instance.AddDropItem(3, HMaterial);
		}


		if(SRune != 0)
		{
			DataManager.instance.AddRune(DefineEnum.RuneType.Speed, 	SRune, true);
		}
		if(CRune != 0)
		{
			DataManager.instance.AddRune(DefineEnum.RuneType.Critical, 	CRune, true);
		}
		if(ERune != 0)
		{
			DataManager.instance.AddRune(DefineEnum.RuneType.Escape, 	ERune, true);
		}
		if(ARune != 0)
		{
			DataManager.instance.AddRune(DefineEnum.RuneType.Attack, 	ARune, true);
		}
		if(HRune != 0)
		{
			DataManager.instance.AddRune(DefineEnum.RuneType.Heal, 		HRune, true);
		}

		if(Gold != 0)
		{
			DataManager.instance.StoreAndAchievAddGold(Gold);
		}

		if(MagicStone != 0)
		{
			DataManager.instance.AddMagicStone(MagicStone, false);
		}


		
		// The boss stage list is reopened on top before this popup closes itself.
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BossStagePopup, DefineEnum.PopupAddType.Overlap);

		ClosePopup();
	}

	public void ClickOkButton()
	{
		DeleteMethod();
	}

}
