/*
 * Declares plain data records for achievements, artifacts, equipment, fairies, hero skills and
 * stats, monsters, store products, story steps and waves, with no behavior of their own. Records
 * declared as structs are value types, so reading one out of a collection gives a copy, and
 * changes to that copy do not reach the stored value. Records declared as classes are shared by
 * reference, and those carrying mutable state such as completion flags, purchase state or current
 * levels can be updated in place by whoever holds them. Enum-typed fields come from DefineEnum,
 * which must declare every type used here.
 */
using UnityEngine;

using System.Collections.Generic;

namespace DefineStruct
{
    /// <summary>
    /// A class, so one instance can be shared and its bCompleteFlag changed in place; the two
    /// condition counts are long, unlike the int reward count.
    /// </summary>
    public class AchievementInfo { public int nIndex; public DefineEnum.AchievementRewardType eRewardType; public DefineEnum.AchievementType eType; public int nOrder, nRewardCount;
                                   public string strName, strText; public long nRewardConditionCount, nRewardConditionCountMax; public bool bCompleteFlag; }

    public struct AchievementTitleInfo { public int nIndex, nNeedAchievementCount; public string strText; }

    /// <summary>
    /// As a struct, this is copied whenever it is read out of the vData dictionary of
    /// ArtifactGradeInfo, so edits to that copy must be written back to the dictionary to be kept.
    /// </summary>
    public struct ArtifactGrade { public float mStartValue, mAccValue; public int mMaxLevel; public string mSpriteName; }

    /// <summary>
    /// Although this is a struct, vData holds a Dictionary reference, so every copy of one
    /// ArtifactGradeInfo shares the same dictionary, and a change made through any copy is seen by
    /// all.
    /// </summary>
    public struct ArtifactGradeInfo { public string strArtifactName, strArtifactComment, strArtifactPlusComment, strArtifactSpriteName; public Dictionary<DefineEnum.ArtifactGradeType, ArtifactGrade> vData; }

    public struct CharacterUpgradeGold { public int nIndex, nAttValue, nSwordValue, nHpValue, nDefValue, nCtPowerValue, nHealValue; }

    public struct ConquerorInfo 
    { 
        public string strConquerorName, strConquerorText, strConquerorAbilityText; 
        public int nConquerorUnlockIndex, nConquerorUnlockLevel, nConquerorUnlockPoint; 
        /// <summary>
        /// Copying a ConquerorInfo copies only these two array references, so the copies share the
        /// array contents.
        /// </summary>
        public int[] nEvolutionPossibleLevel, nEvolutionCost; 
    }

    public struct ConquerorUpgradeInfo { public DefineEnum.ConquerorType eConquerorType; public int nConquerorLevel, nNeedConquerorPoint; 
        public float nConquerorAbility, nConquerorCoolTime; }

    // 상수
    public static class Constants { public const int MAX_FAIRY_COUNT = 4; }  // 요정 능력 수 (FairyAbilityType)

    public class couponObject { public string strCouponText; }

    public class DropItemInfo { public int nIndex; public string strItemName, strItemText; public int nItemCount; }

    /// <summary>
    /// Copying this struct still points at the same GameObject and Animator, because only the
    /// references are copied.
    /// </summary>
    public struct EffectInfo { public GameObject EffectObject; public Animator EffectAnimator; }

    /// <summary>
    /// nImageIndex is a string while the other n-prefixed fields are ints.
    /// </summary>
    public struct EquipmentData { public int nIndex, nType, nTypeIndex, nGrade, nAbilityValue; public string nImageIndex; public int nMaterialsIndex, nMaterialNeedCount, nStrengthStep; public string strName; }

    public struct EquipmentDeactivateData {    // 장비 비활성 데이터
        public int nIndex, nType, nOrder, nPlusValue;
    }

    public struct EquipmentOffsetData { public DefineEnum.EquipmentType nType; public string strEquipIamgeName; public Vector2 Offset; public float fSize; }

