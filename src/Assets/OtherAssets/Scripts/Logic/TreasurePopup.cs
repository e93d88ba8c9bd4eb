/*
 * Shows a treasure chest reward popup that offers gold based on the highest revival wave in three
 * ways: take the base amount, watch an ad for double, or spend magic stones for five times.
 * InitializePopup picks the visible button set from the player's magic stone balance, fills the
 * amount labels and builds a two-line hint of how many stat upgrades the fivefold gold would buy.
 * Each reward path drops coins through DataManager, collects them, unpauses the game and closes
 * the popup; the ad path does this only from its result callback. Every handler recomputes the
 * base amount as ceil(mHighRevivalWave / 100) * TresureDefaultGold.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;
using System.Collections.Generic;

public class TreasurePopup : PopupBase
{

	public UILabel										AdAfterLabel;							//광고본 후 보상
	public UILabel										GoldLabel;								//회득가능한 골드
	public UILabel										AdAfterGoldLabel;						//광고본 후 얻을수 있는 골드
	public UILabel										GoldGoldLabel;							//지금 얻을수 있는 골드
	public UILabel										MagicStoneUseLabel;					
	public UILabel										MagicStoneGoldLabel;
	public UISprite										ProductSprite;							//상품 스프라이트
	public UILabel										TitleLabel;								//타이틀 라벨
	public UILabel										UpgradeLabel;							//강화가능 라벨
	public GameObject									MagicStoneButton;						//마석 첫번째 버튼
	public GameObject									GetButton;								//얻기 첫번째 버튼
	public GameObject									ADButton;								//광고 첫번째 버튼
	public GameObject									TextBackground1;						//텍스트 기본
	public GameObject									TextBackground2;						//텍스트 마석
	public UILabel										MagicStoneButtonLabel;
	public UILabel										GetButtonLabel;
	public UILabel										ADButtonLabel;
	public GameObject									GetButton2;
	public GameObject									ADButton2;
	public GameObject									GetMagicStoneBackground;				//마석 부족 배경
	public UILabel										GetButton2Label;
	public UILabel										AdButton2Label;
	public UILabel										AdAfterMagicLabel;
	public UILabel										MagicLabel;

	/// <summary>
	/// Gathers the upgrade hint across both setUpgrade calls before the text is written to
	/// UpgradeLabel.
	/// </summary>
	private System.Text.StringBuilder					StringB;
	private List<UpgrageObject>							UpgradeObjectList;
	private DataManager									DM;
	private CommonHeader								CM;

	/// <summary>
	/// One candidate stat: Count is how many upgrades the gold covers, and use marks that the entry
	/// has already been shown in the hint.
	/// </summary>
	private class UpgrageObject
	{
		public int			Count;
		public bool			use;
	}

	/// <summary>
	/// Gates the gold layout and the coin drops; it starts true and nothing here changes it.
	/// </summary>
	bool goldFlag = true;

	protected override void InitializePopup()
	{
		DM					= DataManager.instance;
		CM					= CommonHeader.GetInstance();
		StringB				= new System.Text.StringBuilder();
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		UpgradeObjectList	= new List<UpgrageObject>();

		// Cleared each time the popup initializes.
		DM.GameLoseTreasureBoxFlag = false;

		if (goldFlag)
		{
			TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_GoldTitle");
			MagicStoneButton.SetActive(true);
			GetButton.SetActive(true);
			ADButton.SetActive(true);

			// With enough stones the three first-row buttons stay visible. Otherwise they are
			// hidden and the two-button row without the magic stone option is shown instead.
			if (DataManager.instance.m_nMagicStone >= CommonHeader.GetInstance().TreasureMagicStoneOpenCost)
			{
				MagicStoneButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText3");
				GetButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText1");
				ADButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText2");
			}
			else
			{
				GetButton2.SetActive(true);
				ADButton2.SetActive(true);
				MagicStoneButton.SetActive(false);
				GetButton.SetActive(false);
				ADButton.SetActive(false);
				GetButton2Label.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText1");
				AdButton2Label.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText2");
			}

            // Rounds the wave up to whole hundreds: wave 250 gives 3 * TresureDefaultGold, wave
            // 100 gives 1 *, and wave 0 gives 0.
            int gold = Mathf.CeilToInt((float)DataManager.instance.mHighRevivalWave / 100.0f) * CommonHeader.TresureDefaultGold;
			GoldLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_GetPossibleGold");
			GoldGoldLabel.text = gold.ToString();
			AdAfterLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_AdAfter");
			// NGUI color markup shows the multiplier in orange after the base amount. The ad
			// reward is twice the base.
			AdAfterGoldLabel.text = gold + "[FC4E1C]*2[-]";

			MagicStoneUseLabel.text = HDTextLanguage.TextManager.instance.GetText("TreasurePopup_MagicStoneAfter");
			MagicStoneGoldLabel.text = gold + "[FC4E1C]*5[-]";
			UpgradeObjectList.Clear();
			// Six entries in this order. setUpgrade casts a list position to HeroSkillUnlockType,
			// so the stat name shown for a count comes from the enum member whose value equals
			// that position.
			UpObjectAdd(DM.GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType.Att,			gold * 5));
			UpObjectAdd(DM.GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType.SwordAtt,	gold * 5));
			UpObjectAdd(DM.GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType.Hp,			gold * 5));
			UpObjectAdd(DM.GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType.Def,			gold * 5));
			UpObjectAdd(DM.GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType.CtPower,		gold * 5));
			UpObjectAdd(DM.GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType.Heal,		gold * 5));
			// The first call only appends the highest count and a separating line. The second call
			// appends the next highest and writes the whole buffer to the label.
			UpgradeLabel.text = string.Empty;
			setUpgrade(true);
			setUpgrade(false);

			HDTextLanguage.TextManager.instance.SetFont(AdAfterLabel);
			HDTextLanguage.TextManager.instance.SetFont(GoldLabel);
			HDTextLanguage.TextManager.instance.SetFont(AdAfterGoldLabel);
			HDTextLanguage.TextManager.instance.SetFont(GoldGoldLabel);
			HDTextLanguage.TextManager.instance.SetFont(MagicStoneUseLabel);
			HDTextLanguage.TextManager.instance.SetFont(MagicStoneGoldLabel);
			HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
			HDTextLanguage.TextManager.instance.SetFont(UpgradeLabel);
			HDTextLanguage.TextManager.instance.SetFont(MagicStoneButtonLabel);
			HDTextLanguage.TextManager.instance.SetFont(GetButtonLabel);
			HDTextLanguage.TextManager.instance.SetFont(ADButtonLabel);
			HDTextLanguage.TextManager.instance.SetFont(GetButton2Label);
			HDTextLanguage.TextManager.instance.SetFont(AdButton2Label);
			HDTextLanguage.TextManager.instance.SetFont(AdAfterMagicLabel);
			HDTextLanguage.TextManager.instance.SetFont(MagicLabel);
		}

		
	}

	void UpObjectAdd(int count)
	{
		UpgrageObject item	= new UpgrageObject();
		item.Count			= count;
		item.use			= false;

		UpgradeObjectList.Add(item);
	}

	/// <summary>
	/// Picks the unused entry with the largest Count, marks it used and appends its line; ties go
	/// to the earliest entry. For counts 3,5,5,1,0,2, the first call picks position 1 and the
	/// second picks position 2, and both show 5.
	/// </summary>
	public void setUpgrade(bool lineflag = false)
	{
		int count = 0;
		int use = 0;
		for (int i = 0; i < UpgradeObjectList.Count; i++)
		{
			if (!UpgradeObjectList[i].use)
			{
				count = UpgradeObjectList[i].Count;
				use = i;

				break;
			}
		}

		for (int i = 0; i < UpgradeObjectList.Count; i++)
		{
			if (!UpgradeObjectList[i].use
				&& count < UpgradeObjectList[i].Count)
			{
				count = UpgradeObjectList[i].Count;
				use = i;
			}
		}

		// If every entry were already used, neither loop assigns anything, so position 0 is marked
		// again with count 0.
		UpgradeObjectList[use].use = true;
		StringB.Append("[FFFFFF]");
		switch ((DefineEnum.HeroSkillUnlockType)use)
		{
		case DefineEnum.HeroSkillUnlockType.Att:
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Att"));
			StringB.Append(" ");
			break;
		case DefineEnum.HeroSkillUnlockType.SwordAtt:
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_FairyAttack"));
			StringB.Append(" ");
			break;
		case DefineEnum.HeroSkillUnlockType.Hp:
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Hp"));
			StringB.Append(" ");
			break;
		case DefineEnum.HeroSkillUnlockType.Def:
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Def"));
			StringB.Append(" ");
			break;
		case DefineEnum.HeroSkillUnlockType.Critical:
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Critical"));
			StringB.Append(" ");
			break;
		case DefineEnum.HeroSkillUnlockType.Recovery:
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_FairyHeal"));
			StringB.Append(" ");
			break;
		}
		// When lineflag is true the label is left untouched, so a second call can add to the same
		// text.
		if(lineflag)
		{
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_Upgrade"));
			StringB.Append(" [-][FC4E1C]");
			StringB.Append(count);
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("TreasurePopup_UpgradePossible1"));
			StringB.Append("[-][FFFFFF]");
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("TreasurePopup_UpgradePossible2"));
			StringB.Append("\nor\n");
			StringB.Append("[-]");
		}
		else
		{
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("Common_Upgrade"));
			StringB.Append(" [-][FC4E1C]");
			StringB.Append(count);
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("TreasurePopup_UpgradePossible1"));
			StringB.Append("[-][FFFFFF]");
			StringB.Append(HDTextLanguage.TextManager.instance.GetText("TreasurePopup_UpgradePossible2"));
			StringB.Append("[-]");
			UpgradeLabel.text = StringB.ToString();
		}
	}

	/// <summary>
	/// Lifecycle hooks required by PopupBase; this popup does no work in them.
	/// </summary>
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

	/// <summary>
	/// A successful ad start only sets AdPlayFlag. The reward waits for OnAdsShowResultCallBack.
	/// </summary>
	public void AdButtonClick()
	{

		AdsManager	adsManager	= AdsManager.Instance;
		bool		adsResult	= adsManager.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowResultCallBack);
		
		if (adsResult == false)
		{
			string adsrstr = HDTextLanguage.TextManager.instance.GetText("ADImpossible");
			DormeBex.PopupManager.instance.CreateTextPopup(adsrstr,
			                                              DefineEnum.PopupAddType.Overlap);
		}
		else
			DataManager.instance.AdPlayFlag = true;
	}

    public void MagicStoneClick()
    {
        // Five times the base amount, split into the four coin drops below.
        int gold = Mathf.CeilToInt((float)DataManager.instance.mHighRevivalWave / 100.0f) * CommonHeader.TresureDefaultGold*5;

        DataManager.instance.UseMagicStone(CommonHeader.GetInstance().TreasureMagicStoneOpenCost);

        // Integer division drops any remainder, so 5 * base = 30 gives four drops of 7.
        // Random.Range with ints returns 1 to 5 here.
        for (int i = 0; i < 4; i++)
        {
            DataManager.instance.TreasureCreateCoin(Util.instance.UserToUnityPosition(new Vector3(250f, 1000f)), gold / 4,
                UnityEngine.Random.Range(1, 6), false);
        }

        // The coins are gathered automatically before the game resumes and the popup closes.
        DataManager.instance.CoinFastGetAll(2f);
        DataManager.instance.GamePause(false);

        HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.MAGIC_CHEST_OPEN,
            LogEventDetail.NONE,
            0);
        ClosePopup();
    }

    public void GetButtonClick()
	{
		int gold = Mathf.CeilToInt((float)DataManager.instance.mHighRevivalWave / 100.0f) * CommonHeader.TresureDefaultGold;
		
		if (goldFlag)
		{
			for (int i = 0; i < 2; i++)
			{
				// Two drops of half the base amount each; with integer division, a base of 15
				// gives two drops of 7.
				DataManager.instance.TreasureCreateCoin(Util.instance.UserToUnityPosition(new Vector3(250f, 1000f)), gold / 2, UnityEngine.Random.Range(1,6),false);
			}
			DataManager.instance.CoinFastGetAll(2f);
		}

		DataManager.instance.GamePause(false);

		ClosePopup();
	}

	/// <summary>
	/// Called by AdsManager when the ad ends. A finished ad counts toward the WatchAD achievement
	/// and pays twice the base in four drops. Otherwise an ADFail message appears over the popup,
	/// which stays open. AdPlayFlag is cleared in both cases.
	/// </summary>
	void OnAdsShowResultCallBack(bool finished)
	{
		if (finished == true)
		{
			int gold = Mathf.CeilToInt((float)DataManager.instance.mHighRevivalWave / 100.0f) * CommonHeader.TresureDefaultGold*2;
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);

			if (goldFlag)
			{
				for (int i = 0; i < 4; i++)
				{
					DataManager.instance.TreasureCreateCoin(Util.instance.UserToUnityPosition(new Vector3(250f, 1000f)), gold / 4, UnityEngine.Random.Range(1,6),false);
				}
				DataManager.instance.CoinFastGetAll(2f);
			}

			DataManager.instance.GamePause(false);

			ClosePopup();
		}
		else
		{
			string adsrstr = HDTextLanguage.TextManager.instance.GetText("ADFail");
			DormeBex.PopupManager.instance.CreateTextPopup(adsrstr,
			                                              DefineEnum.PopupAddType.Overlap);
		}
		DataManager.instance.AdPlayFlag = false;
	}
}
