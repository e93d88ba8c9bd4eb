/*
 * Shows one skill as a row in a scroll list and lets the player buy its next level with gold.
 * SetSkillCellInfo stores the skill's live data and static info and redraws the row. UpdateData
 * lets a list either retint the upgrade button or redraw the row. SkillUpgrade spends gold, asks
 * DataManager to raise the level and redraws. Two flags persist across refreshes:
 * m_bUpgradeComplete marks a capped skill and m_bUnlockFlag records that the unlock was already
 * handled.
 */
using UnityEngine;

public class SkillCellObject : CellBase
{
	/// <summary>
	/// Live progress of the skill (index, level, cost, unlock flag); every label and the
	/// affordability check read this copy.
	/// </summary>
	public DefineStruct.HeroSkillData m_SkilLiveData;
	/// <summary>
	/// Static data for the same skill: text keys for the labels and the unlock condition shown
	/// while locked.
	/// </summary>
	public DefineStruct.HeroSkillInfo m_SkillInfo;

	public UILabel LevelLabel;
	public UILabel TextLabel;
	public UIButton UpgradeButton;
	public UISprite UpgradeButtonSprite;
	public UILabel UpgradeButtonLabel;
	public UILabel AbilityNowLabel;
	public UILabel AbilityPlusLabel;
	public UILabel SkillNameLabel;
	public GameObject UnlockSprite;
	public UILabel UnlockLabel;
	public UISprite SkillSprite;

	public string m_strItem1;
	public string m_strItem2;

	int index;
	DataManager DM;

	/// <summary>
	/// Set once the skill reaches its cap; nothing in this class clears it, so a capped cell keeps
	/// its max-level look.
	/// </summary>
	bool m_bUpgradeComplete;
	/// <summary>
	/// Starts false, so the first time UnlockCheck sees the skill unlocked it also refreshes the
	/// skill new-button.
	/// </summary>
	bool m_bUnlockFlag;
	public GameObject LevelUpCompleteSprite;
	public UILabel LevelUpCompleteLabel;

	public UILabel GoldLabel;

	void Awake()
	{
		// Cached here because SetSkillCellInfo and SkillUpgrade read DM rather than the singleton.
		DM = DataManager.instance;

		GoldLabel.text = HDTextLanguage.TextManager.instance.GetText("Gold");

		HDTextLanguage.TextManager.instance.SetFont(LevelLabel);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(UpgradeButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(AbilityNowLabel);
		HDTextLanguage.TextManager.instance.SetFont(AbilityPlusLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillNameLabel);
		HDTextLanguage.TextManager.instance.SetFont(UnlockLabel);
		HDTextLanguage.TextManager.instance.SetFont(GoldLabel);
		HDTextLanguage.TextManager.instance.SetFont(LevelUpCompleteLabel);

		// The complete-badge text never changes, so it is set once here.
		LevelUpCompleteLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillUpgradeMaxText");
	}

	public override void UpdateData(int refreshType)
	{
		// 0 only retints the upgrade button for the current gold; 1 redraws the row; any other
		// value does nothing.
		switch(refreshType)
		{
		case 0:
			GoldCheckUpdate();
			break;
		case 1:
			UnlockCheck();
			break;
		}
	}

	public void GoldCheckUpdate()
	{
		// White when the player can afford the next level; otherwise all four button colours get
		// the same grey, so hover and press do not brighten a button the player cannot use.
		if(DataManager.instance.m_nGold >= m_SkilLiveData.nSkillUpCost)
		{
			UpgradeButtonSprite.color = new Color(1f, 1f, 1f);
			UpgradeButton.defaultColor = new Color(1f, 1f, 1f);
			UpgradeButton.hover = new Color(1f, 1f, 1f);
			UpgradeButton.pressed = new Color(1f, 1f, 1f);
		}
		else
		{
			UpgradeButtonSprite.color = new Color(0.3176f, 0.3176f, 0.3176f);
			UpgradeButton.defaultColor = new Color(0.3176f, 0.3176f, 0.3176f);
			UpgradeButton.hover = new Color(0.3176f, 0.3176f, 0.3176f);
			UpgradeButton.pressed = new Color(0.3176f, 0.3176f, 0.3176f);
		}
	}

	public void UnlockCheck()
	{
		// All three branches redraw the row; only the first time the unlocked state is seen does
		// it also refresh the skill new-button.
		if(m_SkilLiveData.bSkillUnlockStateFlag && !m_bUnlockFlag)
		{
			SetSkillCellInfo(m_SkilLiveData, m_SkillInfo);
			m_bUnlockFlag = true;
			
			DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, DM.isSkillUpgradePossible());
		}
		else if(m_SkilLiveData.bSkillUnlockStateFlag)//이미 잠금 해제된 후 정보 갱신시 처리.
		{
			SetSkillCellInfo(m_SkilLiveData, m_SkillInfo);
		}
		else
		{
			SetSkillCellInfo(m_SkilLiveData, m_SkillInfo);
		}
	}