    /// <summary>
    /// As a class, ePurchaseState can be updated in place by any holder of the instance.
    /// </summary>
    public class FairyInfo { public int nIndex; public DefineEnum.FairyType nFairyType; public int nFairyIndex, nFairySkillType; public string strName, strSkillComment; public int nFairyPrice;
                             public DefineEnum.FairyState ePurchaseState; }

    public struct FairyLevelData { public int nIndex; public DefineEnum.FairyType nFairyType; public int nFairySkillType, nFairyLevel, nFairyPrice, nFairyAbility; }

    /// <summary>
    /// Holds a mutable current level and shares the fairy type and skill type fields with
    /// FairyLevelData, which carries per-level price and ability by value.
    /// </summary>
    public class FairyLevelInfo { public DefineEnum.FairyType nFiaryType; public int nFiarySkillType, nFairyNowLevel; }

    public struct FairyTip { public int nIndex; public string strTextCode; }

    public class GPAchievementInfo { public int nIndex; public DefineEnum.AchievementType eType; public string strCode, striOSCode; public int nRewardCondition; public bool bCompleteFlag; }

    /// <summary>
    /// Skill state as a class, so the level and unlock flag change in place; HeroSkillUpgradeInfo
    /// is a struct that holds the same cost and cooldown fields by value.
    /// </summary>
    public class HeroSkillData { public int nIndex, nSkillLevel, nSkillUpCost, nSkillCoolTime; public float fSkillAbility; public int nSkillUnlockType, nUnlockCount; public bool bSkillUnlockStateFlag; }

    public struct HeroSkillInfo { public int nSkillIndex; public string strSkillName, strSkillText, strSkillNextText; public int nSkillType; public string strSkillUnlockText; public int nSkillUnlockType, nSkillUnlockCondition; }

    public struct HeroSkillUpgradeInfo { public int nIndex, nSkillIndex, nSkillLevel, nSkillUpCost; public float nSkillAbility; public int nSkillCoolTime; }

    public struct HeroStat { public int nIndex, nLevel, nAtt, nSwordEnergyAtt; public float fAttSpeed, fCoolTime; public int nHp, nDef; public float nCtPower; public int nCtPercent, nDex, nHeal; public string strComment; }

    /// <summary>
    /// RewardInfo starts null until assigned, and it holds struct entries, so an entry is changed
    /// by reading it out, editing it and storing it back at its index.
    /// </summary>
    public class HudleRewardData { public int nWaveIndex; public bool bCompleteFlag; public List<HudleRewardInfo> RewardInfo; }

    public struct HudleRewardInfo { public int nIndex; public DefineEnum.HudleRewardType eRewardType; public int eRewardValue; }

    /// <summary>
    /// Pairs an int Min and Max; nothing here keeps Min from exceeding Max.
    /// </summary>
    public struct M2 { public int Min, Max; }

    /// <summary>
    /// Attack and HP are long, so they can exceed the int range; the three revision values are
    /// floats.
    /// </summary>
    public struct MonsterStat { public int nIndex; public DefineEnum.MonsterType eType;
                                public long nAtt; public float fAttSpeed, fCoolTime; public long nHp; public int nDef, nCtp, nCt, nDex; public float nMove, nMoveAniSpeed; 
                                public int nDropItemIndex, nDropItemCount, nDropItemPercent; public int nGoldMin, nGoldMax, nShowMin, nShowMax; public float fMonsterScale; 
                                public string strMonsterName, strPrefabName, strPrefabSkinName, strMissilePrefabName, strComment, strMonsterMent, strHeroMent;
                                public float AttRevisionValue, HpRevisionValue, GoldRevisionValue;}

    public struct PackageProductInfo { public int nPackageIndex; public DefineEnum.PackageProductType eProductType; public int eProductValue; }

