using UnityEngine;

public class CommonHeader
{
	static CommonHeader pInstance = null;
	
	//string 관련
	public static readonly string GoldFormat = "{0:#,##0}";

	//url 관련
	public static readonly string rURL = "http://game-server.example/Assassin/";
	
	//게임버전관련.
	public int GameVersion = 18;
	
	//광고관련.
	public string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";
	
	//분당 골드 관련.
	public static readonly int TresureDefaultGold = 20000;
	public static readonly int StoreDefaultBuyGold = 200000;
	
	//보물상자 생성 확률.
	public int TreasureMakePercent = 5;
	public int TreasureGoldOrMagicStone;
	
	//몬스터 광폭화 관련.
	public static readonly int CrazyMonsterPercent = 20;
	public int TreasureActiveMonsterNumber = 2;
	
	//광역기 어뷰즈관련.
	public bool HeroInvincibility;
	
	//Ai 테스트 관련.
	public bool AiSystemFlag = false;
	public bool AIBonusMissileFlag = false;
	
	//티겟 생성 관련(서버 관리?).
	public static readonly int BossTicketCreateTime = 40;
	
	//장비 생성 관련(서버 관리).
	public static readonly int EquipWeapon1CreateTime = 25;
	public static readonly int EquipWeapon2CreateTime = 25;
	public static readonly int EquipArmorCreateTime = 25;
	public static readonly int EquipHelmetCreateTime = 25;
	
	//보물상자 쿨타임.
	public static readonly int TreasureCreateTime = 180;
	
	//시간 포맷.
	public string TimeFormat = "{0:d2}:{1:d2}";
	public string HourTimeFormat = "{0:d2}:{1:d2}:{2:d2}";
	
	//광고 버프 유지 시간(초).
	public int AdBuffTime = 180;
	public int[] AddBuffTime = new int[5] { 60, 60, 60, 60, 60 };

	//부활 스킬 관련.
	public int DieWithFriendHealPercent = 10;
	
	//기절 판정 관련.
	public int HeroStunPercent = 3;
	public int HeroPoisonPercent = 20;
	public float HeroPoisonHpPercent = 0.06f;
	public float HeroStunTime = 1.5f;
	
	//적 칼날 또는 미사일 흡수.
	public int HeroSwordMissileAbsorbPercent = 5;
	
	//몬스터 미사일 속도 상향.
	public float MonsterStraightMissileSpeed = 1.0f;
	
	//몬스터 무적 타임 관련.
	public int MonsterInvinchiblePercent = 1;
	public float MosnterInvinchibleTime = 0.15f;
	public float MonsterSuperInvinchibleTime = 0.30f;
	
	//몬스터 러너 생성 관련.
	public int MonsterRunnerCreatePercent = 20;
	public float MonsterRunnerSecond = 3.0f;
	public float MonsterRunnerAcc = 2.0f;
	
	//몬스터 강공격 관련.
	public int MonsterSuperAttackPercent = 5;
	
	//몬스터 도망 관련.
	public int MonsterEscapePercent = 40;
	
	//몬스터 광폭화 관련.
	public int MonsterAngryPercent = 20;
	public float MonsterAngryAttackAcc = 1.5f;
	
	//몬스터 자폭 관련.
	public float MonsterSuicideBombingHP = 0.1f;
	public int MonsterSuicideBombingPercent = 80;
	
	//몬스터 힐러 관련. 보스스킬에서 사용.
	public int MonsterHealerPercent = 20;
	
	//몬스터 회전베기 몇킬 이후 락 관련.
	public int MonsterSwordLock = 1;
	public int MonsterSwordClear = 5;
	
	//몬스터 몬스터 관련.
	public int MonsterSmallMonsterPercent = 30;
	
	//몬스터 몬스터 리바이벌 관련.
	public int MonsterRevivalPercent = 10;

	public float MonsterAccSpeed = 0.49f;

	//페어리 쿨타임 관련.
	public float RevivalCoolTime = 600.0f; // 계조의 전수.
	
	//페어리 크리버프.
	public float FairyCriticalAttackChancePercent = 20.0f;
	public float FairyCriticalAttackAddPercent = 2.0f;
	public static readonly int FairySuperAttackMaxCount = 20;
	public static readonly float FairySuperAttackAcc = 10.0f;
	
	//적 스킬 지속 시간.
	public float SkillAllMonsterFreezeInScreen = 60;

	public float TouchAttackPossibleTickTime = 0.1f;
	public float TouchHealPossibleTickTime = 0.1f;

	public float SkillAttackUpTime = 60.0f;
	public float SkillAttackSpeedUp = 2.0f;
	public float SkillHeroDefUp = 2.0f;
	public float SkillCriticalUp = 2.0f;
	public float SkillCriticalPercentUp = 2.0f;

	public float DeathAfterLiveAchievementTime = 2.0f;
	public float DeathAfterLiveAchievementPercentMin = 0.2f;
	public float DeathAfterLiveAchievementPercentMax = 0.5f;
	
