using UnityEngine;


namespace DefineEnum
{
    // 업적 조건: Achievement 표의 nIndex 순서 (m_vAchievementData 의 키, 16개, (AchievementConditionType)i 로 돈다)
    public enum AchievementConditionType
    {
        /// <summary>
        /// Values 0–15. These are table keys, so inserting a member shifts every later key; loops
        /// run up to AchievementClear (15).
        /// </summary>
        MonsterKill,        //몬스터 처치 횟수
        WaveClear,          //클리어 웨이브
        Death,              //죽은 횟수
        TotalPlayTime,      //총 플레이 시간
        BuyEquipment,       //장비 강화 횟수
        CharacterUpgrade,   //캐릭터 강화
        SkillUpgrade,       //스킬 강화 횟수
        SkillUse,           //스킬 사용 횟수
        BuyMagicStone,      //매직스톤 구매 수 (업적 탭에서 숨김: 8번)
        DeathAfterLive,     //죽었다 살아난 횟수
        GetItem,            //아이템을 얻은 횟수
        GetTotalGold,       //총 획득 골드 (11번: 조건값 x10000)
        GetTreasureBox,     //보물상자를 얻은 횟수
        TouchHeal,          //터치 힐 사용 횟수
        WatchAD,            //광고 시청 횟수
        AchievementClear,   //업적 달성 횟수
    }

    public enum AchievementRewardType
    {
        GOLD,
        MAGICSTONE,
    }

    public enum AchievementType
    {
        Normal,
    }

    public enum ActiveTabType
    {
        Story,
        Character,
        Skill,
        Equipment,
        Store,
        Reborn,
    }

    public enum ArtifactGambleType
    {
        BlackGold,
        MagicStone,
    }

    // 등급: 보관함 번호 % 5, 낮은 등급부터 (i <= SS)
    public enum ArtifactGradeType
    {
        /// <summary>
        /// A grade is slot % 5, so there must be exactly five grades.
        /// </summary>
        C,
        B,
        A,
        S,
        SS,
    }

    // 유물: Artifact 표의 순서 (32개, 보관함 번호 / 5)
    public enum ArtifactType
    {
        /// <summary>
        /// None is -1, so the first artifact is 0. Slot 12 is 12 / 5 = 2 (NormalHpUp) with grade 12
        /// % 5 = 2 (A).
        /// </summary>
        None = -1,

        NormalAttackUp,
        NormalDefUp,
        NormalHpUp,
        NormalCriticalUp,
        CriticalPercentUp,
        DoubleAttackPercentUp,
        FairyAttackUp,
        FairyHealUp,
        GoldGetUp,
        NormalMonsterAttackDown,
        NormalMonsterHpDown,
        NormalMonsterMoveSpeedDown,
        BossMonsterAttackDown,
        BossMonsterHpDown,
        BossMonsterMoveSpeedDown,
        SkillAttackUp,
        SkillSuperAttackUp,
        SkillAreaOfEffectAttackUp,
        SkillGoldGetUp,
        CorWarriorCooltimeDown,
        CorMagicianCooltimeDown,
        CorArcherCooltimeDown,
        CorAngelAbilityUp,
        CorDevilAbilityUp,
        CorDevilPercentAbilityUp,
        CorMerchantAbilityUp,
        CorWarlockAbilityUp,
        CorElementalSummonerAbilityUp,
        CorFighterAbilityUp,
        CorKnightsAbilityUp,
        BlackGoldUp,
        InfiniteModeScoreUp,

        /// <summary>
        /// Max is 32, the artifact count; new artifacts go before it.
        /// </summary>
        Max,
    }

    public enum BuffBuyType
    {
        MagicStone,
        Ad,
    }

    public enum CharacterState
    {
        NONE,
        MOVE,
        ATTACK,
        ATTACKING,
        STUN,
        STOP,
        DYING,
        DIE,
        SHOWCEREMONY,
        SHOWCEREMONING,
    }

    public enum CoinGetType
    {
        None,
        Store,
        TreasureBox,
        MagicStone,
        Achievement,
    }

    // 정복자(서브 영웅): Conqueror_Des 표의 순서
    public enum ConquerorType
    {
        /// <summary>
        /// Order sets the sprite number ((int)type + 1) and the index into the conqueror info list;
        /// Warrior uses "1-…".
        /// </summary>
        Warrior,
        Magician,
        Archer,
        Angel,
        Devil,
        Merchant,
        Warlock,
        ElementalSummoner,
        Fighter,
        Knights,
        Priest,
        Paladin,
        Alchemist,

        /// <summary>
        /// Max is 13, the conqueror count.
        /// </summary>
        Max,
    }