    public class PlayRewardData { public int nIndex, nPlayTime; public DefineEnum.PlayRewardType eRewardType; public int nRewardCount; public bool bRewardCompleteFlag; }

    public struct RuneData { public int nCost; public float fAbillity; }

    /// <summary>
    /// A class, so the current state, wait time and use flag can be updated in place by whoever
    /// holds the reference.
    /// </summary>
    public class SkillUsedInfo { public DefineEnum.SkillUseDataSaveState eNowUsedState; public int nWaitTime; public bool bSkillUseFlag; }

    public struct SpecialMissionInfo { public DefineEnum.SpecialMissionType eMissionType; public int nMissionCompleteValue; 
                                       public DefineEnum.SpecialMissionRewardType eMissionRewardType; public int nMissionRewardValue; }

    public class StoreBuffData { public float fTime; public bool bUseFlag; }

    public struct StoreBuffInfo { public int nIndex; public DefineEnum.BuffBuyType nType; public int nPrice, nTime;
                                  public string strBuffName, strBuffText; 
                                  public DefineEnum.StorePackageType packType;
                                  public DefineEnum.ConquerorType packConquerorType;}

    /// <summary>
    /// Prices are kept per platform: a float for iOS, and both an int and a float for Android.
    /// </summary>
    public struct StoreCashInfo { public int nIndex, nCashBase, nRewardMagicStone, nBonusMagicStone; public float fPriceToiOS; public int nPriceToAndroid; public float fPriceToAndroidUS; }

    public struct StorePackageInfo { public DefineEnum.StorePackageType eType; public string Name, Comment; }

    /// <summary>
    /// nWantedIndex is an array set separately from nWantedMaxCount, and nothing here ties the
    /// array length to that count.
    /// </summary>
    public class StoryInfo { public int nIndex; public int[] nWantedIndex; public int nWantedMaxCount, nWantedNowCount, nBonusGold, nScenarioIndex, nWorldIndex, nPortrait;
                             public bool bCompleteFlag, bStoryScenePlayFlag; public string strTitleText, strText, strQuestText, strProgression; }

    public struct StoryStepData { public int nScenarioIndex; public string strImageName; public int nPositionY; }

    public struct WaveData { public int nIndex, nWave, nMonsterIndex; public DefineEnum.MonsterStrongType eStrongType; public float fCreateTime; }

    /// <summary>
    /// Repeats the MonsterStat fields and adds a ticket cost and M2 ranges; the two are separate
    /// struct types, so one cannot be assigned to the other.
    /// </summary>
    public struct WorldBossMonsterInfo { public int nIndex; public DefineEnum.MonsterType eType; 
                                         public long nAtt; public float fAttSpeed, fCoolTime; public long nHp; public int nDef, nCtp, nCt, nDex; public float nMove, nMoveAniSpeed; 
                                         public int nDropItemIndex, nDropItemCount, nDropItemPercent; public int nGoldMin, nGoldMax, nShowMin, nShowMax; public float fMonsterScale; 
                                         public string strMonsterName, strPrefabName, strPrefabSkinName, strMissilePrefabName, strComment, strMonsterMent, strHeroMent;
                                         public float AttRevisionValue, HpRevisionValue, GoldRevisionValue;
                                         public int nNeedTicketValue;
                                         public M2 WeaponMaterial;
                                         public M2 ArmorMaterial;
                                         public M2 ShieldMaterial;
                                         public M2 HelmetMaterial;
                                         public M2 SRune;
                                         public M2 CRune;
                                         public M2 ERune;
                                         public M2 ARune;
                                         public M2 HRune;
                                         public M2 Gold;
                                         public M2 MagicStone;
                                         /// <summary>
                                         /// These three arrays are shared between copies of the
                                         /// struct, since copying it copies only the array
                                         /// references.
                                         /// </summary>
                                         public int[] CrayzyStep, RewardStep, TimeStep; }

}//! : DefineStruct { public struct { }
