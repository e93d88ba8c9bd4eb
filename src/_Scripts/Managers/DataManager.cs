/*
 * Holds the game's shared state in one MonoBehaviour that survives scene loads. Counters,
 * currencies and timers live in SecValue wrappers read through plain properties, while data
 * tables, saved lists, object pools, scene references and flags are ordinary fields. Awake first
 * builds the wrappers through SecValueInitialize, then creates the empty containers, default
 * positions, store-buff and skill-slot entries, and hooks the interstitial ad events.
 * GameResetDataInit prepares a new wave for the mode in eGameMode: it resets per-wave counters,
 * deletes live monsters and refreshes the new-item buttons, and outside Boss mode it picks the
 * current wave's rows from vWaveData and totals their gold range. Those lookups read vMonsterStat
 * by level block, which NextLevelMonsterStatDataSetting and InfiniteNextMonsterStatDataSetting
 * extend by whole blocks derived from the first block, so the table must hold its base rows before
 * either runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Security.Cryptography;
using SA.Common.Pattern;
using EvriRen;

public partial class DataManager : MonoBehaviour {
    /// <summary>
    /// Set on the first read of instance and reused on every later read.
    /// </summary>
    private static DataManager _instance = null;
    /// <summary>
    /// Lazy lookup: an existing DataManager in the loaded scenes is found and cached, and only when
    /// none exists is a new GameObject made, kept across scene loads by DontDestroyOnLoad, and
    /// given the component. Unity runs Awake inside AddComponent, so a newly created instance
    /// already has its wrappers and containers built when it is returned. A component found in the
    /// scene is returned as it is, without DontDestroyOnLoad from this getter.
    /// </summary>
    public static DataManager instance {
        get {
            if (_instance == null) {
                // FindObjectOfType only searches active objects, so an inactive DataManager in the
                // scene is not found and a second one is created.
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
                if (_instance == null) {
                    GameObject container = new GameObject("DataManager");
                    DontDestroyOnLoad(container);
                    _instance = container.AddComponent<DataManager>();
                }
            }
            return _instance;
        }
    }

    // Secured values (SecValueInitialize creates them), each read and written through its plain name.
    public SecValueFloat fLocalTime; public float LocalTime { get { return fLocalTime.Value; } set { fLocalTime.Value = value; } }
    /// <summary>
    /// Each property dereferences its wrapper directly, so touching any of these before
    /// SecValueInitialize has run throws NullReferenceException; Awake calls it as its first step
    /// for that reason.
    /// </summary>
    public SecValueFloat fPlayRewardTime; public float PlayRewardTime { get { return fPlayRewardTime.Value; } set { fPlayRewardTime.Value = value; } }
    /// <summary>
    /// Play time uses a 64-bit wrapper, so the long range applies rather than the int range.
    /// </summary>
    public SecValueInt64 nTotalPlayLongTime; public long TotalPlayLongTime { get { return nTotalPlayLongTime.Value; } set { nTotalPlayLongTime.Value = value; } }
    public SecValueInt32 nNowWave; public int m_nNowWave { get { return nNowWave.Value; } set { nNowWave.Value = value; } }
    public SecValueInt32 nLastPlayWave; public int m_nLastPlayWave { get { return nLastPlayWave.Value; } set { nLastPlayWave.Value = value; } }
    public SecValueInt32 nMonsterKillScore; public int m_nMonsterKillScore { get { return nMonsterKillScore.Value; } set { nMonsterKillScore.Value = value; } }
    /// <summary>
    /// Despite its prefix this pair holds a long, because the wrapper is SecValueInt64; the
    /// float-valued score is in the next pair.
    /// </summary>
    public SecValueInt64 fIDMonsterKillScore; public long m_fIDMonsterKillScore { get { return fIDMonsterKillScore.Value; } set { fIDMonsterKillScore.Value = value; } }
    public SecValueFloat fIDFloatMonsterKillScore; public float m_fIDFloatMonsterKillScore { get { return fIDFloatMonsterKillScore.Value; } set { fIDFloatMonsterKillScore.Value = value; } }
    public SecValueInt32 nMonsterCreatedIndex; public int m_nMonsterCreatedIndex { get { return nMonsterCreatedIndex.Value; } set { nMonsterCreatedIndex.Value = value; } }
    public SecValueInt32 nMonsterAddCreatedCount; public int m_nMonsterAddCreatedCount { get { return nMonsterAddCreatedCount.Value; } set { nMonsterAddCreatedCount.Value = value; } }
    public SecValueInt32 nWaveInMaxMonsterCount; public int m_nWaveInMaxMonsterCount { get { return nWaveInMaxMonsterCount.Value; } set { nWaveInMaxMonsterCount.Value = value; } }
    public SecValueInt32 nWaveinDieMonsterCount; public int m_nWaveinDieMonsterCount { get { return nWaveinDieMonsterCount.Value; } set { nWaveinDieMonsterCount.Value = value; } }
    public SecValueInt32 nWaveInMaxGoldCount; public int m_nWaveInMaxGoldCount { get { return nWaveInMaxGoldCount.Value; } set { nWaveInMaxGoldCount.Value = value; } }
    public SecValueInt32 nWaveInMinGoldCount; public int m_nWaveInMinGoldCount { get { return nWaveInMinGoldCount.Value; } set { nWaveInMinGoldCount.Value = value; } }
    public SecValueInt32 nDeathAfterLiveCount; public int m_nDeathAfterLiveCount { get { return nDeathAfterLiveCount.Value; } set { nDeathAfterLiveCount.Value = value; } }
    public SecValueInt32 nTouchHealCount; public int m_nTouchHealCount { get { return nTouchHealCount.Value; } set { nTouchHealCount.Value = value; } }
    public SecValueInt32 nDeathCount; public int m_nDeathCount { get { return nDeathCount.Value; } set { nDeathCount.Value = value; } }
    public SecValueInt32 nSkillUseCount; public int m_nSkillUseCount { get { return nSkillUseCount.Value; } set { nSkillUseCount.Value = value; } }
    public SecValueInt32 nCharacterUpgradeCount; public int m_nCharacterUpgradeCount { get { return nCharacterUpgradeCount.Value; } set { nCharacterUpgradeCount.Value = value; } }
    public SecValueInt32 nSkillUpgradeCount; public int m_nSkillUpgradeCount { get { return nSkillUpgradeCount.Value; } set { nSkillUpgradeCount.Value = value; } }
    public SecValueInt32 nArtifactBuyFreeCount; public int ArtifactBuyFreeCount { get { return nArtifactBuyFreeCount.Value; } set { nArtifactBuyFreeCount.Value = value; } }
    public SecValueInt32 nArtifactBestBuyFreeCount; public int ArtifactBestBuyFreeCount { get { return nArtifactBestBuyFreeCount.Value; } set { nArtifactBestBuyFreeCount.Value = value; } }
    public SecValueInt32 nMonsterKillCount; public int m_nMonsterKillCount { get { return nMonsterKillCount.Value; } set { nMonsterKillCount.Value = value; } }
    public SecValueInt32 nGetItemCount; public int m_nGetItemCount { get { return nGetItemCount.Value; } set { nGetItemCount.Value = value; } }
    public SecValueInt32 nTreasureBoxGetCount; public int m_nTreasureBoxGetCount { get { return nTreasureBoxGetCount.Value; } set { nTreasureBoxGetCount.Value = value; } }
    public SecValueInt32 nWatchAdCount; public int m_nWatchAdCount { get { return nWatchAdCount.Value; } set { nWatchAdCount.Value = value; } }
    public SecValueInt32 nEquipmentUpgradeCount; public int m_nEquipmentUpgradeCount { get { return nEquipmentUpgradeCount.Value; } set { nEquipmentUpgradeCount.Value = value; } }
    public SecValueInt32 nAchievementCompleteCount; public int m_nAchievementCompleteCount { get { return nAchievementCompleteCount.Value; } set { nAchievementCompleteCount.Value = value; } }
    public SecValueFloat fStoryGoldBonus; public float m_fStoryGoldBonus { get { return fStoryGoldBonus.Value; } set { fStoryGoldBonus.Value = value; } }
    public SecValueFloat fGameSpeed; public float GameSpeed { get { return fGameSpeed.Value; } set { fGameSpeed.Value = value; } }
    public SecValueFloat fGameSpeedBackup; public float GameSpeedBackup { get { return fGameSpeedBackup.Value; } set { fGameSpeedBackup.Value = value; } }
    public SecValueInt32 nPosionUseMagicGold; public int PosionUseMagicGold { get { return nPosionUseMagicGold.Value; } set { nPosionUseMagicGold.Value = value; } }
    public SecValueInt32 nBossTicket; public int BossTicket { get { return nBossTicket.Value; } set { nBossTicket.Value = value; } }
    public SecValueInt32 nBossStageStep; public int BossStageStep { get { return nBossStageStep.Value; } set { nBossStageStep.Value = value; } }
    public SecValueInt64 nBossStageScore; public long BossStageScore { get { return nBossStageScore.Value; } set { nBossStageScore.Value = value; } }
    public SecValueInt64 nNormalStageScore; public long NormalStageScore { get { return nNormalStageScore.Value; } set { nNormalStageScore.Value = value; } }
    public SecValueInt32 nHeroAttLevel; public int m_nHeroAttLevel { get { return nHeroAttLevel.Value; } set { nHeroAttLevel.Value = value; } }
    public SecValueInt32 nHeroSwordLevel; public int m_nHeroSwordLevel { get { return nHeroSwordLevel.Value; } set { nHeroSwordLevel.Value = value; } }
    public SecValueInt32 nHeroHpLevel; public int m_nHeroHpLevel { get { return nHeroHpLevel.Value; } set { nHeroHpLevel.Value = value; } }
    public SecValueInt32 nHeroDefLevel; public int m_nHeroDefLevel { get { return nHeroDefLevel.Value; } set { nHeroDefLevel.Value = value; } }
    public SecValueInt32 nHeroCriticalLevel; public int m_nHeroCriticalLevel { get { return nHeroCriticalLevel.Value; } set { nHeroCriticalLevel.Value = value; } }
    public SecValueInt32 nHeroRecoveryLevel; public int m_nHeroRecoveryLevel { get { return nHeroRecoveryLevel.Value; } set { nHeroRecoveryLevel.Value = value; } }
    /// <summary>
    /// Gold uses a 64-bit wrapper and a long property, so it can pass 2,147,483,647, while
    /// m_nMagicStone below stays within the int range.
    /// </summary>
    public SecValueInt64 nGold; public long m_nGold { get { return nGold.Value; } set { nGold.Value = value; } }
    public SecValueInt32 nMagicStone; public int m_nMagicStone { get { return nMagicStone.Value; } set { nMagicStone.Value = value; } }
    public SecValueInt64 nBlackGold; public long BlackGold { get { return nBlackGold.Value; } set { nBlackGold.Value = value; } }
    public SecValueInt32 nTotalLevel; public int m_nTotalLevel { get { return nTotalLevel.Value; } set { nTotalLevel.Value = value; } }
    public SecValueInt64 nAccGold; public long m_nAccGold { get { return nAccGold.Value; } set { nAccGold.Value = value; } }
    public SecValueInt32 nAccMagicStone; public int m_nAccMagicStone { get { return nAccMagicStone.Value; } set { nAccMagicStone.Value = value; } }
    public SecValueInt32 nBuyAccMagicStone; public int m_nBuyAccMagicStone { get { return nBuyAccMagicStone.Value; } set { nBuyAccMagicStone.Value = value; } }
    public SecValueInt32 nFreeRevivalCount; public int m_nFreeRevivalCount { get { return nFreeRevivalCount.Value; } set { nFreeRevivalCount.Value = value; } }
    /// <summary>
    /// These creation timers are float wrappers despite their prefix, and SecValueInitialize builds
    /// them without a key argument, unlike the integer ones.
    /// </summary>
    public SecValueFloat nCreateTicketTime; public float CreateTicketTime { get { return nCreateTicketTime.Value; } set { nCreateTicketTime.Value = value; } }
    public SecValueFloat nCreateWeapon1EquipTime; public float CreateWeapon1EquipTime { get { return nCreateWeapon1EquipTime.Value; } set { nCreateWeapon1EquipTime.Value = value; } }
    public SecValueFloat nCreateWeapon2EquipTime; public float CreateWeapon2EquipTime { get { return nCreateWeapon2EquipTime.Value; } set { nCreateWeapon2EquipTime.Value = value; } }
    public SecValueFloat nCreateArmorEquipTime; public float CreateArmorEquipTime { get { return nCreateArmorEquipTime.Value; } set { nCreateArmorEquipTime.Value = value; } }
    public SecValueFloat nCreateHelmetEquipTime; public float CreateHelmetEquipTime { get { return nCreateHelmetEquipTime.Value; } set { nCreateHelmetEquipTime.Value = value; } }
    public SecValueFloat nCreateTreasureTime; public float CreateTreasureTime { get { return nCreateTreasureTime.Value; } set { nCreateTreasureTime.Value = value; } }
    public SecValueInt64 nConquerorPoint; public long ConquerorPoint { get { return nConquerorPoint.Value; } set { nConquerorPoint.Value = value; } }
    public SecValueInt64 nAccConquerorPoint; public long AccConquerorPoint { get { return nAccConquerorPoint.Value; } set { nAccConquerorPoint.Value = value; } }
    public SecValueInt32 nGambleCount; public int GambleCount { get { return nGambleCount.Value; } set { nGambleCount.Value = value; } }
    /// <summary>
    /// Both arrays are sized MAX_FAIRY_COUNT but start with null slots, and SecValueInitialize
    /// fills each slot with a wrapper at 0. The accessors below index them by casting a
    /// FairyAbilityType, so every ability value used must be below MAX_FAIRY_COUNT, or the access
    /// throws IndexOutOfRangeException.
    /// </summary>
    public SecValueFloat[] fFairyAttacker = new SecValueFloat[(int)DefineStruct.Constants.MAX_FAIRY_COUNT], fFairyHeal = new SecValueFloat[(int)DefineStruct.Constants.MAX_FAIRY_COUNT];
    /// <summary>
    /// Getter and setter share a name and differ only by parameter count.
    /// </summary>
    float FairyAttacker(DefineEnum.FairyAbilityType type) { return fFairyAttacker[(int)type].Value; }
    void FairyAttacker(DefineEnum.FairyAbilityType type, float value) { fFairyAttacker[(int)type].Value = value; }
    /// <summary>
    /// The += goes through the Value property: it reads the current value, adds, and writes the sum
    /// back, so 1.5 plus 0.25 stores 1.75.
    /// </summary>
    void addFairyAttacker(DefineEnum.FairyAbilityType type, float value) { fFairyAttacker[(int)type].Value += value; }
    float FairyHealer(DefineEnum.FairyAbilityType type) { return fFairyHeal[(int)type].Value; }
    void FairyHealer(DefineEnum.FairyAbilityType type, float value) { fFairyHeal[(int)type].Value = value; }
    void addFairyHealer(DefineEnum.FairyAbilityType type, float value) { fFairyHeal[(int)type].Value += value; }

    // Tables, saved lists and object pools (Awake and the Read*Data methods create them).
    public DateTime ServerRealTime;
    public DefineStruct.MonsterPoolObject[] MonsterPoolArray;
    public DefineStruct.StoreBuffData[] m_vStoreBuffData;
    public Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo> m_vAchievementData;
    public Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactAbilityData> mArtifactAbilityList;
    public Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactData> mArtifactDataList;
    public Dictionary<DefineEnum.ArtifactType, DefineStruct.ArtifactGradeInfo> mArtifactInfoList;
    public Dictionary<DefineEnum.ConquerorType, DefineStruct.ConquerorData> m_vConquerorDataList;
    public Dictionary<DefineEnum.ConquerorType, DefineStruct.ConquerorUpgradeChild> m_vConquerorUpgradeList;
    /// <summary>
    /// Awake fills this with one zero entry for each EquipmentType from 0 through LAST, so a lookup
    /// by any of those keys finds a value.
    /// </summary>
    public Dictionary<DefineEnum.EquipmentType, int> m_vEquipStorage;
    public Dictionary<DefineEnum.MonsterMissileShapeType, HDStorageObject> vMonsterMissileStorage;
    public Dictionary<DefineEnum.RuneType, DefineStruct.RuneInfo> m_vRuneInfoList;
    public Dictionary<DefineEnum.UniqueSkillType, HDStorageObject> vUniqueSkillStorage;
    /// <summary>
    /// Five separate rune tables share one element type and int keys; Awake creates each one empty.
    /// </summary>
    public Dictionary<int, DefineStruct.RuneData> m_vRuneAttackDataList, m_vRuneCriticalDataList, m_vRuneEscapeDataList, m_vRuneHealDataList, m_vRuneSpeedDataList;
    /// <summary>
    /// Awake gives both dictionaries one entry per SkillSlot index, in NotUse state with zero wait,
    /// and keeps the infinite-mode table apart from the normal one.
    /// </summary>
    public Dictionary<int, DefineStruct.SkillUsedInfo> vInfiniteSkillUsedInfo, vSkillUsedInfo;
    public Dictionary<int, DefineStruct.SpecialMissionInfo> m_vSpecialMissionList;
    public Dictionary<int, DefineStruct.WorldBossStageData> vWorldBossStageData;
    public Dictionary<int, int> mArtifactStorageList, m_vMonsterDeathCountData;
    public Dictionary<int, string> vCouponUseData;
    public List<BlackGoldObject> vBlackGoldStorage;
    public List<ConquerorObject> vConquerorCoinStorage;
    public List<DefineStruct.AchievementInfo> vAchievementInfo;
    public List<DefineStruct.AchievementTitleInfo> vAchievementTitleInfo;
    public List<DefineStruct.CharacterUpgradeGold> vCharacterUpgradeData;
    public List<DefineStruct.ConquerorInfo> m_vConquerorInfoList;
    public List<DefineStruct.DropItemInfo> m_vHeroItemData, vDropItemInfo;
    public List<DefineStruct.EquipmentData> vEquipmentData;
    public List<DefineStruct.EquipmentOffsetData> vEquipOffsetArmorData, vEquipOffsetHeadData, vEquipOffsetHelmetData, vEquipOffsetWeaponData;
    public List<DefineStruct.FairyInfo> vAttackerFairyInfo, vHealerFairyInfo;
    public List<DefineStruct.FairyLevelData> vFairyLevelData;
    public List<DefineStruct.FairyLevelInfo> vFairyLevelInfo;
    public List<DefineStruct.FairyTip> vFairyTipInfo;
    public List<DefineStruct.GPAchievementInfo> vGPAchievementInfo;
    public List<DefineStruct.HeroSkillData> m_vHeroSkillData;
    public List<DefineStruct.HeroSkillInfo> vHeroSkillInfo;
    public List<DefineStruct.HeroSkillUpgradeInfo> vHeroSkillUpgradeInfo;
    public List<DefineStruct.HeroStat> vHeroStat;
    public List<DefineStruct.HudleRewardData> vHudleRewardData;
    public List<DefineStruct.HudleRewardInfo> vHudleRewardInfo;
    /// <summary>
    /// Rows come in blocks of MONSTER_TYPE.LAST per level. Block 0 is the base that the two
    /// generators copy from, and row nMonsterIndex + (level - 1) * LAST is that monster at a given
    /// level.
    /// </summary>
    public List<DefineStruct.MonsterStat> vMonsterStat;
    public List<DefineStruct.PackageProductData> vPackageProductData;
    public List<DefineStruct.PackageProductInfo> vPackageProductInfo;
    public List<DefineStruct.PlayRewardData> m_vPlayRewardData;
    public List<DefineStruct.StoreBuffInfo> vStoreBuffInfo;
    public List<DefineStruct.StoreCashInfo> vStoreCashInfo;
    public List<DefineStruct.StorePackageInfo> vStorePackageList;
    public List<DefineStruct.StoryInfo> m_vStoryData, vStoryInfo;
    public List<DefineStruct.StoryStepData> m_vStoryStepList;
    public List<DefineStruct.UseArtifactData> mArtifactSlotDataList;
    /// <summary>
    /// vWaveData holds the wave table, and GameResetDataInit refills vGameWaveData with only the
    /// rows that match the current wave.
    /// </summary>
    public List<DefineStruct.WaveData> vGameWaveData, vWaveData;
    public List<DefineStruct.WorldBossMonsterInfo> vWorldBossMonsterInfo;
    public List<DefineStruct.couponObject> vCouponLocalData;
    /// <summary>
    /// These are pools of reusable objects; the *NowIndex and *Index ints further down are their
    /// cursors.
    /// </summary>
    public List<GameObject> vBonusCoinStorage, vBonusMissileStorage, vCoinStorage, vNGUICoinStorage;
    public List<HeroObject> HeroManager;
    public List<ItemObject> m_vItemObjectList;
    /// <summary>
    /// GameResetDataInit empties both lists together after deleting the live monsters.
    /// </summary>
    public List<MonsterObject> MonsterAttackList, MonsterManager;
    public List<RuneObject> m_vRuneObjectList;
    public List<SwordEnegy> vSwordMissile;
    public List<TicketObject> m_vTicketObjectList;

    // Scene objects that GameMain hands over, and the state of play.
    [System.NonSerialized] public GameMain GM;
    [System.NonSerialized] public Transform CoinParent;
    [System.NonSerialized] public UIReuseGrid SkillGrid, StoryGrid;
    public CommonHeader CH;
    public UILabel[] CountUILabel = new UILabel[3];
    public GameObject[] NewButtonObject = new GameObject[6];
    public GameObject[] CharacterCellObjects = new GameObject[6];
    /// <summary>
    /// Awake sets all four start positions, placing index 0 lower (y 880) than the other three (y
    /// 900).
    /// </summary>
    public Vector2[] HeroCurrentPosition = new Vector2[4];
    /// <summary>
    /// Every GameResetDataInit branch rewrites these five depth offsets with the same values.
    /// </summary>
    public float[] MonsterZlayer = new float[5];
    public float[] FairyTipTime = new float[15];
    /// <summary>
    /// Sized by SkillType.Max so that each skill type cast to int has a slot.
    /// </summary>
    public int[] SkillUpgradeMax = new int[(int)DefineEnum.SkillType.Max];
    /// <summary>
    /// This array and the next must keep the same length, because Awake zeroes both in one loop
    /// bounded by m_vStoreBuffActiveFlag.Length.
    /// </summary>
    public int[] m_vStoreBuffAddData = new int[5];
    public bool[] m_vStoreBuffActiveFlag = new bool[5];
    public DateTime[] AdLimitTimeDate = new DateTime[5];
    /// <summary>
    /// Sized NextStage + 1 so that TutorialType.NextStage itself is a valid index; any tutorial
    /// value above it would throw.
    /// </summary>
    public bool[] m_bTutorialProgress = new bool[(int)DefineEnum.TutorialType.NextStage + 1];
    /// <summary>
    /// Selects which branch GameResetDataInit runs.
    /// </summary>
    public DefineEnum.GameMode eGameMode;
    public DefineEnum.GameState m_eGameState;
    public DefineEnum.GameResultType m_eGameResultType;
    public DefineEnum.GameTouchState m_eGameTouchState;
    public DefineEnum.GameTouchType m_eGameTouchType;
    public DefineEnum.ActiveTabType m_eActiveTabType;
    public DefineEnum.StoreBuffType m_eNowBuffType;
    public DefineEnum.HDCountryCode m_eCountryCode;
    public DefineEnum.NextEnum eNextState;
    public DefineEnum.ArtifactType ChangeChoiceArtifactType;
    public DefineEnum.ArtifactGradeType ChangeChoiceArtifactGradeType;
    public AchievementTitleDelegate AchievementTitleCallback;
    public SkillButtonDelegate SkillButtonRefreshCallback;
    public WaveButtonDelegate WaveButtonCallback;
    public SuperAttackSkillDelegate SuperAttackSkillCallback;
    public SpecialMissionDelegate SpecialMissionCallback;
    public string UniqueID = "", mCountryCode = "", m_strToken = "", marketURL = "";  // "" as Unity serializes them
    /// <summary>
    /// buffStringFormat is a composite format string, and {0} receives the number placed after the
    /// plus sign.
    /// </summary>
    public string GoldFormat = CommonHeader.GoldFormat, buffStringFormat = "+{0}분";
    string strCouponPassword = "HeroAssassinSaveData";
    byte[] saltBytes = new byte[] { 72, 101, 114, 111, 65, 115, 115, 97 };
    public long PerfectClearHP, mInfiniteBestScore, m_nBuyEquipCost;
    public float ArtifactSaleTime, TotalPlayTime, PackagePopupActiveTimeCycle, SuperAttackKnifeSize, ThrowingKnifeSize;
    public float m_fWaveStartTime, m_fFiaryTipOpenTime, fStoryNewButtonTime;
    /// <summary>
    /// mHighRevivalWave starts at 1, and the other ints on this line start at 0.
    /// </summary>
    public int mHighRevivalWave = 1, mRevivalCount, BossStageIndex, NowUpStageCount, NowPlayRewardIndex, WaveTestValue, mFairySuperAttack;
    public int mBestRanking, mNowRanking, mInfiniteBestRanking, mInfiniteNowRanking, mInfiniteMonsterKillCount;
    public int mConquerorBestRanking, mConquerorNowRanking, mConquerorPrevRanking;
    public int nNowMissionIndex, nNowMissionCompleteValue, nReviewPopupActiveCount, m_nFairyTipOrderIndex, SaveBackupDataCount, BuffPopupDepth;
    /// <summary>
    /// These cursors into the pools above each start at 0.
    /// </summary>
    public int CoinNowIndex, BonusCoinNowIndex, NGUICoinNowIndex, BlackGoldIndex, ConquerorCoinIndex, SwordMissileNowIndex, BonusMissileNowIndex;
    public int MonsterPoolIndex, MonsterAttackNumber;
    /// <summary>
    /// Sound, music, push and first-play flags start true, and the remaining bools on this line
    /// start false.
    /// </summary>
    public bool m_bSoundFlag = true, m_bBGMFlag = true, m_bPushNotificationFlag = true, m_bFirstPlayFlag = true, m_bPaidVersionFlag, m_bHideFlag, m_bGamePause;
    public bool m_bStoryShowFlag, m_bHeroRevivalFlag, m_bBackupFileLoadFlag, m_bNowSavingFlag, m_bPlayRewardWaitingFlag, m_bMarketGoFlag;
    public bool m_bAttackButtonFlag, m_bHealButtonFlag, m_bChangeCharacterStatRefreshFlag, m_bEquipCharacterStatRefreshFlag, m_bEquipStatRefreshFlag;
    public bool NotSaveFlag, LoadDataFileCompleteFlag, savingflag, loadingflag, PurchaseFlag, PrebookFlag, PrebookNetworkFlag, bSignFlag;
    public bool bReviewPopupCompleteFlag, bReviewPopupBackgroundFlag, mTodayRewardFlag, mCouponPopupTodayRewardUseFlag, ComebackRewardFlag;
    public bool AdPlayFlag, AdmobLoadedFlag, GoldBuyCompleteFlag, StoreCellRefresh, CompleteMessageFlag, CompleteSpecialMission50Flag, AchievementPopFlag;
    public bool ArtifactSaleFlag, ArtifactChangeFlag, ArtifactPopupRefreshFlag, AutoCharacterStatUpgradeFlag, AutoSkillCheckFlag;
    public bool PerfectClearFlag, BossClearFlag, GameLoseTreasureBoxFlag, DoubleAttackFlag, SuperAttackDevilFlag, GaugeOnOffFlag, MissileDirection;
    public bool PlayRewardAllCompleteFlag, PlayRewardGetFlag;

    /// <summary>
    /// Setup order matters. SecValueInitialize runs first because later steps write through wrapper
    /// properties such as LocalTime, m_nTotalLevel and m_nAchievementCompleteCount, which would
    /// throw on null wrappers. Fixed-size entries are then added so that later code can index them
    /// without checks.
    /// </summary>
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


        // fLocalTime was created without a value in SecValueInitialize and gets 0 here; the two
        // monster counters were already 0 and are set again.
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

        // SecValueInitialize already set m_nTotalLevel to 1; this writes the same value again.
        m_nTotalLevel = 1;
        m_eGameResultType = DefineEnum.GameResultType.NONE;

        // The <= includes LAST itself, so each key from 0 through LAST gets a count of 0. Add
        // would throw on a repeated key, which cannot happen on this freshly made dictionary.
        for (int n = 0; n <= (int)DefineEnum.EquipmentType.LAST; ++n) {
            m_vEquipStorage.Add((DefineEnum.EquipmentType)n, 0);
        }

        m_nAchievementCompleteCount = 0;

        m_bStoryShowFlag = false;

        // The length is StoreBuff.LAST, so indices 0 to LAST - 1 exist and LAST itself is out of
        // range; each slot gets its own new StoreBuffData.
        m_vStoreBuffData = new DefineStruct.StoreBuffData[(int)DefineEnum.StoreBuff.LAST];
        for (int n = 0; n < m_vStoreBuffData.Length; ++n) {
            m_vStoreBuffData[n] = new DefineStruct.StoreBuffData();
        }
        // The coroutine runs on this component and stops if the component is destroyed or its
        // object is deactivated.
        StartCoroutine(StoryNewButtonTimeProcess());

        for (int i = 0; i < m_vStoreBuffActiveFlag.Length; i++) {
            m_vStoreBuffAddData[i] = 0;
            m_vStoreBuffActiveFlag[i] = false;
        }

        // For each slot from 0 to SkillSlot.MAX - 1, two separate SkillUsedInfo values are built,
        // so the normal and infinite tables do not share an entry. Add throws if a key already
        // exists, and these dictionaries are new.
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

        // AdBuffTime is set once from m_eCountryCode as it stands when Awake runs: 180 for KR and
        // 120 for any other code.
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


        // The handlers are attached after Init and before LoadInterstitialAd, so the loaded or
        // failed event of this first request reaches them and sets AdmobLoadedFlag.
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

    /// <summary>
    /// Each integer wrapper is built with RANDOM_KEY5 cast to int and each float wrapper with no
    /// argument, and most are then given a start value through the property. The start values set
    /// here are 0, except m_nNowWave, m_nLastPlayWave and m_nTotalLevel at 1, GameSpeed and
    /// GameSpeedBackup at 1.2, PosionUseMagicGold at 3, and GambleCount at 1.
    /// </summary>
    void SecValueInitialize() {
        fLocalTime = new SecValueFloat();

        fPlayRewardTime = new SecValueFloat();
        PlayRewardTime = 0.0f;

        nTotalPlayLongTime = new SecValueInt64((int)DefineEnum.SecureKey.RANDOM_KEY5);
        TotalPlayLongTime = 0;

        // Starting at 1 maps the first wave to level 1 (ceil(1 / 1000) = 1) and to wave-table rows
        // with nWave 1.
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
        // Speed and its backup start equal, so restoring from the backup before any change gives
        // 1.2 again.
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

        // Each fairy slot gets its own wrapper at 0, and the accessors at the top depend on these
        // slots being non-null.
        for (int i = 0; i < (int)DefineStruct.Constants.MAX_FAIRY_COUNT; ++i) {
            fFairyAttacker[i] = new SecValueFloat();
            fFairyAttacker[i].Value = 0.0f;
        }

        for (int i = 0; i < (int)DefineStruct.Constants.MAX_FAIRY_COUNT; ++i) {
            fFairyHeal[i] = new SecValueFloat();
            fFairyHeal[i].Value = 0.0f;
        }
    }

    /// <summary>
    /// AdmobLoadedFlag follows the last load result: true after a successful interstitial load and
    /// false after a failed one.
    /// </summary>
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

    /// <summary>
    /// Only the Boss, InfiniteDungeon and Single modes are handled; any other eGameMode leaves all
    /// state untouched. Each branch needs HeroManager to hold at least one hero, or HeroManager[0]
    /// throws ArgumentOutOfRangeException. Boss skips the wave-table lookup and the upgrade
    /// buttons, but it clears BossStageScore and refills the hero's HP.
    /// </summary>
    public void GameResetDataInit() {
        switch (eGameMode) {
        case DefineEnum.GameMode.Boss:
            NotSaveFlag = false;
            m_nMonsterCreatedIndex = 0;
            m_nWaveInMaxMonsterCount = 0;
            m_nWaveinDieMonsterCount = 0;
            m_nWaveInMaxGoldCount = 0;
            m_nWaveInMinGoldCount = 0;
            // PosionUseMagicGold returns to 3, the same start value SecValueInitialize gives it.
            PosionUseMagicGold = 3;
            BossStageScore = 0;
            // realtimeSinceStartup is not affected by Time.timeScale, so the wave start stamp is
            // real time since launch.
            m_fWaveStartTime = Time.realtimeSinceStartup;

            HeroManager[0].AnimationPlayRun();
            HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            // Each non-null monster is deleted before the list is cleared, since Clear alone only
            // drops the references; null entries are skipped.
            for (int i = 0; i < MonsterManager.Count; ++i) {
                if (MonsterManager[i] != null) {
                    MonsterManager[i].DeleteObject();
                }
            }
            // Only the Boss branch refills HP, setting it to the hero's HPMax.
            HeroManager[0].Stat.HP = HeroManager[0].Stat.HPMax;

            MonsterManager.Clear();
            MonsterAttackList.Clear();

            // In Boss mode only the achievement button is refreshed, and the character, skill,
            // equipment and story buttons keep their state.
            SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());

            MonsterZlayer[0] = -0.2f;
            MonsterZlayer[1] = -0.1f;
            MonsterZlayer[2] = 0.3f;
            MonsterZlayer[3] = 0.4f;
            MonsterZlayer[4] = 0.5f;
            // The level block comes from the wave: ceil(wave / 1000) gives 1 for waves 1 to 1000,
            // 2 for 1001 to 2000, and 3 for 2001. This equals levelOffset + 1 in the other
            // branches.
            m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000.0f);

            break;
        case DefineEnum.GameMode.InfiniteDungeon:
            NotSaveFlag = false;
            // These counters go back to 0 before the loop below adds each matching row's gold and
            // count to them.
            m_nMonsterCreatedIndex = 0;
            m_nWaveInMaxMonsterCount = 0;
            m_nWaveinDieMonsterCount = 0;
            m_nWaveInMaxGoldCount = 0;
            m_nWaveInMinGoldCount = 0;
            PosionUseMagicGold = 3;
            m_fWaveStartTime = Time.realtimeSinceStartup;

            // This generates monster rows up to the level of m_nLastPlayWave. The index below uses
            // m_nNowWave, so it finds its rows when m_nLastPlayWave is in the same thousand as
            // m_nNowWave or a later one.
            NextLevelMonsterStatDataSetting();

            // 게임내 출발할 몬스터 정보 설정 
            vGameWaveData.Clear();
            // This is the zero-based thousand of the wave: wave 1000 gives 0, while waves 1001 and
            // 1234 both give 1.
            int levelOffset = (m_nNowWave - 1) / 1000;

            for (int i = 0; i < vWaveData.Count; ++i) {
                // Wave rows are matched on their position inside the thousand, so the 1000-row
                // pattern repeats: wave 1234 takes the rows with nWave 234, and wave 1000 takes
                // the rows with nWave 1000. Matching rows are added in table order.
                if (vWaveData[i].nWave - 1 == ((m_nNowWave - 1) % 1000)) {
                    DefineStruct.WaveData tmpData = new DefineStruct.WaveData();
                    tmpData = vWaveData[i];
                    vGameWaveData.Add(tmpData);
                    // Each row's monster is looked up in its level block. For wave 1234
                    // (levelOffset 1) and nMonsterIndex 3, the stat row is 3 + MONSTER_TYPE.LAST.
                    // The two sums give the wave's total gold range.
                    m_nWaveInMaxGoldCount += vMonsterStat[tmpData.nMonsterIndex + (levelOffset * (int)DefineEnum.MONSTER_TYPE.LAST)].nGoldMax;
                    m_nWaveInMinGoldCount += vMonsterStat[tmpData.nMonsterIndex + (levelOffset * (int)DefineEnum.MONSTER_TYPE.LAST)].nGoldMin;
                    // Counts the matching rows, so a wave with no row in vWaveData leaves this and
                    // both gold totals at 0.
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
            // The character button lights when a stat upgrade is possible or any rune type can
            // level up; the loop stops at the first rune that can.
            bool tIsPossible = isUpgradePossible();
            for (int i = 0; i < (int)DefineEnum.RuneType.Max; ++i) {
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
        // Runs the same steps as InfiniteDungeon; the two branches differ only in their local
        // variable names.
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
            for (int i = 0; i < (int)DefineEnum.RuneType.Max; ++i) {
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

    /// <summary>
    /// Extends vMonsterStat until it holds rows for the level of m_nLastPlayWave, where one level
    /// is one block of MONSTER_TYPE.LAST rows. The base block (rows 0 to LAST - 1) must already be
    /// loaded, since every new row copies from row i of it. With an empty list, the first HP lookup
    /// reads index -1 and throws.
    /// </summary>
    public void NextLevelMonsterStatDataSetting() {
        int tCreateLevel = Mathf.CeilToInt(m_nLastPlayWave / 1000.0f);
        // The ceiling counts a partial block as a whole level: with LAST = 10, 25 rows give 3.
        int tCurrentLevel = Mathf.CeilToInt(vMonsterStat.Count / (float)(DefineEnum.MONSTER_TYPE.LAST));

        // Nothing is added when the list already covers the wanted level. For example, wave 1500
        // needs level 2, and 20 rows at LAST = 10 already give 2.
        if (tCreateLevel <= tCurrentLevel)
            return;

        int tIndex = vMonsterStat.Count;
        // tCurrentLevel stays fixed while tCreateLevel counts down to it, so one block is appended
        // per missing level: going from 2 to 5 adds three blocks. tIndex is reset to the new Count
        // after each block, so the next block chains from the one just added.
        for (; tCreateLevel - tCurrentLevel != 0; --tCreateLevel, tIndex = vMonsterStat.Count) {
            int tIndex2 = vMonsterStat.Count;
            for (int i = 0; i < (int)DefineEnum.MONSTER_TYPE.LAST; ++i) {
                DefineStruct.MonsterStat tStat = new DefineStruct.MonsterStat();

                // tIndex2 and tIndex both hold the Count at the start of the block, so the new
                // row's nIndex is its position in the list; the third block at LAST = 10 gets 20
                // to 29.
                tStat.nIndex = tIndex2 + i;
                tStat.eType = vMonsterStat[i].eType;

                // Attack comes from MonsterAttCalulate, which receives only the base index i.
                tStat.nAtt = (int)MonsterAttCalulate(i);

                tStat.AttRevisionValue = vMonsterStat[i].AttRevisionValue;
                tStat.HpRevisionValue = vMonsterStat[i].HpRevisionValue;

                tStat.fAttSpeed = vMonsterStat[i].fAttSpeed;
                tStat.fCoolTime = vMonsterStat[i].fCoolTime;
                // HP chains off the row added just before: for i = 0 that is the last row of the
                // previous block, and for i > 0 it is the row built in the previous step, so HP
                // rises 5% per row across types. For example, 1000 becomes 1050 and then 1102
                // (1102.5 truncated). The product is computed in float, so very large HP values
                // lose their low digits.
                tStat.nHp = (long)(vMonsterStat[(tIndex + i) - 1].nHp * 1.05f);
                tStat.nDef = vMonsterStat[i].nDef;
                tStat.nCtp = vMonsterStat[i].nCtp;
                tStat.nCt = vMonsterStat[i].nCt;
                tStat.nDex = vMonsterStat[i].nDex;

                tStat.nMove = vMonsterStat[i].nMove;
                tStat.nMoveAniSpeed = vMonsterStat[i].nMoveAniSpeed;

                tStat.nDropItemIndex = vMonsterStat[i].nDropItemIndex; 		// 아이템 드랍시 참고 인덱스
                // Reads the drop count of the row 17 places before the new one and adds 1; that
                // row is already in the list whenever at least 17 rows precede the new one.
                tStat.nDropItemCount = vMonsterStat[(tIndex + i) - 17].nDropItemCount + 1; 		// 아이템 드랍시 출연 갯수
                tStat.nDropItemPercent = vMonsterStat[i].nDropItemPercent; 		// 아이템 드랍 확률
                // Gold grows linearly with the row index. For index 40, MonsterGoldMinAcc 2 and
                // GoldRevisionValue 1.5, the minimum is 10 + 40 × 2 × 1.5 = 130. The maximum uses
                // base 50 and MonsterGoldMaxAcc, and the cast to int drops any fraction.
                tStat.nGoldMin = (int)(10 + (tIndex + i) * CH.MonsterGoldMinAcc * vMonsterStat[i].GoldRevisionValue);
                tStat.nGoldMax = (int)(50 + (tIndex + i) * CH.MonsterGoldMaxAcc * vMonsterStat[i].GoldRevisionValue);
                // The remaining fields are copied from base row i, so every level keeps the same
                // show counts, scale, names and prefabs.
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
                // Adding the row grows Count, and the HP lookup of the next row in this block
                // depends on that.
                vMonsterStat.Add(tStat);
            }
        }
    }

    /// <summary>
    /// Generates blocks the same way as NextLevelMonsterStatDataSetting, but the target level comes
    /// from the argument instead of m_nLastPlayWave. A level at or below the current block count
    /// adds nothing, and the same base-block requirement applies.
    /// </summary>
    public void InfiniteNextMonsterStatDataSetting(int level) {
        int tCreateLevel = level;
        int tCurrentLevel = Mathf.CeilToInt(vMonsterStat.Count / (float)(DefineEnum.MONSTER_TYPE.LAST));

        if (tCreateLevel <= tCurrentLevel)
            return;

        int tIndex = vMonsterStat.Count;
        for (; tCreateLevel - tCurrentLevel != 0; --tCreateLevel, tIndex = vMonsterStat.Count) {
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
                // Each new row's HP is the previous row's HP × 1.05, truncated, following the same
                // chain as the wave-driven generator.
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
                // Gold depends only on the row index, base row i and the CH rates, so given the
                // same CH values these rows get the same gold as the wave-driven generator would
                // produce for the same positions.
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
