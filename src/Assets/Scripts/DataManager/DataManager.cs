/*
 * Groups helper methods of the DataManager partial class that read and change its shared game
 * state. Play rewards grant an item, save and hand control to GM.PlayRewardNextProcess. Special
 * missions count progress and show toasts at 50% and 100%. Monsters come from a ring pool,
 * missiles alternate direction and target a random on-screen monster, and runes level up by
 * spending rune value. Ad cooldowns, package offers, story entries and cloud save or load timeouts
 * are also tracked here. Most methods expect the pools, lists and GM fields to be set up before
 * they are called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvriRen;

public partial class DataManager : MonoBehaviour {
    
    /// <summary>
    /// Grants the reward at NowPlayRewardIndex. Weapon, armor, shield and helmet materials go
    /// straight into item slots 0 to 3 of m_vHeroItemData. Buff rewards go through UseBuffItem with
    /// false as the last argument. A reward type with no case here grants nothing, but the entry is
    /// still marked complete and the index still moves on.
    /// </summary>
    public void GetPlayReward()
    {
        switch (m_vPlayRewardData[NowPlayRewardIndex].eRewardType)
        {
            case DefineEnum.PlayRewardType.Gold:
                StoreAndAchievAddGold(m_vPlayRewardData[NowPlayRewardIndex].nRewardCount);
                break;
            case DefineEnum.PlayRewardType.MagicStone:
                AddMagicStone(m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false);
                break;
            case DefineEnum.PlayRewardType.EquipWeaponMaterial:
                m_vHeroItemData[0].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount;
                break;
            case DefineEnum.PlayRewardType.EquipArmorMaterial:
                m_vHeroItemData[1].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount;
                break;
            case DefineEnum.PlayRewardType.EquipShieldMaterial:
                m_vHeroItemData[2].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount;
                break;
            case DefineEnum.PlayRewardType.EquipHelmet:
                m_vHeroItemData[3].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount;
                break;
            case DefineEnum.PlayRewardType.BuffAutoSkill:
                UseBuffItem(DefineEnum.StoreBuffType.AutoSkill, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false);
                break;
            case DefineEnum.PlayRewardType.BuffAutoSword:
                UseBuffItem(DefineEnum.StoreBuffType.AutoSword, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false);
                break;
            case DefineEnum.PlayRewardType.BuffAutoHeal:
                UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false);
                break;
            case DefineEnum.PlayRewardType.BuffGameSpeed:
                UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false);
                break;
            case DefineEnum.PlayRewardType.BuffGameGold:
                UseBuffItem(DefineEnum.StoreBuffType.Gold, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false);
                break;
        }

        // The index advances before SaveDataFile so that the saved data already points past this
        // reward. PlayRewardInitialize and GM.PlayRewardNextProcess then work with the next entry
        // and a timer reset to zero.
        m_vPlayRewardData[NowPlayRewardIndex].bRewardCompleteFlag = true;
        NowPlayRewardIndex++;
        PlayRewardTime = 0.0f;
        SaveDataFile();
        PlayRewardInitialize();
        GM.PlayRewardNextProcess();
    }

    /// <summary>
    /// Runs the same completion steps as GetPlayReward (mark complete, advance, reset timer, save,
    /// reinitialize, next process) but grants nothing itself.
    /// </summary>
    public void GetPlayRewardGold()
    {
        m_vPlayRewardData[NowPlayRewardIndex].bRewardCompleteFlag = true;
        NowPlayRewardIndex++;
        PlayRewardTime = 0.0f;
        SaveDataFile();
        PlayRewardInitialize();
        GM.PlayRewardNextProcess();
    }

    /// <summary>
    /// Asks the SkeletonDataAsset on each monster prefab in ResourceManager's list for its skeleton
    /// data, passing false, so the data is loaded at this point. The cast uses 'as', so an entry
    /// that is not a GameObject fails at GetComponent with a null reference.
    /// </summary>
    public void UseMonsterSkeletonDataLoad()
    {
        for (int i = 0; i < ResourceManager.GetInstance().MonsterObjectList.Count; i++)
        {
            GameObject tempObj = ResourceManager.GetInstance().MonsterObjectList[i].MonsterObject as GameObject;
            tempObj.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
        }
    }

    /// <summary>
    /// Tints the heal and attack buttons. The sprite and the default, hover and pressed colors all
    /// get the same value, so hovering or pressing does not change the tint.
    /// </summary>
    public void AttackHealActiveSetting(bool flag)
    {
        if(flag)
        {
            GM.HealButtonSprite.color = new Color(255/255f, 255/255f, 255/255f);
            GM.HealButton.defaultColor = new Color(255/255f, 255/255f, 255/255f);
            GM.HealButton.hover = new Color(255/255f, 255/255f, 255/255f);
            GM.HealButton.pressed = new Color(255/255f, 255/255f, 255/255f);
            GM.AttackButtonSprite.color = new Color(255/255f, 255/255f, 255/255f);
            GM.AttackButton.defaultColor = new Color(255/255f, 255/255f, 255/255f);
            GM.AttackButton.hover = new Color(255/255f, 255/255f, 255/255f);
            GM.AttackButton.pressed = new Color(255/255f, 255/255f, 255/255f);
        }
        else
        {
            // 88/255 is about 0.345, a dark gray used for the disabled look. The other branch uses
            // 255/255, which is plain white.
            float grayColor = 88/255f;
            GM.HealButtonSprite.color = new Color(grayColor, grayColor, grayColor);
            GM.HealButton.defaultColor = new Color(grayColor, grayColor, grayColor);
            GM.HealButton.hover = new Color(grayColor, grayColor, grayColor);
            GM.HealButton.pressed = new Color(grayColor, grayColor, grayColor);
            GM.AttackButtonSprite.color = new Color(grayColor, grayColor, grayColor);
            GM.AttackButton.defaultColor = new Color(grayColor, grayColor, grayColor);
            GM.AttackButton.hover = new Color(grayColor, grayColor, grayColor);
            GM.AttackButton.pressed = new Color(grayColor, grayColor, grayColor);
        }
    }

    /// <summary>
    /// Appends story entries until the list holds one entry per StoryGap waves of m_nLastPlayWave.
    /// Entries already in m_vStoryData are kept, so repeated calls only add what is missing.
    /// </summary>
    public void Storyinitialize()
    {
        // The division is done in float and rounded up. For example, if StoryGap were 50 and
        // m_nLastPlayWave 2520, then 50.4 rounds up to 51 story entries.
        int tempStoryIndex = Mathf.CeilToInt((float)(m_nLastPlayWave / (float)CommonHeader.GetInstance().StoryGap));
        // Zero-based block of 1000 waves: wave 2500 gives ceil(2.5) - 1 = 2, and wave 1000 gives
        // 0.
        int tempPortionIndex = Mathf.CeilToInt(m_nLastPlayWave / 1000.0f)-1;

        for (int i = m_vStoryData.Count; i < tempStoryIndex; i++)
        {
            DefineStruct.StoryInfo tempStory = new DefineStruct.StoryInfo();
            // Templates repeat every 100 entries: entry 150 copies vStoryInfo[50].
            DefineStruct.StoryInfo tempInfo = vStoryInfo[i%100];
            // A fresh array is made so that the new entry does not share the template's array.
            // Only as many slots as the template has are copied.
            tempStory.nWantedIndex = new int[5];
            for (int j = 0; j < tempInfo.nWantedIndex.Length; j++)
            {
                tempStory.nWantedIndex[j] = tempInfo.nWantedIndex[j];
            }
            tempStory.strTitleText = tempInfo.strTitleText;
            tempStory.strText = tempInfo.strText;
            tempStory.strQuestText = tempInfo.strQuestText;
            tempStory.bCompleteFlag = tempInfo.bCompleteFlag;
            tempStory.bStoryScenePlayFlag = tempInfo.bStoryScenePlayFlag;
            tempStory.nWorldIndex = tempInfo.nWorldIndex;
            // The wanted count grows with each 1000-wave block. With portion index 2, a template
            // count of 10 becomes 30.
            tempStory.nWantedMaxCount = tempInfo.nWantedMaxCount * (tempPortionIndex+1);
            tempStory.nBonusGold = tempInfo.nBonusGold;
            tempStory.nScenarioIndex = tempInfo.nScenarioIndex;
            tempStory.strProgression = tempInfo.strProgression;
            tempStory.nPortrait = tempInfo.nPortrait;
            tempStory.nIndex = i;

            m_vStoryData.Add(tempStory);
        }

        // The new-story timer coroutine starts here only when fStoryNewButtonTime has already
        // reached the threshold. That coroutine's loop then ends at once and simply refreshes the
        // STORY new button.
        if(fStoryNewButtonTime >= CH.StoryExclamationIconActiveTime)
        {
            StartCoroutine(StoryNewButtonTimeProcess());
        }
    }

    /// <summary>
    /// True while nNowMissionIndex still points inside m_vSpecialMissionList.
    /// </summary>
    public bool GetPossibleSpecialMission()
    {
        if (m_vSpecialMissionList.Count > nNowMissionIndex)
            return true;
        return false;
    }

    /// <summary>
    /// Past the end of the list this falls back to the first mission. With an empty list, indexing
    /// element 0 throws ArgumentOutOfRangeException.
    /// </summary>
    public DefineStruct.SpecialMissionInfo GetNowSpecialMissionData()
    {
        if (m_vSpecialMissionList.Count > nNowMissionIndex)
            return m_vSpecialMissionList[nNowMissionIndex];
        return m_vSpecialMissionList[0];
    }
    
    /// <summary>
    /// Hands out pooled monsters in round-robin order. It does not check bUseFlag or whether the
    /// object is active. With a pool of 20, the 21st call wraps back to element 0.
    /// </summary>
    public GameObject GetMonsterObject()
    {
        GameObject pReturn = null;

        if(MonsterPoolIndex >= CommonHeader.MonsterPoolMaxCount)
        {
            MonsterPoolIndex = 0;
        }
        pReturn = MonsterPoolArray[MonsterPoolIndex].mObject;
        MonsterPoolIndex++;
        return pReturn;
    }

    /// <summary>
    /// Builds MonsterPoolMaxCount monster instances under GM.MonsterPoolParent and resets the ring
    /// index. This must run before GetMonsterObject or MonsterPoolClear, because both index
    /// MonsterPoolArray.
    /// </summary>
    public void MonsterPoolInitialize()
    {
        
        MonsterPoolArray = new DefineStruct.MonsterPoolObject[CommonHeader.MonsterPoolMaxCount];
        for(int i=0; i<CommonHeader.MonsterPoolMaxCount; i++)
        {
            MonsterPoolArray[i] = new DefineStruct.MonsterPoolObject();
            MonsterPoolArray[i].bUseFlag = false;
            MonsterPoolArray[i].mObject = Instantiate(Resources.Load("Prefab/Object/Monster/monster")) as GameObject;
            MonsterPoolArray[i].mObject.transform.parent = GM.MonsterPoolParent.transform;
        }

        MonsterPoolIndex = 0;
    }

    /// <summary>
    /// Only deactivates the pooled objects. MonsterPoolIndex is left unchanged, so handing out
    /// resumes where it stopped.
    /// </summary>
    public void MonsterPoolClear()
    {
        for (int i = 0; i < CommonHeader.MonsterPoolMaxCount; i++)
        {
            MonsterPoolArray[i].mObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds progress to the current special mission. In Boss mode, only Rune progress counts.
    /// Progress also requires the event type to match the current mission and mHighRevivalWave to
    /// be at least 7.
    /// </summary>
    public void AddSpecialMissionValue(DefineEnum.SpecialMissionType eType, int value)
    {
        if (eType != DefineEnum.SpecialMissionType.Rune && eGameMode == DefineEnum.GameMode.Boss)
            return;

        if (GetPossibleSpecialMission())
        {
            if (eType == m_vSpecialMissionList[nNowMissionIndex].eMissionType && mHighRevivalWave >= 7)
            {
                // For example, with a goal of 200 and a current value of 90, adding 20 gives 110.
                // That is 0.55 of the goal, so the 50% toast fires on this call.
                nNowMissionCompleteValue += value;
                if (nNowMissionCompleteValue >= m_vSpecialMissionList[nNowMissionIndex].nMissionCompleteValue)
                {
                    // CompleteMessageFlag makes the 100% toast and the ACHIEVEMENT new-button flag
                    // fire only once per mission. Setting CompleteSpecialMission50Flag here also
                    // stops a late 50% toast after completion.
                    if (!CompleteMessageFlag)
                    {
                        SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, true);
                        CompleteMessageFlag = true;
                        CompleteSpecialMission50Flag = true;
                        // Any earlier toast is removed first so the completion toast replaces it
                        // instead of stacking.
                        DormeBex.PopupManager.instance.DeletePrevToast();
                        switch (m_vSpecialMissionList[nNowMissionIndex].eMissionType)
                        {
                            case DefineEnum.SpecialMissionType.TouchAttack:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_TouchAttack"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.TouchHeal:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_TouchHeal"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.WaveClear:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_WaveClear"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.CharUpgrade:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_CharUpgrade"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.Rune:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_Rune"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.EquipMaterial:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_EquipMaterial"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.MonsterHunt:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_Monster"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.HeroAttack:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_HeroAttack"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.HeroDamage:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_HeroDamage"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.BossHunt:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_BossHunt"), 100));
                                break;
                            case DefineEnum.SpecialMissionType.SkillUse:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_SkillUse"), 100));
                                break;
                        }
                    }
                    // Progress is clamped to the goal, so 210 against a goal of 200 is stored as
                    // 200.
                    nNowMissionCompleteValue = m_vSpecialMissionList[nNowMissionIndex].nMissionCompleteValue;
                }
                else if (!CompleteSpecialMission50Flag)
                {
                    // The cast to float before dividing avoids integer division, which would give
                    // 0 for any value below the goal.
                    if ((float)nNowMissionCompleteValue / m_vSpecialMissionList[nNowMissionIndex].nMissionCompleteValue >= 0.5f)
                    {
                        CompleteSpecialMission50Flag = true;
                        switch (m_vSpecialMissionList[nNowMissionIndex].eMissionType)
                        {
                            case DefineEnum.SpecialMissionType.TouchAttack:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_TouchAttack"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.TouchHeal:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_TouchHeal"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.WaveClear:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_WaveClear"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.CharUpgrade:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_CharUpgrade"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.Rune:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_Rune"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.EquipMaterial:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_EquipMaterial"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.MonsterHunt:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_Monster"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.HeroAttack:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_HeroAttack"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.HeroDamage:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_HeroDamage"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.BossHunt:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_BossHunt"), 50));
                                break;
                            case DefineEnum.SpecialMissionType.SkillUse:
                                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MissionToastText_SkillUse"), 50));
                                break;
                        }
                    }
                }
                // The callback fires on every counted update, not only when a threshold is
                // crossed.
                if (SpecialMissionCallback != null)
                    SpecialMissionCallback();
            }
        }
    }

    /// <summary>
    /// Starts GM's achievement popup coroutine and plays the completion sound at volume 0.6. Both
    /// are skipped while AchievementPopFlag is set, and this method never sets that flag itself.
    /// </summary>
    public void StartAchievementPop(string comment)
    {
        if(!AchievementPopFlag)
        {
            StartCoroutine(GM.StartAchievementPop(comment));
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.achievement_complete, false, 0.6f, 1f);
        }
    }

    /// <summary>
    /// Returns true when at least one skill could be used now. That requires a highest revival wave
    /// of 5 or more and Single game mode.
    /// </summary>
    public bool isSkillUsePossible()
    {
        if (mHighRevivalWave < 5)
            return false;
        if (eGameMode != DefineEnum.GameMode.Single)
            return false;

        switch (eGameMode)
        {
            case DefineEnum.GameMode.Single:
                for (int i = 0; i < GM.SkillButtonObject.Length; i++)
                {
                    // A skill counts only if its button is active and enabled, isSkillUsed reports
                    // false for it, it is unlocked, and its saved state is NotUse. The button
                    // index is cast to SkillType and also indexes the skill data and the used-info
                    // arrays, so these must line up.
                    if (GM.SkillButtonObject[i].isActiveAndEnabled && !isSkillUsed((DefineEnum.SkillType)i) && m_vHeroSkillData[i].bSkillUnlockStateFlag && vSkillUsedInfo[i].eNowUsedState == DefineEnum.SkillUseDataSaveState.NotUse)
                        return true;
                }
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                for (int i = 0; i < GM.IDSkillButtonObject.Length; i++)
                {
                    if (GM.IDSkillButtonObject[i].isActiveAndEnabled && !isSkillUsed((DefineEnum.SkillType)i) && m_vHeroSkillData[i].bSkillUnlockStateFlag && vInfiniteSkillUsedInfo[i].eNowUsedState == DefineEnum.SkillUseDataSaveState.NotUse)
                        return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Clears each story's completion flag and wanted count but keeps the entries, so
    /// Storyinitialize will not re-add them.
    /// </summary>
    public void StoryReset()
    {
        for (int i = 0; i < m_vStoryData.Count; i++)
        {
            m_vStoryData[i].bCompleteFlag = false;
            m_vStoryData[i].nWantedNowCount = 0;
        }
    }

    /// <summary>
    /// Needs the timer to have reached the threshold and at least two stories. The last entry is
    /// never checked, so a single unfinished entry at the end does not count.
    /// </summary>
    public bool isStoryPossible()
    {
        if (fStoryNewButtonTime >= CH.StoryExclamationIconActiveTime && m_vStoryData.Count > 1)
        {
            for (int i = 0; i < m_vStoryData.Count - 1; i++)
            {
                if (!m_vStoryData[i].bCompleteFlag)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds frame time each frame until the threshold is reached. It then sets the timer exactly to
    /// the threshold, so later comparisons with &gt;= stay true, and updates the STORY new button.
    /// </summary>
    IEnumerator StoryNewButtonTimeProcess()
    {
        while(fStoryNewButtonTime < CH.StoryExclamationIconActiveTime)
        {
            fStoryNewButtonTime += Time.deltaTime;
            yield return null;
        }

        fStoryNewButtonTime = CH.StoryExclamationIconActiveTime;
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, isStoryPossible());
    }

    /// <summary>
    /// FairyType 0 plays the attacker's attack animation, and any other value plays the healer's.
    /// Attack plays once, while Wait, Running and Dead loop on both fairies.
    /// </summary>
    public void PetAnimation(int FairyType, DefineEnum.FairyAnimationType eType)
    {
        switch (eType)
        {
            case DefineEnum.FairyAnimationType.Attack:
                if (FairyType == 0)
                {
                    Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "attack", false, 1f);
                }
                else
                {
                    Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "attack", false, 1f);
                }
                break;
            case DefineEnum.FairyAnimationType.Wait:
                Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "waiting", true, 1f);
                Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "waiting", true, 1f);
                break;
            case DefineEnum.FairyAnimationType.Running:
                Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "running", true, 1f);
                Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "running", true, 1f);
                break;
            case DefineEnum.FairyAnimationType.Dead:
                Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "dead", true, 1f);
                Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "dead", true, 1f);
                break;
        }
    }


    /// <summary>
    /// Finds boss stats for the wave block that holds the current wave. When no boss wave matches,
    /// it returns a default-constructed MonsterStat.
    /// </summary>
    public DefineStruct.MonsterStat GetNowWorldBossInfo()
    {
        // For example, m_nNowWave 1234 gives 233, and the target below is 233 + 10 - 3 = 240. Wave
        // 1240 gives 239, which also targets 240. Wave 1241 gives 240, which targets 250.
        int TempClearWave = ((m_nNowWave - 1) % 1000);
        DefineStruct.MonsterStat temp = new DefineStruct.MonsterStat();
        for (int i = 0; i < vWaveData.Count; i++)
        {
            if (vWaveData[i].nWave == ((TempClearWave + 10) - TempClearWave % 10))
            {
                DefineStruct.WaveData WaveInfoTemp = new DefineStruct.WaveData();
                WaveInfoTemp = vWaveData[i];
                if (WaveInfoTemp.eStrongType != DefineEnum.MonsterStrongType.Normal)
                {
                    // vMonsterStat holds 170 entries per total level. At level 3, monster index 12
                    // reads entry 352. Only wave entries whose strong type is not Normal return a
                    // result.
                    return vMonsterStat[((m_nTotalLevel - 1) * 170 + WaveInfoTemp.nMonsterIndex)];
                }
            }
        }

        return temp;
    }

    /// <summary>
    /// Opens at most one popup per call, for the first hurdle reward that is not yet claimed and is
    /// reached by mHighRevivalWave. The entry is marked complete at once, so a later call moves on
    /// to the next one.
    /// </summary>
    public bool HudleReward()
    {
        for (int i = 0; i < vHudleRewardData.Count; i++)
        {
            if (!vHudleRewardData[i].bCompleteFlag && mHighRevivalWave >= vHudleRewardData[i].nWaveIndex)
            {
                GameObject Hudale = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.HudleRewardPopup, DefineEnum.PopupAddType.Overlap);
                Hudale.GetComponent<HudleRewardPopup>().RewardSetting(vHudleRewardData[i].RewardInfo);
                vHudleRewardData[i].bCompleteFlag = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first fairy package can be bought only when fairy 1 of both the attacker list and the
    /// healer list is in the Purchase state.
    /// </summary>
    public bool GetFairyPackageBuyPossible()
    {
        if (vAttackerFairyInfo[1].ePurchaseState != DefineEnum.FairyState.Purchase || vHealerFairyInfo[1].ePurchaseState != DefineEnum.FairyState.Purchase)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same check as the first fairy package, applied to fairy 5 of both lists.
    /// </summary>
    public bool GetFairyPackage2BuyPossible()
    {
        if (vAttackerFairyInfo[5].ePurchaseState != DefineEnum.FairyState.Purchase || vHealerFairyInfo[5].ePurchaseState != DefineEnum.FairyState.Purchase)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the index of the first package not yet bought, or -1 when none is left. Packages 4
    /// and 6 are skipped unless their fairy package check passes.
    /// </summary>
    public int GetPackageProduct(int nLevel)
    {
        for (int i = 0; i < vPackageProductData.Count; i++ )
        {
            if (i == 4 && !GetFairyPackageBuyPossible())
                continue;
            else if (i == 6 && !GetFairyPackage2BuyPossible())
            {
                continue;
            }

            if (vPackageProductData[i].bPackageBuyFlag == false)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// A stored cycle of 0 means the popup has not been timed yet, so it may show. Otherwise it may
    /// show again once LocalTime has moved 3600 or more past the stored value.
    /// </summary>
    public bool GetPackagePopupActivePossible()
    {
        if (PackagePopupActiveTimeCycle == 0.0f)
        {
            return true;
        }

        if((LocalTime-PackagePopupActiveTimeCycle) >= 3600.0f)
        {
            return true;
        }

        return false;
    }



    /// <summary>
    /// Sums the maximum gold of every wave entry matching the last played wave inside its 1000-wave
    /// block. For example, wave 1005 maps to 1004 % 1000 = 4, which matches entries with nWave 5.
    /// </summary>
    public long GetLastWaveTotalGold()
    {
        long Result = 0;
        for (int i = 0; i < vWaveData.Count; i++)
        {
            if (vWaveData[i].nWave - 1 == ((m_nLastPlayWave - 1) % 1000))
            {
                DefineStruct.WaveData WaveInfoTemp = new DefineStruct.WaveData();
                WaveInfoTemp = vWaveData[i];
                // The product with the first stat entry's GoldRevisionValue is cast to long, which
                // drops any fraction for each monster before the sum.
                Result += (long)(vMonsterStat[((m_nTotalLevel - 1) * 170) + WaveInfoTemp.nMonsterIndex].nGoldMax * vMonsterStat[0].GoldRevisionValue);
            }
        }
        return Result;
    }

    /// <summary>
    /// Moves a cooldown timestamp forward to now only if it is already in the past; a future
    /// timestamp is kept. An index outside the array is ignored.
    /// </summary>
    public void setAdLimitTime(int index)
    {
        if(AdLimitTimeDate.Length > index)
        {
            if (AdLimitTimeDate[index] < System.DateTime.Now)
            {
                AdLimitTimeDate[index] = System.DateTime.Now;
            }
        }
    }
    /// <summary>
    /// An index outside the array returns the current time instead of throwing.
    /// </summary>
    public DateTime getAdLimitTime(int index)
    {
        if (AdLimitTimeDate.Length > index)
        {
            return AdLimitTimeDate[index];
        }
        return DateTime.Now;
    }

    public bool getAdViewPossibleFlag()
    {
        return true;
    }
    /// <summary>
    /// Seconds left of a 300-second wait since the stored time for the current buff type. A time
    /// 120 s ago gives 180, and after more than 300 s the result is negative.
    /// </summary>
    public double getAdWaitMinTime()
    {
        return 300.0 - (DateTime.Now - AdLimitTimeDate[(int)m_eNowBuffType]).TotalSeconds;
    }

    public bool getAdViewPossibleFlag(int index)
    {
        return true;
    }

    /// <summary>
    /// Same 300-second formula for an explicit index. Unlike getAdLimitTime, it has no bounds
    /// check, so an index outside the array throws IndexOutOfRangeException.
    /// </summary>
    public double getAdWaitMinTime(int index)
    {
        return 300.0 - (DateTime.Now - AdLimitTimeDate[index]).TotalSeconds;
    }

    /// <summary>
    /// Takes a fireball from the unique-skill storage and places it under GM.CharacterParent at the
    /// start x and y with z = 0. It then shoots it at a random on-screen monster.
    /// </summary>
    public void CreateFireBall(Vector3 StartPosition, DefineEnum.ConquerorType eType)
    {
        GameObject Missile = null;
        Missile = vUniqueSkillStorage[DefineEnum.UniqueSkillType.FireBall].GetStorageObject();
        Missile.transform.parent = GM.CharacterParent.transform;
        Missile.transform.localScale = new Vector3(1, 1);
        Missile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        // MissileDirection is shared by all three missile creators and flips on each shot, so
        // consecutive missiles of any kind alternate direction.
        MissileDirection = !MissileDirection;
        Missile.GetComponent<FireBallMissile>().ShootMissile(GetRandomScreenInMonsterObject(), MissileDirection, eType);
    }

    public void CreateArcherArrow(Vector3 StartPosition, DefineEnum.ConquerorType eType)
    {
        GameObject Missile = null;
        Missile = vUniqueSkillStorage[DefineEnum.UniqueSkillType.Arrow].GetStorageObject();
        Missile.transform.parent = GM.CharacterParent.transform;
        Missile.transform.localScale = new Vector3(1, 1);
        Missile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
        MissileDirection = !MissileDirection;
        Missile.GetComponent<ArcherArrowMissile>().ShootMissile(GetRandomScreenInMonsterObject(), MissileDirection, eType);
    }

    /// <summary>
    /// Plays the fairy attack sound, then launches a bonus missile scaled by ThrowingKnifeSize
    /// under GM.MissileParent with z = 1.
    /// </summary>
    public void CreateBonusMissile(Vector3 StartPosition)
    {
        HDSound.SoundManager.instance.PlayFiaryAttackSound(false, 0.3f, 1f);
        GameObject Missile = null;
        Missile = GetNowBonusMissile();
        Missile.transform.parent = GM.MissileParent.transform;
        Missile.transform.localScale = new Vector3(ThrowingKnifeSize, ThrowingKnifeSize);
        Missile.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 1f);
        MissileDirection = !MissileDirection;
		Missile.GetComponent<BonusMissile>().ShootMissile(GetRandomScreenInMonsterObject(), MissileDirection);
    }

    /// <summary>
    /// Returns the local position of the monster with the smallest x. The search starts at x =
    /// 3000, so with no monster left of that it returns (3000, 0, 0).
    /// </summary>
    public Vector3 GetNearMonsterPosition()
    {
        Vector3 vTempPosition = new Vector3(3000.0f, 0f, 0f);
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if(vTempPosition.x>MonsterManager[i].Monstertransform.localPosition.x)
            {
                vTempPosition = MonsterManager[i].Monstertransform.localPosition;
            }
        }

        return vTempPosition;
    }

    /// <summary>
    /// Same smallest-x search as GetNearMonsterPosition, but it returns the monster itself, or null
    /// when none has x below 3000.
    /// </summary>
    public MonsterObject GetNearMonsterObject()
    {
        Vector3 vTempPosition = new Vector3(3000.0f, 0f, 0f);
        MonsterObject Monster = null;
        for (int i = 0; i < MonsterManager.Count; i++)
        {
            if (vTempPosition.x > MonsterManager[i].Monstertransform.localPosition.x)
            {
                vTempPosition = MonsterManager[i].Monstertransform.localPosition;
                Monster = MonsterManager[i];
            }
        }

        return Monster;
    }

    /// <summary>
    /// Returns null unless isPossibleMonsterAttackInScreen is true. Otherwise it keeps drawing
    /// random indices until Util.instance.isObjectInScreen accepts a monster.
    /// </summary>
    public MonsterObject GetRandomScreenInMonsterObject()
    {
        MonsterObject Monster = null;
        if (isPossibleMonsterAttackInScreen())
        {
            while (Monster == null)
            {
                // The int overload of Random.Range excludes its upper bound, so the index stays
                // below MonsterManager.Count.
                int randomIndex = UnityEngine.Random.Range(0, MonsterManager.Count);
                if (Util.instance.isObjectInScreen(MonsterManager[randomIndex].gameObject))
                {
                    Monster = MonsterManager[randomIndex];
                }
            }
        }


        return Monster;
    }

    /// <summary>
    /// Looks up the level's row in the list for the rune type. A level past the end of its list, or
    /// a type without a case here, returns the first Speed row.
    /// </summary>
    public DefineStruct.RuneData GetRuneData(DefineEnum.RuneType eType, int Level)
    {
        switch(eType)
        {
            case DefineEnum.RuneType.Speed:
                if (m_vRuneSpeedDataList.Count > Level)
                    return m_vRuneSpeedDataList[Level];
                break;
            case DefineEnum.RuneType.Critical:
                if(m_vRuneCriticalDataList.Count > Level)
                    return m_vRuneCriticalDataList[Level];
                break;
            case DefineEnum.RuneType.Escape:
                if (m_vRuneEscapeDataList.Count > Level)
                    return m_vRuneEscapeDataList[Level];
                break;
            case DefineEnum.RuneType.Attack:
                if (m_vRuneAttackDataList.Count > Level)
                    return m_vRuneAttackDataList[Level];
                break;
            case DefineEnum.RuneType.Heal:
                if (m_vRuneHealDataList.Count > Level)
                    return m_vRuneHealDataList[Level];
                break;
        }

        return m_vRuneSpeedDataList[0];
    }

    /// <summary>
    /// Lv looks ahead: rune level 3 with Lv 1 reads the level-4 row. Past the last row, the value
    /// comes from the first Speed row through GetRuneData's fallback.
    /// </summary>
    public float GetRuneAbillityValue(DefineEnum.RuneType eType, int Lv=0)
    {
        return GetRuneData(eType, m_vRuneInfoList[eType].nRuneLevel + Lv).fAbillity;
    }

    /// <summary>
    /// A rune can level up when it is below its maximum level and its stored rune value covers the
    /// cost listed for its current level.
    /// </summary>
    public bool isPossibleRuneLevelup(DefineEnum.RuneType eType)
    {
        if (isCompleteRuneLevelUp(eType))
            return false;

        if (m_vRuneInfoList[eType].nRuneValue < GetRuneData(eType, m_vRuneInfoList[eType].nRuneLevel).nCost)
            return false;

        return true;
    }

    /// <summary>
    /// The maximum level is the last index of the type's list. The check uses equality, so a level
    /// already past that index is not reported as complete.
    /// </summary>
    public bool isCompleteRuneLevelUp(DefineEnum.RuneType eType)
    {
        switch (eType)
        {
            case DefineEnum.RuneType.Speed:
                if (m_vRuneSpeedDataList.Count - 1 == m_vRuneInfoList[eType].nRuneLevel)
                    return true;
                break;
            case DefineEnum.RuneType.Critical:
                if (m_vRuneCriticalDataList.Count - 1 == m_vRuneInfoList[eType].nRuneLevel)
                    return true;
                break;
            case DefineEnum.RuneType.Escape:
                if (m_vRuneEscapeDataList.Count - 1 == m_vRuneInfoList[eType].nRuneLevel)
                    return true;
                break;
            case DefineEnum.RuneType.Attack:
                if (m_vRuneAttackDataList.Count - 1 == m_vRuneInfoList[eType].nRuneLevel)
                    return true;
                break;
            case DefineEnum.RuneType.Heal:
                if (m_vRuneHealDataList.Count - 1 == m_vRuneInfoList[eType].nRuneLevel)
                    return true;
                break;
        }

        return false;
    }

    public void RuneLevelup(DefineEnum.RuneType eType)
    {
        if(isPossibleRuneLevelup(eType))
        {
            // The cost of the current level is deducted before the level goes up. The new state is
            // then saved and hero data is rebuilt so the new bonus applies.
            m_vRuneInfoList[eType].nRuneValue -= GetRuneData(eType, m_vRuneInfoList[eType].nRuneLevel).nCost;
            m_vRuneInfoList[eType].nRuneLevel++;
            SaveDataFile();
            GameHeroDataInit(false, false);
        }
    }

    /// <summary>
    /// Mission progress is counted before the value is added, and only when MissionFlag is set. All
    /// cells of the character stat list view are refreshed afterwards.
    /// </summary>
    public void AddRune(DefineEnum.RuneType eType, int Count, bool MissionFlag = false)
    {
        if (MissionFlag)
            AddSpecialMissionValue(DefineEnum.SpecialMissionType.Rune, Count);

        m_vRuneInfoList[eType].nRuneValue += Count;

        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
    }

    public bool isCreatePossibleRune()
    {
        // Bounds of the 10-wave block holding the highest revival wave. For 37, (36 % 10) = 6
        // gives 31 to 40; for 40, 39 % 10 = 9 also gives 31 to 40.
        int Minvalue = mHighRevivalWave - ((mHighRevivalWave - 1) % 10);
        int Maxvalue = mHighRevivalWave - ((mHighRevivalWave - 1) % 10) + 9;

        if (Minvalue <= m_nNowWave && m_nNowWave <= Maxvalue)
            return true;
        return false;
    }

    /// <summary>
    /// Clearing savingflag first ends savingTimeoutCo on its next frame, so no timeout popup
    /// follows. Results other than SaveFailed and SaveSuccess close the preloader without a popup.
    /// </summary>
    public void CloudSaveDataCallback(CloudSaveResult result )
    {
        savingflag = false;
        AndroidNativeUtility.HidePreloader();
        switch(result)
        {
            case CloudSaveResult.SaveFailed:
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("CloudSaveDataFailedText"), DefineEnum.PopupAddType.Overlap);
                break;
            case CloudSaveResult.SaveSuccess:
                DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("CloudSaveDataSuccessText"), DefineEnum.PopupAddType.Overlap);
                break;
        }
    }

    /// <summary>
    /// Sets savingflag and starts the 10-second watchdog. The flag must be cleared within that
    /// time, for example by CloudSaveDataCallback, to avoid the failure popup.
    /// </summary>
    public void savingTimeoutProcess()
    {
        savingflag = true;
        StartCoroutine(savingTimeoutCo());
    }

    IEnumerator savingTimeoutCo()
    {
        // realtimeSinceStartup is not affected by Time.timeScale, so the 10-second limit holds
        // even while game time is scaled or paused.
        var waitTime = Time.realtimeSinceStartup;

        while(savingflag)
        {
            if(Time.realtimeSinceStartup - waitTime > 10f)
            {
                // After more than 10 seconds, shows a fixed failure message and clears the flag,
                // which ends the loop on the next check.
                DormeBex.PopupManager.instance.CreateTextPopup("저장을 실패 했습니다.", DefineEnum.PopupAddType.Overlap);
                savingflag = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Sets loadingflag and starts the same kind of 10-second watchdog for loading.
    /// </summary>
    public void loadingTimeoutProcess()
    {
        loadingflag = true;
        StartCoroutine(loadingTimeoutCo());
    }

    IEnumerator loadingTimeoutCo()
    {
        var waitTime = Time.realtimeSinceStartup;

        // The loop ends as soon as loadingflag is false, either on timeout below or when other
        // code clears the flag first.
        while (loadingflag)
        {
            if (Time.realtimeSinceStartup - waitTime > 10f)
            {
                DormeBex.PopupManager.instance.CreateTextPopup("로드를 실패 했습니다.", DefineEnum.PopupAddType.Overlap);
                loadingflag = false;
            }

            yield return null;
        }
    }
}
