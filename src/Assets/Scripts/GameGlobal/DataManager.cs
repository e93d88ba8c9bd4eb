/*
 * Holds part of the shared game-data component: monster attack escalation, hero combat stats, top
 * bar labels and "new" badges, table loading, a full state reset, pooled object access and gold
 * income. LocalDataRead runs the table readers in sequence. DataAllReset restores default values,
 * rebuilds the artifact slots and the ability and rune maps, and fills fixed-size object pools.
 * The GetNow... accessors then hand out pool entries in ring order, wrapping at those same sizes.
 * GameHeroDataInit builds HeroManager[0]'s stats from level values scaled by artifact, conqueror,
 * rune and equipment bonuses. AddGold and StoreAndAchievAddGold credit gold and then refresh
 * labels, achievements, list cells and the CHARACTER and SKILL badges.
 */
using UnityEngine;
using System;
using LitJson;

public partial class DataManager:MonoBehaviour {

	#region CharacterAttData

	/// <summary>
	/// Derives the next monster attack from the last entry in vMonsterStat, using index % 17 to
	/// pick the growth multiplier. For example, with a last nAtt of 1000 and
	/// MonsterAttackRepeatValueOther at 0.1, index 3 gives 1000 + 100 = 1100. The cast to long
	/// drops any fraction of the product.
	/// </summary>
	private long MonsterAttCalulate(int index)
	{
		// Repeats on a 17-step cycle: remainder 0 uses the subtracting rule, 5 and 10 share one
		// multiplier, 15 and 16 share another, and every other remainder uses the default. Index
		// 22 gives remainder 5, and index 34 gives remainder 0.
		switch(index % 17)
		{
		case 0:
			// Subtracts a scaled copy of the second-to-last attack from the last, so vMonsterStat
			// needs at least two entries whenever index is a multiple of 17. The other cases need
			// only one.
			return vMonsterStat[vMonsterStat.Count-1].nAtt - (long)(vMonsterStat[vMonsterStat.Count-2].nAtt * CH.MonsterAttackRepeatValue1);
		case 5:
		case 10:
			return vMonsterStat[vMonsterStat.Count-1].nAtt + (long)(vMonsterStat[vMonsterStat.Count-1].nAtt * CH.MonsterAttackRepeatValue6_11);
		case 15:
		case 16:
			return vMonsterStat[vMonsterStat.Count-1].nAtt + (long)(vMonsterStat[vMonsterStat.Count-1].nAtt * CH.MonsterAttackRepeatValue16_17);
		default:
			return vMonsterStat[vMonsterStat.Count-1].nAtt + (long)(vMonsterStat[vMonsterStat.Count-1].nAtt * CH.MonsterAttackRepeatValueOther);
		}
	}