    public enum EffectType
    {
        DamageText,
        HeroDamageText,
        HealText,
        CriticalText,
        HeroCriticalEffect,
        HeroDoubleAttackEffect,
        HeroDashEffect,
        HeroCrashEffect,
        HeroMissEffect,
        MonsterMissEffect,
        MonsterCriticalEffect,
        MonsterFairyDamageText,
        MonsterFairyCriticalEffect,
        CriticalParticle,
        RunDust,
        BonusMissileEffect,
        FireballEffect,
        TreeMissileEffect,
        CactusMissileEffect,
        SuccubusMissileEffect,
        SkillAttackUp,
        SkillSuperAttack,
        SkillAttackSpeed,
        SkillDefenceUp,
        SkillCriticalUp,
        SkillCriticalPercentUp,
        SkillAreaOfEffectAttack,
        SkillAreaOfEffectFreeze,
        SkillAngryFairy,
        SkillGoldGetUp,
        FreezeEffect,
        HeroRevival,
        HealEffect,
        MonsterSkill_Heal,
        Poison,
        MonsterShield,
        MonsterRevival,
        MonsterSuperAttack,
        MonstesrSuicideBombing,
        MonsterInvinchibleEffect,
        MonsterSuperInvinchibleEffect,
        CharacterUpgradeEffect,
        SkillUseButtonEffect,
        SkillUseStartEffect,
        SkillUpEffect,
        EquipmentUpgrade,
        PotionHeroEffect,
        PotionButtonEffect,
        LevelUpEffect,
        GameClearEffect,
        KeyPress,
    }

    public enum EquipmentBuyPaymentType
    {
        None,
        Gold,
        MagicStone,
    }

    // 장비 슬롯 (저장 파일은 0 ~ LAST 순서), Head 는 Equipment_offset 표에만
    public enum EquipmentType
    {
        Weapon,
        Armor,
        Shield,
        Helmet,

        /// <summary>
        /// Max is 4, the slot count. LAST (3) is the last saved slot. Head is 5, past Max, so
        /// 0..Max loops never reach it.
        /// </summary>
        Max,
        LAST = Helmet,
        Head = Max + 1,
    }

    // 요정 스킬: Fairy 표의 nFairySkillType (0 ~ 3)
    public enum FairyAbilityType
    {
        /// <summary>
        /// Values 0–3 are read straight from the table field.
        /// </summary>
        None,
        AddHeal10Percent,
        Revival,
        AutoHeal,
    }

    public enum FairyAnimationType
    {
        Wait,
        Running,
        Attack,
        Dead,
    }

    public enum FairyState
    {
        Purchase,   // 0: a fairy not bought yet (the table reader leaves it so; only index 0 starts in Use)
        NotPurchase,
        Open,
        Enough,
        Use,
    }

    // 요정 팁: FairyTipTime[] 의 번호 (표 Tip 의 0 ~ 14 번 순서 팁)
    public enum FairyTipType
    {
        AttackLevelUp,
        FairyAttackerLevelUp,
        HpLevelUp,
        DefLevelUp,
        DexLevelUp,
        FairyHealerLevelUp,
        SkillLevelUp,
        SkillUse,
        Equipment,
        Achievement,
        Story,
        StoreVisit,
        TreasureOpen,
    }

    public enum FairyType
    {
        Attaker,
        Healer,
    }

    public enum GameMode
    {
        Single,
        InfiniteDungeon,
        Boss,
    }

    // NEW 표시 버튼: NewButtonObject[] 의 번호
    public enum GameNewButtonUIType
    {
        /// <summary>
        /// Order is the index into NewButtonObject[].
        /// </summary>
        CHARACTER,
        SKILL,
        EQUIPMENT,
        STORY,
        ACHIEVEMENT,
        ARTIFACT,
    }

    public enum GameResultType
    {
        NONE,
        WIN,
        LOSE,
        TELEPORT,
    }

    public enum GameState
    {
        NONE,
        INIT,
        LoadingFadeIn,
        LoadingFadeOut,
        StartWait,
        MATCHING,
        WAIT,
        PLAY,
        WINCEREMONY,
        WINCEREMONING,
        LOSECEREMONY,
        Result,
        RESTART,
        END,
    }

    public enum GameTouchState
    {
        None,
        Attack,
        Heal,
    }

    public enum GameTouchType
    {
        Normal,
        Push,
    }

    // 언어: Text 표의 언어 열 순서 (1 ~ 8), PlayerPrefs "LanguageSave"
    public enum HDCountryCode
    {
        /// <summary>
        /// None is 0, so KR..RU are 1–8 like the text table columns.
        /// </summary>
        None,
        KR,
        US,
        ES,
        JP,
        FR,
        CN,
        TW,
        RU,
    }

    // 스킬 해금 조건: Skill_Des 표의 nSkillUnlockType
    public enum HeroSkillUnlockType
    {
        Att,
        SwordAtt,
        Hp,
        Def,
        Critical,
        Recovery,
    }

    public enum HeroStatType
    {
        Att,
        SwordAtt,
        Hp,
        Def,
        CtPower,
        CtPercent,
        Dex,
        Heal,
        AttSpeed,
        AttCoolTime,
    }

    public enum HudleRewardType
    {
        Gold,
        MagicStone,
        WeaponMaterial,
        ArmorMaterial,
        ShieldMaterial,
        HelmetMaterial,
    }

