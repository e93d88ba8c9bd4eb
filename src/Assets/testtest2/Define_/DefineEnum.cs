using UnityEngine;


namespace DefineEnum
{
    public enum NextEnum
    {
        None,
        GettingPath,
        Complete,
        Error,
        Max,
    }

    public enum PlayRewardType
    {
        Gold,
        MagicStone,
        EquipWeaponMaterial,
        EquipArmorMaterial,
        EquipShieldMaterial,
        EquipHelmet,
        BuffAutoSkill,
        BuffAutoSword,
        BuffAutoHeal,
        BuffGameSpeed,
        BuffGameGold,
    }

    public enum PackageProductType
    {
        Gold,
        MagicStone,
        EquipWeapon,
        EquipArmor,
        EquipShield,
        EquipHelmet,
        GoldBuff,
        AutoFairyAttackBuff,
        AutoFairyHealBuff,
        AutoSkillBuff,
        GameSpeed,
        AttackFairy,
        HealFairy,
        CharacterLevelUp,
        Max,
    }

    public enum PopupAddType
    {
        Overlap,
        Push,
        PrevDelete,
        MAX
    }

    public enum PopupAnimationType
    {
        UpDown,       //아래위로 떨어졌다 튀었다 애니메이션
        Scale1,
        Scale2,
        Left,         //왼쪽으로 나타났다가 사라짐
        Right,        //오른쪽으로 나타났다가 사라짐
        DownUp,       //위 -> 아래로 나타났다가 사라짐
        Toast,
        BossToast,
        MAX
    }

    public enum PopupStyle
    {
        Ok,
        OKCancle,
    }

    public enum PopupType
    {
        EquipTextPopup,
        ExitPopup,
        TreasurePopup,
        PreferencesPopup,
        PreferencesPopup2,
        BuffAdPopup,
        FairyChangePopup,
        StoryPopup,
        ReviewPopup,
        EmailSendPopup,
        PlayRewardPopup,
        GotoStorePopup,
        EquipAdPopup,
        CouponPopup,
        CheetPopup,
        EquipmentMaterialPopup,
        HudleRewardPopup,
        PackagePopup,
        GoldBuyPopup,
        SaveDataPopup,
        AppUpdatePopup,
        ContinuePopup,
        CouponTextPopup,
        BackupLoadPopup,
        LanguagePopup,
        RunePopup,
        RuneBuyPopup,
        ComebackMoneyPopup,
        FairyUpgradePopup,
        BossStagePopup,
        BossResultPopup,
        BannerPopup,
        BossStageOpenPopup,
        InfinitePopup,
        InfiniteStageOpenPopup,
        MissionPopup,
        EvolutionPopup,
        RebornPopup,
        EvolutionPackagePopup,
        StoryCompletePopup,
        VocPopup,
        ArtifactPopup,      //유물
        ArtifactInfoPopup,
        ArtifactGamblePopup,
        ArtifactGamblePackagePopup,
        ArtifactPackagePopup,
        QuestionPopup,      //질문 답변 팝업

        Max,
    }//! popup

    public enum RuneType
    {
        Speed,
        Critical,
        Escape,
        Attack,
        Heal,
        Max
    }

    public enum SkillCollTimeType
    {
        None,
        SkillUsing,
        SkillWaiting,
        SkillAllWays,
        End,

        Max,
    }

    public enum SkillType
    {
        AttackUp,             //젼체 공격력 증가
        SuperAttack,          //큰피해 스킬
        AttackSpeedUp,        //공격횟수 증가
        HeroDefUp,            //영웅 방어력 업
        CriticalUp,           //고정 추가 크리 피해
        CriticalPercentUp,    //퍼센트 크리 피해
        AreaOfEffectAttack,   //범위 피해
        AreaOfEffectFreeze,   //넓은 범위 냉동
        SwordisAngry,         //검 피해 증가
        GoldUp,               //골드 획득 증가

        Max,
    }

    public enum SkillUseDataSaveState
    {
        NotUse, //사용할수 없다.
        Using,
        CoolTimeWait,
        UseWait,
    }

    public enum SocialType
    {
        GooglePlay,
        GameCenter,
		Facebook,
        Kakao,
    }

    public enum SpecialMissionRewardType
    {
        Gold,
        MagicStone,
        EquipWeaponMaterial,
        EquipArmorMaterial,
        EquipShieldMaterial,
        EquipHelmetMaterial,
        BuffAutoSkill,
        BuffAutoSwordAttack,
        BuffAutoHeal,
        BuffGameSpeed2X,
        BuffGold2X,
        RuneS,
        RuneC,
        RuneE,
        RuneA,
        RuneH,
    }

    public enum SpecialMissionType
    {
        TouchAttack,
        TouchHeal,
        WaveClear,
        CharUpgrade,
        Rune,
        EquipMaterial,
        MonsterHunt,
        HeroAttack,
        HeroDamage,
        BossHunt,
        SkillUse,

        Max,
    }

    public enum StoreBuffType
    {
        AutoSkill,
        AutoSword,
        AutoHeal,
        GameSpeed,
        Gold,
        
        Max,
    }

    public enum StorePackageType
    {
        NormalPackage,
        SubHeroPackage,
        BuffPackage
    }

    public enum StoreType
    {
        Cash,
        Buff,
        Equipment,
        Gold,
        Rune,
        Ticket,
        NewBuff,
        Package,

        Max,
    }

    public enum SubCharSkillState
    {
        None ,          //스킬 상태가 아니다.(대기상태)
        Appear,
        Appeared ,      //나타난 상태
        Attack ,        //공격
        Attacking,      //공격중
        Disappear,      //사라짐 
        Max
    } 

    public enum TutorialType
    {
        Part1,
        Part2_1,
        Part2_2,
        Part2_3,
        Part3,
        Part4,
        Part5,
        Part6,

        // 강제 웨이브 레벌업
        Wave1LevelUp,
        Wave2LevelUp,
        Wave3LevelUp,
        Wave4LevelUp,
        Wave5LevelUp,
        Wave6LevelUp,
        NextStage,
    }

    public enum UniqueSkillType
    {
        FireBall,
        Arrow,

        Max,
    }//! UniqueSkillType

}//! : DefineEnum { public enum { }