	//몬스터 발을 화면에 붙히기 위한 스케일 값.
	public float MonsterScaleToGround = 0.04f;
	
	//AI 체력 퍼센트 
	public float AIHealMinPercent = 0.9f;
	
	//AI 공격 퍼센트 
	public float AIAttackMaxPercent = 0.99f;
	
	//AI 업적 업그레이드 시간
	public float AIAutoAchievementTime = 2.0f;
	
	//AI 스탯 업그레이드 시간
	public float AIAutoStatUpgradeTime = 2.0f;

	//AI 장비 업그레이드 시간
	public float AIAutoEquipmenetUpgradeTime = 2.0f;
	
	//AI 스킬 업그레이드 시간
	public float AIAutoSkillUpgradeTime = 2.0f;

	public float AIAutoBonusMissileTime = 0.07f;

	//해머정신 관련
	public float IamJustAngryAlltheTime = 30;

	//배고픔 관련
	public float IamJustHungryAlltheTime = 60;

	//업적중 몬스터 얼리기 관련 활성화 시간.
	public float MonsterAllFreezeTime = 1.0f;

	//보스몬스터 공격력 관련. 보스몬스터 repeat 횟수에 따라 강해진다.
	public float[] BossMonsterAttackAcc = {4.0f,4.5f,5.0f};

	//보스몬스터 체력 관련. 보스몬스터 repeat 횟수에 따라 강해진다.
	public float[] BossMonsterHpAcc = { 20.0f, 23.0f, 30.0f };

	//보스몬스터 스케일 관련. 보스몬스터 repeat 횟수에 따라 강해진다.
	public float[] BossMonstserScaleAcc = { 1.5f, 1.7f, 1.9f };
		
	//용사 스텟 능력치
	public int HeroStatAttackAcc = 220;
	public int HeroStatSwordAttackAcc = 18;
	public int HeroStatHPAcc = 600;
	public int HeroStatDefAcc = 60;
	public float HeroStatCriticalPowerAcc = 1.0f;
	public int HeroStatHealAcc = 50;
	
	//용사 강화 능력치
	public int HeroUpgradeAttackAcc = 2000;
	public int HeroUpgradeSwordAttackAcc = 2000;
	public int HeroUpgradeHpAcc = 2000;
	public int HeroUpgradeDefAcc = 2000;
	public int HeroUpgradeHealAcc = 2000;
	
	//몬스터 골드속도 관련 최소
	public int MonsterGoldMinAcc = 8;
	
	//몬스터 골드속도 관련 최대
	public int MonsterGoldMaxAcc = 16;
	
	//몬스터 체력 1~30웨이브 관련
	public int MonsterHpAcc = 100;
	
	//몬스터 보이드렛 몬스터 존재에 따른 몬스터 캐시의 체력 컨트롤 간격
	//기본 시간(현재 PLAY중인 몬스터들의 체력 컨트롤 간격)
	public float MonsterAttackRepeatValue1 = 0.02f;
	
	//6 ~ 11 wave 몬스터 캐시 컨티롤 시간(보이드렛이 처음 나오는 웨이브)
	public float MonsterAttackRepeatValue6_11 = 0.03f;
	
	//16 ~ 17 wave 몬스터 캐시 컨트롤 시간(보이드렛이 전면에서 나옴) 
	public float MonsterAttackRepeatValue16_17 = 0.07f;
	
	//그 외 몬스터 캐시 컨트롤에 대한 시간
	public float MonsterAttackRepeatValueOther = 0.03f;
	
	//스토리 새로운거 등장
	public float StoryExclamationIconActiveTime = 300.0f;
	public int StoryGap = 10;
	public int StoryShowGap = 100;

	public int[] ReviewPopupViewTime = { 20, 30, 40 };
	public int EquipAdAfterAddItemCount = 5;
	public int[] WaveLockLimit = { 3, 3, 6, 7, 9, 9, 11, 11, 15, 21, 31, 21, 51, 21 };

	//장비 판매관련.
	public int[] BuyEquipGradeAcc = {0, 20, 10, 4, 1};
	public int[] BuyEquipGradeAccMax = { 3000, 4000, 2000, 800, 200 };
	public int BuyEquipCostAcc = 1000;
	public int BuyEquipCostToMagicStone = 1000;
	public int UpgradeEquipCostToMagicStone = 30;
	
	//부활길잡이 관련
	public int RevivalMagicStoneCost = 5;
	
	//보물 상자 마법스톤.
	public int TreasureMagicStoneOpenCost = 5;
	public int TreasurePrevMagicStone = 1;
	public int TreasurePassMagicStone = 3;
	
	//활주로 보물상자 자동획득 관련.
	public float TreasureAccGold = 10.0f;
	public float TreasureMagicAccGold = 20.0f;
	
	//상점 코인팩 구매시 얻는 골드
	public float StoreBuyGoldAcc = 200.0f;
	
