using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Security.Cryptography;
using SA.Common.Pattern;
using EvriRen;

public partial class DataManager : MonoBehaviour {
    void Awake() {
        SecValueInitialize();
        CH = CommonHeader.GetInstance();
        HeroManager = new List<HeroObject>();
        MonsterManager = new List<MonsterObject>();
        MonsterAttackList = new List<MonsterObject>();
        m_vEquipStorage = new Dictionary<DefineEnum.EquipmentType, int>();
        m_vAchievementData = new Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo>();
        m_vStoryData = new List<DefineStruct.StoryInfo>();
        m_vMonsterDeathCountData = new Dictionary<int, int>();
        m_vHeroSkillData = new List<DefineStruct.HeroSkillData>();
        m_vHeroItemData = new List<DefineStruct.DropItemInfo>();
        m_vPlayRewardData = new List<DefineStruct.PlayRewardData>();

        m_vItemObjectList = new List<ItemObject>();
        m_vRuneObjectList = new List<RuneObject>();
        m_vTicketObjectList = new List<TicketObject>();

        vSkillUsedInfo = new Dictionary<int, DefineStruct.SkillUsedInfo>();
        vInfiniteSkillUsedInfo = new Dictionary<int, DefineStruct.SkillUsedInfo>();
        vStorePackageList = new List<DefineStruct.StorePackageInfo>();

        m_vConquerorInfoList = new List<DefineStruct.ConquerorInfo>();
        m_vConquerorUpgradeList = new Dictionary<DefineEnum.ConquerorType, DefineStruct.ConquerorUpgradeChild>();
        m_vConquerorDataList = new Dictionary<DefineEnum.ConquerorType, DefineStruct.ConquerorData>();

        mArtifactInfoList = new Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactGradeInfo>();
        mArtifactDataList = new Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactData>();
        mArtifactSlotDataList = new List<DefineStruct.UseArtifactData>();
        mArtifactAbilityList = new Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactAbilityData>();
        mArtifactStorageList = new Dictionary<int, int>();

        vCouponUseData = new Dictionary<int, string>();

        m_vStoryStepList = new List<DefineStruct.StoryStepData>();


        LocalTime = 0.0f;
        m_nMonsterCreatedIndex = 0;
        m_nMonsterAddCreatedCount = 0;


        HeroCurrentPosition[0] = new Vector2(150.0f, 880.0f);
        HeroCurrentPosition[1] = new Vector2(150.0f, 900.0f);
        HeroCurrentPosition[2] = new Vector2(150.0f, 900.0f);
        HeroCurrentPosition[3] = new Vector2(150.0f, 900.0f);



        vHeroStat = new List<DefineStruct.HeroStat>();
        vMonsterStat = new List<DefineStruct.MonsterStat>();
        vWaveData = new List<DefineStruct.WaveData>();
        vCharacterUpgradeData = new List<DefineStruct.CharacterUpgradeGold>();
        vEquipmentData = new List<DefineStruct.EquipmentData>();
        vAchievementInfo = new List<DefineStruct.AchievementInfo>();
        vAchievementTitleInfo = new List<DefineStruct.AchievementTitleInfo>();
        vGPAchievementInfo = new List<DefineStruct.GPAchievementInfo>();
        vStoryInfo = new List<DefineStruct.StoryInfo>();
        vHeroSkillInfo = new List<DefineStruct.HeroSkillInfo>();
        vHeroSkillUpgradeInfo = new List<DefineStruct.HeroSkillUpgradeInfo>();
        vFairyTipInfo = new List<DefineStruct.FairyTip>();
        vDropItemInfo = new List<DefineStruct.DropItemInfo>();
        vStoreCashInfo = new List<DefineStruct.StoreCashInfo>();
        vStoreBuffInfo = new List<DefineStruct.StoreBuffInfo>();
        vHealerFairyInfo = new List<DefineStruct.FairyInfo>();
        vAttackerFairyInfo = new List<DefineStruct.FairyInfo>();
        vHudleRewardInfo = new List<DefineStruct.HudleRewardInfo>();
        vHudleRewardData = new List<DefineStruct.HudleRewardData>();
        vPackageProductInfo = new List<DefineStruct.PackageProductInfo>();
        vPackageProductData = new List<DefineStruct.PackageProductData>();
        vFairyLevelData = new List<DefineStruct.FairyLevelData>();
        vFairyLevelInfo = new List<DefineStruct.FairyLevelInfo>();

        m_vRuneInfoList = new Dictionary<DefineEnum.RuneType, DefineStruct.RuneInfo>();
        m_vRuneSpeedDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneCriticalDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneEscapeDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneAttackDataList = new Dictionary<int, DefineStruct.RuneData>();
        m_vRuneHealDataList = new Dictionary<int, DefineStruct.RuneData>();

        vEquipOffsetWeaponData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetArmorData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetHelmetData = new List<DefineStruct.EquipmentOffsetData>();
        vEquipOffsetHeadData = new List<DefineStruct.EquipmentOffsetData>();
        m_vSpecialMissionList = new Dictionary<int, DefineStruct.SpecialMissionInfo>();
        vCouponLocalData = new List<DefineStruct.couponObject>();

        vGameWaveData = new List<DefineStruct.WaveData>();

        vWorldBossMonsterInfo = new List<DefineStruct.WorldBossMonsterInfo>();
        vWorldBossStageData = new Dictionary<int, DefineStruct.WorldBossStageData>();

        m_eGameState = DefineEnum.GameState.NONE;

        m_nTotalLevel = 1;
        m_eGameResultType = DefineEnum.GameResultType.NONE;

        for (int n = 0; n <= (int)DefineEnum.EquipmentType.LAST; ++n) {
            m_vEquipStorage.Add((DefineEnum.EquipmentType)n, 0);
        }

        m_nAchievementCompleteCount = 0;

        m_bStoryShowFlag = false;

        m_vStoreBuffData = new DefineStruct.StoreBuffData[(int)DefineEnum.StoreBuff.LAST];
        for (int n = 0; n < m_vStoreBuffData.Length; ++n) {
            m_vStoreBuffData[n] = new DefineStruct.StoreBuffData();
        }
        StartCoroutine(StoryNewButtonTimeProcess());

        for (int i = 0; i < m_vStoreBuffActiveFlag.Length; i++) {
            m_vStoreBuffAddData[i] = 0;
            m_vStoreBuffActiveFlag[i] = false;
        }

        for (int i = 0; i < (int)DefineEnum.SkillSlot.MAX; ++i) {
            DefineStruct.SkillUsedInfo tInfo = new DefineStruct.SkillUsedInfo();
            tInfo.eNowUsedState = DefineEnum.SkillUseDataSaveState.NotUse;
            tInfo.nWaitTime = 0;
            vSkillUsedInfo.Add(i, tInfo);

            DefineStruct.SkillUsedInfo tInfo1 = new DefineStruct.SkillUsedInfo();
            tInfo1.eNowUsedState = DefineEnum.SkillUseDataSaveState.NotUse;
            tInfo1.nWaitTime = 0;
            vInfiniteSkillUsedInfo.Add(i, tInfo1);
        }

        if (m_eCountryCode == DefineEnum.HDCountryCode.KR)
            CommonHeader.GetInstance().AdBuffTime = 180;
        else
            CommonHeader.GetInstance().AdBuffTime = 120;

        vBonusMissileStorage = new List<GameObject>();
        vSwordMissile = new List<SwordEnegy>();
        vCoinStorage = new List<GameObject>();
        vBlackGoldStorage = new List<BlackGoldObject>();
        vConquerorCoinStorage = new List<ConquerorObject>();
        vBonusCoinStorage = new List<GameObject>();
        vNGUICoinStorage = new List<GameObject>();
        vUniqueSkillStorage = new Dictionary<DefineEnum.UniqueSkillType, HDStorageObject>();
        vMonsterMissileStorage = new Dictionary<DefineEnum.MonsterMissileShapeType, HDStorageObject>();


        AndroidAdMobController.Instance.Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
        AndroidAdMobController.Instance.OnInterstitialLoaded += HandleInterstitialLoaded;
        AndroidAdMobController.Instance.OnInterstitialFailedLoading += HandleInterstitialFailedToLoad;
        AndroidAdMobController.Instance.OnInterstitialOpened += HandleInterstitialOpened;
        AndroidAdMobController.Instance.OnInterstitialClosed += HandleInterstitialClosed;
        AndroidAdMobController.Instance.OnInterstitialLeftApplication += HandleInterstitialLeftApplication;
        AndroidAdMobController.Instance.LoadInterstitialAd();
        NTPClient.LoadRealTime();
        PurchaseFlag = false;
    }