	/// <summary>
	/// Called on creation by SkillTabScript and on every UnlockCheck, so it must stay safe to run
	/// repeatedly on the same cell.
	/// </summary>
	public void SetSkillCellInfo(DefineStruct.HeroSkillData SkillData, DefineStruct.HeroSkillInfo SkillInfo)
	{
		m_SkilLiveData = SkillData;
		m_SkillInfo = SkillInfo;

		// nSkillLevel is zero-based, so level 0 shows as LV.1.
		LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
		TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);
		SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillName);
		index = m_SkilLiveData.nIndex;
		// Sprite names are one-based: nIndex 0 uses skill1.
		SkillSprite.spriteName = "skill" + (index + 1);
		UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);

		// The cap is compared with the one-based level: with a cap of 10 the skill counts as
		// complete once nSkillLevel is 9.
		if(DM.SkillUpgradeMax[m_SkilLiveData.nIndex] == m_SkilLiveData.nSkillLevel + 1)
		{
			m_bUpgradeComplete = true;
		}

		if(m_bUpgradeComplete)
		{
			LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
			TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);
			// Skill 7 shows its value as returned; every other skill is cast to int, which
			// truncates, so 2.75 shows as 2.
			if(m_SkilLiveData.nIndex == 7)
			{
				AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
			}
			else
			{
				AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
			}
			UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);
			DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, DM.isSkillUpgradePossible());
			UnlockSprite.SetActive(false);			
			LevelUpCompleteSprite.SetActive(true);
			UpgradeButton.gameObject.SetActive(false);
			AbilityPlusLabel.text = string.Empty;
		}
		else
		{
			// Here m_bUpgradeComplete is false. An unlocked skill shows its current value and,
			// after ▶, the value at the next level; a locked one shows only the current value.
			if(m_SkilLiveData.bSkillUnlockStateFlag)
			{
				if(m_SkilLiveData.nIndex == 7)
				{
					AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
					AbilityPlusLabel.text = "▶" + string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
				}
				else
				{
					AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
					AbilityPlusLabel.text = "▶" + string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
				}
			}
			else
			{
				if(m_SkilLiveData.nIndex == 7)
				{
					AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
				}
				else
				{
					AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
				}
				AbilityPlusLabel.text = string.Empty;
			}

			// This branch only runs for an uncapped skill, so the choice rests on the unlock flag
			// alone: unlocked shows the upgrade button, locked shows the lock with its unlock
			// condition.
			if(m_SkilLiveData.bSkillUnlockStateFlag && !m_bUpgradeComplete)
			{
				UnlockSprite.SetActive(false);			
				UpgradeButton.gameObject.SetActive(true);
			}
			else
			{
				if(!m_bUpgradeComplete)
				{
					UpgradeButton.gameObject.SetActive(false);
					UnlockSprite.SetActive(true);
					UnlockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillUnlockText), m_SkillInfo.nSkillUnlockCondition);
				}
			}
		}
	}

	public void SkillUpgrade()
	{
		// Does nothing when the skill is capped or the player lacks the gold.
		if(!m_bUpgradeComplete)
		{
			if(DM.m_nGold >= m_SkilLiveData.nSkillUpCost)
			{
				// Gold is spent before DataManager.SkillUpgrade is called.
				DM.UseGold(m_SkilLiveData.nSkillUpCost);
				
				EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect,SkillSprite.transform);
				
				HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press);

				// Requests the next level; this code treats true as more levels remaining and
				// false as the skill hitting its cap.
				bool bComplete = DM.SkillUpgrade(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1);

				// Logs the level held in this cell's data under a per-skill key; indices outside 0
				// to 9 are not logged.
				switch(m_SkilLiveData.nIndex)
				{
				case 0:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_DAMAGE, m_SkilLiveData.nSkillLevel);
					break;
				case 1:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_SMASH, m_SkilLiveData.nSkillLevel);
					break;
				case 2:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_ATTACKSPEED, m_SkilLiveData.nSkillLevel);
					break;
				case 3:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_DEFENCE, m_SkilLiveData.nSkillLevel);
					break;
				case 4:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_CRITICAL_DAMAGE, m_SkilLiveData.nSkillLevel);
					break;
				case 5:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_CRITICAL_RATE, m_SkilLiveData.nSkillLevel);
					break;
				case 6:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_AOE, m_SkilLiveData.nSkillLevel);
					break;
				case 7:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_FREEZE, m_SkilLiveData.nSkillLevel);
					break;
				case 8:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_BREATH, m_SkilLiveData.nSkillLevel);
					break;
				case 9:
					HDLogger.Instance.Value(LogValues.SKILL_UPGRADE_GOLD, m_SkilLiveData.nSkillLevel);
					break;
				}

				// Still below the cap: redraw with the next-level preview and play the level-up
				// effects.
				if(bComplete)
				{
					LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
					TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);
					if(m_SkilLiveData.nIndex == 7)
					{
						AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
						AbilityPlusLabel.text = "▶" + string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
					}
					else
					{
						AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
						AbilityPlusLabel.text = "▶" + string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 2));
					}
					UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);
					DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, DM.isSkillUpgradePossible());
					
					// Both effects are placed on HeroManager[0], so at least one hero must exist.
					EffectManager.instance.PlayEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
					EffectManager.instance.HudEffect(DefineEnum.EffectType.SkillUpEffect, DataManager.instance.HeroManager[0].transform, 0);

					HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Recovery_02);
				}
				else
				{
					// Capped: latch the flag so later clicks and redraws keep the max-level look,
					// then hide the button and show the complete badge.
					m_bUpgradeComplete = true;

					LevelLabel.text = "LV." + (m_SkilLiveData.nSkillLevel + 1);
					TextLabel.text = HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillText);
					if(m_SkilLiveData.nIndex == 7)
					{
						AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
					}
					else
					{
						AbilityNowLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_SkillInfo.strSkillNextText), (int)DM.GetSkillAbilityNow(m_SkilLiveData.nIndex, m_SkilLiveData.nSkillLevel + 1));
					}
					AbilityPlusLabel.text = string.Empty;
					UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, m_SkilLiveData.nSkillUpCost);
					DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, DM.isSkillUpgradePossible());
					UnlockSprite.SetActive(false);
					LevelUpCompleteSprite.SetActive(true);
					UpgradeButton.gameObject.SetActive(false);
					AbilityPlusLabel.text = string.Empty;
				}

				// Retints the button against the gold left after the spend.
				GoldCheckUpdate();
			}
		}
	}
}