	//룬 관련(%).
	public int RuneSPercent = 2;
	public int RuneCPercent = 2;
	public int RuneEPercent = 2;
	public int RuneAPercent = 5;
	public int RuneHPercent = 5;
	public Vector2 RuneGamblePercent = new Vector2(20.0f, 100.0f);
	public int RuneMagicStone = 30;
	public int TicketMagicStone = 10;
	
	//시간 관련.
	public int FairyAttackAccDamageCount = 10;
	public float FairyattackAccDamagePercent = 0.02f;
	public float FairyAttackAccGoldPercent = 10.0f;
	public int FairyHealAccCount = 15;
	public float FairyHealAccPercent = 0.01f;
	public int FairyTipRepeatTime = 60;
	public int FairyTipChildTime = 300;
	public int AutoSkillAllDamageMonsterCount = 3;
	
	//게임 보상 안드로이드.
	public int[] AndroidPackageSalePrevCost = new int[7] { 17940, 50390, 113230, 276460, 6390, 17640, 31540 };
	public int[] AndroidPackageSaleCost = new int[7] { 11000, 33000, 55000, 110000, 3000, 1170, 15000 };

	//게임 보상 IOS.

	public float[] iOSPackageSalePrevCost = new float[8] { 15.37f, 43.18f, 97.03f, 236.89f, 5.48f, 16.48f, 32.50f, 10f };
	public float[] iOSPackageSaleCost = new float[8] { 10.99f, 32.99f, 54.99f, 104.49f, 3.29f, 1.09f, 16.49f, 10f };

	// 확장팩 Android
	public float[] AndroidExtSalePrevCost = new float[8] { 15.37f, 43.18f, 97.03f, 236.89f, 5.48f, 16.48f, 32.50f, 10f };
	public float[] AndroidExtSaleCost = new float[8] { 9.49f, 27.99f, 46.99f, 94.99f, 2.49f, 0.99f, 16.49f, 10f };

	//보스레이드 관련 클리어 레벨.
	public static readonly int BossClearWave = 20;
	
	//배너 팝업 창령기 관련.
	public static readonly int BannerPopupCreateTime = 1800;

	public static readonly int MonsterPoolMaxCount = 150;
	public static readonly float CommonAttackSpeed = 1.5f;
	public static readonly Vector2 EquipmentMaterialValue = new Vector2(10.0f, 50.0f);
	public static readonly float Invincibility = 1.0f;
	public static readonly float InfiniteDungeonCreateTime = 1.0f;
	public static readonly float InfiniteDungeonCreateMonsterIndex = 0.4f;
	
	//컨커러의 신전 관련 진화 능력치_0단계는 표기×
	public static readonly float[] ConquerorEvolutionAbility = new float[5] { 1.0f, 1.5f, 2.0f, 3.0f, 4.0f };
	public static readonly float[] ConquerorPriestEvolutionAbility = new float[5] { 3.0f, 4.0f, 5.0f, 7.0f, 10.0f };
	public static readonly float[] ConquerorPaladinEvolutionAbility = new float[5] { 2.0f, 3.0f, 4.0f, 5.0f, 6.0f };
	
	//컨커러의 신전 관련 악마 몬스터 등장 확률.
	public static readonly int ConquerorDevilPercent = 10;
	//컨커러의 신전 관련 최소 점수
	public static readonly int ConquerorMinPoint = 100;	
	//컨커러의 신전 관련 점수 상승 웨이브 
	public static readonly int ConquerorAccWave = 5;
	//컨커러의 신전 관련 상승 점수 값 
	public static readonly int ConquerorOddPoint = 1;
	
	public static readonly int ConquerorEvenPoint = 2;
	//컨커러의 신전 관련 휴식처 구매 비용
	public static readonly int ConquerorSuperRewardCost = 200;
	//컨커러의 신전 악마의 파괴 진화 횟수
	public static readonly int ConquerorEvolutionLevelMax = 4;
	
	//업적 중 퍼펙트 클리어 조건(1-5 웨이브)
	public static readonly long PerfectClearCondition = 5; 

	//유물 관련
	public static readonly int[] ArtifactSlotLockCondition = new int[8] { 0, 100, 200, 400, 600, 900, 1200, 1600 };
	public static readonly int[] ArtifactSlotOpenCost = new int[8] { 0, 100, 200, 300, 400, 500, 600, 700 };
	public static readonly int ArtifactBuyCost = 200;
	public static readonly int ArtifactBuySaleCost = 160;
	public static readonly int ArtifactBuyBlackgoldCost = 2000;
	public static readonly int[] ArtifactNormalBuyGradePercent = new int[5] { 60, 30, 6, 3, 1 };
	public static readonly int[] ArtifactBestBuyGradePercent = new int[5] { 0, 0, 45, 35, 20 };

	public int PackageCharacterLevelUpCount = 20;

	public static CommonHeader GetInstance()
	{
		if( pInstance == null )
		{
			pInstance = new CommonHeader();
		}
		return pInstance;
	}
}