    void SecValueInitialize() {
        fLocalTime = new SecValueFloat();

        fPlayRewardTime = new SecValueFloat();
        PlayRewardTime = 0.0f;

        nTotalPlayLongTime = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        TotalPlayLongTime = 0;

        nNowWave = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nNowWave = 1;

        nLastPlayWave = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nLastPlayWave = 1;

        nMonsterKillScore = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nMonsterKillScore = 0;

        fIDMonsterKillScore = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_fIDMonsterKillScore = 0;

        fIDFloatMonsterKillScore = new SecValueFloat();
        m_fIDFloatMonsterKillScore = 0.0f;

        nMonsterCreatedIndex = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nMonsterCreatedIndex = 0;

        nMonsterAddCreatedCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nMonsterAddCreatedCount = 0;

        nWaveInMaxMonsterCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nWaveInMaxMonsterCount = 0;

        nWaveinDieMonsterCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nWaveinDieMonsterCount = 0;

        nWaveInMaxGoldCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nWaveInMaxGoldCount = 0;

        nWaveInMinGoldCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nWaveInMinGoldCount = 0;

        nDeathAfterLiveCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nDeathAfterLiveCount = 0;

        nTouchHealCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nTouchHealCount = 0;

        nDeathCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nDeathCount = 0;

        nSkillUseCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nSkillUseCount = 0;

        nCharacterUpgradeCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nCharacterUpgradeCount = 0;

        nSkillUpgradeCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nSkillUpgradeCount = 0;

        nArtifactBuyFreeCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        ArtifactBuyFreeCount = 0;

        nArtifactBestBuyFreeCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        ArtifactBestBuyFreeCount = 0;

        nMonsterKillCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nMonsterKillCount = 0;

        nGetItemCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nGetItemCount = 0;

        nTreasureBoxGetCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nTreasureBoxGetCount = 0;

        nWatchAdCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nWatchAdCount = 0;

        nEquipmentUpgradeCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nEquipmentUpgradeCount = 0;

        nAchievementCompleteCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nAchievementCompleteCount = 0;

        fStoryGoldBonus = new SecValueFloat();
        m_fStoryGoldBonus = 0.0f;

        fGameSpeed = new SecValueFloat();
        GameSpeed = 1.2f;

        fGameSpeedBackup = new SecValueFloat();
        GameSpeedBackup = 1.2f;

        nPosionUseMagicGold = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        PosionUseMagicGold = 3;

        nBossTicket = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        BossTicket = 0;

        nBossStageStep = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        BossStageStep = 0;

        nBossStageScore = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        BossStageScore = 0;

        nNormalStageScore = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        NormalStageScore = 0;


        nHeroAttLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nHeroAttLevel = 0;

        nHeroSwordLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nHeroSwordLevel = 0;

        nHeroHpLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nHeroHpLevel = 0;

        nHeroDefLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nHeroDefLevel = 0;

        nHeroCriticalLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nHeroDefLevel = 0;

        nHeroRecoveryLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nHeroRecoveryLevel = 0;

        nGold = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nGold = 0;

        nMagicStone = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nMagicStone = 0;

        nBlackGold = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        BlackGold = 0;


        nTotalLevel = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nTotalLevel = 1;

        nAccGold = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nAccGold = 0;

        nAccMagicStone = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nAccMagicStone = 0;

        nBuyAccMagicStone = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nBuyAccMagicStone = 0;

        nFreeRevivalCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        m_nFreeRevivalCount = 0;




        nCreateTicketTime = new SecValueFloat();
        CreateTicketTime = 0.0f;

        nCreateWeapon1EquipTime = new SecValueFloat();
        CreateWeapon1EquipTime = 0.0f;

        nCreateWeapon2EquipTime = new SecValueFloat();
        CreateWeapon2EquipTime = 0.0f;

        nCreateArmorEquipTime = new SecValueFloat();
        CreateArmorEquipTime = 0.0f;

        nCreateHelmetEquipTime = new SecValueFloat();
        CreateHelmetEquipTime = 0.0f;

        nCreateTreasureTime = new SecValueFloat();
        CreateTreasureTime = 0.0f;

        nConquerorPoint = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        ConquerorPoint = 0;

        nAccConquerorPoint = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        AccConquerorPoint = 0;

        nGambleCount = new SecValueInt32((int)DefineEnum.SecureKey.RANDOM_KEY5);
        GambleCount = 1;

        for (int i = 0; i < (int)DefineStruct.Constants.MAX_FAIRY_COUNT; ++i) {
            fFairyAttacker[i] = new SecValueFloat();
            fFairyAttacker[i].Value = 0.0f;
        }

        for (int i = 0; i < (int)DefineStruct.Constants.MAX_FAIRY_COUNT; ++i) {
            fFairyHeal[i] = new SecValueFloat();
            fFairyHeal[i].Value = 0.0f;
        }
    }

