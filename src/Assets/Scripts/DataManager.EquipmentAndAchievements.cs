/*
 * Keeps the player's currencies, equipped gear, achievement progress and combat damage in one
 * shared DataManager. Each currency change updates its on-screen label and then recomputes the
 * "new" badges on the character, skill, artifact and achievement buttons. Counters go through
 * UpAddAchievementCount, which mirrors them into the current tier of each achievement and into
 * Google Play achievement ranges. Claiming a reward calls SetNextAchievement, which swaps in the
 * next tier from vAchievementInfo and counts one more clear. The attack methods build a damage
 * value from hero stats, skills, fairy, rune and conqueror bonuses, then apply it to monsters in
 * MonsterManager matched by UnitCreateNumber.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SA.Common.Pattern;
/// <summary>
/// 게임에 사용되는 모든 데이터를 가지고 있는 객체
/// </summary>
public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// long 형 gold를 적용하여 opBase를 가지고 있는 gold에 더하거나 뺀다, 유닛 구매나 가격 조정시 사용된다
	/// </summary>
	public void UseGold(long gold)
	{
		// A negative amount adds gold. The label, the list cells that depend on gold, and both
		// badges are refreshed on every call, so callers need not refresh them.
		m_nGold -= gold;
		CountUILabel[0].text = string.Format(GoldFormat, m_nGold);

		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);

		// The character badge turns on if a character upgrade is affordable or if any of the five
		// rune types can level up. The loop stops at the first rune that can.
		bool isCharacterButtonActive = isUpgradePossible();

		for (int i = 0; i < 5; i++)
		{
			if (isPossibleRuneLevelup((DefineEnum.RuneType)i))
			{
				isCharacterButtonActive = true;
				break;
			}
		}
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isCharacterButtonActive);		
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
	}

	/// <summary>
	/// 마법석 획득
	/// </summary>
	public void AddMagicStone(int stone, bool AchievementFlag)
	{
		//비용 획득
		m_nMagicStone += stone;
		// m_nAccMagicStone only ever grows here and is never reduced by spending.
		m_nAccMagicStone += stone;

		if (CountUILabel[1] != null)
			CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
		//업적을 인한 획득
		if (AchievementFlag)
		{
			// Only stones gained with AchievementFlag set count toward the BuyMagicStone
			// achievement. Reward payouts pass false so they do not feed back into it.
			m_nBuyAccMagicStone += stone;
			UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyMagicStone);
		}

		// Gaining any stones hides both PosionButtonX objects, and UseMagicStone shows one again
		// only when the balance reaches exactly zero.
		GM.PosionButtonX.SetActive(false);
		GM.InfinitePosionButtonX.SetActive(false);
		HDLogger.Instance.Value(LogValues.GEM, m_nMagicStone);	
	}
	
	/// <summary>
	/// 마법석 사용
	/// </summary>
	public void UseMagicStone(int stone)
	{
		// If the balance is too small nothing changes and no error is raised, so callers must
		// check affordability themselves if they need to know.
		if (m_nMagicStone >= stone)
		{
			m_nMagicStone -= stone;
			CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
			HDLogger.Instance.Value(LogValues.GEM, m_nMagicStone);
		
			if (0 == m_nMagicStone)
			{
				GM.PosionButtonX.SetActive(true);
				GM.InfinitePosionButtonX.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 검은 코인 획득
	/// </summary>
	public void AddBlackGold(long bg)
	{
		// The BlackGoldUp artifact value is treated as a percentage and the bonus is rounded up.
		// For example 100 with an ability of 15 gives ceil(15.0) = 15, so 115 is added.
		bg = bg + Mathf.CeilToInt( bg * GetArtifactAbility(DefineEnum.ArtifactType.BlackGoldUp) * 0.01f); //블랙 골드용 유물 적용
		BlackGold = BlackGold + bg;
		GM.mBlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, BlackGold);
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.ARTIFACT, ArtifactBuyPossibleCheck());
	}
	/// <summary>
	/// 검은 코인 사용
	/// </summary>
	public void UseBlackGold(long bg)
	{
		// As with magic stones, an unaffordable spend is ignored silently.
		if (BlackGold >= bg)
		{
			BlackGold = BlackGold - bg;
			GM.mBlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, BlackGold);
			SetNewButtonActive(DefineEnum.GameNewButtonUIType.ARTIFACT, ArtifactBuyPossibleCheck());
		}
	}

	/// <summary>
	/// Finds the table row for the equipped item of this type and scales its ability value: Weapon,
	/// Armor and Helmet divide by 100, Shield by 1000. A value of 250 gives 2.5, or 0.25 for a
	/// shield. It returns 0 when no row matches or the type has no case.
	/// </summary>
	public float GetEquipAbility(int index)
	{
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == index)
			{
				if (vEquipmentData[i].nTypeIndex == m_vEquipStorage[(DefineEnum.EquipmentType)index])
				{
					switch ((DefineEnum.EquipmentType)index)
					{
						case DefineEnum.EquipmentType.Weapon:
						case DefineEnum.EquipmentType.Armor:
						case DefineEnum.EquipmentType.Helmet:
							return vEquipmentData[i].nAbilityValue * 0.01f;
						case DefineEnum.EquipmentType.Shield:
							return vEquipmentData[i].nAbilityValue * 0.001f;
					}
				}
			}
		}

		return 0;
	}
	
	/// <summary>
	/// Returns the row of the currently equipped item of this type, or a default-constructed
	/// EquipmentData when no row matches.
	/// </summary>
	public DefineStruct.EquipmentData GetEquipToIndex(int index)
	{
		DefineStruct.EquipmentData eTemp = new DefineStruct.EquipmentData();
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == index)
			{
				if (vEquipmentData[i].nTypeIndex == m_vEquipStorage[(DefineEnum.EquipmentType)index])
				{
					return vEquipmentData[i];
				}
			}
		}
		return eTemp;
	}

	/// <summary>
	/// 장비 타입으로 보유중인 장비를 출력
	/// </summary>
	public int GetEquipDataCount(DefineEnum.EquipmentType type)
	{
		// Counts the rows defined for the type in the table, not items the player owns.
		int count = 0;
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == (int)type)
				{
					count++;
				}
		}
		return count;
	}
	/// <summary>
	/// These three lookups match a row by type and nTypeIndex. When nothing matches they fall back
	/// to an empty string, grade 0 or a default struct.
	/// </summary>
	public string GetEquipDataSpriteName(DefineEnum.EquipmentType type, int index)
	{
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == (int)type)
			{
				if (vEquipmentData[i].nTypeIndex == index)
				{
					return vEquipmentData[i].nImageIndex;
				}
			}
		}
		return string.Empty;
	}
	public int GetEquipDataGrade(DefineEnum.EquipmentType type, int index)
	{
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == (int)type)
			{
				if (vEquipmentData[i].nTypeIndex == index)
				{
					return vEquipmentData[i].nGrade;
				}
			}
		}
		return 0;
	}
	public DefineStruct.EquipmentData GetEquipLocalData(DefineEnum.EquipmentType type, int index)
	{
		DefineStruct.EquipmentData eTemp = new DefineStruct.EquipmentData();
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == (int)type)
			{
				if (vEquipmentData[i].nTypeIndex == index)
				{
					return vEquipmentData[i];
				}
			}
		}
		return eTemp;
	}
	/// <summary>
	/// Collects the nTypeIndex of every row of this type and grade, then returns one at random. A
	/// matching row must exist, because with an empty list Random.Range(0, 0) gives 0 and vIndex[0]
	/// throws.
	/// </summary>
	public int GetEquipLocalDataToGade(DefineEnum.EquipmentType type, int Grade)
	{
		List<int> vIndex = new List<int>();
		for (int i = 0; i < vEquipmentData.Count; i++)
		{
			if (vEquipmentData[i].nType == (int)type)
			{
				if (vEquipmentData[i].nGrade == Grade)
				{
					vIndex.Add(vEquipmentData[i].nTypeIndex);
				}
			}
		}
		int num = UnityEngine.Random.Range(0, vIndex.Count);
		return vIndex[num];
	}
	/// <summary>
	/// Pushes the stored equipment for types 0 to 3 to EquipmentManager so the visuals match the
	/// saved state. It passes a scale of 1 and the default Color each time.
	/// </summary>
	public void EquipmentInitialize()
	{
		for (int i = 0; i <= 3; i++)
		{
			EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipmentType)i, GetEquipDataSpriteName((DefineEnum.EquipmentType)i, m_vEquipStorage[(DefineEnum.EquipmentType)i]), m_vEquipStorage[(DefineEnum.EquipmentType)i], GetEquipDataGrade((DefineEnum.EquipmentType)i, m_vEquipStorage[(DefineEnum.EquipmentType)i]), 1f, default(Color));
		}
	}
	public void SetEquip(DefineEnum.EquipmentType type, int index)
	{
		// The storage change is applied before the lookups, so the sprite and grade are read for
		// the new index.
		m_vEquipStorage[type] = index;
		EquipmentManager.GetInstance().EquipmentChangeEx(type, GetEquipDataSpriteName(type, m_vEquipStorage[type]), m_vEquipStorage[type], GetEquipDataGrade(type, m_vEquipStorage[type]), 1f, default(Color));
	}

	/// <summary>
	/// UpLevel : 0은 기존에 사용되던 +1레벨, +숫자는 숫자만큼
	/// </summary>
	public void UpgradeEquip(DefineEnum.EquipmentType type, int UpLevel = 0)
	{
		// UpLevel 0 means one level up. Any other value, negative included, is added as-is, so 3
		// turns index 5 into 8. The stored value is the nTypeIndex used by every equipment lookup.
		if (UpLevel != 0)
			m_vEquipStorage[type] += UpLevel;
		else
			m_vEquipStorage[type]++;		
		
		EquipmentManager.GetInstance().EquipmentChangeEx(type, GetEquipDataSpriteName(type, m_vEquipStorage[type]), m_vEquipStorage[type], GetEquipDataGrade(type, m_vEquipStorage[type]), 1f, default(Color));
		FairyTipTimeReset(DefineEnum.FairyTipType.Equipment);
	}
	public int GetHighEquipmentLevel()
	{
		// Starts at 0, so the result is never below 0 even if every stored index is lower.
		int highLevel = 0;
		for (int i = 0; i <= 3; i++)
		{
			if (highLevel < m_vEquipStorage[(DefineEnum.EquipmentType)i])
				highLevel = m_vEquipStorage[(DefineEnum.EquipmentType)i];
		}
		return highLevel;
	}

	/// <summary>
	/// Each case increments its own counter where the game counts events, or reads a running total
	/// for gold, stones, play time and waves. The result goes into nTemp. Some cases also feed
	/// special missions or a Google Play range.
	/// </summary>
	public void UpAddAchievementCount(DefineEnum.AchievementConditionType cType)
	{
		long nTemp = 0;
		switch (cType)
		{
			case DefineEnum.AchievementConditionType.TotalPlayTime: //총 플레이 시간
				nTemp = TotalPlayLongTime;
				// The Google Play ranges are disjoint slices of vGPAchievementInfo: kills use 0 to
				// 9, waves 10 to 19, deaths 20 to 24, play time 25 to 34 and equipment 35 to 44.
				GPAchievementCheck(25, 35, (int)nTemp);
				break;
			case DefineEnum.AchievementConditionType.GetTotalGold: //총 획득 골드
				nTemp = m_nAccGold;
				break;
			case DefineEnum.AchievementConditionType.AchievementClear: //업적 달성 횟수
				m_nAchievementCompleteCount++;
				nTemp = m_nAchievementCompleteCount;
				break;
			case DefineEnum.AchievementConditionType.BuyMagicStone: //매직스톤 구매 수
				nTemp = m_nBuyAccMagicStone;
				break;
			case DefineEnum.AchievementConditionType.CharacterUpgrade: //캐릭터 강화
				m_nCharacterUpgradeCount++;
				nTemp = m_nCharacterUpgradeCount;
				break;
			case DefineEnum.AchievementConditionType.Death: //죽은 횟수
				m_nDeathCount++;
				nTemp = m_nDeathCount;
				GPAchievementCheck(20, 25, (int)nTemp);
				break;
			case DefineEnum.AchievementConditionType.DeathAfterLive: //죽었다 살아난 횟수
				m_nDeathAfterLiveCount++;
				nTemp = m_nDeathAfterLiveCount;
				break;
			case DefineEnum.AchievementConditionType.GetItem: //아이템을 얻은 횟수
				m_nGetItemCount++;
				nTemp = m_nGetItemCount;
				break;
			case DefineEnum.AchievementConditionType.GetTreasureBox: //보물상자를 얻은 횟수
				m_nTreasureBoxGetCount++;
				nTemp = m_nTreasureBoxGetCount;
				break;
			case DefineEnum.AchievementConditionType.BuyEquipment: //장비 강화 횟수
				m_nEquipmentUpgradeCount++;
				nTemp = m_nEquipmentUpgradeCount;
				GPAchievementCheck(35, 45, (int)nTemp);
				break;
			case DefineEnum.AchievementConditionType.MonsterKill: //몬스터 처치 횟수
				AddSpecialMissionValue(DefineEnum.SpecialMissionType.MonsterHunt, 1);
				m_nMonsterKillCount++;
				nTemp = m_nMonsterKillCount;
				GPAchievementCheck(0, 10, (int)nTemp);
				break;
			case DefineEnum.AchievementConditionType.SkillUpgrade: //스킬 강화 횟수
				m_nSkillUpgradeCount++;
				nTemp = m_nSkillUpgradeCount;
				break;
			case DefineEnum.AchievementConditionType.SkillUse: //스킬 사용 횟수
				AddSpecialMissionValue(DefineEnum.SpecialMissionType.SkillUse, 1);
				m_nSkillUseCount++;
				nTemp = m_nSkillUseCount;
				break;
			case DefineEnum.AchievementConditionType.TouchHeal: //터치 힐 사용 횟수
				m_nTouchHealCount++;
				nTemp = m_nTouchHealCount;
				break;
			case DefineEnum.AchievementConditionType.WatchAD: //광고 시청 횟수
				m_nWatchAdCount++;
				nTemp = m_nWatchAdCount;
				break;
			case DefineEnum.AchievementConditionType.WaveClear: //클리어 웨이브
				// The value is one less than mHighRevivalWave, so reaching wave 11 counts as 10
				// cleared waves.
				nTemp = mHighRevivalWave - 1;
				GPAchievementCheck(10, 20, (int)nTemp);
				break;
		}

		// Progress is stored only while the tier is still below its maximum. The completion popup
		// fires only when the stored value equals the maximum exactly.
		if (m_vAchievementData[cType].nRewardConditionCount < m_vAchievementData[cType].nRewardConditionCountMax)
		{
			//업적달성 코인 체크
			m_vAchievementData[cType].nRewardConditionCount = nTemp;
			if (m_vAchievementData[cType].nRewardConditionCount == m_vAchievementData[cType].nRewardConditionCountMax)
			{
				SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT,true);
				StartAchievementPop("\"" + HDTextLanguage.TextManager.instance.GetText(m_vAchievementData[cType].strName) + "\" " + HDTextLanguage.TextManager.instance.GetText("Common_Complete"));
			}
		}

		// The achievement list cell is refreshed on every call, even when the stored progress did
		// not change.
		ListManager.GetInstance().UpgradeAllCellAchievement(DefineEnum.ListViewType.AchievementSolo, cType);
	}

	/// <summary>
	/// Scans the half-open range start to end-1 and marks each unmet entry whose threshold Value
	/// reaches. The local flag is set even when not logged in, so each entry is sent at most once.
	/// </summary>
	private void GPAchievementCheck(int start, int end, int Value)
	{
		for (int i = start; i < end; i++)
		{
			if(!vGPAchievementInfo[i].bCompleteFlag && Value >= vGPAchievementInfo[i].nRewardCondition)
			{
				vGPAchievementInfo[i].bCompleteFlag = true;

				if (HDSocial.SocialManager.instance.m_bLoginFlag)
					GooglePlayManager.Instance.UnlockAchievementById(vGPAchievementInfo[i].strCode);
			}
		}
	}

	/// <summary>
	/// Returns the same live values that UpAddAchievementCount writes into nTemp, without
	/// incrementing anything. The claim checks compare this value against each tier's maximum.
	/// </summary>
	public long GetAchievementNowCount(DefineEnum.AchievementConditionType cType)
	{
		switch (cType)
		{
			case DefineEnum.AchievementConditionType.TotalPlayTime: //총 플레이 시간
				return TotalPlayLongTime;
			case DefineEnum.AchievementConditionType.GetTotalGold: //총 획득 골드
				return m_nAccGold;
			case DefineEnum.AchievementConditionType.AchievementClear: //업적 달성 횟수
				return m_nAchievementCompleteCount;
			case DefineEnum.AchievementConditionType.BuyMagicStone: //매직스톤 구매 수
				return m_nBuyAccMagicStone;
			case DefineEnum.AchievementConditionType.CharacterUpgrade: //캐릭터 강화
				return m_nCharacterUpgradeCount;
			case DefineEnum.AchievementConditionType.Death: //죽은 횟수
				return m_nDeathCount;
			case DefineEnum.AchievementConditionType.DeathAfterLive: //죽었다 살아난 횟수
				return m_nDeathAfterLiveCount;
			case DefineEnum.AchievementConditionType.GetItem: //아이템을 얻은 횟수
				return m_nGetItemCount;
			case DefineEnum.AchievementConditionType.GetTreasureBox: //보물상자를 얻은 횟수
				return m_nTreasureBoxGetCount;
			case DefineEnum.AchievementConditionType.BuyEquipment: //장비 강화 횟수
				return m_nEquipmentUpgradeCount;
			case DefineEnum.AchievementConditionType.MonsterKill: //몬스터 처치 횟수
				return m_nMonsterKillCount;
			case DefineEnum.AchievementConditionType.SkillUpgrade: //스킬 강화 횟수
				return m_nSkillUpgradeCount;
			case DefineEnum.AchievementConditionType.SkillUse: //스킬 사용 횟수
				return m_nSkillUseCount;
			case DefineEnum.AchievementConditionType.TouchHeal: //터치 힐 사용 횟수
				return m_nTouchHealCount;
			case DefineEnum.AchievementConditionType.WatchAD: //광고 시청 횟수
				return m_nWatchAdCount;
			case DefineEnum.AchievementConditionType.WaveClear: //클리어 웨이브
				return mHighRevivalWave - 1;
		}
		return 0;
	}
	public bool GetAchievementCompleteFlag(DefineEnum.AchievementConditionType cType)
	{
		return m_vAchievementData[cType].bCompleteFlag;
	}
	/// <summary>
	/// Pays magic stones directly. Any other reward type is not paid by this overload; it only
	/// advances the tier, refreshes the badge and saves.
	/// </summary>
	public void GetAchievementReward(DefineEnum.AchievementConditionType cType)
	{
		if (m_vAchievementData[cType].eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE)
		{
			AddMagicStone(m_vAchievementData[cType].nRewardCount, false);
		}

		SetNextAchievement(cType);
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());

		FairyTipTimeReset(DefineEnum.FairyTipType.Achievement);
		SaveDataFile();
	}
	/// <summary>
	/// Claims the first of the 16 slots that is not complete and has reached its maximum. If none
	/// is ready, cType stays MonsterKill. Magic stones are either flown from parentObject or added
	/// at once. Other reward amounts are returned for the caller to pay out.
	/// </summary>
	public int GetAchievementReward(GameObject parentObject, bool objectFlyFlag = true)
	{
		int RewardCount = 0;
		DefineEnum.AchievementConditionType cType = DefineEnum.AchievementConditionType.MonsterKill;
		for (int i = 0; i < 16; i++)
		{
			if (!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag)
			{
				if (GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
				{
					cType = (DefineEnum.AchievementConditionType)i;
					break;
				}
			}
		}
		if (m_vAchievementData[cType].eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE)
		{
			if (objectFlyFlag)
				AchievementCreateMagicStone(m_vAchievementData[cType].nRewardCount, parentObject);
			else
				AddMagicStone(m_vAchievementData[cType].nRewardCount, false);
		}
		else
		{
			RewardCount = m_vAchievementData[cType].nRewardCount;
		}

		SetNextAchievement(cType);

		FairyTipTimeReset(DefineEnum.FairyTipType.Achievement);

		SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());
		return RewardCount;
	}

	/// <summary>
	/// Each claim advances or completes a ready slot, so the loop stops once isCompleteAchievement
	/// finds none left. The non-stone rewards are totalled and paid once, as flying coins or as
	/// gold added directly, and then the game is saved.
	/// </summary>
	public void GetCompleteAchievement(GameObject parentObject, bool objectFlyFlag = true)
	{
		int RewardCount = 0;
		while (isCompleteAchievement())
		{
			RewardCount += GetAchievementReward(parentObject, objectFlyFlag);
		}
		if(RewardCount != 0 && objectFlyFlag)
			AchievementCreateCoin(RewardCount, parentObject);
		else if(RewardCount != 0 && !objectFlyFlag)
			StoreAndAchievAddGold(RewardCount);
		
		SaveDataFile();
	}

	/// <summary>
	/// Each pass picks the cheapest unlocked skill the current gold covers, pays for it and levels
	/// it once. UseGold lowers m_nGold, so the loop runs until isSkillUpgradePossible reports
	/// false.
	/// </summary>
	public void SkillAutoUpgrade()
	{
		int SkillIndex = 0;
		int SkillNeedUpPrice = 0;
		while (isSkillUpgradePossible())
		{
			// 0 serves as the "nothing picked" marker for this pass.
			SkillNeedUpPrice = 0;
			for (int i = 0; i < m_vHeroSkillData.Count; i++)
			{
				if (m_vHeroSkillData[i].bSkillUnlockStateFlag && m_vHeroSkillData[i].nSkillUpCost <= m_nGold)
				{
					if (SkillNeedUpPrice == 0 || SkillNeedUpPrice > m_vHeroSkillData[i].nSkillUpCost)
					{
						SkillNeedUpPrice = m_vHeroSkillData[i].nSkillUpCost;
						SkillIndex = i;
					}
				}
			}

			if (SkillNeedUpPrice != 0)
			{
				UseGold(m_vHeroSkillData[SkillIndex].nSkillUpCost);
				SkillUpgrade(m_vHeroSkillData[SkillIndex].nIndex, m_vHeroSkillData[SkillIndex].nSkillLevel + 1);
				ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
			}
		}
	}

	/// <summary>
	/// Applies the same readiness test as the claim loop over the 16 slots, so the two agree on
	/// when claiming is done.
	/// </summary>
	private bool isCompleteAchievement()
	{
		for (int i = 0; i < 16; i++)
		{
			if (!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag)
			{
				if (GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Replaces the slot with the table entry that has the same nIndex and the next nOrder. Each
	/// advance counts one AchievementClear, which can itself trigger that achievement's popup. When
	/// no next entry exists, the slot is marked complete and no clear is counted.
	/// </summary>
	public void SetNextAchievement(DefineEnum.AchievementConditionType cType)
	{
		for (int i = 0; i < vAchievementInfo.Count; i++)
		{
			if(vAchievementInfo[i].nIndex == m_vAchievementData[cType].nIndex && vAchievementInfo[i].nOrder == m_vAchievementData[cType].nOrder + 1)
			{
				//세부 업적 체크
				m_vAchievementData[cType] = vAchievementInfo[i];
				//다 클리어 할때 한번만 call
				UpAddAchievementCount(DefineEnum.AchievementConditionType.AchievementClear);
				if (AchievementTitleCallback != null)
				{
					AchievementTitleCallback();
				}
				return;
			}
		}
		//끝 업적 일시 처리
		m_vAchievementData[cType].bCompleteFlag = true;
	}

	/// <summary>
	/// Walks slots 0 to Count-1 by casting the loop index, so the slot keys must be those
	/// consecutive values. A special mission that has reached its target also lights the
	/// achievement badge.
	/// </summary>
	public bool GetIsPossibleAchievementReward()
	{
		for (int i = 0; i < m_vAchievementData.Count; i++)
		{
			if (GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
			{
				if (!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag)
				{
					return true;
				}
			}
		}
		//미션 보상 체크
		if (nNowMissionCompleteValue >= m_vSpecialMissionList[nNowMissionIndex].nMissionCompleteValue)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Reloads each incomplete slot from the table entry with the same nIndex and nOrder, so the
	/// tier's fields come from vAchievementInfo rather than the saved copy.
	/// </summary>
	public void AchievementInitialize()
	{
		for (int i = 0; i < m_vAchievementData.Count; i++)
		{
			for (int j = 0; j < vAchievementInfo.Count; j++)
			{
				if(!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag && vAchievementInfo[j].nIndex == m_vAchievementData[(DefineEnum.AchievementConditionType)i].nIndex
					&& vAchievementInfo[j].nOrder == m_vAchievementData[(DefineEnum.AchievementConditionType)i].nOrder)
				{
					m_vAchievementData[(DefineEnum.AchievementConditionType)i] = vAchievementInfo[j];
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the last title whose required count is strictly below the clear count, then returns
	/// the title before it unless that is index 0. With requirements 0, 10 and 20 and 15 clears,
	/// stepIndex becomes 1 and entry 0 is returned.
	/// </summary>
	public string GetAchievementTitleString()
	{
		int stepIndex = 0;
		for (int i = 0; i < vAchievementTitleInfo.Count; i++)
		{
			if(m_nAchievementCompleteCount > vAchievementTitleInfo[i].nNeedAchievementCount)
			{
				stepIndex = i;
			}
		}
		if (stepIndex == 0)
		{
			return vAchievementTitleInfo[stepIndex].strText;
		}

		return vAchievementTitleInfo[stepIndex - 1].strText;
	}

	/// <summary>
	/// Here the match is inclusive and the index is one past the last met requirement, capped at
	/// the last entry. With the same requirements and 15 clears, stepIndex becomes 2 and entry 2 is
	/// returned.
	/// </summary>
	public DefineStruct.AchievementTitleInfo GetAchievementTitle()
	{
		int stepIndex = 0;
		for (int i = 0; i < vAchievementTitleInfo.Count; i++)
		{
			if (m_nAchievementCompleteCount >= vAchievementTitleInfo[i].nNeedAchievementCount)
			{
				stepIndex = i + 1;
			}
		}
		return vAchievementTitleInfo[Mathf.Min(stepIndex, vAchievementTitleInfo.Count - 1)];
	}

	/// <summary>
	/// True if any monster is attacking, mid-attack or has isTrigger set.
	/// </summary>
	public bool GetAttackPossibleMonster()
	{
		for (int i = 0; i < MonsterManager.Count; i++)
		{
			if ((MonsterManager[i].Stat.CharacterState == DefineEnum.CharacterState.ATTACK ||
				MonsterManager[i].Stat.CharacterState == DefineEnum.CharacterState.ATTACKING) || MonsterManager[i].isTrigger)
			{
				return true;
			}
		}

		return false;
	}
	//몬스터를 타겟으로 공격 , 1번 공격
	public void AttackOneMonster(float attackDamage, bool isCritical = false, bool OneShotFlag = false)
	{
		if (MonsterAttackList.Count == 0)
		{
			return;
		}
		for(int i = 0; i < MonsterManager.Count; ++i)
		{
			if (MonsterManager[i] != null && MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
			{
				MonsterManager[i].DamageMonster(attackDamage, isCritical, OneShotFlag);
			}
		}
		
	}

	/// <summary>
	/// Predicts, without dealing damage, whether the hit would take the front target's HP strictly
	/// below zero. Landing on exactly 0 returns false.
	/// </summary>
	public bool AttackOnePunchMonster(float attackDamage)
	{
		if (MonsterAttackList.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < MonsterManager.Count; ++i)
		{
			if (MonsterManager[i] != null && MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
			{
				if (MonsterManager[i].Stat.HP - attackDamage < 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	//몬스터를 타겟으로 공격, 여러번 공격
	public void AttackMonster(MonsterObject mObject)
	{
		// The SwordisAngry bonus, slot 8, applies only in Single and InfiniteDungeon. For example
		// 100 sword energy plus an ability of 50 gives 150.
		float attackDamage = 0;

		switch (eGameMode)//모드에 따른 Att 설정
		{
			case DefineEnum.GameMode.Single:
			case DefineEnum.GameMode.InfiniteDungeon:
			attackDamage = isSkillUsed(DefineEnum.SkillType.SwordisAngry) ? HeroManager[0].Stat.SwordEnergyAtt + m_vHeroSkillData[8].fSkillAbility : HeroManager[0].Stat.SwordEnergyAtt;
				break;
			case DefineEnum.GameMode.Boss:
				attackDamage = HeroManager[0].Stat.SwordEnergyAtt;
				break;
		}

		//요정 스킬 
		bool bMagicMissile = false;
		// A nonzero Attaker fairy Revival ability enables a percent-chance critical, where the add
		// value is used as a multiplier and the hit is flagged as a magic missile.
		if (GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.Revival) != 0 )
		{
			if (Random.Range(0,100) < CH.FairyCriticalAttackChancePercent)
			{
				attackDamage = attackDamage * CH.FairyCriticalAttackAddPercent;
				bMagicMissile = true;
			}
		}
		//룬 능력 적용
		attackDamage = attackDamage + attackDamage * GetRuneAbillityValue(DefineEnum.RuneType.Attack, 0) * 0.01f;
		attackDamage *= CommonHeader.FairySuperAttackAcc;
		if (SuperAttackDevilFlag)
			attackDamage *= GetConquerorAbility(DefineEnum.ConquerorType.Devil);

		AttackOneMonsters(attackDamage, mObject, bMagicMissile);
		
	}

	/// <summary>
	/// Warrior and Archer hit only mObject with their level-based attack scaled by the conqueror
	/// ability. Magician hits every active monster for that amount.
	/// </summary>
	public void ConquerorSkillMissileAttack(MonsterObject mObject, DefineEnum.ConquerorType eType)
	{
		float attackDamage = 0;

		switch(eType)
		{
			case DefineEnum.ConquerorType.Warrior:
				attackDamage = GetHeroStatToLevel(DefineEnum.HeroStatType.Att) * GetConquerorAbility(eType);
				AttackOneMonsters(attackDamage, mObject, false, true);
				break;
			case DefineEnum.ConquerorType.Magician:
				float attackDamageTemp = GetHeroStatToLevel(DefineEnum.HeroStatType.Att) * GetConquerorAbility(eType);
				for (int i = 0; i < MonsterManager.Count; ++i)
				{
					if (MonsterManager[i] != null && MonsterManager[i].gameObject.activeSelf)
					{
						MonsterManager[i].AllAttackDamageMonster(attackDamageTemp);
					}
				}
				break;
			case DefineEnum.ConquerorType.Archer:
				attackDamage = GetHeroStatToLevel(DefineEnum.HeroStatType.Att) * GetConquerorAbility(eType);
				AttackOneMonsters(attackDamage, mObject, false, true);
				break;
		}
		
	}

	/// <summary>
	/// Uses the same base, fairy and rune steps as AttackMonster but skips the super-attack and
	/// Devil multipliers, and marks the hit as a bonus missile.
	/// </summary>
	public void AttackBonusMissileMonster(MonsterObject mObject)
	{
		float attackDamage = 0;

		switch (eGameMode)//모드에 따른 Att 설정
		{
			case DefineEnum.GameMode.Single:
			case DefineEnum.GameMode.InfiniteDungeon:
				attackDamage = isSkillUsed(DefineEnum.SkillType.SwordisAngry) ? HeroManager[0].Stat.SwordEnergyAtt + m_vHeroSkillData[8].fSkillAbility : HeroManager[0].Stat.SwordEnergyAtt;
				break;
			case DefineEnum.GameMode.Boss:
				attackDamage = HeroManager[0].Stat.SwordEnergyAtt;
				break;
		}

		bool bMagicMissile = false;
		if (GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.Revival) != 0)
		{
			if (Random.Range(0, 100) < CH.FairyCriticalAttackChancePercent)
			{
				attackDamage = attackDamage * CH.FairyCriticalAttackAddPercent;
				bMagicMissile = true;
			}
		}
		attackDamage = attackDamage + attackDamage * GetRuneAbillityValue(DefineEnum.RuneType.Attack, 0) * 0.01f;
		AttackOneMonsters(attackDamage, mObject, bMagicMissile, true);

	}

	//몬스터 1마리만 공격
	public void AttackOneMonsters(float attackDamage, MonsterObject mObject, bool isCritical = false, bool BonusMissile = false)
	{
		// Several MonsterManager entries with the same UnitCreateNumber would each take the
		// damage.
		if (mObject == null)
			return;

		for (int i = 0; i < MonsterManager.Count; ++i)
		{
			if (MonsterManager[i] != null && MonsterManager[i].UnitCreateNumber == mObject.UnitCreateNumber)
			{
				MonsterManager[i].MissileDamageMonster(attackDamage, isCritical, BonusMissile);
			}
		}
	}

	public void AttackAllMonsterInScreen()
	{
		// Damage is the hero's Att times the ability of skill slot 6. Only monsters whose objects
		// are on screen are hit.
		float attackDamage = HeroManager[0].Stat.Att * m_vHeroSkillData[6].fSkillAbility;

		for (int i = 0; i < MonsterManager.Count; ++i)
		{
			if (MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject))
			{
				MonsterManager[i].AllAttackDamageMonster(attackDamage);
			}
		}
	}

	public bool isPossibleAllMonsterAttackInScreen()
	{
		// Checks the total count first, so the per-monster screen test runs only when enough
		// monsters exist at all.
		if (MonsterManager.Count >= CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount)
		{
			int count = 0;
			for (int i = 0; i < MonsterManager.Count; ++i)
			{
				if (MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject))
				{
					count++;
				}
			}
			if (count >= CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	
	public bool isPossibleMonsterAttackInScreen()
	{
		for (int i = 0; i < MonsterManager.Count; ++i)
		{
			if (MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject))
			{
				return true;
			}
		}
		return false;
	}
	public void FreezeAllMonsterInScreen()
	{
		for (int i = 0; i < MonsterManager.Count; ++i)
		{
			if (MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject))
			{
				MonsterManager[i].Freeze();
			}
		}
	}

	public void AttackHeroToMonster(float attackDamage, MonsterObject MObject, bool CriticalFlag = false, bool MissFlag = false)
	{
		//몬스터가 주인공 공격 회피
		if (Random.Range(0, 101) < HeroManager[0].Stat.Dex)
		{
			EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect,
						HeroManager[0].transform, 0);
			if (eGameMode == DefineEnum.GameMode.InfiniteDungeon)
			{
				AddIDScore(0.1f);
			}
			return;
		}

		if (MissFlag)
		{
			EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect,
							HeroManager[0].transform, 0);
			if (eGameMode == DefineEnum.GameMode.InfiniteDungeon)
			{
				AddIDScore(0.1f);
			}
			return;
		}

		//특수 미션
		AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroDamage, 1);

		float outAttackDamge = 0;

		float newDef = HeroManager[0].Stat.Def;
		//방어력 스킬사용
		switch(eGameMode)
		{
			case DefineEnum.GameMode.Single:
			case DefineEnum.GameMode.InfiniteDungeon:
				{
					// The defense boost from HeroDefUp applies only in Single and InfiniteDungeon,
					// never in Boss.
					if(isSkillUsed(DefineEnum.SkillType.HeroDefUp))
						newDef = newDef * CommonHeader.GetInstance().SkillHeroDefUp;
				}
				break;
			case DefineEnum.GameMode.Boss:
				break;
		}

		//방어력보다 낮으면 스테이지 수에 따른 데미지
		int newAtt = 100 * (m_nNowWave / 100);
		if (attackDamage - newDef > newAtt)
		{
			outAttackDamge = attackDamage - newDef;
		}
		else
		{
			outAttackDamge = newAtt;
		}

		// HpDecreasing receives the HP from before the hit because the subtraction follows it.
		HeroManager[0].HpDecreasing(HeroManager[0].Stat.HP, (long)outAttackDamge);
		HeroManager[0].Stat.HP -= (long)outAttackDamge;

		//1번이라도 맞으면 무조건 해제 3.5.1
		if(PerfectClearFlag)
		{
			// Any hit that drops HP below PerfectClearHP clears the perfect-clear flag for good.
			if(HeroManager[0].Stat.HP < PerfectClearHP)
			{
				PerfectClearFlag = false;
			}
		}

		if (CriticalFlag == false)
		{
			EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText,
							HeroManager[0].transform, (int)outAttackDamge);
		}
		else
		{
			EffectManager.instance.HudEffect(DefineEnum.EffectType.MonsterCriticalEffect,
							HeroManager[0].transform, (int)outAttackDamge);
		}
		// The DIE and DYING checks make the death log fire only once per death. The monster's
		// SkillAttack runs only when the hero survives the hit.
		if (HeroManager[0].Stat.HP < 1 && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE &&
		 HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
		{
			HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;
			HDLogger.Instance.Event(LogEventCategory.DEAD, LogEventItem.DEAD_WAVE, m_nNowWave.ToString(), 0);
		}
		else
		{
			MObject.SkillAttack();
		}
	}
}
