/*
 * Keeps the hero's skill, material, world boss, store buff and field pickup state for the shared
 * DataManager, and spawns the matching pickups. Upgrading a skill raises its stored level and then
 * rebuilds every skill's ability, cost, cool time and unlock flag from the upgrade table. Adding,
 * dropping or spending materials refreshes the equipment list and the equipment new-button flag,
 * then saves. Using a buff extends its time in m_vStoreBuffData and, when the buff was not already
 * running, starts the BuffItemActive coroutine, which counts down and switches the effect off at
 * zero. m_vHeroSkillData is indexed by SkillType and m_vStoreBuffData by StoreBuffType.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class DataManager : MonoBehaviour {
	/// <summary>
	/// Rebuilds every skill entry from its current level. The list position is used as the
	/// SkillType and as the index into vHeroSkillInfo, so all three must keep the same order.
	/// </summary>
	public void SetSkillInitialize()
	{
		for (int i = 0; i < m_vHeroSkillData.Count; i++) 
		{
			// The table row is looked up one level above the stored nSkillLevel, so its ability
			// and cost are the values for the next step.
			DefineStruct.HeroSkillUpgradeInfo info = GetSkillUpgradeInfoToLevel (i, m_vHeroSkillData [i].nSkillLevel + 1);
			switch((DefineEnum.SkillType)i)
			{
			case DefineEnum.SkillType.AreaOfEffectAttack:
				// Table values for this type are percents. For example, nSkillAbility 150 gives
				// 1.5, and an artifact bonus of 20 raises that to 1.5 + 1.5 * 20 * 0.01 = 1.8.
				m_vHeroSkillData[i].fSkillAbility = info.nSkillAbility * 0.01f;
				m_vHeroSkillData[i].fSkillAbility += m_vHeroSkillData[i].fSkillAbility * GetArtifactAbility(DefineEnum.ArtifactType.SkillAreaOfEffectAttackUp) * 0.01f;
				break;
			case DefineEnum.SkillType.GoldUp:
				m_vHeroSkillData[i].fSkillAbility = info.nSkillAbility * 0.01f;
				m_vHeroSkillData[i].fSkillAbility += m_vHeroSkillData[i].fSkillAbility * GetArtifactAbility(DefineEnum.ArtifactType.SkillGoldGetUp) * 0.01f;
				break;
			case DefineEnum.SkillType.AttackUp:
				// This type keeps the raw table value, without the 0.01 scaling. For example, 30
				// with an artifact bonus of 10 becomes 33.
				m_vHeroSkillData[i].fSkillAbility = info.nSkillAbility;
				m_vHeroSkillData[i].fSkillAbility += m_vHeroSkillData[i].fSkillAbility * GetArtifactAbility(DefineEnum.ArtifactType.SkillAttackUp) * 0.01f;
				break;
			case DefineEnum.SkillType.SuperAttack:
				m_vHeroSkillData[i].fSkillAbility = info.nSkillAbility;
				m_vHeroSkillData[i].fSkillAbility += m_vHeroSkillData[i].fSkillAbility * GetArtifactAbility(DefineEnum.ArtifactType.SkillSuperAttackUp) * 0.01f;
				break;
			case DefineEnum.SkillType.AttackSpeedUp:
			case DefineEnum.SkillType.HeroDefUp:
			case DefineEnum.SkillType.CriticalUp:
			case DefineEnum.SkillType.CriticalPercentUp:
			case DefineEnum.SkillType.AreaOfEffectFreeze:
			case DefineEnum.SkillType.SwordisAngry:
				// These types take the table value as it is, with no artifact bonus.
				m_vHeroSkillData[i].fSkillAbility = info.nSkillAbility;
				break;
			}
			m_vHeroSkillData[i].nSkillUpCost = info.nSkillUpCost;
			m_vHeroSkillData[i].nSkillCoolTime = info.nSkillCoolTime;
			m_vHeroSkillData[i].nUnlockCount = vHeroSkillInfo[i].nSkillUnlockCondition;
			m_vHeroSkillData[i].nSkillUnlockType = vHeroSkillInfo[i].nSkillUnlockType;
			// The flag is set outright from the current hero stat levels, so this can also lock a
			// skill again. No refresh callback fires here, unlike CheckSkillUnlock.
			switch((DefineEnum.HeroSkillUnlockType)m_vHeroSkillData[i].nSkillUnlockType)
			{
			case DefineEnum.HeroSkillUnlockType.Att:
				m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroAttLevel;
				break;
			case DefineEnum.HeroSkillUnlockType.SwordAtt:
				m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroSwordLevel;
				break;
			case DefineEnum.HeroSkillUnlockType.Hp:
				m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroHpLevel;
				break;
			case DefineEnum.HeroSkillUnlockType.Def:
				m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroDefLevel;
				break;
			case DefineEnum.HeroSkillUnlockType.Critical:
				m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroCriticalLevel;
				break;
			case DefineEnum.HeroSkillUnlockType.Recovery:
				m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroRecoveryLevel;
				break;
			}
		}
	}
	/// <summary>
	/// Linear search for the row matching both the skill index and the level. When nothing matches,
	/// it returns the first row of the table, or a default struct if the table is empty, so callers
	/// always get a value.
	/// </summary>
	public DefineStruct.HeroSkillUpgradeInfo GetSkillUpgradeInfoToLevel(int index, int level)
	{
		DefineStruct.HeroSkillUpgradeInfo returnInfo = vHeroSkillUpgradeInfo.Count != 0 ? vHeroSkillUpgradeInfo [0] : new DefineStruct.HeroSkillUpgradeInfo ();
		for(int i = 0; i < vHeroSkillUpgradeInfo.Count; ++i)
		{
			if(vHeroSkillUpgradeInfo[i].nSkillIndex == index)
			{
				if(vHeroSkillUpgradeInfo[i].nSkillLevel == level)
				{
					return vHeroSkillUpgradeInfo[i];
				}
			}
		}
		return returnInfo;
	}
	
	/// <summary>
	/// Returns the raw nSkillAbility of the matching row, with no percent scaling or artifact
	/// bonus. It returns -1 when no row matches or when the type is not one of the listed SkillType
	/// cases.
	/// </summary>
	public float GetSkillAbilityNow(int Type, int SkillLevel)
	{
		int returnskill = -1;
		for(int i = 0; i < vHeroSkillUpgradeInfo.Count; ++i)
		{
			if(vHeroSkillUpgradeInfo[i].nSkillIndex == Type)
			{
				if(vHeroSkillUpgradeInfo[i].nSkillLevel == SkillLevel)
				{
					switch((DefineEnum.SkillType)Type)
					{
					case DefineEnum.SkillType.AttackSpeedUp:
					case DefineEnum.SkillType.AttackUp:
					case DefineEnum.SkillType.SuperAttack:
					case DefineEnum.SkillType.HeroDefUp:
					case DefineEnum.SkillType.CriticalUp:
					case DefineEnum.SkillType.CriticalPercentUp:
					case DefineEnum.SkillType.AreaOfEffectAttack:
					case DefineEnum.SkillType.AreaOfEffectFreeze:
					case DefineEnum.SkillType.SwordisAngry:
					case DefineEnum.SkillType.GoldUp:
						return vHeroSkillUpgradeInfo[i].nSkillAbility;
					}
				}
			}
		}
		return returnskill;
	}
	/// <summary>
	/// Succeeds only if the upgrade table has a row for this skill at the given level. In that case
	/// the level is raised, all skills are recomputed, and the achievement is counted.
	/// </summary>
	public bool SkillUpgrade(int index, int level)
	{
		for(int i = 0; i < vHeroSkillUpgradeInfo.Count; ++i)
		{
			if(vHeroSkillUpgradeInfo[i].nSkillIndex == index)
			{
				if(vHeroSkillUpgradeInfo[i].nSkillLevel == level)
				{
					m_vHeroSkillData[index].nSkillLevel += 1;
					SetSkillInitialize();
					UpAddAchievementCount(DefineEnum.AchievementConditionType.SkillUpgrade);
					// The level is already raised when false is returned here. For example, with a
					// max of 10, upgrading from 8 to 9 gives 9 + 1 == 10, so it returns false and
					// the next upgrade is blocked. False is also returned when no row matched, and
					// then nothing changes.
					if(SkillUpgradeMax[index] == m_vHeroSkillData[index].nSkillLevel + 1)
					{
						//넥스트 버튼을 누를수 없다.
						return false;
					}
					FairyTipTimeReset(DefineEnum.FairyTipType.SkillLevelUp);
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Only moves skills from locked to unlocked, and fires the refresh callback once for each
	/// newly unlocked skill. Skills that are already unlocked, or still below their requirement,
	/// are left alone.
	/// </summary>
	public void CheckSkillUnlock()
	{
		for(int i = 0; i < m_vHeroSkillData.Count; ++i)
		{
			switch((DefineEnum.HeroSkillUnlockType)m_vHeroSkillData[i].nSkillUnlockType)
			{
			case DefineEnum.HeroSkillUnlockType.Att:
				if(m_vHeroSkillData[i].nUnlockCount <= m_nHeroAttLevel)
				{
					if(!m_vHeroSkillData[i].bSkillUnlockStateFlag)
						setSkillUpCheckCommonMethod(i);
				}
				break;
			case DefineEnum.HeroSkillUnlockType.SwordAtt:
				if(m_vHeroSkillData[i].nUnlockCount <= m_nHeroSwordLevel)
				{
					if(!m_vHeroSkillData[i].bSkillUnlockStateFlag)
						setSkillUpCheckCommonMethod(i);
				}
				break;
			case DefineEnum.HeroSkillUnlockType.Hp:
				if(m_vHeroSkillData[i].nUnlockCount <= m_nHeroHpLevel)
				{
					if(!m_vHeroSkillData[i].bSkillUnlockStateFlag)
						setSkillUpCheckCommonMethod(i);
				}
				break;
			case DefineEnum.HeroSkillUnlockType.Def:
				if(m_vHeroSkillData[i].nUnlockCount <= m_nHeroDefLevel)
				{
					if(!m_vHeroSkillData[i].bSkillUnlockStateFlag)
						setSkillUpCheckCommonMethod(i);
				}
				break;
			case DefineEnum.HeroSkillUnlockType.Critical:
				if(m_vHeroSkillData[i].nUnlockCount <= m_nHeroCriticalLevel)
				{
					if(!m_vHeroSkillData[i].bSkillUnlockStateFlag)
						setSkillUpCheckCommonMethod(i);
				}
				break;
			case DefineEnum.HeroSkillUnlockType.Recovery:
				if(m_vHeroSkillData[i].nUnlockCount <= m_nHeroRecoveryLevel)
				{
					if(!m_vHeroSkillData[i].bSkillUnlockStateFlag)
						setSkillUpCheckCommonMethod(i);
				}
				break;
			}
		}
	}
	void setSkillUpCheckCommonMethod(int index)
	{
		m_vHeroSkillData[index].bSkillUnlockStateFlag = true;
		if(SkillButtonRefreshCallback != null)
			SkillButtonRefreshCallback();
	}
	/// <summary>
	/// True if at least one unlocked skill costs no more than the current gold and its next level
	/// is still below SkillUpgradeMax.
	/// </summary>
	public bool isSkillUpgradePossible()
	{
		for(int i = 0; i < m_vHeroSkillData.Count; ++i)
		{
			//언락일때만
			if(m_vHeroSkillData[i].bSkillUnlockStateFlag)
			{
				//비용
				if(m_vHeroSkillData[i].nSkillUpCost <= m_nGold)
				{
					//레벨 제한
					int nNextLevel = m_vHeroSkillData[i].nSkillLevel + 1;
					if(nNextLevel < SkillUpgradeMax[i])
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	public DefineStruct.DropItemInfo GetDropItemInfo(int index)
	{
		// An index past the end returns a default struct instead of throwing.
		if (vDropItemInfo.Count <= index) return new DefineStruct.DropItemInfo ();
		return vDropItemInfo [index];
	}
	/// <summary>
	/// index selects a monster in vMonsterStat. Its drop item index is checked against
	/// vDropItemInfo, but the count is added to m_vHeroItemData, so the two lists must be parallel.
	/// It returns the amount added, or 0 when the drop index is out of range.
	/// </summary>
	public int GetDropItem (int index) {
		if (vDropItemInfo.Count > vMonsterStat [index].nDropItemIndex) {
			UpAddAchievementCount(DefineEnum.AchievementConditionType.GetItem);
			m_vHeroItemData [vMonsterStat [index].nDropItemIndex].nItemCount += vMonsterStat [index].nDropItemCount;
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
			SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());
			SaveDataFile();
			// The same amount also feeds the equipment material special mission. AddDropItem does
			// not do this.
			AddSpecialMissionValue(DefineEnum.SpecialMissionType.EquipMaterial, vMonsterStat [index].nDropItemCount);
			return vMonsterStat [index].nDropItemCount;
		}
		return 0;
	}
	/// <summary>
	/// Like GetDropItem, but the item index and count are given directly, and no special mission
	/// progress is added.
	/// </summary>
	public void AddDropItem(int index, int count)
	{
		if (vDropItemInfo.Count > index) {
			UpAddAchievementCount(DefineEnum.AchievementConditionType.GetItem);
			m_vHeroItemData[index].nItemCount += count;
			ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
			SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());
			SaveDataFile ();
		}
	}
	/// <summary>
	/// Returns -1 for an index past the end. In the &gt;= comparisons used by the equipment checks,
	/// -1 counts as not enough whenever the need is zero or more.
	/// </summary>
	public int GetDroptItemCount(int index)
	{
		if (m_vHeroItemData.Count > index) {
			return m_vHeroItemData [index].nItemCount;
		}
		return -1;
	}
	/// <summary>
	/// Subtracts without a floor or a range check. Callers compare the count with the need first,
	/// as EquipmentAutoUpgrade does.
	/// </summary>
	public void UseItem(int nIndex, int nCount)
	{
		m_vHeroItemData [nIndex].nItemCount -= nCount;
		ListManager.GetInstance ().UpgradeAllCell (DefineEnum.ListViewType.EquipmentItemRefresh);
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());
		SaveDataFile ();
	}
	/// <summary>
	/// BossStageIndex is 1-based. Steps 0 to 4 each add their own TimeStep entry, and every step
	/// past 4 adds TimeStep[5] again. For example, BossStageStep 6 sums T0 through T4 plus T5
	/// twice.
	/// </summary>
	public int GetBossStageUpStepTime ()
	{
		int BossStep = 0;
		for (int i = 0; i < BossStageStep + 1; ++i) {
			if (i < 5) {
				BossStep += vWorldBossMonsterInfo [BossStageIndex - 1].TimeStep [i];
			} else {
				BossStep += vWorldBossMonsterInfo [BossStageIndex - 1].TimeStep [5];
			}

		}
		return BossStep;
	}
	/// <summary>
	/// Sums CrayzyStep with the same step rule as GetBossStageUpStepTime, then converts the percent
	/// total to a multiplier. A total of 35 returns 0.35.
	/// </summary>
	public float GetBossStageUpStepAttack ()
	{
		float BossStep = 0f;
		for (int i = 0; i < BossStageStep + 1; ++i) {
			if (i < 5) {
				BossStep += vWorldBossMonsterInfo [BossStageIndex - 1].CrayzyStep [i];
			} else {
				BossStep += vWorldBossMonsterInfo [BossStageIndex - 1].CrayzyStep [5];
			}

		}

		return BossStep * 0.01f;
	}
	/// <summary>
	/// Same step rule over RewardStep, also returned as a fraction of the percent total.
	/// </summary>
	public float GetBossStageUpStepReward ()
	{
		float BossStep = 0f;
		for (int i = 0; i < BossStageStep + 1; ++i) {
			if (i < 5) {
				BossStep += vWorldBossMonsterInfo [BossStageIndex - 1].RewardStep [i];
			} else {
				BossStep += vWorldBossMonsterInfo [BossStageIndex - 1].RewardStep [5];
			}
		}
		return BossStep * 0.01f;
	}
	public DefineStruct.MonsterStat GetBossMonsterBasicStat()
	{
		
		// Integer math, so this equals (BossStageIndex - 1) / 10. For example, index 13 gives 1200
		// / 1000 = 1, and index 10 gives 900 / 1000 = 0.
		int mapIndex = (BossStageIndex - 1) * 100 / 1000;
		int waveIndex = 0;
		int monsterIndex = 0;
		
		// The wave is (index * 100) mod 1000, with 0 mapped to 1000. For example, index 13 gives
		// wave 300, and index 10 gives 1000 % 1000 = 0, which becomes 1000.
		if ((BossStageIndex * 100) % 1000 == 0) {
			waveIndex = 1000;
		} else {
			waveIndex = (BossStageIndex * 100) % 1000;
		}
		
		DefineStruct.WaveData mWaveData = new DefineStruct.WaveData();
		
		// There is no break, so the last row with a matching wave wins. With no match, mWaveData
		// stays default and its monster index is 0.
		for (int i = 0; i < vWaveData.Count; i++) {
			if (vWaveData [i].nWave == waveIndex)
				mWaveData = vWaveData [i];
		}

		if (mWaveData.nMonsterIndex == 169) {
			monsterIndex = 168;
		} else {
			monsterIndex = mWaveData.nMonsterIndex;
		}

		
		// Monster stats are grouped in blocks of 170 per map. For example, monster 42 on map 1
		// reads entry 42 + 170 = 212.
		return vMonsterStat [monsterIndex + mapIndex * 170];
	}
	public DefineStruct.WorldBossMonsterInfo GetBossMonsterStat ()
	{
		return vWorldBossMonsterInfo [BossStageIndex - 1];
	}

	/// <summary>
	/// The callback runs once and is then cleared, so later calls do nothing until a new callback
	/// is assigned.
	/// </summary>
	public void SuperSkillAttack()
	{
		if(SuperAttackSkillCallback != null)
		{
			SuperAttackSkillCallback();
		}
		SuperAttackSkillCallback = null;
	}
	/// <summary>
	/// Buff times are in seconds, because BuffItemActive subtracts Time.deltaTime. In the ad path,
	/// the add counter grows only from 0 to 1. For example, with time 1800 and AddBuffTime 600, the
	/// first ad adds 1800 and the next adds 2400, until the buff expires and the counter resets.
	/// </summary>
	public void UseBuffItem(DefineEnum.StoreBuffType eType, int time, bool adFlag = false)
	{
		if(adFlag)
		{
			m_vStoreBuffData[(int)eType].fTime += time + m_vStoreBuffAddData[(int)eType] * CommonHeader.GetInstance().AddBuffTime[(int)eType];
			if(m_vStoreBuffAddData[(int)eType] < 1)
			{
				m_vStoreBuffAddData[(int)eType] += 1;
			}
		}
		else
		{
			m_vStoreBuffData[(int)eType].fTime += time;
		}		
		// The effect and the countdown coroutine start only when the buff is idle, so one buff
		// never runs two countdowns.
		if(!m_vStoreBuffData[(int)eType].bUseFlag)
		{
			m_vStoreBuffData[(int)eType].bUseFlag = true;
			switch(eType)
			{
			case DefineEnum.StoreBuffType.AutoSkill:
				AutoSkillCheckFlag = true;
				break;
			case DefineEnum.StoreBuffType.AutoSword:
				GM.AutoAttackBuff(true);
				break;
			case DefineEnum.StoreBuffType.AutoHeal:
				GM.AutoHealBuff(true);
				break;
			case DefineEnum.StoreBuffType.GameSpeed:
				GM.AccSpeedBuff(true);
				break;
			}
			StartCoroutine(BuffItemActive((int)eType));
		}
		else
		{
			// If the buff is already running, the added time only extends it. Clearing this flag
			// lets the low-time popup appear again near the new end.
			m_vStoreBuffActiveFlag[(int)eType] = false;
		}
		
	}
	/// <summary>
	/// Ad-reward version for the buff in m_eNowBuffType, with CommonHeader AdBuffTime as the base
	/// time. Otherwise it follows the same rules as the ad path above.
	/// </summary>
	public void UseBuffItem()
	{
		m_vStoreBuffData[(int)m_eNowBuffType].fTime += CommonHeader.GetInstance().AdBuffTime + m_vStoreBuffAddData[(int)m_eNowBuffType] * CommonHeader.GetInstance().AddBuffTime[(int)m_eNowBuffType];
		if(m_vStoreBuffAddData[(int)m_eNowBuffType] < 1)
		{
			m_vStoreBuffAddData[(int)m_eNowBuffType] += 1;
		}
		if(!m_vStoreBuffData[(int)m_eNowBuffType].bUseFlag)
		{
			m_vStoreBuffData[(int)m_eNowBuffType].bUseFlag = true;
			switch(m_eNowBuffType)
			{
			case DefineEnum.StoreBuffType.AutoSkill:
				AutoSkillCheckFlag = true;
				break;
			case DefineEnum.StoreBuffType.AutoSword:
				GM.AutoAttackBuff(true);
				break;
			case DefineEnum.StoreBuffType.AutoHeal:
				GM.AutoHealBuff(true);
				break;
			case DefineEnum.StoreBuffType.GameSpeed:
				GM.AccSpeedBuff(true);
				break;
			}
			StartCoroutine(BuffItemActive((int)m_eNowBuffType));
		}
		else
		{
			m_vStoreBuffActiveFlag[(int)m_eNowBuffType] = false;
		}
	}
	/// <summary>
	/// Runs one step per frame until the time reaches zero, updates both time labels, and then
	/// undoes the buff. If the label is gone, it stops early and leaves bUseFlag and the time
	/// untouched.
	/// </summary>
	IEnumerator BuffItemActive(int index)
	{
		while (m_vStoreBuffData [index].fTime > 0) {
			m_vStoreBuffData[index].fTime -= Time.deltaTime;
			TimeSpan time = TimeSpan.FromSeconds (m_vStoreBuffData[index].fTime);
			if (GM.BuffButtonTimeLabel [index] == null) {
				yield break;
			}
			// The format with an hours field is used only while at least an hour remains.
			if (time.Hours != 0) {
				GM.BuffButtonTimeLabel [index].text = string.Format (CommonHeader.GetInstance().HourTimeFormat, time.Hours, time.Minutes, time.Seconds);
				GM.InfiniteBuffButtonTimeLabels [index].text = GM.BuffButtonTimeLabel [index].text;
			} else {
				GM.BuffButtonTimeLabel [index].text = string.Format (CommonHeader.GetInstance().TimeFormat, time.Minutes, time.Seconds);
				GM.InfiniteBuffButtonTimeLabels [index].text = GM.BuffButtonTimeLabel [index].text;
			}
			if(m_eCountryCode == DefineEnum.HDCountryCode.KR)
			{
				// Shows the extend popup once per countdown, in the window between 30 and 25
				// seconds left, and only while m_bHideFlag is set. Each popup raises
				// BuffPopupDepth by 2, so newer popups and their labels draw above older ones.
				if(m_vStoreBuffData[index].fTime < 30 && !m_vStoreBuffActiveFlag[index] && m_bHideFlag)
				{
					m_vStoreBuffActiveFlag[index] = true;
					GM.BuffAddPopup[index].SetActive(true);
					GM.BuffAddPopup[index].GetComponent<UISprite>().depth = BuffPopupDepth;
					GM.BuffAddPopupLabel[index].depth = BuffPopupDepth + 1;
					BuffPopupDepth += 2;
					// Converts the next ad extension from seconds to whole minutes for the label.
					// For example, (1800 + 1 * 600) / 60 = 40.
					int AddTime = (CH.AdBuffTime + m_vStoreBuffAddData[index] * CH.AddBuffTime[index]) / 60;
					GM.BuffAddPopupLabel[index].text = string.Format(buffStringFormat, AddTime);
				}
				if(m_vStoreBuffData[index].fTime < 25)
				{
					GM.BuffAddPopup[index].SetActive(false);
				}
			}
			yield return null;
		}
		GM.BuffAddPopup[index].SetActive(false);
		m_vStoreBuffActiveFlag[index] = false;
		m_vStoreBuffData[index].bUseFlag = false;
		m_vStoreBuffData[index].fTime = 0;
		GM.BuffButtonTimeLabel [index].text = "OFF";
		GM.InfiniteBuffButtonTimeLabels [index].text = "OFF";
		// Resetting the add counter means the next ad extension starts again from the base time.
		m_vStoreBuffAddData[index] = 0;
		switch ((DefineEnum.StoreBuffType)index)
		{
		case  DefineEnum.StoreBuffType.AutoSkill:
			AutoSkillCheckFlag = false;
			break;
		case DefineEnum.StoreBuffType.AutoSword :
			GM.AutoAttackBuff (false);
			break;
		case DefineEnum.StoreBuffType.AutoHeal:
			GM.AutoHealBuff (false);
			break;
		case DefineEnum.StoreBuffType.GameSpeed:
			GM.AccSpeedBuff(false);
			break;
		}
		
	}
	/// <summary>
	/// Restarts the effect and countdown for every buff still flagged in use, using its remaining
	/// time. Calling it while those countdowns are already running would start a second coroutine
	/// on the same time, and the buff would drain twice as fast.
	/// </summary>
	public void BuffItemActiveInitialize()
	{
		for(int i = 0 ; i < m_vStoreBuffData.Length; ++i)
		{
			if(m_vStoreBuffData[i].bUseFlag)
			{
				switch ((DefineEnum.StoreBuffType)i)
				{
				case  DefineEnum.StoreBuffType.AutoSkill:
					AutoSkillCheckFlag = true;
					break;
				case  DefineEnum.StoreBuffType.AutoSword:
					GM.AutoAttackBuff(true);
					break;
				case  DefineEnum.StoreBuffType.AutoHeal:
					GM.AutoHealBuff(true);
					break;
				case DefineEnum.StoreBuffType.GameSpeed:
					GM.AccSpeedBuff(true);
					break;
				}
				StartCoroutine (BuffItemActive (i));
			}
		}
	}
	/// <summary>
	/// Covers equipment slots 0 to 3. Each slot with enough materials spends them, upgrades once,
	/// refreshes the equipment list and calls GameHeroDataInit.
	/// </summary>
	public void EquipmentAutoUpgrade()
	{
		for(int i = 0; i <= 3; ++i)
		{
			int nIndex=i;
			
			
			int MaterialNeed = GetEquipToIndex(i).nMaterialNeedCount;
			if(GetDroptItemCount(i) >= MaterialNeed)
			{
				UseItem(i, MaterialNeed);
				UpgradeEquip((DefineEnum.EquipmentType)nIndex, 0);
				UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyEquipment);
				ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
				GameHeroDataInit(true, false);
			}
		}
	}
	/// <summary>
	/// True if any of slots 0 to 3 is below its last data entry and has enough materials. For
	/// example, with 10 entries the max is 9, so nTypeIndex 8 still passes.
	/// </summary>
	public bool isEquipUpgradePossible()
	{
		for(int i = 0; i <= 3; ++i)
		{
			int nDataMax = GetEquipDataCount((DefineEnum.EquipmentType)i)-1;
			
			int nNeedLevel = GetEquipToIndex(i).nTypeIndex;
			if(nNeedLevel + 1 <= nDataMax)
			{
				//아이템의 최대 장비 레벨을 넘지 않음.
				int MaterialNeed = GetEquipToIndex(i).nMaterialNeedCount;
				//장비를 업그레이드 할 수 있는 재료가 충분할 경우.
				if(GetDroptItemCount(i) >= MaterialNeed)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Checks that the stored level plus upLevel stays within the data range. With 10 entries and a
	/// stored level of 7, upLevel 2 gives 9 &lt;= 9 and returns true, while upLevel 3 returns
	/// false.
	/// </summary>
	public bool isEquipUpgradePossible(DefineEnum.EquipmentType equipType, int upLevel)
	{
		int nDataMax = GetEquipDataCount(equipType);
		
		if(m_vEquipStorage[equipType] + upLevel <= nDataMax-1)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Each ItemIndex 0 to 3 has its own spawn cooldown measured with LocalTime. Boss drops and
	/// drops still on cooldown return without spawning anything.
	/// </summary>
	public void CreateItem(Vector3 StartPosition, int Monsterindex, int ItemIndex, int GroundIndex, bool boss = false)
	{
		
		GameObject tempObject = null;
		
		switch(ItemIndex)
		{
		case 0:
			
			if (!boss && (LocalTime - CreateWeapon1EquipTime) >= CommonHeader.EquipWeapon1CreateTime) {
				tempObject = Instantiate(ResourceManager.GetInstance().GameItem1Object, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
				CreateWeapon1EquipTime = LocalTime;
			} else {
				return;
			}
			break;
		case 1:
			if (!boss && (LocalTime - CreateArmorEquipTime) >= CommonHeader.EquipArmorCreateTime) {
				tempObject = Instantiate(ResourceManager.GetInstance().GameItem2Object, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
				CreateArmorEquipTime = LocalTime;
			} else {
				return;
			}
			break;
		case 2:
			if (!boss && (LocalTime - CreateWeapon2EquipTime) >= CommonHeader.EquipWeapon2CreateTime) {
				tempObject = Instantiate(ResourceManager.GetInstance().GameItem3Object, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
				CreateWeapon2EquipTime = LocalTime;
			} else {
				return;
			}
			break;
		case 3:
			if (!boss && (LocalTime - CreateHelmetEquipTime) >= CommonHeader.EquipHelmetCreateTime) {
				tempObject = Instantiate(ResourceManager.GetInstance().GameItem4Object, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
				CreateHelmetEquipTime = LocalTime;
			} else {
				return;
			}
			break;
		}

		ItemObject itemObject = tempObject.GetComponent<ItemObject>();
		itemObject.Init(ItemIndex, Monsterindex, boss);

		// The pickup is created at the origin and then placed in CoinParent's local space at the
		// given x and y.
		tempObject.transform.parent = CoinParent;
		tempObject.transform.localScale = new Vector3(0.13f, 0.13f);
		tempObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0f);
		
		// GroundIndex is 1-based. Collisions are ignored with every ground collider except entry
		// GroundIndex - 1, so the pickup can land only on its own ground.
		for (int i = 0; i < GM.GroundCollider2D.Length; i++) {
			if (i + 1 != GroundIndex) {
				Physics2D.IgnoreCollision(tempObject.GetComponent<Collider2D>(), GM.GroundCollider2D [i]);
			}
		}

		m_vItemObjectList.Add (itemObject);
	}
	/// <summary>
	/// Same spawn and ground setup as CreateItem, but runes have no cooldown, and boss runes are
	/// still created.
	/// </summary>
	public void CreateRune(Vector3 StartPosition, DefineEnum.RuneType eType, int Count, int GroundIndex, bool boss = false)
	{
		
		GameObject tempObject = null;
		
		switch(eType)
		{
		case DefineEnum.RuneType.Speed:
			tempObject = Instantiate(ResourceManager.GetInstance().RuneSObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
			break;
		case DefineEnum.RuneType.Critical:
			tempObject = Instantiate(ResourceManager.GetInstance().RuneCObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
			break;
		case DefineEnum.RuneType.Escape:
			tempObject = Instantiate(ResourceManager.GetInstance().RuneEObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
			break;
		case DefineEnum.RuneType.Attack:
			tempObject = Instantiate(ResourceManager.GetInstance().RuneAObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
			break;
		case DefineEnum.RuneType.Heal:
			tempObject = Instantiate(ResourceManager.GetInstance().RuneHObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
			break;
		}
		
		RuneObject runeObject = tempObject.GetComponent<RuneObject>();
		runeObject.Init(eType, Count, boss);
		
		tempObject.transform.parent = CoinParent;
		tempObject.transform.localScale = new Vector3(0.13f, 0.13f);
		tempObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0f);
		
		for (int i = 0; i < GM.GroundCollider2D.Length; i++) {
			if (i + 1 != GroundIndex) {
				Physics2D.IgnoreCollision(tempObject.GetComponent<Collider2D>(), GM.GroundCollider2D [i]);
			}
		}
		
		m_vRuneObjectList.Add (runeObject);
	}
	public void CreateTicket(Vector3 StartPosition, int Count, int GroundIndex, bool boss = false)
	{
		// The cooldown timer is reset before the wave check, so a ticket blocked by the wave rule
		// still uses up the cooldown.
		if ((LocalTime - CreateTicketTime) >= CommonHeader.BossTicketCreateTime) {
			CreateTicketTime = LocalTime;
		} else {
			return;
		}
		// No tickets spawn until mHighRevivalWave reaches 21.
		if(mHighRevivalWave < 21)
		{
			return;
		}
		GameObject tempObject = null;
		
		
		tempObject = Instantiate(ResourceManager.GetInstance().TicketObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;
		
		TicketObject ticketObject = tempObject.GetComponent<TicketObject>();
		ticketObject.Init(Count, boss);
		
		tempObject.transform.parent = CoinParent;
		tempObject.transform.localScale = new Vector3(0.13f, 0.13f);
		tempObject.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0f);
		
		for (int i = 0; i < GM.GroundCollider2D.Length; i++) {
			if (i + 1 != GroundIndex) {
				Physics2D.IgnoreCollision(tempObject.GetComponent<Collider2D>(), GM.GroundCollider2D [i]);
			}
		}
		
		m_vTicketObjectList.Add (ticketObject);
	}
	public void CreateOpenTicket(GameObject parentObject)
	{
		
		if(mHighRevivalWave < 21)
		{
			return;
		}
		GameObject tempObject = null;		
		tempObject = Instantiate(ResourceManager.GetInstance().NGUITicketObject, new Vector3(0f, 0f, 0f), transform.rotation) as GameObject;		
		NGUITicketObject ticketObject = tempObject.GetComponent<NGUITicketObject>();
		ticketObject.Init();		
		// Unity's parent setter keeps the world position, so the ticket is first placed at
		// parentObject's spot and then moved under NGUICoinParent without moving on screen.
		tempObject.transform.parent = parentObject.transform;
		tempObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		tempObject.transform.parent = GM.NGUICoinParent;
		tempObject.transform.localScale = new Vector3(1.5f, 1.5f);
	}
	public void TreasureCreateCoin(Vector3 StartPosition, int Gold, int GroundIndex, bool isBonusFlag = false)
	{
		int coinCount = 0;
		if(!isBonusFlag)
		{
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_big, false, 0.2f, 1f);
		}
		else
		{
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_small, false, 0.2f, 1f);
		}
		
		// At most 3 coins, otherwise one per started 50 gold. For example, 120 gold gives
		// ceil(2.4) = 3, 100 gold gives 2, and 0 gold gives 0, so the loop does not run.
		coinCount = (Gold / 50 > 3) ? 3 : Mathf.CeilToInt(Gold / 50f);
		
		for (int i = 0; i < coinCount; i++) {
			GameObject getCoin =null;
			if(isBonusFlag)
				getCoin = GetNowBonusCoin ();
			else
				getCoin = GetNowCoin ();
			
			getCoin.SetActive(true);
			CoinObject coinObject = getCoin.GetComponent<CoinObject>();
			coinObject.Init(DefineEnum.CoinGetType.TreasureBox, false);
			// Gold is split evenly across the coins as floats. For example, 100 gold over 2 coins
			// is 50 each.
			coinObject.m_fGold = (float)Gold / coinCount;
			
			getCoin.transform.parent = CoinParent;
			getCoin.transform.localScale = new Vector3(0.18f, 0.18f);
			getCoin.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0f);
			for (int j = 0; j < GM.GroundCollider2D.Length; j++) {
				if (j + 1 != GroundIndex) {
					Physics2D.IgnoreCollision(getCoin.GetComponent<Collider2D>(), GM.GroundCollider2D [j]);
				}
			}
		}    
	}

	/// <summary>
	/// Linear search by image name in the offset table for the type. It returns 0 when no name
	/// matches or the type is not handled.
	/// </summary>
	public float GetEquipmentSize (DefineEnum.EquipmentType eType, string EquipmentName)
	{
		switch(eType)
		{
		case DefineEnum.EquipmentType.Weapon:
			for(int i = 0 ; i < vEquipOffsetWeaponData.Count; ++i)
			{
				if(vEquipOffsetWeaponData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetWeaponData[i].fSize;
				}
			}
			break;
		case DefineEnum.EquipmentType.Armor:
			for(int i = 0 ; i < vEquipOffsetArmorData.Count; ++i)
			{
				if(vEquipOffsetArmorData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetArmorData[i].fSize;
				}
			}
			break;
		case DefineEnum.EquipmentType.Shield:
			for(int i = 0 ; i < vEquipOffsetWeaponData.Count; ++i)
			{
				if(vEquipOffsetWeaponData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetWeaponData[i].fSize;
				}
			}
			break;
		case DefineEnum.EquipmentType.Helmet:
			for(int i = 0 ; i < vEquipOffsetHelmetData.Count; ++i)
			{
				if(vEquipOffsetHelmetData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetHelmetData[i].fSize;
				}
			}
			break;
		case DefineEnum.EquipmentType.Head:
			for(int i = 0 ; i < vEquipOffsetHeadData.Count; ++i)
			{
				if(vEquipOffsetHeadData[i].strEquipIamgeName.Equals(EquipmentName))
				{
					return vEquipOffsetHeadData[i].fSize;
				}
			}
			break;
		}
		return 0;
	}
}