    void HandleInterstitialLoaded() {
        AdmobLoadedFlag = true;
        print("HandleInterstitialLoaded event received.");
    }

    void HandleInterstitialFailedToLoad() {
        AdmobLoadedFlag = false;
        print("HandleInterstitialFailedToLoad event received with message: ");
    }

    void HandleInterstitialOpened() {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing() {
        print("HandleInterstitialClosing event received");
    }

    void HandleInterstitialClosed() {
        print("HandleInterstitialClosed event received");
    }

    void HandleInterstitialLeftApplication() {
        print("HandleInterstitialLeftApplication event received");
    }

    void Start() {
    }

    public void GameResetDataInit() {
        switch (eGameMode) {
        case DefineEnum.GameMode.Boss:
            NotSaveFlag = false;
            m_nMonsterCreatedIndex = 0;
            m_nWaveInMaxMonsterCount = 0;
            m_nWaveinDieMonsterCount = 0;
            m_nWaveInMaxGoldCount = 0;
            m_nWaveInMinGoldCount = 0;
            PosionUseMagicGold = 3;
            BossStageScore = 0;
            m_fWaveStartTime = Time.realtimeSinceStartup;

            HeroManager[0].AnimationPlayRun();
            HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            for (int i = 0; i < MonsterManager.Count; ++i) {
                if (MonsterManager[i] != null) {
                    MonsterManager[i].DeleteObject();
                }
            }
            HeroManager[0].Stat.HP = HeroManager[0].Stat.HPMax;

            MonsterManager.Clear();
            MonsterAttackList.Clear();

            SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());

            MonsterZlayer[0] = -0.2f;
            MonsterZlayer[1] = -0.1f;
            MonsterZlayer[2] = 0.3f;
            MonsterZlayer[3] = 0.4f;
            MonsterZlayer[4] = 0.5f;
            m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000.0f);

            break;
        case DefineEnum.GameMode.InfiniteDungeon:
            NotSaveFlag = false;
            m_nMonsterCreatedIndex = 0;
            m_nWaveInMaxMonsterCount = 0;
            m_nWaveinDieMonsterCount = 0;
            m_nWaveInMaxGoldCount = 0;
            m_nWaveInMinGoldCount = 0;
            PosionUseMagicGold = 3;
            m_fWaveStartTime = Time.realtimeSinceStartup;

            NextLevelMonsterStatDataSetting();

            // 게임내 출발할 몬스터 정보 설정 
            vGameWaveData.Clear();
            int levelOffset = (m_nNowWave - 1) / 1000;

            for (int i = 0; i < vWaveData.Count; ++i) {
                if (vWaveData[i].nWave - 1 == ((m_nNowWave - 1) % 1000)) {
                    DefineStruct.WaveData tmpData = new DefineStruct.WaveData();
                    tmpData = vWaveData[i];
                    vGameWaveData.Add(tmpData);
                    m_nWaveInMaxGoldCount += vMonsterStat[tmpData.nMonsterIndex + (levelOffset * (int)DefineEnum.MONSTER_TYPE.LAST)].nGoldMax;
                    m_nWaveInMinGoldCount += vMonsterStat[tmpData.nMonsterIndex + (levelOffset * (int)DefineEnum.MONSTER_TYPE.LAST)].nGoldMin;
                    ++m_nWaveInMaxMonsterCount;
                }
            }

            HeroManager[0].AnimationPlayRun();
            HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            for (int i = 0; i < MonsterManager.Count; ++i) {
                if (MonsterManager[i] != null) {
                    MonsterManager[i].DeleteObject();
                }
            }

            MonsterManager.Clear();
            MonsterAttackList.Clear();

            SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());
            bool tIsPossible = isUpgradePossible();
            for (int i = 0; i < (int)DefineEnum.RuneType.LAST; ++i) {
                if (isPossibleRuneLevelup((DefineEnum.RuneType)i)) {
                    tIsPossible = true;
                    break;
                }
            }
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, tIsPossible);
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());
            bool tStoryPossible = isStoryPossible();
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, tStoryPossible);

            MonsterZlayer[0] = -0.2f;
            MonsterZlayer[1] = -0.1f;
            MonsterZlayer[2] = 0.3f;
            MonsterZlayer[3] = 0.4f;
            MonsterZlayer[4] = 0.5f;
            m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000.0f);

            break;
        case DefineEnum.GameMode.Single:
            NotSaveFlag = false;
            m_nMonsterCreatedIndex = 0;
            m_nWaveInMaxMonsterCount = 0;
            m_nWaveinDieMonsterCount = 0;
            m_nWaveInMaxGoldCount = 0;
            m_nWaveInMinGoldCount = 0;
            PosionUseMagicGold = 3;
            m_fWaveStartTime = Time.realtimeSinceStartup;

            NextLevelMonsterStatDataSetting();

            // 게임내 출발할 몬스터 정보 설정 
            vGameWaveData.Clear();
            int levelOffset2 = (m_nNowWave - 1) / 1000;

            for (int i = 0; i < vWaveData.Count; ++i) {
                if (vWaveData[i].nWave - 1 == ((m_nNowWave - 1) % 1000)) {
                    DefineStruct.WaveData tmpData = new DefineStruct.WaveData();
                    tmpData = vWaveData[i];
                    vGameWaveData.Add(tmpData);
                    m_nWaveInMaxGoldCount += vMonsterStat[tmpData.nMonsterIndex + (levelOffset2 * (int)DefineEnum.MONSTER_TYPE.LAST)].nGoldMax;
                    m_nWaveInMinGoldCount += vMonsterStat[tmpData.nMonsterIndex + (levelOffset2 * (int)DefineEnum.MONSTER_TYPE.LAST)].nGoldMin;
                    ++m_nWaveInMaxMonsterCount;
                }
            }

            HeroManager[0].AnimationPlayRun();
            HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            for (int i = 0; i < MonsterManager.Count; ++i) {
                if (MonsterManager[i] != null) {
                    MonsterManager[i].DeleteObject();
                }
            }

            MonsterManager.Clear();
            MonsterAttackList.Clear();

            SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());
            bool tIsPossible2 = isUpgradePossible();
            for (int i = 0; i < (int)DefineEnum.RuneType.LAST; ++i) {
                if (isPossibleRuneLevelup((DefineEnum.RuneType)i)) {
                    tIsPossible2 = true;
                    break;
                }
            }
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, tIsPossible2);
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());
            bool tStoryPossible2 = isStoryPossible();
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, tStoryPossible2);

            MonsterZlayer[0] = -0.2f;
            MonsterZlayer[1] = -0.1f;
            MonsterZlayer[2] = 0.3f;
            MonsterZlayer[3] = 0.4f;
            MonsterZlayer[4] = 0.5f;
            m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000.0f);
            break;
        }
    }

    public void NextLevelMonsterStatDataSetting() {
        int tCreateLevel = Mathf.CeilToInt(m_nLastPlayWave / 1000.0f);
        int tCurrentLevel = Mathf.CeilToInt(vMonsterStat.Count / (float)(DefineEnum.MONSTER_TYPE.LAST));

        if (tCreateLevel <= tCurrentLevel)
            return;

        int tIndex = vMonsterStat.Count;
        for (; tCreateLevel - tCurrentLevel != 0; --tCreateLevel) {
            int tIndex2 = vMonsterStat.Count;
            for (int i = 0; i < (int)DefineEnum.MONSTER_TYPE.LAST; ++i) {
                DefineStruct.MonsterStat tStat = new DefineStruct.MonsterStat();

                tStat.nIndex = tIndex2 + i;
                tStat.eType = vMonsterStat[i].eType;

                tStat.nAtt = (int)MonsterAttCalulate(i);

                tStat.AttRevisionValue = vMonsterStat[i].AttRevisionValue;
                tStat.HpRevisionValue = vMonsterStat[i].HpRevisionValue;

                tStat.fAttSpeed = vMonsterStat[i].fAttSpeed;
                tStat.fCoolTime = vMonsterStat[i].fCoolTime;
                tStat.nHp = (long)(vMonsterStat[(tIndex + i) - 1].nHp * 1.05f);
                tStat.nDef = vMonsterStat[i].nDef;
                tStat.nCtp = vMonsterStat[i].nCtp;
                tStat.nCt = vMonsterStat[i].nCt;
                tStat.nDex = vMonsterStat[i].nDex;

                tStat.nMove = vMonsterStat[i].nMove;
                tStat.nMoveAniSpeed = vMonsterStat[i].nMoveAniSpeed;

                tStat.nDropItemIndex = vMonsterStat[i].nDropItemIndex; 		// 아이템 드랍시 참고 인덱스
                tStat.nDropItemCount = vMonsterStat[(tIndex + i) - 17].nDropItemCount + 1; 		// 아이템 드랍시 출연 갯수
                tStat.nDropItemPercent = vMonsterStat[i].nDropItemPercent; 		// 아이템 드랍 확률
                tStat.nGoldMin = (int)(10 + (tIndex + i) * CH.MonsterGoldMinAcc * vMonsterStat[i].GoldRevisionValue);
                tStat.nGoldMax = (int)(50 + (tIndex + i) * CH.MonsterGoldMaxAcc * vMonsterStat[i].GoldRevisionValue);
                tStat.nShowMin = vMonsterStat[i].nShowMin; 		// 몬스터 출연 최저갯수
                tStat.nShowMax = vMonsterStat[i].nShowMax; 		// 몬스터 출연 최대갯수
                tStat.fMonsterScale = vMonsterStat[i].fMonsterScale;  // 몬스터 Scale 크기
                tStat.strMonsterName = vMonsterStat[i].strMonsterName;   // 몬스터 종류
                tStat.strPrefabName = vMonsterStat[i].strPrefabName;	// 몬스터 프리팹 이름
                tStat.strPrefabSkinName = vMonsterStat[i].strPrefabSkinName;	// 몬스터 프리팹 스킨 이름
                tStat.strMissilePrefabName = vMonsterStat[i].strMissilePrefabName; 	// 몬스터 총알 프리팹 이름
                tStat.strComment = vMonsterStat[i].strComment;	// 몬스터 코멘트
                tStat.strMonsterMent = vMonsterStat[i].strMonsterMent; // 몬스터 출격 멘트
                tStat.strHeroMent = vMonsterStat[i].strHeroMent; // 영웅 멘트
                vMonsterStat.Add(tStat);
            }
        }
    }

    public void InfiniteNextMonsterStatDataSetting(int level) {
        int tCreateLevel = level;
        int tCurrentLevel = Mathf.CeilToInt(vMonsterStat.Count / (float)(DefineEnum.MONSTER_TYPE.LAST));

        if (tCreateLevel <= tCurrentLevel)
            return;

        int tIndex = vMonsterStat.Count;
        for (; tCreateLevel - tCurrentLevel != 0; --tCreateLevel) {
            int tIndex2 = vMonsterStat.Count;
            for (int i = 0; i < (int)DefineEnum.MONSTER_TYPE.LAST; ++i) {
                DefineStruct.MonsterStat tStat = new DefineStruct.MonsterStat();

                tStat.nIndex = tIndex2 + i;
                tStat.eType = vMonsterStat[i].eType;

                tStat.nAtt = (int)MonsterAttCalulate(i);

                tStat.AttRevisionValue = vMonsterStat[i].AttRevisionValue;
                tStat.HpRevisionValue = vMonsterStat[i].HpRevisionValue;


                tStat.fAttSpeed = vMonsterStat[i].fAttSpeed;
                tStat.fCoolTime = vMonsterStat[i].fCoolTime;
                tStat.nHp = (long)(vMonsterStat[(tIndex + i) - 1].nHp * 1.05f);
                tStat.nDef = vMonsterStat[i].nDef;
                tStat.nCtp = vMonsterStat[i].nCtp;
                tStat.nCt = vMonsterStat[i].nCt;
                tStat.nDex = vMonsterStat[i].nDex;

                tStat.nMove = vMonsterStat[i].nMove;
                tStat.nMoveAniSpeed = vMonsterStat[i].nMoveAniSpeed;

                tStat.nDropItemIndex = vMonsterStat[i].nDropItemIndex; 		// 아이템 드랍시 참고 인덱스
                tStat.nDropItemCount = vMonsterStat[(tIndex + i) - 17].nDropItemCount + 1; 		// 아이템 드랍시 출연 갯수
                tStat.nDropItemPercent = vMonsterStat[i].nDropItemPercent; 		// 아이템 드랍 확률
                tStat.nGoldMin = (int)(10 + (tIndex + i) * CH.MonsterGoldMinAcc * vMonsterStat[i].GoldRevisionValue);
                tStat.nGoldMax = (int)(50 + (tIndex + i) * CH.MonsterGoldMaxAcc * vMonsterStat[i].GoldRevisionValue);
                tStat.nShowMin = vMonsterStat[i].nShowMin; 		// 몬스터 출연 최저갯수
                tStat.nShowMax = vMonsterStat[i].nShowMax; 		// 몬스터 출연 최대갯수
                tStat.fMonsterScale = vMonsterStat[i].fMonsterScale;  // 몬스터 Scale 크기
                tStat.strMonsterName = vMonsterStat[i].strMonsterName;   // 몬스터 종류
                tStat.strPrefabName = vMonsterStat[i].strPrefabName;	// 몬스터 프리팹 이름
                tStat.strPrefabSkinName = vMonsterStat[i].strPrefabSkinName;	// 몬스터 프리팹 스킨 이름
                tStat.strMissilePrefabName = vMonsterStat[i].strMissilePrefabName; 	// 몬스터 총알 프리팹 이름
                tStat.strComment = vMonsterStat[i].strComment;	// 몬스터 코멘트
                tStat.strMonsterMent = vMonsterStat[i].strMonsterMent; // 몬스터 출격 멘트
                tStat.strHeroMent = vMonsterStat[i].strHeroMent; // 영웅 멘트
                vMonsterStat.Add(tStat);
            }
        }
    }
}