    public enum ListViewType
    {
        CharacterStatTab,
        CharacterStatTabGoldCheck,
        SkillGoldCheck,
        SkillUnlockCheck,
        EquipmentAll,
        EquipmentItemRefresh,
        AchievementRefresh,
        AchievementSolo,
        /// <summary>
        /// ConquerorRefresh here is 8; ViewRefreshType.ConquerorRefresh is 0. They are separate
        /// values.
        /// </summary>
        ConquerorRefresh,
        CombatFairyTab,
        SurvivalFairyTab,
        FairyAttackerTab,
        FairyHealerTab,
        FairyRune,
        Rune,
    }

    public enum MainLoadingState
    {
        Loading1,
        Loading2,
        Complete,
    }

    // 몬스터 표 한 레벨(1000 웨이브)의 몬스터 수: Monster 표는 LAST 개
    public enum MONSTER_TYPE
    {
        /// <summary>
        /// The only member; 170 monsters per level.
        /// </summary>
        LAST = 170,
    }

    // 몬스터 미사일 모양: vMonsterMissileStorage 는 EmptyObject 앞까지 만든다
    public enum MonsterMissileShapeType
    {
        LittleDevil,
        Tree,
        Cactus,
        Archer,
        Warrior,
        Centaur,
        LittleDragon,
        DarkElf,
        Succubus,

        /// <summary>
        /// Shapes 0–8 get storage; EmptyObject (9) marks where creation stops, so new shapes go
        /// before it.
        /// </summary>
        EmptyObject,
    }

    public enum MonsterMissileType
    {
        Straight,
        StraightYRandom,
        Arc,
    }

    // Wave 표의 eStrongType
    public enum MonsterStrongType
    {
        Normal,
        Good,
        Better,
        Best,
    }

    // Monster 표의 eType
    public enum MonsterType
    {
        /// <summary>
        /// None is 0, so Normal is 1 in the table.
        /// </summary>
        None,
        Normal,
        Runner,
        Escape,
        Stun,
        Poison,
        Healer,
        DieWithFriendHeal,
        Revival,
        Invinchible,
        SuperAttack,
        AngryMonster,
        SwordClear,
        SwordMissileAbsorb,
        SuicideBombing,
        EarthQuake,
        EarthQuakeUpgrade,
        ShowNHide,
        GroundUp,
        SkyDown,
        SmallDevil,
        SmallDevils,
        LongAttackStraight,
        LongAttackYRandom,
        LongAttackArc,
        LongAttackSwordLock,
    }

    public enum MoveMethod
    {
        TimeBase,
    }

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

        /// <summary>
        /// Max is 47, the popup count, as long as new popups go before it.
        /// </summary>
        Max,
    }//! popup

    public enum RuneType
    {
        Speed,
        Critical,
        Escape,
        Attack,
        Heal,
        Max,
        /// <summary>
        /// LAST equals Max (5), the rune count.
        /// </summary>
        LAST = Max,
    }

    // SecValue 의 키 씨앗
    public enum SecureKey
    {
        RANDOM_KEY5 = 0x5A3C96E1,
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

        /// <summary>
        /// Max is 10; SkillSlot.MAX follows it, so a new skill type adds a slot.
        /// </summary>
        Max,
    }

    // 스킬 슬롯: SkillType 하나에 하나 (vSkillUsedInfo 의 키)
    public enum SkillSlot
    {
        MAX = (int)SkillType.Max,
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

    // m_vStoreBuffData[] 의 번호 = StoreBuffType
    public enum StoreBuff
    {
        AutoSkill,
        AutoSword,
        AutoHeal,
        GameSpeed,
        Gold,

        /// <summary>
        /// LAST is 5, the same as StoreBuffType.Max; both enums must keep the same order to index
        /// m_vStoreBuffData.
        /// </summary>
        LAST,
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

    // TutorialObject.Arrow[] / arrowActive[] 의 번호
    public enum TutorialArrow
    {
        LeftUp,
        RightUp,
        LeftDown,
        RightDown,
        Left,
    }

    public enum TutorialType
    {
        Part1,
        Part2_1,
        Part2_2,
        Part3,
        Part4,
        Part5,
        Part6,
        Part2_3,    // after Part6: the code reads m_bTutorialProgress[3] as Part3, [4] as Part4, [8 + n] as Wave1LevelUp + n

        // 강제 웨이브 레벌업
        Wave1LevelUp,
        Wave2LevelUp,
        Wave3LevelUp,
        Wave4LevelUp,
        Wave5LevelUp,
        Wave6LevelUp,
        /// <summary>
        /// Wave1LevelUp is 8 and Wave6LevelUp 13, so NextStage is 14.
        /// </summary>
        NextStage,
    }

    public enum UniqueSkillType
    {
        FireBall,
        Arrow,

        Max,
    }//! UniqueSkillType

    // 재사용 셀 UpdateData(int refreshType) 의 갱신 종류 (정복자 셀)
    public enum ViewRefreshType
    {
        /// <summary>
        /// The cell switches on (int) of these: ConquerorRefresh 0, RankRefresh 1.
        /// </summary>
        ConquerorRefresh,
        RankRefresh,
    }

}//! : DefineEnum { public enum { }
