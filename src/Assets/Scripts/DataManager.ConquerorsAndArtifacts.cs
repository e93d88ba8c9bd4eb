/*
 * Restores a cloud save and restarts at the logo scene, tracks skill-use flags per game mode, and
 * runs conqueror unlocks, upgrades and evolutions along with the ability values derived from them.
 * It also keeps conqueror points, computes the points a wave pays out, decides whether store
 * packages can be bought, sends a message, and handles artifact gambling and ability totals.
 * ConquerorDataUpdate caches each conqueror's ability, evolution multiplier and cooldown in
 * m_vConquerorDataList, reading the upgrade tables and artifact percentages, so level or artifact
 * changes must be followed by it. ArtifactAbilityAllRefresh rebuilds artifact totals, then calls
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Advertisements;
using DefineEnum;
using DefineStruct;
using DormeBex;
using Model;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Handles the result of a cloud load. The preloader is hidden and the result logged for every
    /// result, but only LessPlayTime, LoadSuccess and LoadFailed lead to further action; any other
    /// value does nothing more.
    /// </summary>
    public void CloudLoadDataCallback(EvriRen.CloudSaveResult result, byte[] data)
    {
        AndroidNativeUtility.HidePreloader();
        Debug.Log("TelviNo LoadData File Result : " + result);
        if (result == EvriRen.CloudSaveResult.LessPlayTime)
        {
            DormeBex.PopupManager.instance.CreateTextPopup("현재보다 이전으로는\n돌아갈 수는 없습니다.", DefineEnum.PopupAddType.Overlap);
        }
        else if (result == EvriRen.CloudSaveResult.LoadSuccess)
        {
            // On success the downloaded bytes are read in first, so the save written below holds
            // the restored state.
            ReadDataFile(true, data);
            AndroidNativeUtility.ShowPreloader("Loading Data", HDTextLanguage.TextManager.instance.GetText("LoadSafeDataText"));
            // The PlayerPrefs "SaveData" key is removed before the new save is written.
            PlayerPrefs.DeleteKey("SaveData");
            // NotSaveFlag is lowered only for this one SaveDataFile call and raised again before
            // the reboot coroutine starts.
            NotSaveFlag = false;
            SaveDataFile();
            NotSaveFlag = true;

            StartCoroutine(Reboot());
        }
        else if (result == EvriRen.CloudSaveResult.LoadFailed)
        {
            DormeBex.PopupManager.instance.CreateTextPopup("Load Failed", DefineEnum.PopupAddType.Overlap);
        }
    }

    /// <summary>
    /// Waits about one second, then clears loadingflag, closes every popup, hides the preloader and
    /// loads the "Logo" scene. Only runs as a coroutine, as CloudLoadDataCallback starts it.
    /// </summary>
    public IEnumerator Reboot()
    {
        float times = 0.0f;
        while (times < 1.0f)
        {
            // Each frame adds the fixed physics step rather than the frame time, so the wait lasts
            // about 1/fixedDeltaTime frames, for example 50 frames at a step of 0.02.
            times += Time.fixedDeltaTime;
            yield return null;
        }

        loadingflag = false;
        DormeBex.PopupManager.instance.CloseAllPopup();
        AndroidNativeUtility.HidePreloader();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Logo");
    }

    /// <summary>
    /// Reads the skill flag from the array for the current mode, indexed by the skill enum value.
    /// Any mode other than Single or InfiniteDungeon reports false.
    /// </summary>
    public bool isSkillUsed(SkillType eType)
    {
        switch (eGameMode)
        {
            case GameMode.Single:
                return vSkillUsedInfo[(int)eType].bSkillUseFlag;
            case GameMode.InfiniteDungeon:
                return vInfiniteSkillUsedInfo[(int)eType].bSkillUseFlag;
        }
        return false;
    }
    /// <summary>
    /// Mirrors isSkillUsed: writes to the current mode's array, and does nothing in any other mode.
    /// </summary>
    public void setSkillUsed(SkillType eType, bool bFlag)
    {
        switch (eGameMode)
        {
            case GameMode.Single:
                vSkillUsedInfo[(int)eType].bSkillUseFlag = bFlag;
                break;
            case GameMode.InfiniteDungeon:
                vInfiniteSkillUsedInfo[(int)eType].bSkillUseFlag = bFlag;
                break;
        }
    }

    #region Conqueror
    public int GetNowConquerorLevel(ConquerorType eType)
    {
        return m_vConquerorDataList[eType].nConquerorNowLevel;
    }

    public ConquerorData GetConquerorData(ConquerorType eType)
    {
        return m_vConquerorDataList[eType];
    }
    public ConquerorInfo GetConquerorInfo(ConquerorType eType)
    {
        return m_vConquerorInfoList[(int)eType];
    }
    /// <summary>
    /// An upgrade is allowed while the upgrade table has at least current level + LevelUp entries.
    /// For example, with 10 entries and level 8, steps of 1 and 2 pass and a step of 3 fails.
    /// </summary>
    public bool GetConquerorUpgradePossible(ConquerorType eType, int LevelUp = 1)
    {
        return m_vConquerorUpgradeList[eType].vData.Count >= m_vConquerorDataList[eType].nConquerorNowLevel + LevelUp;
    }
    public bool GetConquerorisOpened(ConquerorType eType)
    {
        return m_vConquerorDataList[eType].bConquerorUnlockFlag;
    }

    /// <summary>
    /// Marks the conqueror unlocked and sets its level directly, then rebuilds the cached values.
    /// The Priest label can be set before ConquerorDataUpdate because Priest ability comes straight
    /// from the evolution table, not from the cache.
    /// </summary>
    public void SetConquerorUnlock(ConquerorType eType, int Level = 1)
    {
        m_vConquerorDataList[eType].bConquerorUnlockFlag = true;
        m_vConquerorDataList[eType].nConquerorNowLevel = Level;
        if (eType == ConquerorType.Priest)
            GM.PerfectWaveCount.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PerfectClear_Wave"), (int)GetConquerorAbility(ConquerorType.Priest));
        ConquerorDataUpdate();
    }

    /// <summary>
    /// Once unlocked, returns the cost stored at the current level's index of the upgrade table.
    /// While locked, returns the unlock price from the info list instead.
    /// </summary>
    public int GetConquerorUpgradeCost(ConquerorType eType)
    {
        if (m_vConquerorDataList[eType].bConquerorUnlockFlag)
        {
            return m_vConquerorUpgradeList[eType].vData[m_vConquerorDataList[eType].nConquerorNowLevel].nNeedConquerorPoint;
        }
        else
        {
            return m_vConquerorInfoList[(int)eType].nConquerorUnlockPoint;
        }
    }

    /// <summary>
    /// The level only rises when GetConquerorUpgradePossible allows it, but the cached values are
    /// rebuilt either way.
    /// </summary>
    public void ConquerorUpgrade(ConquerorType eType, int LevelUp = 1)
    {
        if (GetConquerorUpgradePossible(eType, LevelUp))
        {
            m_vConquerorDataList[eType].nConquerorNowLevel += LevelUp;
        }
        ConquerorDataUpdate();
    }
    /// <summary>
    /// Raises the evolution level without any bound check here; it later indexes
    /// CommonHeader.ConquerorEvolutionAbility, so the level must stay inside that table. The
    /// sub-character is reinitialized after the cache is rebuilt.
    /// </summary>
    public void ConquerorEvolutionUpgrade(ConquerorType eType, int LevelUp = 1)
    {
        m_vConquerorDataList[eType].nConquerorEvolutionLevel += LevelUp;
        ConquerorDataUpdate();
        if (eType == ConquerorType.Priest)
            GM.PerfectWaveCount.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PerfectClear_Wave"), (int)GetConquerorAbility(ConquerorType.Priest));
        GM.SubCharInitialize(eType, true);
    }

    /// <summary>
    /// Rebuilds the cached ability, evolution multiplier and cooldown for every unlocked conqueror.
    /// It walks indices 0..Count-1 cast to ConquerorType, so the dictionary keys must be those
    /// contiguous values. Locked entries keep whatever they held before.
    /// </summary>
    public void ConquerorDataUpdate()
    {
        float ConquerorAbility = 0;
        float ConquerorEvolutionAbility = 0;
        float ConquerorCoolTime = 0;
        for (int i = 0; i < m_vConquerorDataList.Count; i++)
        {
            if (m_vConquerorDataList[(ConquerorType)i].bConquerorUnlockFlag)
            {
                // Base ability and cooldown come from the upgrade row at the current level's
                // index, and the multiplier from the evolution level.
                ConquerorAbility = m_vConquerorUpgradeList[(ConquerorType)i].vData[m_vConquerorDataList[(ConquerorType)i].nConquerorNowLevel].nConquerorAbility;
                ConquerorEvolutionAbility = CommonHeader.ConquerorEvolutionAbility[m_vConquerorDataList[(ConquerorType)i].nConquerorEvolutionLevel];
                ConquerorCoolTime = m_vConquerorUpgradeList[(ConquerorType)i].vData[m_vConquerorDataList[(ConquerorType)i].nConquerorNowLevel].nConquerorCoolTime;
                switch ((ConquerorType)i)
                {
                    case ConquerorType.Warrior:
                        // Warrior, Magician and Archer artifacts cut cooldown by a percentage. For
                        // example, a 20 cooldown with a 10 artifact value gives 20 - 20*10*0.01 =
                        // 18. The remaining cases instead raise ability by their percentage.
                        ConquerorCoolTime -= (ConquerorCoolTime * GetArtifactAbility(ArtifactType.CorWarriorCooltimeDown) * 0.01f);
                        break;
                    case ConquerorType.Magician:
                        ConquerorCoolTime -= (ConquerorCoolTime * GetArtifactAbility(ArtifactType.CorMagicianCooltimeDown) * 0.01f);
                        break;
                    case ConquerorType.Archer:
                        ConquerorCoolTime -= (ConquerorCoolTime * GetArtifactAbility(ArtifactType.CorArcherCooltimeDown) * 0.01f);
                        break;
                    case ConquerorType.Angel:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorAngelAbilityUp) * 0.01f);
                        break;
                    case ConquerorType.Devil:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorDevilAbilityUp) * 0.01f);
                        break;
                    case ConquerorType.Merchant:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorMerchantAbilityUp) * 0.01f);
                        break;
                    case ConquerorType.Warlock:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorWarlockAbilityUp) * 0.01f);
                        break;
                    case ConquerorType.ElementalSummoner:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorElementalSummonerAbilityUp) * 0.01f);
                        break;
                    case ConquerorType.Fighter:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorFighterAbilityUp) * 0.01f);
                        break;
                    case ConquerorType.Knights:
                        ConquerorAbility += (ConquerorAbility * GetArtifactAbility(ArtifactType.CorKnightsAbilityUp) * 0.01f);
                        break;
                }
                m_vConquerorDataList[(ConquerorType)i].nConquerorAbility = ConquerorAbility;
                m_vConquerorDataList[(ConquerorType)i].fConquerorEvolutionAbility = ConquerorEvolutionAbility;
                m_vConquerorDataList[(ConquerorType)i].nConquerorCoolTime = ConquerorCoolTime;
            }
        }
    }

    public int GetConquerorLevel(ConquerorType eType)
    {
        return m_vConquerorDataList[eType].nConquerorNowLevel;
    }
    /// <summary>
    /// A locked conqueror returns a neutral 1, except Priest, which returns 2. An unlocked one
    /// combines the cached ability with the evolution multiplier by a per-type formula and returns
    /// a factor scaled by 0.01.
    /// </summary>
    public float GetConquerorAbility(ConquerorType eType)
    {
        if (!m_vConquerorDataList[eType].bConquerorUnlockFlag)
        {
            switch (eType)
            {
                case ConquerorType.Priest:
                    return 2f;
                default:
                    return 1f;

            }
        }
        else
        {
            switch (eType)
            {
                case ConquerorType.Warrior:
                case ConquerorType.Magician:
                case ConquerorType.Archer:
                case ConquerorType.Devil:
                case ConquerorType.Merchant:
                case ConquerorType.Warlock:
                case ConquerorType.ElementalSummoner:
                case ConquerorType.Fighter:
                case ConquerorType.Knights:
                    // Example: ability 150 with multiplier 1.2 gives 150*1.2*0.01 = 1.8.
                    return (m_vConquerorDataList[eType].nConquerorAbility * m_vConquerorDataList[eType].fConquerorEvolutionAbility) * 0.01f;
                case ConquerorType.Alchemist:
                    // Alchemist scales only the part below 100. For example, ability 80 with
                    // multiplier 1.5 gives (100 - 20*1.5)*0.01 = 0.7.
                    return (100f - ((100f - m_vConquerorDataList[eType].nConquerorAbility) * m_vConquerorDataList[eType].fConquerorEvolutionAbility)) * 0.01f;
                case ConquerorType.Angel:
                    // Angel scales only the part above 100. For example, ability 150 with
                    // multiplier 1.2 gives (50*1.2 + 100)*0.01 = 1.6.
                    return (((m_vConquerorDataList[eType].nConquerorAbility - 100f) * m_vConquerorDataList[eType].fConquerorEvolutionAbility) + 100f) * 0.01f;
                case ConquerorType.Priest:
                    // Priest and Paladin ignore the cached ability and read their own evolution
                    // tables by evolution level.
                    return CommonHeader.ConquerorPriestEvolutionAbility[m_vConquerorDataList[eType].nConquerorEvolutionLevel];
                case ConquerorType.Paladin:
                    return CommonHeader.ConquerorPaladinEvolutionAbility[m_vConquerorDataList[eType].nConquerorEvolutionLevel];
                default:
                    // Any type not listed above multiplies by 10 instead of 0.01.
                    return (m_vConquerorDataList[eType].nConquerorAbility * m_vConquerorDataList[eType].fConquerorEvolutionAbility) * 10f;
            }
        }
    }

    /// <summary>
    /// Returns the raw table value shown in the UI for a given level. Most types index the upgrade
    /// table directly by Level, but Priest and Paladin index their evolution tables at Level - 1.
    /// </summary>
    public float GetConquerorUIAbility(ConquerorType eType, int Level = 1)
    {
        switch (eType)
        {
            case ConquerorType.Warrior:
            case ConquerorType.Magician:
            case ConquerorType.Archer:
                ConquerorUpgradeInfo info1 = m_vConquerorUpgradeList[eType].vData[Level];
                return info1.nConquerorAbility;
            case ConquerorType.Alchemist:
                float Hundred = 100f;
                ConquerorUpgradeInfo info2 = m_vConquerorUpgradeList[eType].vData[Level];
                return Hundred - info2.nConquerorAbility;

            // 특수 스킬은 100을 빼준다
            case ConquerorType.Merchant:
                ConquerorUpgradeInfo info3 = m_vConquerorUpgradeList[eType].vData[Level];
                // The cast to int drops the fraction before 100 is subtracted, so 150.7 shows as
                // 50.
                return (int)info3.nConquerorAbility - 100;
            case ConquerorType.Priest:
                return CommonHeader.ConquerorPriestEvolutionAbility[Level - 1];
            case ConquerorType.Paladin:
                return CommonHeader.ConquerorPaladinEvolutionAbility[Level - 1];
            case ConquerorType.Angel:
                ConquerorUpgradeInfo info4 = m_vConquerorUpgradeList[eType].vData[Level];
                return (int)info4.nConquerorAbility - 100;
            default:
                return m_vConquerorUpgradeList[eType].vData[Level].nConquerorAbility;
        }
    }
    /// <summary>
    /// Level indexes the evolution table directly, with 0 as the default.
    /// </summary>
    public float GetConquerorEvolutionAbility(ConquerorType eType, int Level = 0)
    {
        switch (eType)
        {
            case ConquerorType.Priest:
                return CommonHeader.ConquerorPriestEvolutionAbility[Level];
            case ConquerorType.Paladin:
                return CommonHeader.ConquerorPaladinEvolutionAbility[Level];
            default:
                return CommonHeader.ConquerorEvolutionAbility[Level];
        }
    }

    /// <summary>
    /// Picks a random conqueror that is locked or has evolution level 0. ConquerorType.Max serves
    /// as the "none" result, both below the wave threshold and when no conqueror qualifies.
    /// </summary>
    public ConquerorType GetConquerorEvolutionMaxRandomSeed()
    {
        if (mHighRevivalWave < CommonHeader.GetInstance().WaveLockLimit[13])
        {
            return ConquerorType.Max;
        }

        List<ConquerorType> list = new List<ConquerorType>();
        list.Clear();
        for (int i = 0; i < m_vConquerorDataList.Count; i++)
        {
            if (!m_vConquerorDataList[(ConquerorType)i].bConquerorUnlockFlag || m_vConquerorDataList[(ConquerorType)i].nConquerorEvolutionLevel == 0)
            {
                list.Add((ConquerorType)i);
            }
        }
        if (list.Count == 0)
        {
            return ConquerorType.Max;
        }
        int number = UnityEngine.Random.Range(0, list.Count);
        return list[number];
    }

    /// <summary>
    /// Same as GetConquerorEvolutionMaxRandomSeed, except that a conqueror qualifies while locked
    /// or while its evolution level is below 4.
    /// </summary>
    public ConquerorType GetConquerorEvoutionRandomSeed()
    {
        if (mHighRevivalWave < CommonHeader.GetInstance().WaveLockLimit[13])
        {
            return ConquerorType.Max;
        }

        List<ConquerorType> list = new List<ConquerorType>();
        list.Clear();
        for (int i = 0; i < m_vConquerorDataList.Count; i++)
        {
            if (!m_vConquerorDataList[(ConquerorType)i].bConquerorUnlockFlag || m_vConquerorDataList[(ConquerorType)i].nConquerorEvolutionLevel < 4)
            {
                list.Add((ConquerorType)i);
            }
        }
        if (list.Count == 0)
        {
            return ConquerorType.Max;
        }
        int number = UnityEngine.Random.Range(0, list.Count);
        return list[number];
    }
    #endregion;

    #region Conquerorpoint
    /// <summary>
    /// Subtracts without checking the balance, so callers must check it first. The label is
    /// refreshed only if it exists.
    /// </summary>
    public void useConquerorPoint(long point)
    {
        ConquerorPoint -= point;
        if (GM.RebornPointLabel != null)
            GM.RebornPointLabel.text = string.Format(CommonHeader.GoldFormat, ConquerorPoint);
    }
    /// <summary>
    /// Adds the points both to the spendable balance and to the running total AccConquerorPoint;
    /// spending reduces only the balance.
    /// </summary>
    public void addConquerorPoint(long point)
    {
        ConquerorPoint += point;
        AccConquerorPoint += point;
        if (GM.RebornPointLabel != null)
            GM.RebornPointLabel.text = string.Format(CommonHeader.GoldFormat, ConquerorPoint);
    }

    /// <summary>
    /// Waves below 100 earn nothing. Past 100, each full ConquerorAccWave step adds a growing
    /// increment, alternating OddPoint and EvenPoint. For example, wave 100 + 3*ConquerorAccWave +
    /// 1 gives three steps: MinPoint + Odd + (Odd+Even) + (2*Odd+Even).
    /// </summary>
    public int ConquerorPointCal(int CurrnetWave)
    {
        if (CurrnetWave < 100)
            return 0;

        // At exactly wave 100 this is -1 divided by a step, which truncates to zero or less, so
        // the loop is skipped and MinPoint is returned.
        int AddTemp = (CurrnetWave - 100 - 1) / CommonHeader.ConquerorAccWave;
        int MinPoint = CommonHeader.ConquerorMinPoint;
        int OddPoint = CommonHeader.ConquerorOddPoint;
        int EvenPoint = CommonHeader.ConquerorEvenPoint;
        int AddPoint = 0;

        for (int i = 0; i < AddTemp; i++)
        {
            if (i % 2 == 0)//홀
            {
                AddPoint += OddPoint;
            }
            else
            {
                AddPoint += EvenPoint;
            }
            // AddPoint accumulates, so each step adds more than the one before it.
            MinPoint += AddPoint;
        }

        return MinPoint;
    }
    #endregion

    #region StoreCheckTest
    /// <summary>
    /// Maps each conqueror type to a display format string with one {0} placeholder; unmatched
    /// types get the default string.
    /// </summary>
    public string GetBuyPackageName(ConquerorType eType)
    {
        switch (eType)
        {
            case ConquerorType.Warrior:
                return "전사 {0} 패키지";
            case ConquerorType.Magician:
                return "마법사 {0} 패키지";
            case ConquerorType.Archer:
                return "궁사 {0} 패키지";
            case ConquerorType.Alchemist:
                return "연금술사 {0} 패키지";
            case ConquerorType.Angel:
                return "천사 {0} 패키지";
            case ConquerorType.Devil:
                return "악마 {0} 패키지";
            case ConquerorType.ElementalSummoner:
                return "정령술사 {0} 패키지";
            case ConquerorType.Fighter:
                return "무투가 {0} 패키지";
            case ConquerorType.Knights:
                return "기사 {0} 패키지";
            case ConquerorType.Merchant:
                return "상인 {0} 패키지";
            case ConquerorType.Paladin:
                return "성기사 {0} 패키지";
            case ConquerorType.Priest:
                return "성직자 {0} 패키지";
            case ConquerorType.Warlock:
                return "흑마법사 {0} 패키지";
            default:
                return "나쁜놈 {0} 나쁜놈";
        }
    }

    /// <summary>
    /// Rebuilds the store list right away if the store tab is active. Otherwise it sets
    /// StoreCellRefresh so the rebuild can happen later, and clears that flag after an immediate
    /// rebuild.
    /// </summary>
    public void StoreProductRefresh()
    {
        if (m_eActiveTabType == ActiveTabType.Store)
        {
            GM.StoreTabObject.Clear();
            GM.StoreTabObject.AddList();
            StoreCellRefresh = false;
        }
        else
        {
            StoreCellRefresh = true;
        }
    }

    /// <summary>
    /// Returns true when the package cannot be bought. Indices 0 to 3 become buyable only when all
    /// four equipment types pass isEquipUpgradePossible with 2, 4, 16 and 32 respectively. Indices
    /// 4 and 6 defer to the fairy checks, and every other index, including 5, counts as buyable.
    /// </summary>
    public bool NormalPackageBuyImPossible(int PackageIndex)
    {
        bool result = true;
        switch (PackageIndex)
        {
            case 0:                                 // 초급
                if (isEquipUpgradePossible(EquipmentType.Weapon, 2) && isEquipUpgradePossible(EquipmentType.Helmet, 2) && isEquipUpgradePossible(EquipmentType.Armor, 2) && isEquipUpgradePossible(EquipmentType.Shield, 2))
                {
                    result = false;
                    break;
                }
                break;
            case 1:                                 // 중급
                if (isEquipUpgradePossible(EquipmentType.Weapon, 4) && isEquipUpgradePossible(EquipmentType.Helmet, 4) && isEquipUpgradePossible(EquipmentType.Armor, 4) && isEquipUpgradePossible(EquipmentType.Shield, 4))
                {
                    result = false;
                    break;
                }
                break;
            case 2:                                 // 고급
                if (isEquipUpgradePossible(EquipmentType.Weapon, 16) && isEquipUpgradePossible(EquipmentType.Helmet, 16) && isEquipUpgradePossible(EquipmentType.Armor, 16) && isEquipUpgradePossible(EquipmentType.Shield, 16))
                {
                    result = false;
                    break;
                }
                break;
            case 3:                                 // 최고급
                if (isEquipUpgradePossible(EquipmentType.Weapon, 32) && isEquipUpgradePossible(EquipmentType.Helmet, 32) && isEquipUpgradePossible(EquipmentType.Armor, 32) && isEquipUpgradePossible(EquipmentType.Shield, 32))
                {
                    result = false;
                    break;
                }
                break;
            case 4:
                if (GetFairyPackageBuyPossible())
                {
                    result = false;
                    break;
                }
                break;
            case 6:
                if (GetFairyPackage2BuyPossible())
                {
                    result = false;
                    break;
                }
                break;
            default:
                result = false;
                break;
        }
        return result;
    }
    #endregion

    #region VOC
    /// <summary>
    /// Builds a Slack object, attaches the email as a parameter and pushes the message to its VOC
    /// channel.
    /// </summary>
    public void sendVOC(string email, string message)
    {
        Slack slack = new Slack();
        slack.addParam("email", email);
        slack.PushVoc(Slack.Channel.VOC, message);
    }
    #endregion

    #region Artifact
    /// <summary>
    /// A flat index packs type and grade as type*5 + grade. For example, index 12 gives type value
    /// 2 and grade value 2.
    /// </summary>
    public ArtifactDataChild GetArtifactDataChildToIndex(int Index)
    {
        ArtifactType eType = (ArtifactType)(Index / 5);
        ArtifactGradeType eGradeType = (ArtifactGradeType)(Index % 5);

        return mArtifactDataList[eType].vData[eGradeType];

    }
    /// <summary>
    /// Uses only the grade part (Index % 5) of the flat index; a grade outside the five cases
    /// returns an empty string.
    /// </summary>
    public string GetArtifactGradeSpriteName(int Index)
    {
        ArtifactGradeType eGradeType = (ArtifactGradeType)(Index % 5);

        switch (eGradeType)
        {
            case ArtifactGradeType.C:
                return "ui_relic_34";
            case ArtifactGradeType.B:
                return "ui_relic_35";
            case ArtifactGradeType.A:
                return "ui_relic_36";
            case ArtifactGradeType.S:
                return "ui_relic_37";
            case ArtifactGradeType.SS:
                return "ui_relic_38";
        }
        return string.Empty;
    }

    public string GetArtifactGradeSpriteName(ArtifactGradeType type)
    {
        switch (type)
        {
            case ArtifactGradeType.C:
                return "ui_relic_34";
            case ArtifactGradeType.B:
                return "ui_relic_35";
            case ArtifactGradeType.A:
                return "ui_relic_36";
            case ArtifactGradeType.S:
                return "ui_relic_37";
            case ArtifactGradeType.SS:
                return "ui_relic_38";
        }
        return string.Empty;
    }

    /// <summary>
    /// Uses only the type part (Index / 5) of the flat index.
    /// </summary>
    public string GetArtifactImageSpriteName(int Index)
    {
        ArtifactType eType = (ArtifactType)(Index / 5);

        return mArtifactInfoList[eType].strArtifactSpriteName;
    }

    public bool GetInventoryArtifactOpenFlag(int Index)
    {
        ArtifactType eType = (ArtifactType)(Index / 5);
        ArtifactGradeType eGradeType = (ArtifactGradeType)(Index % 5);

        return mArtifactDataList[eType].vData[eGradeType].mOpenFlag;
    }

    /// <summary>
    /// Picks a grade by weight, then a type within that grade, and opens that entry and raises its
    /// level by one. possibleList must not be empty, so callers should first confirm with
    /// GetArtifactGambleisPossible.
    /// </summary>
    public ArtifactDataChild ArtifactGamble(ArtifactGambleType type)
    {
        bool[] possible = new bool[5];
        List<int> possibleList = new List<int>();
        // A grade counts only if at least one artifact type of that grade is below max level and
        // usable.
        for (int i = 0; i < possible.Length; ++i)
        {
            possible[i] = GetArtifactGambleGradePossible((ArtifactGradeType)i);
        }

        if (type == ArtifactGambleType.BlackGold)
        {
            // Each available grade is added as many times as its weight, so its chance is its
            // weight over the sum of the available weights. For example, weights 60, 30 and 10
            // with the third unavailable give 60/90 and 30/90.
            if (possible[(int)ArtifactGradeType.C])
            {
                for (int i = 0; i < CommonHeader.ArtifactNormalBuyGradePercent[(int)ArtifactGradeType.C]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.C);
                }
            }
            if (possible[(int)ArtifactGradeType.B])
            {
                for (int i = 0; i < CommonHeader.ArtifactNormalBuyGradePercent[(int)ArtifactGradeType.B]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.B);
                }
            }
            if (possible[(int)ArtifactGradeType.A])
            {
                for (int i = 0; i < CommonHeader.ArtifactNormalBuyGradePercent[(int)ArtifactGradeType.A]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.A);
                }
            }
            if (possible[(int)ArtifactGradeType.S])
            {
                for (int i = 0; i < CommonHeader.ArtifactNormalBuyGradePercent[(int)ArtifactGradeType.S]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.S);
                }
            }
            if (possible[(int)ArtifactGradeType.SS])
            {
                for (int i = 0; i < CommonHeader.ArtifactNormalBuyGradePercent[(int)ArtifactGradeType.SS]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.SS);
                }
            }
            int index = UnityEngine.Random.Range(0, possibleList.Count);
            // The type is chosen evenly among the types still open for the chosen grade, which is
            // never empty because that grade passed the check above.
            ArtifactType artifactType = (ArtifactType)GetArtifactGambleGrade((ArtifactGradeType)possibleList[index]);
            ArtifactGradeType gradeType = (ArtifactGradeType)possibleList[index];
            ArtifactDataChild temp = mArtifactDataList[artifactType].vData[gradeType];
            temp.mOpenFlag = true;
            ++temp.mLevel;
            temp.eType = artifactType;
            temp.mGrade = gradeType;
            // Recomputes every artifact total and the conqueror cache after the change.
            ArtifactAbilityAllRefresh();
            return temp;
        }
        else
        {
            // The other gamble type follows the same steps, weighted by
            // ArtifactBestBuyGradePercent instead.
            if (possible[(int)ArtifactGradeType.C])
            {
                for (int i = 0; i < CommonHeader.ArtifactBestBuyGradePercent[(int)ArtifactGradeType.C]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.C);
                }
            }
            if (possible[(int)ArtifactGradeType.B])
            {
                for (int i = 0; i < CommonHeader.ArtifactBestBuyGradePercent[(int)ArtifactGradeType.B]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.B);
                }
            }
            if (possible[(int)ArtifactGradeType.A])
            {
                for (int i = 0; i < CommonHeader.ArtifactBestBuyGradePercent[(int)ArtifactGradeType.A]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.A);
                }
            }
            if (possible[(int)ArtifactGradeType.S])
            {
                for (int i = 0; i < CommonHeader.ArtifactBestBuyGradePercent[(int)ArtifactGradeType.S]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.S);
                }
            }
            if (possible[(int)ArtifactGradeType.SS])
            {
                for (int i = 0; i < CommonHeader.ArtifactBestBuyGradePercent[(int)ArtifactGradeType.SS]; ++i)
                {
                    possibleList.Add((int)ArtifactGradeType.SS);
                }
            }
            int index = UnityEngine.Random.Range(0, possibleList.Count);
            ArtifactType artifactType = (ArtifactType)GetArtifactGambleGrade((ArtifactGradeType)possibleList[index]);
            ArtifactGradeType gradeType = (ArtifactGradeType)possibleList[index];
            ArtifactDataChild temp = mArtifactDataList[artifactType].vData[gradeType];
            temp.mOpenFlag = true;
            ++temp.mLevel;
            temp.eType = artifactType;
            temp.mGrade = gradeType;
            ArtifactAbilityAllRefresh();
            return temp;
        }
    }

    /// <summary>
    /// Returns a random artifact type value whose entry at this grade is below max level and whose
    /// start value is not -1000. It throws if none qualifies, so callers check
    /// GetArtifactGambleGradePossible first.
    /// </summary>
    private int GetArtifactGambleGrade(ArtifactGradeType type)
    {
        List<int> possibleTypeList = new List<int>();
        for (int i = 0; i < mArtifactDataList.Count; ++i)
        {
            if (mArtifactDataList[(ArtifactType)i].vData[type].mLevel < mArtifactInfoList[(ArtifactType)i].vData[type].mMaxLevel)
            {
                if ((int)mArtifactInfoList[(ArtifactType)i].vData[type].mStartValue != -1000)
                {
                    possibleTypeList.Add(i);
                }
            }
        }
        int index = UnityEngine.Random.Range(0, possibleTypeList.Count);
        return possibleTypeList[index];
    }

    /// <summary>
    /// True as soon as any artifact type has an entry at this grade below max level with a start
    /// value other than -1000.
    /// </summary>
    private bool GetArtifactGambleGradePossible(ArtifactGradeType type)
    {
        for (int i = 0; i < mArtifactDataList.Count; ++i)
        {
            bool possible = (mArtifactDataList[(ArtifactType)i].vData[type].mLevel < mArtifactInfoList[(ArtifactType)i].vData[type].mMaxLevel) &&
                ((int)mArtifactInfoList[(ArtifactType)i].vData[type].mStartValue != -1000);
            if (possible)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// BlackGold needs any grade to be available; the other gamble type needs grade A, S or SS.
    /// </summary>
    public bool GetArtifactGambleisPossible(ArtifactGambleType type)
    {
        if (type == ArtifactGambleType.BlackGold)
        {
            if (GetArtifactGambleGradePossible(ArtifactGradeType.C) ||
                GetArtifactGambleGradePossible(ArtifactGradeType.B) ||
                GetArtifactGambleGradePossible(ArtifactGradeType.A) ||
                GetArtifactGambleGradePossible(ArtifactGradeType.S) ||
                GetArtifactGambleGradePossible(ArtifactGradeType.SS))
            {
                return true;
            }
            return false;
        }
        else
        {
            if (GetArtifactGambleGradePossible(ArtifactGradeType.A) ||
                GetArtifactGambleGradePossible(ArtifactGradeType.S) ||
                GetArtifactGambleGradePossible(ArtifactGradeType.SS))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Only sets the use flag on the entry. Totals are not recomputed here.
    /// </summary>
    public void ArtifactInstall(ArtifactType aType, ArtifactGradeType gType, bool Use)
    {
        mArtifactDataList[aType].vData[gType].mUseFlag = Use;
    }

    // 보정 값 적용
    public float GetArtifactAbility(ArtifactType aType)
    {
        // These seven types apply only while the current wave is at or below their condition
        // value. For example, with condition 300 they return 0 from wave 301 on; every other type
        // always applies.
        switch (aType)
        {
            case ArtifactType.NormalMonsterAttackDown:
            case ArtifactType.NormalMonsterHpDown:
            case ArtifactType.NormalMonsterMoveSpeedDown:
            case ArtifactType.BossMonsterAttackDown:
            case ArtifactType.BossMonsterHpDown:
            case ArtifactType.BossMonsterMoveSpeedDown:
            case ArtifactType.GoldGetUp:
                if (m_nNowWave <= mArtifactAbilityList[aType].mConditionValue)
                {
                    return mArtifactAbilityList[aType].mAbilityValue;
                }
                return 0.0f;
            default:
                return mArtifactAbilityList[aType].mAbilityValue;
        }
    }
    // 보정 값 옵션창 적용
    public float GetArtifactUIAbility(ArtifactType aType)
    {
        // Applies the same wave rule as GetArtifactAbility.
        switch (aType)
        {
            case ArtifactType.NormalMonsterAttackDown:
            case ArtifactType.NormalMonsterHpDown:
            case ArtifactType.NormalMonsterMoveSpeedDown:
            case ArtifactType.BossMonsterAttackDown:
            case ArtifactType.BossMonsterHpDown:
            case ArtifactType.BossMonsterMoveSpeedDown:
            case ArtifactType.GoldGetUp:
                if (m_nNowWave <= mArtifactAbilityList[aType].mConditionValue)
                {
                    return mArtifactAbilityList[aType].mAbilityValue;
                }
                return 0.0f;
            default:
                return mArtifactAbilityList[aType].mAbilityValue;
        }
    }

    /// <summary>
    /// First zeroes the totals for type values 0 to 31, then applies each of the 8 slots that is
    /// open and holds a type. It finishes with ConquerorDataUpdate, because conqueror cooldowns and
    /// abilities read these totals.
    /// </summary>
    public void ArtifactAbilityAllRefresh()
    {
        for (int i = 0; i < 32; ++i)
        {
            mArtifactAbilityList[(ArtifactType)i].mAbilityValue = 0.0f;
            mArtifactAbilityList[(ArtifactType)i].mConditionValue = 0.0f;
        }
        for (int i = 0; i < 8; ++i)
        {
            if (mArtifactSlotDataList[i].mOpenFlag && mArtifactSlotDataList[i].eType != ArtifactType.None)
            {
                ArtifactAbilityRefresh(mArtifactSlotDataList[i].eType, mArtifactSlotDataList[i].mGrade);
            }
        }

        ConquerorDataUpdate();
    }

    /// <summary>
    /// Returns 0 unless the entry is open and its start value is not -1000. The wave-conditioned
    /// types use accumulated value * level; the others add the start value. For example, start 5,
    /// step 1 and level 3 give 8.
    /// </summary>
    public float ArtifactAbilityInfo(ArtifactType aType, ArtifactGradeType gType)
    {
        float result = 0.0f;
        switch (aType)
        {
            case ArtifactType.NormalMonsterAttackDown:
            case ArtifactType.NormalMonsterHpDown:
            case ArtifactType.NormalMonsterMoveSpeedDown:
            case ArtifactType.BossMonsterAttackDown:
            case ArtifactType.BossMonsterHpDown:
            case ArtifactType.BossMonsterMoveSpeedDown:
            case ArtifactType.GoldGetUp:
                for (int i = 0; i <= (int)ArtifactGradeType.SS; ++i)
                {
                    ArtifactDataChild child = mArtifactDataList[aType].vData[gType];
                    ArtifactGradeInfo grade = mArtifactInfoList[aType];
                    ArtifactGrade info = grade.vData[gType];
                    if (child.mOpenFlag && (int)info.mStartValue != -1000)
                    {
                        result = info.mAccValue * child.mLevel;
                    }
                }
                break;
            default:
                for (int i = 0; i <= (int)ArtifactGradeType.SS; ++i)
                {
                    ArtifactDataChild child = mArtifactDataList[aType].vData[gType];
                    ArtifactGrade info = mArtifactInfoList[aType].vData[gType];

                    if (child.mOpenFlag && (int)info.mStartValue != -1000)
                    {
                        result = info.mStartValue + (info.mAccValue * child.mLevel);
                    }
                }
                break;
        }
        return result;
    }

    #endregion
}