	/// <summary>
	/// 히어로의 스탯 정보 초기화
	/// </summary>
	public void GameHeroDataInit(bool refresh = false, bool first = false)
	{
		// The full path (refresh false) rebuilds every stat. The refresh path skips the current HP
		// value and the poison flag. Artifact values are percentages, hence * 0.01f: a base Att of
		// 200 with NormalAttackUp 15 becomes 200 + 30 = 230.
		if (refresh == false)
		{
			HeroManager[0].Stat.Att = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
			HeroManager[0].Stat.Att += (long)(HeroManager[0].Stat.Att * GetArtifactAbility(DefineEnum.ArtifactType.NormalAttackUp) * 0.01f);
			HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
			HeroManager[0].Stat.SwordEnergyAtt += HeroManager[0].Stat.SwordEnergyAtt * GetArtifactAbility(DefineEnum.ArtifactType.FairyAttackUp) * 0.01f;
			HeroManager[0].Stat.CoolTime = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttCoolTime);
			HeroManager[0].Stat.AttSpeed = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttSpeed);
			// Boss and InfiniteDungeon modes always recompute HP and also apply a conqueror factor
			// to both Att and HP. The conqueror value is a plain multiplier, not a percentage.
			if (eGameMode == DefineEnum.GameMode.Boss)
			{
				HeroManager[0].Stat.Att = (long)(HeroManager[0].Stat.Att * GetConquerorAbility(DefineEnum.ConquerorType.Fighter));

				HeroManager[0].Stat.HP = GetHeroStatToLevel(DefineEnum.HeroStatType.Hp);
				HeroManager[0].Stat.HP += (long)(HeroManager[0].Stat.HP * GetArtifactAbility(DefineEnum.ArtifactType.NormalHpUp) * 0.01f);
				HeroManager[0].Stat.HP = (long)(HeroManager[0].Stat.HP * GetConquerorAbility(DefineEnum.ConquerorType.Knights));
				HeroManager[0].Stat.HPMax = HeroManager[0].Stat.HP;
			}else if(eGameMode == DefineEnum.GameMode.InfiniteDungeon)
			{
				HeroManager[0].Stat.Att = (long)(HeroManager[0].Stat.Att * GetConquerorAbility(DefineEnum.ConquerorType.Warlock));

				HeroManager[0].Stat.HP = GetHeroStatToLevel(DefineEnum.HeroStatType.Hp);
				HeroManager[0].Stat.HP += (long)(HeroManager[0].Stat.HP * GetArtifactAbility(DefineEnum.ArtifactType.NormalHpUp) * 0.01f);
				HeroManager[0].Stat.HP = (long)(HeroManager[0].Stat.HP * GetConquerorAbility(DefineEnum.ConquerorType.ElementalSummoner));
				HeroManager[0].Stat.HPMax = HeroManager[0].Stat.HP;
			}
			else if (m_eGameResultType != DefineEnum.GameResultType.WIN || first)
			{
				HeroManager[0].Stat.HP = GetHeroStatToLevel(DefineEnum.HeroStatType.Hp);
				HeroManager[0].Stat.HP += (long)(HeroManager[0].Stat.HP * GetArtifactAbility(DefineEnum.ArtifactType.NormalHpUp) * 0.01f);
				HeroManager[0].Stat.HPMax = HeroManager[0].Stat.HP;
			}
			HeroManager[0].Stat.Def = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);
			HeroManager[0].Stat.Def += HeroManager[0].Stat.Def * GetArtifactAbility(DefineEnum.ArtifactType.NormalDefUp) * 0.01f;
			HeroManager[0].Stat.CriticalPercent = GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);
			HeroManager[0].Stat.CriticalPercent += HeroManager[0].Stat.CriticalPercent * GetArtifactAbility(DefineEnum.ArtifactType.CriticalPercentUp) * 0.01f;
			// The rune value is added flat, after the artifact percentage is applied.
			HeroManager[0].Stat.CriticalPercent += GetRuneAbillityValue(DefineEnum.RuneType.Critical, 0);

			HeroManager[0].Stat.Dex = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
			HeroManager[0].Stat.Dex += GetRuneAbillityValue(DefineEnum.RuneType.Escape, 0);

			HeroManager[0].Stat.Recovery = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
			HeroManager[0].Stat.Recovery += HeroManager[0].Stat.Recovery * GetArtifactAbility(DefineEnum.ArtifactType.FairyHealUp) * 0.01f;

			// GetEquipAbility results are fractions applied directly, without the 0.01 scaling
			// used for artifacts.
			HeroManager[0].Stat.Att += (long)(HeroManager[0].Stat.Att * GetEquipAbility(0));
			// Mirrors the HP branches above, so the equipment HP bonus is added only when HP was
			// just rebuilt from level data. Without this check, the bonus would stack onto HP
			// carried over from a won wave.
			if (eGameMode == DefineEnum.GameMode.Boss || eGameMode == DefineEnum.GameMode.InfiniteDungeon || m_eGameResultType != DefineEnum.GameResultType.WIN || first)
			{
				HeroManager[0].Stat.HP += (long)(HeroManager[0].Stat.HP * GetEquipAbility(1));
				HeroManager[0].Stat.HPMax = HeroManager[0].Stat.HP;
			}
			HeroManager[0].Stat.Def += HeroManager[0].Stat.Def * GetEquipAbility(3);

			// Critical comes from the parameterless GetHeroStatToLevel overload. The equipment
			// value is added before the whole sum is scaled by 0.01.
			HeroManager[0].Stat.Critical = GetHeroStatToLevel();
			HeroManager[0].Stat.Critical += HeroManager[0].Stat.Critical * GetArtifactAbility(DefineEnum.ArtifactType.NormalCriticalUp) * 0.01f;
			HeroManager[0].Stat.Critical = (HeroManager[0].Stat.Critical + GetEquipAbility(2)) * 0.01f;

			// Only the full path clears the poison flag; a refresh leaves it as it was.
			HeroManager[0].m_bPoisonFlag = false;
		}
		else
		{
			// Refresh recomputes the same attack, defence, critical, dodge and recovery chain as
			// the full path. The current HP value is left alone.
			HeroManager[0].Stat.Att = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
			HeroManager[0].Stat.Att += (long)(HeroManager[0].Stat.Att * GetArtifactAbility(DefineEnum.ArtifactType.NormalAttackUp) * 0.01f);
			HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
			HeroManager[0].Stat.SwordEnergyAtt += HeroManager[0].Stat.SwordEnergyAtt * GetArtifactAbility(DefineEnum.ArtifactType.FairyAttackUp) * 0.01f;
			HeroManager[0].Stat.CoolTime = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttCoolTime);
			HeroManager[0].Stat.AttSpeed = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttSpeed);
			HeroManager[0].Stat.Def = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);
			HeroManager[0].Stat.Def += HeroManager[0].Stat.Def * GetArtifactAbility(DefineEnum.ArtifactType.NormalDefUp) * 0.01f;
			HeroManager[0].Stat.CriticalPercent = GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);
			HeroManager[0].Stat.CriticalPercent += HeroManager[0].Stat.CriticalPercent * GetArtifactAbility(DefineEnum.ArtifactType.CriticalPercentUp) * 0.01f;
			HeroManager[0].Stat.CriticalPercent += GetRuneAbillityValue(DefineEnum.RuneType.Critical, 0);
			HeroManager[0].Stat.Dex = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
			HeroManager[0].Stat.Dex += GetRuneAbillityValue(DefineEnum.RuneType.Escape, 0);

			HeroManager[0].Stat.Recovery = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
			HeroManager[0].Stat.Recovery += HeroManager[0].Stat.Recovery * GetArtifactAbility(DefineEnum.ArtifactType.FairyHealUp) * 0.01f;

			HeroManager[0].Stat.Att += (long)(HeroManager[0].Stat.Att * GetEquipAbility(0));
			// On refresh, HPMax is rebuilt from level HP plus the equipment fraction only. The
			// artifact NormalHpUp and conqueror factors used on the full path are not applied
			// here.
			HeroManager[0].Stat.HPMax = (long)(GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) + GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) * GetEquipAbility(1));
			HeroManager[0].Stat.Def += HeroManager[0].Stat.Def * GetEquipAbility(3);

			HeroManager[0].Stat.Critical = GetHeroStatToLevel();
			HeroManager[0].Stat.Critical += HeroManager[0].Stat.Critical * GetArtifactAbility(DefineEnum.ArtifactType.NormalCriticalUp) * 0.01f;
			HeroManager[0].Stat.Critical = (HeroManager[0].Stat.Critical + GetEquipAbility(2)) * 0.01f;
		}

		// Both paths reach this line. For example, an HPMax of 1000 with PerfectClearCondition at
		// 4 gives 1000 - 250 = 750.
		PerfectClearHP = HeroManager[0].Stat.HPMax - HeroManager[0].Stat.HPMax / CommonHeader.PerfectClearCondition;

		// Each of the four equipment slots passes true once its m_vEquipStorage value reaches 170,
		// and false below that. DataAllReset sets these values back to 0.
		HeroManager[0].EquipmentEffect (DefineEnum.EquipmentType.Weapon, m_vEquipStorage[DefineEnum.EquipmentType.Weapon] >= 170);
		HeroManager[0].EquipmentEffect (DefineEnum.EquipmentType.Armor, m_vEquipStorage[DefineEnum.EquipmentType.Armor] >= 170);
		HeroManager[0].EquipmentEffect (DefineEnum.EquipmentType.Helmet, m_vEquipStorage[DefineEnum.EquipmentType.Helmet] >= 170);
		HeroManager[0].EquipmentEffect (DefineEnum.EquipmentType.Shield, m_vEquipStorage[DefineEnum.EquipmentType.Shield] >= 170);
	}
	#endregion

	#region

	/// <summary>
	/// Label 0 shows gold, label 1 shows magic stone and label 2 shows the current wave. Gold and
	/// magic stone share GoldFormat.
	/// </summary>
	public void GameUICountLabelInit()
	{
		CountUILabel [0].text = string.Format (GoldFormat, m_nGold);

		CountUILabel [1].text = string.Format (GoldFormat, m_nMagicStone);
        
        CountUILabel[2].text = m_nNowWave.ToString();
	}

	/// <summary>
	/// Silently ignores a type that is outside the array or has no object.
	/// </summary>
	public void SetNewButtonActive(DefineEnum.GameNewButtonUIType type, bool flag)
	{
		if (NewButtonObject.Length > (int)type && NewButtonObject [(int)type] != null) 
		{
			// Hides the badge first, so an early return below leaves it hidden whatever flag says.
			NewButtonObject [(int)type].SetActive (false);

			// Three badge types are gated by mHighRevivalWave: CHARACTER needs 3, SKILL needs 5
			// and EQUIPMENT needs 15. For example, SKILL with mHighRevivalWave at 4 stays hidden.
			// Any other type goes straight to flag.
			switch(type)
			{
			case DefineEnum.GameNewButtonUIType.CHARACTER:
				if(mHighRevivalWave < 3)
				{
					return;
				}
				break;

			case DefineEnum.GameNewButtonUIType.SKILL:
				if(mHighRevivalWave < 5)
				{
					return;
				}
				break;

			case DefineEnum.GameNewButtonUIType.EQUIPMENT:
				if(mHighRevivalWave < 15)
				{
					return;
				}
				break;
			}

			NewButtonObject [(int)type].SetActive (flag);
		}
	}



	#endregion

	#region

	/// <summary>
	/// Returns the entry count of vGameWaveData.
	/// </summary>
	public int GetWaveMaxMonsterCount()
	{
		return vGameWaveData.Count;
	}

	#endregion
    
	#region Json Files

	/// <summary>
	/// Runs the table readers in a fixed order. Add a new table's reader to this sequence so it
	/// loads along with the others.
	/// </summary>
	public void LocalDataRead()
	{
		ReadHeroData();
		ReadMonsterData();
		ReadWaveData();
		ReadTipData();
		ReadCharacterUpgradeData();
		ReadEquipmentData();
		ReadHudleData();
		ReadStoryStepData();
		ReadPackageData();
		ReadGPAchievementData();
		ReadAchievementData();
		ReadAchievementTitleData();
		ReadStoryData();
		ReadSkillData();
		ReadSkillUpgradeData();
		ReadDropItemData();
		ReadStoreCash();
		ReadStoreBuff();
		ReadFairyData();
		ReadPlayRewardData();
		ReadRuneData();
		ReadSpecialMissionData();
		ReadEquipmentOffetData();
		ReadBossMonsterData();
		ReadFairyLevelData();
		ReadConquerorInfoData();
		ReadArtifactInfoData();
		ReadConquerorUpgradeData();
		ReadStorePackageData();
	}

	#endregion

	#region

	/// <summary>
	/// Returns this component to a fresh-game state. It zeroes counters and currencies, clears the
	/// data lists and callbacks, rebuilds the default artifact, rune and equipment entries, and
	/// instantiates new pooled objects.
	/// </summary>
	public void DataAllReset()
	{		
		ArtifactSaleTime = 0;
		ArtifactSaleFlag = false;

		NotSaveFlag = false;		

		m_nMonsterCreatedIndex = 0;
		m_nWaveInMaxMonsterCount = 0;
		NowUpStageCount = 0;
		mConquerorBestRanking = 20000;
		mConquerorPrevRanking = 0;
		m_nWaveinDieMonsterCount = 0;

		m_eGameState = DefineEnum.GameState.NONE;

		m_nTotalLevel = 1;
		
		m_eGameResultType = DefineEnum.GameResultType.NONE;
		
		vGameWaveData.Clear ();
		
		vCharacterUpgradeData.Clear ();

		LocalTime = 0f;
		TotalPlayTime = 0f;

		m_nNowWave = 1;
		m_nLastPlayWave = 1;
		m_nMonsterKillScore = 0;
		m_fIDMonsterKillScore = 0;
		m_fIDFloatMonsterKillScore = 0;


		m_nWaveInMaxMonsterCount = 0;
		m_nWaveinDieMonsterCount = 0;

		m_nWaveInMaxGoldCount = 0;
		m_nWaveInMinGoldCount = 0;

		m_fWaveStartTime = 0f;

		vHeroStat.Clear ();
		vMonsterStat.Clear ();
		vWaveData.Clear ();
		vCharacterUpgradeData.Clear ();
		vEquipmentData.Clear ();
		vAchievementInfo.Clear ();
		vAchievementTitleInfo.Clear ();
		vGPAchievementInfo.Clear();
		vStoryInfo.Clear ();
		vHeroSkillInfo.Clear ();
		vHeroSkillUpgradeInfo.Clear ();

		vFairyTipInfo.Clear();

		vDropItemInfo.Clear ();
		vStoreCashInfo.Clear ();
		vStoreBuffInfo.Clear ();
		vHealerFairyInfo.Clear ();
		vAttackerFairyInfo.Clear ();
		vHudleRewardInfo.Clear ();
		vHudleRewardData.Clear ();
		vPackageProductInfo.Clear ();
		vPackageProductData.Clear ();
		vFairyLevelData.Clear ();
		vFairyLevelInfo.Clear ();

		m_vPlayRewardData.Clear ();
		
		m_vItemObjectList.Clear ();
		m_vRuneObjectList.Clear ();
		m_vTicketObjectList.Clear ();

		m_vRuneSpeedDataList.Clear ();
		m_vRuneCriticalDataList.Clear ();
		m_vRuneEscapeDataList.Clear ();
		m_vRuneAttackDataList.Clear ();
		m_vRuneHealDataList.Clear ();

		m_vConquerorInfoList.Clear ();
		// Empties each upgrade entry's vData before clearing the map itself. The cast from i
		// assumes the keys are the ConquerorType values 0 to Count - 1.
		for(int i = 0; i<m_vConquerorUpgradeList.Count; i++)
		{
			m_vConquerorUpgradeList[(DefineEnum.ConquerorType)i].vData.Clear();
		}
		m_vConquerorUpgradeList.Clear ();
		m_vConquerorDataList.Clear ();

		mArtifactInfoList.Clear ();
		mArtifactDataList.Clear ();
		mArtifactSlotDataList.Clear ();

		// Rebuilds eight artifact slots. Only slot 0 starts open, and every slot starts at grade C
		// with type None.
		for(int i = 0; i<8; i++)
		{
			DefineStruct.UseArtifactData mData = new DefineStruct.UseArtifactData();
			
			mData.mIndex = i;
			
			if(i == 0)
				mData.mOpenFlag = true;
			else
				mData.mOpenFlag = false;

			mData.mGrade = DefineEnum.ArtifactGradeType.C;
			mData.eType = DefineEnum.ArtifactType.None;

			mArtifactSlotDataList.Add(mData);
		}
        
		mArtifactStorageList.Clear();

		mArtifactAbilityList.Clear ();
		// Adds one zeroed entry for every ArtifactType below Max, so each artifact type has a key
		// with ability and condition values of 0.
		for (int i = 0; i<(int)DefineEnum.ArtifactType.Max; i++) 
		{
			DefineStruct.ArtifactAbilityData mData = new DefineStruct.ArtifactAbilityData();

			mData.mAbilityValue = 0f;
			mData.mConditionValue = 0f;
			
			mArtifactAbilityList.Add ((DefineEnum.ArtifactType)i, mData);
		}

		m_vRuneInfoList.Clear ();
		
		// Adds an empty RuneInfo for every RuneType below Max.
		for(int i = 0; i < (int)DefineEnum.RuneType.Max; i++)
		{
			DefineStruct.RuneInfo mRuneInfo = new DefineStruct.RuneInfo();
			m_vRuneInfoList.Add((DefineEnum.RuneType)i, mRuneInfo);
		}

		m_vSpecialMissionList.Clear ();
		vWorldBossMonsterInfo.Clear ();
		vWorldBossStageData.Clear ();

		m_nGold = 0;
		m_nMagicStone = 0;
		BlackGold = 0;
		m_nAccMagicStone = 0;
		m_nBuyAccMagicStone = 0;

		m_nFreeRevivalCount = 0;

		CreateTicketTime = 0;

		m_nTotalLevel = 1;
		
		MonsterAttackNumber = 0;
		MonsterAttackList.Clear ();
		
		m_nHeroAttLevel = 1;
		m_nHeroSwordLevel = 1;
		m_nHeroHpLevel = 1;
		m_nHeroDefLevel = 1;
		m_nHeroCriticalLevel = 1;
		m_nHeroRecoveryLevel = 1;
		
		NormalStageScore = 0;
		
		// These are the per-slot values that GameHeroDataInit compares with 170.
		for (int i = 0; i< (int)DefineEnum.EquipmentType.Max; i ++)
		{
			m_vEquipStorage[(DefineEnum.EquipmentType)i] = 0;
		}

		m_vAchievementData.Clear ();
		
		m_vStoryData.Clear ();
		m_vMonsterDeathCountData.Clear ();

		m_vHeroSkillData.Clear ();
		m_vHeroItemData.Clear ();
		
		vEquipOffsetWeaponData.Clear ();
		vEquipOffsetArmorData.Clear ();
		vEquipOffsetHelmetData.Clear ();
		vEquipOffsetHeadData.Clear ();
		
		DormeBex.PopupManager.instance.PopupReset ();

		m_nAchievementCompleteCount = 0;

		m_bStoryShowFlag = false;

		m_nAccGold = 0;

		SkillButtonRefreshCallback = null;
		WaveButtonCallback = null;
		SuperAttackSkillCallback = null;
		AchievementTitleCallback = null;
		SpecialMissionCallback = null;

		m_nBuyEquipCost = 10000;
		
		m_nDeathAfterLiveCount = 0;
		m_nTouchHealCount = 0;
		m_nDeathCount = 0;
		m_nSkillUseCount = 0;
		m_nCharacterUpgradeCount = 0;
		m_nSkillUpgradeCount = 0;
		m_nMonsterKillCount = 0;
		m_nGetItemCount = 0;
		m_nTreasureBoxGetCount = 0;
		m_nWatchAdCount = 0;
		m_nEquipmentUpgradeCount = 0;
		GameLoseTreasureBoxFlag = false;
		PlayRewardAllCompleteFlag = false;

		bReviewPopupCompleteFlag = false;
		nReviewPopupActiveCount = 0;

		// Clears the store buff arrays. Entry 4's bUseFlag is the one AddGold checks to double
		// income.
		for (int i=0; i<m_vStoreBuffActiveFlag.Length; i++) 
		{
			m_vStoreBuffAddData [i] = 0;
			m_vStoreBuffActiveFlag [i] = false;
		}

		ListManager.GetInstance ().ClearList ();
		m_bGamePause = false;

		for(int i = 0; i<m_vStoreBuffData.Length; i++)
		{
			m_vStoreBuffData[i].bUseFlag = false;
			m_vStoreBuffData[i].fTime = 0;
		}

		for(int i = 0; i<m_vStoreBuffAddData.Length;i++)
		{
			m_vStoreBuffAddData[i] = 0;
		}

		for(int i = 0; i<m_vStoreBuffActiveFlag.Length; i++)
		{
			m_vStoreBuffActiveFlag[i] = false;
		}

		vCouponUseData.Clear ();

		m_fFiaryTipOpenTime = 0;
		m_nFairyTipOrderIndex = 0;
		for(int i = 0; i<FairyTipTime.Length; i++)
		{
			FairyTipTime[i] = 0;
		}
		PosionUseMagicGold = 0;
		PackagePopupActiveTimeCycle = 0;

		m_vStoryStepList.Clear ();

		BuffPopupDepth = 7;

		LoadDataFileCompleteFlag = false;

		vBonusMissileStorage.Clear ();
		vSwordMissile.Clear ();
		
		// Builds 30 inactive bonus missiles under GM.MissileParent. The count must match the wrap
		// value of 30 in GetNowBonusMissile.
		for (int i = 0; i < 30; i++)
		{
			GameObject mObj = Instantiate(ResourceManager.GetInstance().BonusObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			mObj.transform.parent = GM.MissileParent.transform;
			
			mObj.SetActive(false);
			
			vBonusMissileStorage.Add(mObj);
		}
		
		// Builds 30 sword missiles and keeps their SwordEnegy components. The count must match the
		// wrap value in GetNowSwordMissile.
		for(int i = 0; i < 30; i++)
		{
			GameObject mObj = Instantiate(ResourceManager.GetInstance().SwordObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			mObj.transform.parent = GM.MissileParent.transform;
			
			mObj.SetActive(false);
			
			vSwordMissile.Add(mObj.GetComponent<SwordEnegy>());
		}
		
		BonusMissileNowIndex = 0;
		SwordMissileNowIndex = 0;

		vCoinStorage.Clear ();
		vBonusCoinStorage.Clear ();
		vNGUICoinStorage.Clear ();
		vBlackGoldStorage.Clear ();
		vConquerorCoinStorage.Clear ();

		// One loop fills both the coin and bonus-coin pools with 200 each. GetNowCoin,
		// GetNowBonusCoin and AllCoinGotFlag all rely on exactly 200.
		for(int i = 0; i<200; i++)
		{
			GameObject obj = Instantiate(ResourceManager.GetInstance().GameCoinObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			obj.transform.parent = CoinParent;
			obj.SetActive(false);
			vCoinStorage.Add(obj);

			GameObject bObj = Instantiate(ResourceManager.GetInstance().GameBonusCoinObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			bObj.transform.parent = CoinParent;
			bObj.SetActive(false);
			vBonusCoinStorage.Add(bObj);
		}

		// Builds 50 inactive NGUI coins under GM.NGUICoinParent, matching the wrap value in
		// GetNGUICoin.
		for(int i = 0; i<50; i++)
		{
			GameObject obj = Instantiate(ResourceManager.GetInstance().NGUICoinObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			obj.transform.parent = GM.NGUICoinParent;
			obj.SetActive(false);
			vNGUICoinStorage.Add(obj);
		}

		// Builds 200 black-gold objects, matching GetNowBlackGold's wrap value.
		for(int i = 0; i<200; i++)
		{
			GameObject obj = Instantiate(ResourceManager.GetInstance().GameBlackObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			obj.transform.parent = CoinParent;
			obj.SetActive(false);
			vBlackGoldStorage.Add(obj.GetComponent<BlackGoldObject>());
		}

		// Builds 100 conqueror coins, matching GetNowConquerorCoin's wrap value.
		for(int i = 0; i<100; i++)
		{
			GameObject obj = Instantiate(ResourceManager.GetInstance().GameConquerorObject, new Vector3(0,0,0), this.transform.rotation) as GameObject;
			obj.transform.parent = CoinParent;
			obj.SetActive(false);
			vConquerorCoinStorage.Add(obj.GetComponent<ConquerorObject>());
		}

		vUniqueSkillStorage.Clear ();

		// Each unique skill gets its own HDStorageObject component on this GameObject, initialised
		// with a prefab path, a parent and a size of 5, and is then keyed by skill type.
		HDStorageObject mFireBall = gameObject.AddComponent<HDStorageObject> ();
		mFireBall.Initialize ("Prefab/Object/FireBall", GM.CharacterParent.transform, 5);
		if (mFireBall != null) 
		{
			vUniqueSkillStorage.Add (DefineEnum.UniqueSkillType.FireBall, mFireBall);
		}

		HDStorageObject mArrow = gameObject.AddComponent<HDStorageObject> ();
		mArrow.Initialize ("Prefab/Object/ArcherMissile", GM.CharacterParent.transform, 5);
		if (mArrow != null) 
		{
			vUniqueSkillStorage.Add (DefineEnum.UniqueSkillType.Arrow, mArrow);
		}


		vMonsterMissileStorage.Clear ();

		MonsterMissileStorageInit ();
		
		// Resetting to 0 means the pre-incrementing getters return index 1 first and reach index 0
		// only after a full lap.
		CoinNowIndex = 0;
		BlackGoldIndex = 0;
		ConquerorCoinIndex = 0;
		BonusCoinNowIndex = 0;
		NGUICoinNowIndex = 0;

		nNowMissionIndex = 0;
		nNowMissionCompleteValue = 0;

		CreateTicketTime = 0;

		CreateWeapon1EquipTime = 0;
		CreateWeapon2EquipTime = 0;
		CreateArmorEquipTime = 0;
		CreateHelmetEquipTime = 0;
		CreateTreasureTime = 0;

		ConquerorPoint = 0;
		AccConquerorPoint = 0;
		GambleCount = 1;

		vStorePackageList.Clear ();
    }
	
	/// <summary>
	/// Creates one HDStorageObject of size 50 for each shape type below EmptyObject and keys it by
	/// that type. Types without a case of their own fall back to the HornMissile prefab.
	/// </summary>
	void MonsterMissileStorageInit()
	{
		for (int i = 0; i < (int)DefineEnum.MonsterMissileShapeType.EmptyObject; i++)
		{
			string name;
			switch((DefineEnum.MonsterMissileShapeType)i)
			{
			case DefineEnum.MonsterMissileShapeType.LittleDevil:
				name = "Prefab/Object/MonsterMissile/HornMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.Tree:
				name = "Prefab/Object/MonsterMissile/TreeMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.Cactus:
				name = "Prefab/Object/MonsterMissile/CactusMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.Archer:
				name = "Prefab/Object/MonsterMissile/ArcherMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.Warrior:
				name = "Prefab/Object/MonsterMissile/DarkKnightMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.Centaur:
				name = "Prefab/Object/MonsterMissile/LancerMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.LittleDragon:
				name = "Prefab/Object/MonsterMissile/MiniDragonMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.DarkElf:
				name = "Prefab/Object/MonsterMissile/DarkElfMissile";
                break;
			case DefineEnum.MonsterMissileShapeType.Succubus:
				name = "Prefab/Object/MonsterMissile/SuccubusMissile";
				break;
			default:
				name = "Prefab/Object/MonsterMissile/HornMissile";
                break;
			}
			
			HDStorageObject mObj = gameObject.AddComponent<HDStorageObject>();
			mObj.Initialize(name, GM.CharacterParent.transform, 50);
			if(mObj != null)
			{
				vMonsterMissileStorage.Add((DefineEnum.MonsterMissileShapeType)i, mObj);
			}
		}
	}

	/// <summary>
	/// A ring accessor: it increments first and then wraps. For example, 199 goes to 200, resets to
	/// 0, and returns entry 0. Entries are chosen by position only, not by whether they are still
	/// active.
	/// </summary>
	public BlackGoldObject GetNowBlackGold()
	{
		BlackGoldIndex ++;
		
		if (BlackGoldIndex == 200) 
		{
			BlackGoldIndex = 0;
		}
		
		return vBlackGoldStorage [BlackGoldIndex];
	}

	/// <summary>
	/// Same ring scheme as GetNowBlackGold over the 100 conqueror coins.
	/// </summary>
	public ConquerorObject GetNowConquerorCoin()
	{
		ConquerorCoinIndex ++;
		
		if (ConquerorCoinIndex == 100) 
		{
			ConquerorCoinIndex = 0;
		}
		
		return vConquerorCoinStorage [ConquerorCoinIndex];
	}

    /// <summary>
    /// Same ring scheme over the 200 coins built in DataAllReset.
    /// </summary>
    public GameObject GetNowCoin()
    {
		CoinNowIndex ++;
		
		if (CoinNowIndex == 200) 
		{
			CoinNowIndex = 0;
		}
		
		return vCoinStorage [CoinNowIndex];
    }

	/// <summary>
	/// Same ring scheme over the 200 bonus coins.
	/// </summary>
	public GameObject GetNowBonusCoin()
    {
		BonusCoinNowIndex ++;
		
		if (BonusCoinNowIndex == 200) 
		{
			BonusCoinNowIndex = 0;
		}
		
		return vBonusCoinStorage [BonusCoinNowIndex];
    }

	/// <summary>
	/// Same ring scheme over the 50 NGUI coins.
	/// </summary>
	public GameObject GetNGUICoin()
	{
		NGUICoinNowIndex ++;
		
		if (NGUICoinNowIndex == 50) 
		{
			NGUICoinNowIndex = 0;
		}
		
		return vNGUICoinStorage [NGUICoinNowIndex];
	}

	/// <summary>
	/// Returns true only when none of the 200 coins and none of the 200 bonus coins is active.
	/// Black gold, conqueror and NGUI coins are not checked.
	/// </summary>
	public bool AllCoinGotFlag()
	{
		for(int i = 0; i<200; i++)
		{
			if(vCoinStorage[i].activeSelf || vBonusCoinStorage[i].activeSelf)
			{
				return false;
			}
		}
		
		return true;
	}

    /// <summary>
    /// Ring accessor over the 30 bonus missiles.
    /// </summary>
    public GameObject GetNowBonusMissile()
    {
		BonusMissileNowIndex ++;

		if (BonusMissileNowIndex == 30) 
		{
			BonusMissileNowIndex = 0;
		}

		return vBonusMissileStorage [BonusMissileNowIndex];
    }

	/// <summary>
	/// Ring accessor over the 30 sword missiles.
	/// </summary>
	public SwordEnegy GetNowSwordMissile()
	{
		SwordMissileNowIndex ++;
		
		if (SwordMissileNowIndex == 30) 
		{
			SwordMissileNowIndex = 0;
		}
		
		return vSwordMissile [SwordMissileNowIndex];
	}

	/// <summary>
	/// The sprite cycles every 100 sword levels, and both knife sizes grow by one step per hundred
	/// levels. Level 1 gives sprite "1", a size of 0.10 and a super size of 0.25. Level 250 gives
	/// sprite "50", 0.14 and 0.35.
	/// </summary>
	public void FairyAttackSpriteChange()
	{
		int mIndex = (m_nHeroSwordLevel-1) % 100;
		
		// The caps keep the two sizes from growing past 0.2 and 0.5 as the level keeps rising.
		ThrowingKnifeSize = 0.08f + (((m_nHeroSwordLevel-1) / 100) + 1) * 0.02f;
		if (ThrowingKnifeSize >= 0.2f)
		{
			ThrowingKnifeSize = 0.2f;
		}
		
		SuperAttackKnifeSize = 0.2f + (((m_nHeroSwordLevel-1) / 100) + 1) * 0.05f;
		if (SuperAttackKnifeSize >= 0.5f)
		{
			SuperAttackKnifeSize = 0.5f;
		}
		
		// The same loaded sprite is assigned to every pooled bonus and sword missile.
		Sprite mSpr = Resources.Load<Sprite> ("Sprite/ThrowingKnife/" + (mIndex + 1));
		
		for (int i = 0; i < vBonusMissileStorage.Count; i++)
		{
			vBonusMissileStorage[i].GetComponent<BonusMissile>().spriteRenderer.sprite = mSpr;
		}
		
		for (int i = 0; i < vSwordMissile.Count; i++)
		{
			vSwordMissile[i].spriteRenderer.sprite = mSpr;
		}
	}
	
	/// <summary>
	/// Only Single and InfiniteDungeon apply the GoldUp skill, taken from m_vHeroSkillData[9] as a
	/// fraction; Boss mode skips it. For example, 100 gold with a story bonus of 0.1 and a Merchant
	/// factor of 1.0 gives 110. An artifact value of 5 then adds ceil(5.5) = 6, making 116, and an
	/// active buff 4 doubles that to 232.
	/// </summary>
	public void AddGold(int gold)
	{
		switch (eGameMode) 
		{
			case DefineEnum.GameMode.Single:
			case DefineEnum.GameMode.InfiniteDungeon :
				gold = isSkillUsed(DefineEnum.SkillType.GoldUp) ? gold + (int)(gold * m_vHeroSkillData[9].fSkillAbility) : gold;
				break;
			case DefineEnum.GameMode.Boss:
		        break;
		}

		// The story bonus is truncated to int before the Merchant factor is applied, and the
		// product is rounded up.
		int mGold = Mathf.CeilToInt ((gold + (int)(gold * m_fStoryGoldBonus)) * GetConquerorAbility (DefineEnum.ConquerorType.Merchant));

		mGold += Mathf.CeilToInt ( mGold * GetArtifactAbility (DefineEnum.ArtifactType.GoldGetUp) * 0.01f);
		
		mGold = m_vStoreBuffData[4].bUseFlag ? mGold * 2 : mGold;
		
		m_nGold = m_nGold + mGold;
		m_nAccGold += mGold;
		
		if (CountUILabel[0] != null) 
		{
			CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
		}

		if(GetAchievementCompleteFlag(DefineEnum.AchievementConditionType.GetTotalGold) == false)
		{
			UpAddAchievementCount(DefineEnum.AchievementConditionType.GetTotalGold);
		}
		
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);

		// The CHARACTER badge lights up when a stat upgrade is possible or any rune can level up.
		// The rune loop stops at the first match.
		bool mUpgradePossibleFlag = isUpgradePossible ();
		
		for (int i = 0; i < (int)DefineEnum.RuneType.Max; i++) 
		{
			if (isPossibleRuneLevelup((DefineEnum.RuneType)i))
			{
				mUpgradePossibleFlag = true;
				break;
			}
		}
		
		SetNewButtonActive (DefineEnum.GameNewButtonUIType.CHARACTER, mUpgradePossibleFlag);
		SetNewButtonActive (DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible ());
	}
	
	/// <summary>
	/// Adds the raw amount with no mode, skill, story, conqueror, artifact or buff scaling. The
	/// label, achievement, list and badge updates then follow the same steps as AddGold.
	/// </summary>
	public void StoreAndAchievAddGold(long gold)
	{
		m_nGold += gold;
		m_nAccGold += gold;
		
		if (CountUILabel[0] != null) 
		{
			CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
		}
		
		if(GetAchievementCompleteFlag(DefineEnum.AchievementConditionType.GetTotalGold) == false)
		{
			UpAddAchievementCount(DefineEnum.AchievementConditionType.GetTotalGold);
		}

		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);

		bool mUpgradePossibleFlag = isUpgradePossible ();
		
		for (int i = 0; i < (int)DefineEnum.RuneType.Max; i++) 
		{
			if (isPossibleRuneLevelup((DefineEnum.RuneType)i))
			{
				mUpgradePossibleFlag = true;
				break;
			}
		}
		
		SetNewButtonActive (DefineEnum.GameNewButtonUIType.CHARACTER, mUpgradePossibleFlag);
		SetNewButtonActive (DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible ());
	}


	#endregion
}
