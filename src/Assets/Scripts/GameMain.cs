/*
 * GameMain runs the main battle scene and keeps most of its working state in the DataManager
 * singleton. Awake loads saved data, creates the hero and hands UI labels and grids to
 * DataManager; Start prepares the first wave and starts the loading-page sequence. Each frame,
 * Update runs LoadingUpdate and then one of SingleUpdate, BossUpdate or InifiniteDungeonUpdate,
 * chosen by DataManager.eGameMode, and each of these advances DM.m_eGameState. FixedUpdate adds
 * time, scaled by GameSpeed, to the shared counters, and LateUpdate drives the automatic fairy
 * attack and heal. After a normal wave ends, the GameReset coroutine handles rewards, revival, the
 * wave counter and the fade into the next WaveInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using SA.Common.Pattern;
using LitJson;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class GameMain : MonoBehaviour
{
	/// <summary>
	/// Cached DataManager.instance, assigned first in Awake. Nearly every method reads and writes
	/// shared game state through it, so nothing here may run before Awake.
	/// </summary>
	DataManager DM = null;

	/// <summary>
	/// Full-screen sprite. GameReset raises its alpha to 1 to hide a wave change and lowers it back
	/// to 0 once the next wave is set up.
	/// </summary>
	public UISprite m_BlackOut;

	public UILabel m_WaveLabel;

	/// <summary>
	/// Labels of the bottom tab buttons. The Click methods colour the label at the selected index
	/// white and all others dark brown (28,18,16 out of 255). Indices 0 to 5 are Story, Character,
	/// Skill, Equipment, Store and Reborn, in that order.
	/// </summary>
	public UILabel[] m_MainButtonLabels;
	public UILabel m_GoldCountLabel;
	public UILabel m_MagicStoneCountLabel;
	public UILabel m_WaveCountLabel;
	public UILabel m_TotalLevelCountLabel;

	public UILabel m_WaveTitle;
	public UILabel mBlackGoldLabel;
	public GameObject mWaveUIObject, mBlackUIObject;
	public TweenPosition m_TabObject;
	public TweenRotation m_HideButtonTween;

	public GameObject CharacterParent;
	public GameObject MissileParent;

	/// <summary>
	/// realtimeSinceStartup of the last periodic save. Update saves again once more than 10 real
	/// seconds have passed, so the save interval ignores GameSpeed.
	/// </summary>
	float m_fDataSaveTime;

	public GameObject MonsterSpeechBubble;
	public GameObject heroSpeechBubble;

	public UIPanel GaugePanel;
	public GameObject[] NewButton;

	public UILabel NextWaveLabel;
	public UILabel NextWaveTimeLabel;

	public GameObject AutoButton;
	public UILabel AutoButtonLabel;

	public GameObject ReTryButton;
	public UILabel ReTryButtonLabel;

	public GameObject RevivalToAdButton;
	public GameObject RevivalToMagicStoneButton;

	public UILabel PreWaveTimeLabel;

	public GameObject FreeRevivalButton;
	public UILabel FreeRevivalLabe;

	//자동공격
	public UISprite HealButtonSprite;
	public UIButton HealButton;
	public UISprite AttackButtonSprite;
	public UIButton AttackButton;
	public UILabel[] AttackHealLabel;

	//자동진행
	public UISprite AutoCheckSprite;
	public UIButton AutoCheckSpriteButton;
	public GameObject AutoNextWaveSprite;
	public GameObject AutoNextWaveButtonObject;
	public UILabel NextButtonLabel;
	public UILabel NextButtonLabel2;
	/// <summary>
	/// When true, GameReset counts three real seconds after a wave ends and then sets RESTART by
	/// itself. AIProcess forces it on each frame. AutoNextOff, LoadingPageStart and
	/// GameClearAfterTutorial turn it off.
	/// </summary>
	public bool AutoNextFlag;

	//스토리
	public UIReuseGrid StoryGrid;

	public UIReuseGrid SkillGrid;
	public UIReuseScrollView SkillScrollView;
	public SkillButton[] SkillButtonObject;

	//관리
	float TouchAttackTime;
	/// <summary>
	/// The same rate limiter for touch heals. It is used by HealTouchProcess against
	/// TouchHealPossibleTickTime.
	/// </summary>
	float TouchHealTime;

	public StoryTabScript StoryTabObject;
	public StoreTabScript StoreTabObject;

	public UILabel GameSpeedLabel;

	//보스스테이지 선더블로우
	float HeroDeathAfterLiveNowTime;
	public GameObject GameTouchParent;
	public Transform MainCoinParent;
	public Transform NGUICoinParent;

	public UICamera uicameras;
	public Camera cameras;
	/// <summary>
	/// When set, LateUpdate calls AttackTouchProcess every frame, so the attacking fairy acts as if
	/// the button were held. The tick limit in that method still caps the rate.
	/// </summary>
	bool AutoAttackFlag;
	/// <summary>
	/// When set, LateUpdate calls HealTouchProcess every frame, and the healer fairy's completion
	/// listener ignores animation ends while the game is in PLAY.
	/// </summary>
	bool AutoHealFlag;

	//인력인
	public GameObject FlowHero;
	public SkeletonAnimation FlowHeroSAnimation;
	public SkeletonAnimation FlowMonsterSAnimation;
	public UISprite StandardWidget;

	/// <summary>
	/// Set when the player picks a revival option. While it is true, GameReset's loss branch stops
	/// running the five-second revival countdown and only blanks PreWaveTimeLabel. A successful
	/// revival and WaveInit clear it.
	/// </summary>
	bool RevivalButtonClickFlag = false;

	/// <summary>
	/// Real-time mark that GameReset's countdowns measure from. GameReset restamps it when the
	/// revival window closes, and NextWaveButtonProcess restamps it so that toggling auto-next
	/// restarts the three-second count.
	/// </summary>
	private float GameWaitTime;

	//버프
	public GameObject[] BuffButton;
	public UILabel[] BuffButtonLabel;
	public UILabel[] BuffButtonTimeLabel;

	public UILabel[] InfiniteButtonLabels;
	public UILabel[] InfiniteBuffButtonTimeLabels;

	public GameObject[] BuffAddPopup;
	public UILabel[] BuffAddPopupLabel;

	public Collider2D[] GroundCollider2D;

	//문타
	public Transform camTransform;
	/// <summary>
	/// When true, AttackTouchProcess returns at once, which skips both the fairy super attack check
	/// and the touch attack.
	/// </summary>
	public bool SwordNoToMonsterFlag;

	public GameObject AttackerFairy;
	public SkeletonAnimation AttackerFairyAnimation;
	public GameObject HealerFairy;
	public SkeletonAnimation HealerFairyAnimation;

	public BackgroundManager BM;

	//AI
	float TickTime;
	/// <summary>
	/// Hero HP divided by HPMax, last computed by AIProcess or by the early-wave hint code in
	/// SingleUpdate's PLAY case.
	/// </summary>
	float AIAttackHealHpPercent;
	/// <summary>
	/// AI timers. AIProcess grows each one by scaled frame time and runs its action (stat upgrade,
	/// achievement collection, equipment upgrade) once the matching CommonHeader interval is
	/// passed, then clears it.
	/// </summary>
	float AutoUpgradeTickTime;
	float AutoAchievementTickTime;
	float AutoEquipemntTickTime;
	float AutoSkillUpgrade;
	/// <summary>
	/// Grows in both FixedUpdate and AIProcess. When it exceeds AIAutoBonusMissileTime while the
	/// hero is alive in PLAY and a monster exists, a bonus missile is fired from the attacking
	/// fairy, this counter returns to 0 and DM.mFairySuperAttack goes up by one.
	/// </summary>
	public float AutoBonusMissileTime;

	//플레이리워드

	public Animator PlayRewardAnimator;
	public UILabel PlayRewardTimeLabel;
	public GameObject PlayRewardBackLight;

	public GameObject WaveClearObject;
	public GameObject PerfectClearObject;

	public GameObject AchievementPop;
	public UILabel AchievementPopLabel;

	/// <summary>
	/// Wave number saved at the start of GameReset, before a loss moves m_nNowWave back. The
	/// magic-stone, ad and free revivals restore m_nNowWave from it, so the player resumes the wave
	/// they died on.
	/// </summary>
	int LoseBackUpNowStage;

	public GameObject AchievementAutoButton;

	public GameObject[] TabObjects;
	public GameObject TabBackgroundPanel;
	/// <summary>
	/// Step counter for TabLoadProcess. At 0 the coroutine turns every tab on, sets the counter to
	/// 1 and yields one frame. A later run at 1 would turn off every tab except the first.
	/// </summary>
	int InitTickCount = 0;

	public UIToggle StoreToggleObject;
	public UIToggle CharcterToggleObject;
	public UIToggle AchievementToggleObject;

	//스토어
	public UIReuseScrollView StoreScrollView;
	public UIReuseGrid StoreScrollGrid;

	public GameObject SpeechBubble;

	//포션관련
	public GameObject PosionButtonX;
	public GameObject PosionButton;
	public UILabel PosionLabel;
	public UILabel PosionDiscountLabel;
	public GameObject PosionDiscountObject;

	public GameObject InfinitePosionButtonX;
	public GameObject InfinitePosionButton;
	public UILabel InfinitePosionLabel;
	public UILabel InfinitePosionDiscountLabel;
	public GameObject InfinitePosionDiscountObject;

	/// <summary>
	/// Lock covers, one per feature. WaveLimitProcess looks up the unlock wave for index i in
	/// CommonHeader.WaveLockLimit[i].
	/// </summary>
	public GameObject[] WaveLimitLockObject;

	/// <summary>
	/// Stays false until a GameReset run reaches its end. While it is false, the win branch of
	/// GameReset skips rewards and the wave advance, and skips the foreground sweep at the start of
	/// a ten-wave block.
	/// </summary>
	bool FirstPlayFlag = false;

	//패키지
	public GameObject PackageBuyButtonObject;
	public UILabel PackageBuyLabel;

	public Transform m_TransformBossSprite1;
	public Transform m_TransformBossSprite2;

	public TweenPosition m_TweenBossSprite1;
	public TweenPosition m_TweenBossSprite2;

	/// <summary>
	/// Set to 1 by AutoAttackButton, to 0.1 by AutoAttackBuff, and to 0.01 when the attacking fairy
	/// has the auto ability. AutoAttackButton lowers it by 0.1 per press and turns auto attack off
	/// once it reaches zero.
	/// </summary>
	float AutoAttackTime = 1f;
	float AutoHealTime = 1f;

	#region 텍스트세팅
	public GameObject[] TabButtonObjects;
	public GameObject[] LockObjects;
	public Transform TabChildBackground;
	public Transform TabChildBackground2;

	public UILabel AutoButtonNextButtonLabel1_1;

	public UILabel StoryTitleLabel;
	public UILabel CharacterTitleLabel;
	public UILabel SkillTitleLabel;
	public UILabel EquipmentTitleLabel;
	public UILabel StoreTitleLabel;
	public UILabel AchievementLabel;
	public UILabel PackageLabel;

	public UILabel BackCharacterAutoUpgradeLabel;
	public UILabel BackCharacterAutoAchievementGetLabel;
	public UILabel BackHealButtonLabel;
	public UILabel BackAttackButtonLabel;

	public UILabel BackSkillLockLabel;
	public UILabel BackAutoUpLockLabel;
	public UILabel BackPosionLockLabel;
	public UILabel BackBuffLockLabel;

	public UILabel TabStoryLockLabel;
	public UILabel TabSkillLockLabel;
	public UILabel TabEquipmentLockLabel;
	public UILabel TabStoreLockLabel;
	public UILabel TabAchievementLockLabel;
	public UILabel TabRebornLockLabel;

	public UILabel[] LeftTouchLabel;
	public UILabel[] RightTouchLabel;
	public GameObject[] LeftTouchObject;
	public GameObject[] RightTouchObject;

	public GameObject ContinueButton;
	public UILabel ContinuButtonLabel;

	public GameObject HealerBackgroundEffect;
	public GameObject AttackerBackgroundEffect;

	public UILabel PerfectWaveCount;
	#endregion

	/// <summary>
	/// Together with the saved DM.bReviewPopupCompleteFlag, this keeps the review popup from
	/// showing more than once.
	/// </summary>
	bool ReviewPopupFlag = false;

	public GameObject BackgroundButton;

	public GameObject ComebackGoldButton;

	public GameObject BossStageButtonObject;
	public UISprite BossStageButtonSprite;
	public UIButton BossStageButton;
	public UILabel BossStageTicketLabel;

	public GameObject BossTextObject;
	public UILabel BossTextLabel;

	public GameObject LoadingPanel;
	public TweenPosition[] LoadingTweenPos;
	/// <summary>
	/// Real-time mark at the start of a loading-curtain phase. The LoadingFadeIn and INIT states of
	/// every mode wait until the curtain tween duration plus one second has passed since this mark.
	/// </summary>
	float loadingTime;

	public GameObject BossBottomUI;

	/// <summary>
	/// Set at the end of GameReset. On the next Single PLAY frame, SingleUpdate plays the curtain
	/// tweens backwards and clears it, so the curtains open only once per wave.
	/// </summary>
	bool LoadingFinishFlag = false;

	/// <summary>
	/// Root objects of the normal-mode interface. Single INIT shows them all, except index 7 when
	/// there is no comeback reward and index 9 outside the KR country code. Boss INIT hides all of
	/// them, and infinite-dungeon INIT hides all but indices 1 and 2.
	/// </summary>
	public GameObject[] NormalUIParent;
	public UILabel BossBottomUITitleLabel;
	public UILabel BossBottomUIScoreLabel;
	public UILabel BossBottomUIScoreTitleLabel;
	/// <summary>
	/// Last boss score written to the label. BossUpdate rewrites the label only when
	/// DM.BossStageScore differs from it.
	/// </summary>
	long BossScore;
	/// <summary>
	/// Scaled seconds since the boss stage started. FixedUpdate grows it, and boss INIT sets it
	/// back to 0.
	/// </summary>
	float bossStagePlayTime;
	/// <summary>
	/// Play time at which the next boss level-up happens, taken from DM.GetBossStageUpStepTime.
	/// </summary>
	int bossStageUpStepLimitTime;
	/// <summary>
	/// The boss spawned by BossModeMonsterCreate. Each level-up raises its attack.
	/// </summary>
	MonsterObject BossMonsterObject;
	public UILabel BossBottomUIHealLabel;
	public UILabel BossBottomUIAttackLabel;

	public UILabel BossBottomUIPercentLabel;
	public UILabel BossBottomUIBoxLabel;
	public UISprite BossBottomUIPercentSprite;
	/// <summary>
	/// bossStagePlayTime at the last level-up. The progress bar measures from this point to
	/// bossStageUpStepLimitTime.
	/// </summary>
	float bossPlayBackupTime;

	public GameObject BossLockSprite;
	/// <summary>
	/// Last treasure box created by CreateTreasureBox. Boss INIT destroys it if it still exists.
	/// </summary>
	GameObject TreasureBackupObject;
	/// <summary>
	/// Scaled seconds since the last promotion banner. FixedUpdate grows it, and BannerProcess
	/// clears it when a banner is shown.
	/// </summary>
	float PopupCreateTime = 0f;
	/// <summary>
	/// Counts the banners shown. BannerProcess picks the banner's face from whether this count is
	/// odd or even.
	/// </summary>
	int BannerPopupIndex;
	public GameObject MonsterPoolParent;

	public UISprite LoadingPage;
	public TweenAlpha LoadingPageText;
	public TweenPosition LoadingPageSprite;
	public TweenAlpha LoadingPageBackground;
	public GameObject ForegroundBackground;
	public GameObject FairyAuraObject;

	/// <summary>
	/// Set once the opening loading page is gone. OnApplicationPause and the Android back key do
	/// nothing until then.
	/// </summary>
	public bool LoadingCompleteFlag;
	bool LoadingDeleteObject;
	float LoadingDeleteWaitTime;

	public TweenPosition StageRankingNavigatorTP;
	public UILabel StageRankingNavigatorLabel;
	public UILabel StageRankingTitleLabel;
	public UILabel StageRankingScoreLabel;
	public GameObject InfiniteRankingSprite;
	public GameObject NormalRankingSprite;


	public GameObject InfiniteButton;
	public UILabel InfiniteButtonLabel;

	public GameObject InfiniteNavigatorObject;
	public UILabel InfiniteNaviMyScoreLabel;
	public UILabel InfiniteNaviDeadMonsterLabel;

	public TweenPosition InfiniteNewRecordNavigatorTP;
	public UILabel InfiniteNewrecordLabel;

	public GameObject InfiniteBottomObject;
	public SkillButton[] IDSkillButtonObject;
	bool Newrecord = false;
	public UILabel InfiniteUpLabel;

	public GameObject InfiniteLockSprite;

	public UILabel RebornPointLabel;
	public UILabel RebornButtonLabel;
	public GameObject RebornSprite;

	public GameObject ReborningTouchBlockObject;
	/// <summary>
	/// While true, the back key is ignored. LateUpdate waits four real seconds from ReborningTime,
	/// then fades in RebornSprite, clears this flag and hides ReborningTouchBlockObject.
	/// </summary>
	public bool ReborningFlag;
	public float ReborningTime;

	public SubHeroObject WarriorSubObject;
	public SubHeroObject MagicianObject;
	public SubHeroObject ArcherObject;
	public SubHeroObject DevilObject;

	/// <summary>
	/// Step of the opening loading sequence. Start sets Loading1 and LoadingUpdate moves it through
	/// Loading2 to Complete. MainloadingTime holds the real-time mark of the current step.
	/// </summary>
	DefineEnum.MainLoadingState eLoadingState;
	float MainloadingTime;
	/// <summary>
	/// Set by ClickReTryWaveButton so that the next GameReset does not record the replayed wave as
	/// new progress. GameReset clears it at the end.
	/// </summary>
	bool ReTryFlag;
	/// <summary>
	/// Number of waves the last perfect clear skipped ahead. ClickReTryWaveButton subtracts it to
	/// return to the wave that was cleared.
	/// </summary>
	int ReTryBackupWave;

	/// <summary>
	/// Set in GameReset's loss branch. LateUpdate consumes it on the next frame and shows the
	/// default package with 80 percent odds or a sub-hero package with 20 percent.
	/// </summary>
	bool PackagePopupCreateFlag = false;

	/// <summary>
	/// Cooldown timers for the Warrior, Magician and Archer sub characters, in that order.
	/// ConquerorSkillProcess grows them by unscaled frame time, and each mode's INIT sets them back
	/// to 0.
	/// </summary>
	float[] ConquerorSKillCoolTime = new float[3];


	public GameObject BossBubblePopObject;
	public UILabel BossBubblePopLabel;

	public UILabel ConnectRewardLabel;
	public GameObject ConnectRewardObject;

	public GameObject MissionButtonObject;
	public GameObject ArtifactButtonObject;
	public UILabel AtifactButtonLabel;

	public GameObject PlayRewardButtonObject;

	public GameObject DiePackageButtonObject;
	public UILabel RevivalToAdLabel;
	public UILabel RevivalToMagicStoneLabel;
	public UILabel RevivalToFreeLabel;
	public UILabel RevivalPackageLabel;
	public GameObject DieTImeBackgroundObject; 
	public UILabel RevivalTabButtonLabel;

	public UILabel ComebackRewardLabel;
	/// <summary>
	/// Set when MonsterCreateProcess spawns a non-Normal monster during the wave. GameReset uses it
	/// to pick the score increment and whether a reborn player's ranking is sent, then clears it.
	/// </summary>
	bool BossStageFlag = false;

	#region 정책,라이센스
	public GameObject NaverCafeButtonObject;
	#endregion

	/// <summary>
	/// Set when an infinite-dungeon run ends without beating the best score. The next Single INIT
	/// opens the artifact package popup once and clears it.
	/// </summary>
	bool InfiniteDungeonPackageFlag;
	int WorldNumber;
	/// <summary>
	/// Index into vMonsterStat for the next infinite-dungeon monster. It grows by
	/// InfiniteDungeonCreateMonsterIndex per spawn and sets the dungeon level.
	/// </summary>
	float IDMonsterIndex;
	/// <summary>
	/// DM.m_fWaveStartTime at the last infinite-dungeon spawn. The next spawn waits
	/// InfiniteDungeonCreateTime after it.
	/// </summary>
	float IDCreateTime;

	/// <summary>
	/// Two-digit minutes:seconds format, so 5 minutes 7 seconds prints as 05:07.
	/// PlayRewardTimeFormat is the same wrapped in [i] and [-] label markup.
	/// </summary>
	string TimeFormat = "{0:d2}:{1:d2}";
	string PlayRewardTimeFormat = "[i]{0:d2}:{1:d2}[-]";
	/// <summary>
	/// Thousands separators: 1234567 prints as 1,234,567, and 0 prints as 0 because of the trailing
	/// 0 in the pattern.
	/// </summary>
	string GoldFormat = "{0:#,##0}";

	private void GameTextSetting()
	{
		// Called from Start once the popup manager is set up. It gives each label the font for the
		// current language and fills in its localized text.
		HDTextLanguage.TextManager.instance.SetFont(StageRankingNavigatorLabel);
		HDTextLanguage.TextManager.instance.SetFont(StageRankingTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(StageRankingScoreLabel);
		HDTextLanguage.TextManager.instance.SetFont(InfiniteNewrecordLabel);

		HDTextLanguage.TextManager.instance.SetFont(InfiniteNaviMyScoreLabel);
		HDTextLanguage.TextManager.instance.SetFont(InfiniteNaviDeadMonsterLabel);

		HDTextLanguage.TextManager.instance.SetFont(InfiniteUpLabel);
		InfiniteUpLabel.text = HDTextLanguage.TextManager.instance.GetText("RankingUpText");

		StageRankingTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("NormalRankingTitleText");
		StageRankingTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("InfiniteRankingTitleText");
		InfiniteNewrecordLabel.text = HDTextLanguage.TextManager.instance.GetText("NewrecordText");

		HDTextLanguage.TextManager.instance.SetFont(InfiniteButtonLabel);
		InfiniteButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("InfiniteTitleText");

		NextButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("NextButtonLabel");
		HDTextLanguage.TextManager.instance.SetFont(NextButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(AutoButtonNextButtonLabel1_1);
		HDTextLanguage.TextManager.instance.SetFont(ReTryButtonLabel);

		StoryTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Story");
		HDTextLanguage.TextManager.instance.SetFont(StoryTitleLabel);
		CharacterTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Character");
		HDTextLanguage.TextManager.instance.SetFont(CharacterTitleLabel);
		SkillTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Skill");
		HDTextLanguage.TextManager.instance.SetFont(SkillTitleLabel);
		EquipmentTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Equipment");
		HDTextLanguage.TextManager.instance.SetFont(EquipmentTitleLabel);
		StoreTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Store");
		HDTextLanguage.TextManager.instance.SetFont(StoreTitleLabel);
		AchievementLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Achievement");
		HDTextLanguage.TextManager.instance.SetFont(AchievementLabel);
		PackageLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageBanner");
		HDTextLanguage.TextManager.instance.SetFont(PackageLabel);

		HDTextLanguage.TextManager.instance.SetFont(mBlackGoldLabel);

		BackCharacterAutoUpgradeLabel.text = HDTextLanguage.TextManager.instance.GetText("BackCharacterAutoUpgrade");
		HDTextLanguage.TextManager.instance.SetFont(BackCharacterAutoUpgradeLabel);
		BackCharacterAutoAchievementGetLabel.text = HDTextLanguage.TextManager.instance.GetText("BackCharacterAutoAchievement");
		HDTextLanguage.TextManager.instance.SetFont(BackCharacterAutoAchievementGetLabel);
		BackHealButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Heal");
		HDTextLanguage.TextManager.instance.SetFont(BackHealButtonLabel);
		BackAttackButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Attack");
		HDTextLanguage.TextManager.instance.SetFont(BackAttackButtonLabel);

		BossBottomUIHealLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Heal");
		HDTextLanguage.TextManager.instance.SetFont(BossBottomUIHealLabel);
		BossBottomUIAttackLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Attack");
		HDTextLanguage.TextManager.instance.SetFont(BossBottomUIAttackLabel);

		// The lock captions format the Common_WaveOpen text with a wave number. Most numbers are
		// written here directly, while the reborn caption reads WaveLockLimit[13].
		BackSkillLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 9);
		HDTextLanguage.TextManager.instance.SetFont(BackSkillLockLabel);
		BackAutoUpLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 21);
		HDTextLanguage.TextManager.instance.SetFont(BackAutoUpLockLabel);
		BackPosionLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 31);
		HDTextLanguage.TextManager.instance.SetFont(BackPosionLockLabel);
		BackBuffLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 11);
		HDTextLanguage.TextManager.instance.SetFont(BackBuffLockLabel);

		TabStoryLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 6);
		HDTextLanguage.TextManager.instance.SetFont(TabStoryLockLabel);
		TabSkillLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 9);
		HDTextLanguage.TextManager.instance.SetFont(TabSkillLockLabel);
		TabEquipmentLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 15);
		HDTextLanguage.TextManager.instance.SetFont(TabEquipmentLockLabel);
		TabStoreLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 11);
		HDTextLanguage.TextManager.instance.SetFont(TabStoreLockLabel);
		TabAchievementLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), 7);
		HDTextLanguage.TextManager.instance.SetFont(TabAchievementLockLabel);
		TabRebornLockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), CommonHeader.GetInstance().WaveLockLimit[13]);
		HDTextLanguage.TextManager.instance.SetFont(TabRebornLockLabel);

		LeftTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_1");
		HDTextLanguage.TextManager.instance.SetFont(LeftTouchLabel[0]);
		LeftTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_1");
		HDTextLanguage.TextManager.instance.SetFont(LeftTouchLabel[1]);

		RightTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
		HDTextLanguage.TextManager.instance.SetFont(RightTouchLabel[0]);
		RightTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
		HDTextLanguage.TextManager.instance.SetFont(RightTouchLabel[1]);

		ContinuButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Continue");
		HDTextLanguage.TextManager.instance.SetFont(ContinuButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(NextWaveLabel);
		HDTextLanguage.TextManager.instance.SetFont(PosionDiscountLabel);
		HDTextLanguage.TextManager.instance.SetFont(InfinitePosionDiscountLabel);

		HDTextLanguage.TextManager.instance.SetFont(PerfectWaveCount);
		// Shows the Priest conqueror ability cut down to an int. GameReset uses the same value as
		// the most waves a perfect clear can skip.
		PerfectWaveCount.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PerfectClear_Wave"), (int)(DM.GetConquerorAbility(DefineEnum.ConquerorType.Priest)));

		HDTextLanguage.TextManager.instance.SetFont(BossStageTicketLabel);

		HDTextLanguage.TextManager.instance.SetFont(BossBottomUIScoreTitleLabel);
		BossBottomUIScoreTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("BossIngame_ScoreText");

		HDTextLanguage.TextManager.instance.SetFont(RebornPointLabel);
		HDTextLanguage.TextManager.instance.SetFont(RebornButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(BossBubblePopLabel);
		HDTextLanguage.TextManager.instance.SetFont(ConnectRewardLabel);
		HDTextLanguage.TextManager.instance.SetFont(ComebackRewardLabel);

		ConnectRewardLabel.text = HDTextLanguage.TextManager.instance.GetText("ConnectRewardText");
		ComebackRewardLabel.text = HDTextLanguage.TextManager.instance.GetText("OffRewardText");
		BossBubblePopLabel.text = HDTextLanguage.TextManager.instance.GetText("BossButtonBubblePopText");

		HDTextLanguage.TextManager.instance.SetFont(RevivalToAdLabel);
		RevivalToAdLabel.text = HDTextLanguage.TextManager.instance.GetText("RevivalButtonAdText");

		HDTextLanguage.TextManager.instance.SetFont(RevivalToMagicStoneLabel);
		RevivalToMagicStoneLabel.text = HDTextLanguage.TextManager.instance.GetText("RevivalButtonMagicStoneText");
		HDTextLanguage.TextManager.instance.SetFont(RevivalToFreeLabel);
		RevivalToFreeLabel.text = HDTextLanguage.TextManager.instance.GetText("RevivalButtonFreeText");
		HDTextLanguage.TextManager.instance.SetFont(RevivalPackageLabel);
		RevivalPackageLabel.text = HDTextLanguage.TextManager.instance.GetText("PackageBanner");

		HDTextLanguage.TextManager.instance.SetFont(RevivalTabButtonLabel);
		RevivalTabButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("TabButtonRebornText");

		ReTryButtonLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("RetryText"));

		HDTextLanguage.TextManager.instance.SetFont(AtifactButtonLabel);
		// The [i] and [-] around the title are label markup, not part of the localized string.
		AtifactButtonLabel.text = "[i]" + HDTextLanguage.TextManager.instance.GetText("ArtifactTitleText")+"[-]";
    }

    void Awake()
    {
		// The frame-rate target is set before any loading so the whole session runs at 60 fps
		// where the device allows it.
		Application.targetFrameRate = 60;
		DM = DataManager.instance;

		// Registers this object as DM.GM before anything else runs, so code that reaches the scene
		// through DataManager.instance.GM (as LateUpdate and AIProcess do for AttackerFairy) finds
		// this instance.
		DM.GM = this;

		// Copies the scene's "new" badges into DataManager so it can toggle them.
		// DM.NewButtonObject must hold at least NewButton.Length entries.
		for (int i = 0; i < NewButton.Length; i++)
		{
			DM.NewButtonObject[i] = NewButton[i];
		}

		HealerBackgroundEffect.SetActive(false);
		AttackerBackgroundEffect.SetActive(false);

		// Order matters here. Resources load first, then the data reset, the local save read and
		// the data file read, and only then the derived values, so that SkillButtonInitialize sees
		// loaded skill data.
		ResourceManager.GetInstance().GeneralResourceLoad();

		DM.DataAllReset();
		DM.LocalDataRead();
		DM.ReadDataFile(false);
        DM.SetStoryGoldBonus();
        DM.SetSkillInitialize();
        SkillButtonInitialize();
        DM.FairyAbilityInitialize();
	    DM.ConquerorDataUpdate();
	    DM.AchievementInitialize();
	    
	    DM.CoinParent = MainCoinParent;
		// Subscribes SkillButtonInitialize to DataManager's SkillButtonRefreshCallback, so
		// DataManager can rebuild the skill buttons in the current mode's set.
		DataManager.SkillButtonDelegate skill_button_del = new DataManager.SkillButtonDelegate(SkillButtonInitialize);
		DataManager.instance.SkillButtonRefreshCallback += skill_button_del;

		// Creates the single hero under CharacterParent at DataManager.HeroCurrentPosition[0].
		// HeroManager is then cleared and holds only this hero, which the rest of the class always
		// reads as HeroManager[0].
		GameObject HeroObject = Instantiate(Resources.Load("Prefab/Object/Hero01")) as GameObject;

		HeroObject.transform.parent = CharacterParent.transform;
		Util.instance.setPosition(HeroObject, DataManager.instance.HeroCurrentPosition[0]);
		Util.instance.setScale(HeroObject, new Vector3(1f, 1f, 1f));

		// The speech bubble sits under GaugePanel at 0.3 scale. It is kept in SpeechBubble, where
		// SingleUpdate and SpeechBubbleProcess set its text, position and scale.
		GameObject ss = Instantiate(heroSpeechBubble, new Vector3(0, 0, 10f), Quaternion.identity) as GameObject;
		ss.transform.parent = GaugePanel.transform;
		Util.instance.setScale(ss, new Vector3(0.3f, 0.3f, 1f));

	    SpeechBubble = ss;

	    Util.instance.setPosition(AttackerFairy, new Vector3(50, 880, -1f));
	    Util.instance.setPosition(HealerFairy, new Vector3(120, 1000, 0f));

		DM.HeroManager.Clear();
		DM.HeroManager.Add(HeroObject.GetComponent<HeroObject>());

		DM.LocalTime = 0;

		m_GoldCountLabel.text = "0";
		m_MagicStoneCountLabel.text = "0";
		m_WaveCountLabel.text = "0";

		// DataManager writes its currency counters through CountUILabel in the order gold, magic
		// stone, wave.
		DM.CountUILabel[0] = m_GoldCountLabel;
		DM.CountUILabel[1] = m_MagicStoneCountLabel;
		DM.CountUILabel[2] = m_WaveCountLabel;

		DM.StoryGrid = StoryGrid;
		DM.SkillGrid = SkillGrid;

		m_fDataSaveTime = Time.realtimeSinceStartup;
		HeroDeathAfterLiveNowTime = 0;

		// Coins pass through monsters, other coins, UI and Default colliders, and UI colliders
		// pass through each other, so only the remaining layer pairs collide.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Coin"), LayerMask.NameToLayer("Monster"), true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Coin"), LayerMask.NameToLayer("Coin"), true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("UI"), LayerMask.NameToLayer("UI"), true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Coin"), LayerMask.NameToLayer("UI"), true);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Coin"), LayerMask.NameToLayer("Default"), true);

		BuffButtonLabel[0].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoSkill");
		BuffButtonLabel[1].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyAttack");
		BuffButtonLabel[2].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_AutoFairyHeal");
		BuffButtonLabel[3].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_GameSpeed");
		BuffButtonLabel[4].text = HDTextLanguage.TextManager.instance.GetText("buffButtonLabel_Gold2X");

		// The infinite-dungeon buff buttons reuse the five main buff captions, so both sets read
		// the same after a language change.
		InfiniteButtonLabels[0].text = BuffButtonLabel[0].text;
		InfiniteButtonLabels[1].text = BuffButtonLabel[1].text;
		InfiniteButtonLabels[2].text = BuffButtonLabel[2].text;
		InfiniteButtonLabels[3].text = BuffButtonLabel[3].text;
		InfiniteButtonLabels[4].text = BuffButtonLabel[4].text;

		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[0]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[1]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[2]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[3]);
		HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[4]);
		Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "running", true, 3f);
		Util.instance.PlaySpineAnimation(HealerFairyAnimation, "running", true, 2f);

		// Both fairies get Spine completion handlers, which move them back to waiting or running
		// after a one-shot attack animation.
		AttackerFairyAnimation.state.Complete += AttackerFairyAnimationCompleteListener;
		HealerFairyAnimation.state.Complete += HealerFairyAnimationCompleteListener;

		// Every tab starts active. TabLoadProcess, started in Start, later hides the shared tab
		// background.
		for (int i = 0; i < TabObjects.Length; i++)
		{
			TabObjects[i].SetActive(true);
		}

		// With no magic stones, both potion buttons show their X overlay from the start.
		if (DataManager.instance.m_nMagicStone == 0)
		{
			PosionButtonX.SetActive(true);
			InfinitePosionButtonX.SetActive(true);
		}

		// Sets up both skill button sets. IDSkillButtonObject must be at least as long as
		// SkillButtonObject.
		for (int i = 0; i < SkillButtonObject.Length; i++)
		{
			SkillButtonObject[i].InitUseSkill();
			IDSkillButtonObject[i].InitUseSkill();
		}
		AchievementPop.SetActive(false);

		HDSound.SoundManager.instance.Initialize();

		// Waves below 499 use GameBGM and later waves use GameBGM2. WaveInit applies the same rule
		// at every wave.
		if (DataManager.instance.m_nNowWave < 499)
		{
			HDSound.SoundManager.instance.PlayBGM(HDSound.eSound.GameBGM);
		}
		else
		{
			HDSound.SoundManager.instance.PlayBGM(HDSound.eSound.GameBGM2);
		}
		EffectManager.instance.EffectInitialize();

		#region 텍스트세팅
		HDTextLanguage.TextManager.instance.SetFont(m_WaveLabel);

		HDTextLanguage.TextManager.instance.SetFont(m_GoldCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(m_MagicStoneCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(m_WaveCountLabel);
		HDTextLanguage.TextManager.instance.SetFont(m_TotalLevelCountLabel);

		HDTextLanguage.TextManager.instance.SetFont(m_WaveTitle);

		HDTextLanguage.TextManager.instance.SetFont(NextWaveLabel);
		HDTextLanguage.TextManager.instance.SetFont(NextWaveTimeLabel);

		HDTextLanguage.TextManager.instance.SetFont(AutoButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(RevivalToAdLabel);
		HDTextLanguage.TextManager.instance.SetFont(RevivalToMagicStoneLabel);

		HDTextLanguage.TextManager.instance.SetFont(PreWaveTimeLabel);

		for (int i = 0; i < AttackHealLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(AttackHealLabel[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(NextButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(NextButtonLabel2);

		HDTextLanguage.TextManager.instance.SetFont(GameSpeedLabel);

		for (int i = 0; i < BuffButtonLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(BuffButtonLabel[i]);
		}

		for (int i = 0; i < BuffButtonTimeLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(BuffButtonTimeLabel[i]);
		}

		for (int i = 0; i < BuffAddPopupLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(BuffAddPopupLabel[i]);
		}

		for (int i = 0; i < InfiniteButtonLabels.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(InfiniteButtonLabels[i]);
		}

		for (int i = 0; i < BuffAddPopupLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(InfiniteBuffButtonTimeLabels[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(PlayRewardTimeLabel);
		HDTextLanguage.TextManager.instance.SetFont(AchievementPopLabel);

		HDTextLanguage.TextManager.instance.SetFont(PosionLabel);
		HDTextLanguage.TextManager.instance.SetFont(InfinitePosionLabel);
		HDTextLanguage.TextManager.instance.SetFont(PosionDiscountLabel);
		HDTextLanguage.TextManager.instance.SetFont(InfinitePosionDiscountLabel);

		HDTextLanguage.TextManager.instance.SetFont(PackageBuyLabel);
		#endregion

		HDTextLanguage.TextManager.instance.SetFont(AutoButtonNextButtonLabel1_1);

		#region 텍스트세팅

		HDTextLanguage.TextManager.instance.SetFont(StoryTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(CharacterTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(EquipmentTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(StoreTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(AchievementLabel);
		HDTextLanguage.TextManager.instance.SetFont(PackageLabel);

		HDTextLanguage.TextManager.instance.SetFont(BackCharacterAutoUpgradeLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackCharacterAutoAchievementGetLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackHealButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackAttackButtonLabel);

		HDTextLanguage.TextManager.instance.SetFont(BackSkillLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackAutoUpLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackPosionLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(BackBuffLockLabel);

		HDTextLanguage.TextManager.instance.SetFont(TabStoryLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabSkillLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabEquipmentLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabStoreLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(TabAchievementLockLabel);

		for (int i = 0; i < LeftTouchLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(LeftTouchLabel[i]);
		}

		for (int i = 0; i < RightTouchLabel.Length; i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(RightTouchLabel[i]);
		}

		HDTextLanguage.TextManager.instance.SetFont(ContinuButtonLabel);

		NextWaveLabel.text = HDTextLanguage.TextManager.instance.GetText("AutoAdvanceText");
		#endregion

		// The monster pool is built and then emptied, so the first wave starts with no active
		// monsters.
		DM.MonsterPoolInitialize();
		DM.MonsterPoolClear();

		// Parks the foreground at x 2000, the starting point of ForebackgroudProcess's sweep,
		// which moves it from there to -1280.
		Util.instance.setPosition(ForegroundBackground, new Vector3(2000, 640, -1));
		Util.instance.setScale(ForegroundBackground, new Vector3(1, 1, 1));

		// RebornPointLabel is filled in Awake. GameTextSetting sets its font later, in Start.
		RebornPointLabel.text = string.Format(CommonHeader.GoldFormat, DM.ConquerorPoint);
		RebornButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("RebornButtonText");
	}
    // Use this for initialization
    private void Start()
    {
		DM.StoreCellRefresh = false;

	    // SubCharInitialize with no argument (Max) places and hides all four sub characters.
	    // Artifacts and skills are then refreshed, and WaveInit(true) builds the first wave
	    // without unlock effects.
	    SubCharInitialize();
	    DM.ArtifactAbilityAllRefresh();
        DM.SetSkillInitialize();
        WaveInit(true);
		
		// WaveInit set PLAY in Single mode. Start sets NONE instead, so the first wave waits on
		// the main screen until the player starts it.
		DM.m_eGameState = DefineEnum.GameState.NONE;
		DM.m_eGameResultType = DefineEnum.GameResultType.WIN;
		
		AutoButton.SetActive(true);
		
		// m_nNowWave / 10 is integer division, so wave 25 gives index 2 before CeilToInt is
		// applied.
		int percent = DM.GetStoryMissionPercent(Mathf.CeilToInt(DM.m_nNowWave / 10));
		NextButtonLabel2.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextButtonLabel2"), percent);

		ReTryButton.SetActive(false);

		// Players who have passed wave 20 start with the auto-next countdown sprite hidden.
		if (DataManager.instance.mHighRevivalWave > 20)
		{
			AutoNextWaveSprite.SetActive(false);
		}

		DM.BuffItemActiveInitialize();

		StartCoroutine("FairyMovement");

		// Starts the play-reward countdown unless every play reward has been claimed, in which
		// case the ready label and glow are shown.
		if (!DM.PlayRewardAllCompleteFlag)
			StartCoroutine(PlayReward());
		else
		{
			PlayRewardTimeLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardText");
			HDTextLanguage.TextManager.instance.SetFont(PlayRewardTimeLabel);

			PlayRewardBackLight.SetActive(true);
		}

		// Sets the alpha of both weapon slots on the flow hero's skeleton to 0, so the small
		// progress-bar hero shows no weapons.
		FlowHeroSAnimation.skeleton.FindSlot("weapon1").a = 0f;
		FlowHeroSAnimation.skeleton.FindSlot("weapon2").a = 0f;

		// Started with StartCoroutine, so the tab activation and the background hiding happen on a
		// later frame than the rest of Start.
		StartCoroutine(TabLoadProcess());

		if (!DataManager.instance.m_bTutorialProgress[0])
		{
			TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part1);
		}

		HDStore.StoreManager.instance.SetPurchaseDelegate();

		DormeBex.PopupManager.instance.PopupSetting();

		GameTextSetting();

		// Selects the Character tab, and ClickCharacterStatButton runs its usual highlight, list
		// refresh and logging.
		CharcterToggleObject.Set(true,true);
		ClickCharacterStatButton();

		// A pending comeback reward shows its button only if at least one whole minute has passed
		// between the current NTP time and the stored ServerRealTime. Otherwise the reward is
		// dropped.
		if (DataManager.instance.ComebackRewardFlag)
		{
			if ((int)EvriRen.NTPClient.CurrentTime().Subtract(DataManager.instance.ServerRealTime).TotalMinutes >= 1)
			{
				ComebackGoldButton.SetActive(true);
			}
			else
			{
				ComebackGoldButton.SetActive(false);
				DataManager.instance.ComebackRewardFlag = false;
			}
		}
		else
		{
			ComebackGoldButton.SetActive(false);
		}

		// Boss ticket rule. mHighRevivalWave 250 gives ceil(2.5)+1 = 4, so entry 2 of
		// vWorldBossMonsterInfo is read. The count turns red when the player holds at least twice
		// that entry's nNeedTicketValue.
		int nBossStageIndex = Mathf.CeilToInt((float) DM.mHighRevivalWave/100)+1;
		int ticket = DataManager.instance.vWorldBossMonsterInfo[nBossStageIndex-2].nNeedTicketValue*2;

		if (DM.BossTicket >= ticket)
			BossStageTicketLabel.text = "[FF0000]x" +DM.BossTicket+"[-]";
		else
			BossStageTicketLabel.text = "[FFFFFF]x" +DM.BossTicket+"[-]";

		// The boss bubble prompt appears when the player holds 10 or more tickets.
		BossBubblePopObject.SetActive(DM.BossTicket >= 10);

		LeftTouchObject[0].SetActive(false);
		LeftTouchObject[1].SetActive(false);
		RightTouchObject[0].SetActive(false);
		RightTouchObject[1].SetActive(false);

		// The left curtain starts one sprite width to the left and the right curtain one width
		// plus one pixel to the right, just outside each edge.
		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);

		DM.FairyAttackSpriteChange();

		// Highlights index 1, the Character tab, matching the tab selected just above.
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 1) {
				m_MainButtonLabels[i].color = new Color(1f,1f,1f);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}

		// The retry backup starts at the current wave. GameReset overwrites it with the skip size
		// after a perfect clear.
		ReTryBackupWave = DM.m_nNowWave;
		StoreTabObject.AddList();

		// A reborn ranking is sent only once some conqueror points have been earned. The
		// auto-reward request needs a non-empty UniqueID.
		if (DataManager.instance.AccConquerorPoint != 0)
		{
			Web_RegistRebornRanking rebornRankingWeb = new Web_RegistRebornRanking(null);
			HDNetwork.NetworkManager.instance.Web_Request(rebornRankingWeb);
		}

		ConnectRewardObject.SetActive(false);
		if (!string.IsNullOrEmpty(DM.UniqueID))
		{
			Web_AutoReward autoReward = new Web_AutoReward(null);
			HDNetwork.NetworkManager.instance.Web_Request(autoReward);
		}

		// The next-wave caption shows the current wave number through the NextChallange format.
		AutoButtonNextButtonLabel1_1.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextChallange"), DataManager.instance.m_nNowWave);

		// Until the player has passed wave 5 or has been reborn, the auto-next controls stay
		// hidden. GameReset and NextWaveButtonProcess apply the same rule.
		if (DM.mHighRevivalWave <= 5 && DM.mRevivalCount == 0)
		{
			NextWaveLabel.gameObject.SetActive(false);
			AutoCheckSprite.gameObject.SetActive(false);
			AutoNextWaveButtonObject.SetActive(false);
		}
		
		DM.ArtifactSlotInfoCheck();
		DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.ARTIFACT, DataManager.instance.ArtifactBuyPossibleCheck());

		// From here Update's LoadingUpdate runs the loading page: half a second in Loading1, then
		// two more seconds in Loading2.
		eLoadingState = DefineEnum.MainLoadingState.Loading1;
		MainloadingTime = Time.realtimeSinceStartup;
	}

	IEnumerator AdmobView()
	{
		// Waits for AdmobLoadedFlag and shows one interstitial. It gives up after 10 seconds of
		// accumulated deltaTime, which ignores GameSpeed.
		float WaitingTime = 0f;
		while (true)
		{
			if (DataManager.instance.AdmobLoadedFlag)
			{
				AndroidAdMobController.Instance.ShowInterstitialAd();
				break;
			}
			else
			{
				WaitingTime += Time.deltaTime;
				if (WaitingTime >= 10)
					break;
			}

			yield return null;
		}
	}

	IEnumerator WelcomePopup(bool isStoryPopup = false)
	{
		// The one-second delay lets the loading page finish before any popup opens.
		yield return new WaitForSeconds(1f);

		if (!isStoryPopup)
		{
			// Offers at most one package, and only when the purchase system is initialized. The
			// checks run in the order 6, 5, 4, and each needs the package unbought and its
			// fairy-package condition met.
			if (Purchaser.Instance.IsInitialized())
			{
				if (!DM.vPackageProductData[6].bPackageBuyFlag && DM.GetFairyPackage2BuyPossible())
				{
					GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup, DefineEnum.PopupAddType.Overlap);
					popup.GetComponent<PackagePopup>().PackageSetting(DM.vPackageProductData[6]);
				}
				else if (!DM.vPackageProductData[5].bPackageBuyFlag && DM.GetFairyPackage2BuyPossible())
				{
					GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup, DefineEnum.PopupAddType.Overlap);
					popup.GetComponent<PackagePopup>().PackageSetting(DM.vPackageProductData[5]);
				}
				else if (!DM.vPackageProductData[4].bPackageBuyFlag && DM.GetFairyPackageBuyPossible())
				{
					GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup, DefineEnum.PopupAddType.Overlap);
					popup.GetComponent<PackagePopup>().PackageSetting(DM.vPackageProductData[4]);
				}
			}

			// Random.Range(0, 100) returns 0 to 99, so the zombie-styled banner shows half the
			// time and the default banner otherwise.
			int type = UnityEngine.Random.Range(0, 100);

			if (type < 50)
			{
				GameObject screenshotPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BannerPopup, DefineEnum.PopupAddType.Overlap);
				screenshotPopup.GetComponent<BannerPopup>().zombieSetting();
			}
			else
			{
				DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BannerPopup, DefineEnum.PopupAddType.Overlap);
			}

			// On the KR country code, GLink's home screen opens right after the banners.
			if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
			{
				GLink.sharedInstance().executeHome();
				GLink.sharedInstance().setShowWidgetWhenUnloadSDK(false);
			}
		}
		else
		{
			// On the first play only, the story popup opens at its first entry instead of the
			// package and banner popups.
			GameObject StoryPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.StoryPopup, DefineEnum.PopupAddType.Overlap);
			StoryPopup.GetComponent<StoryPopup>().StorySetting(0);
		}
	}

	void LoadingUpdate()
	{
		// The opening loading sequence, driven each frame by Update. Each step waits on real time
		// from MainloadingTime, so it ignores GameSpeed and pause.
		switch (eLoadingState)
		{
			case DefineEnum.MainLoadingState.Loading1:
				if (Time.realtimeSinceStartup - MainloadingTime < 0.5f)
					return;

					// After 0.5 s, all effects are started, the wave title is hidden and the
					// loading page's text, sprite and background tweens begin.
					EffectManager.instance.PlayAllEffect();
					m_WaveTitle.alpha = 0f;
					m_WaveTitle.gameObject.SetActive(false);
				// The slide target is half the background width plus half the sprite width along
				// x. For a 720-wide background and a 200-wide sprite it is 460.
				LoadingPageSprite.to = new Vector3(LoadingPageBackground.gameObject.GetComponent<UISprite>().width * 0.5f + LoadingPageSprite.gameObject.GetComponent<UISprite>().width * 0.5f, 0f, 0f);
				LoadingPageText.Play();
				LoadingPageSprite.Play();
				LoadingPageBackground.Play();

				MainloadingTime = Time.realtimeSinceStartup;
				eLoadingState = DefineEnum.MainLoadingState.Loading2;
			break;

			case DefineEnum.MainLoadingState.Loading2:
				// After another 2 s the page is hidden, the indicator is cleared and
				// LoadingCompleteFlag is set. The welcome popup follows, and a first play also
				// gets 50000 gold and the story popup.
				if (Time.realtimeSinceStartup - MainloadingTime < 2f)
					return;

				LoadingPage.gameObject.SetActive(false);

				Indicator.instance.SetIndicator(false);
				LoadingCompleteFlag = true;
				if (DM.m_bFirstPlayFlag)
				{
					StartCoroutine(WelcomePopup(true));
					DM.m_bFirstPlayFlag = false;

					DM.StoreAndAchievAddGold(50000);
				}
				else
					StartCoroutine(WelcomePopup());

				// Complete has no case in the switch, so later calls return without doing
				// anything.
				eLoadingState = DefineEnum.MainLoadingState.Complete;
			break;
		}
	}

	private IEnumerator DeleteObject()
	{
		// The same two steps as LoadingUpdate, written as a coroutine with 0.5 s and 0.6 s waits.
		yield return new WaitForSeconds(0.5f);

		EffectManager.instance.PlayAllEffect();
		m_WaveTitle.alpha = 0f;
		m_WaveTitle.gameObject.SetActive(false);

		LoadingPageSprite.to = new Vector3(LoadingPageBackground.gameObject.GetComponent<UISprite>().width * 0.5f + LoadingPageSprite.gameObject.GetComponent<UISprite>().width * 0.5f, 0f, 0f);

		LoadingPageText.Play();
		LoadingPageSprite.Play();
		LoadingPageBackground.Play();

		yield return new WaitForSeconds(0.6f);

		LoadingPage.gameObject.SetActive(false);

		Indicator.instance.SetIndicator(false);

		LoadingCompleteFlag = true;
		if (DM.m_bFirstPlayFlag)
		{
			StartCoroutine(WelcomePopup(true));
			DM.m_bFirstPlayFlag = false;
			DM.StoreAndAchievAddGold(50000);
		}
		else
			StartCoroutine(WelcomePopup());
	}

	public void WaveInit(bool FirstFlag = false)
	{
		// Resets the data for one wave: hero, counters, story and equipment lists, and play
		// rewards. Then come the background, state, progress bar, fairy automation, potion labels,
		// locks, music, monster resources and tutorial hints. With FirstFlag, the attack and heal
		// buttons stay off and no unlock effects play.
		DM.GameResetDataInit();
		DM.GameHeroDataInit(false, FirstFlag);
		DM.GameUICountLabelInit();
		DM.Storyinitialize();
		StoryTabObject.AddList();
		DM.EquipmentInitialize();
		DM.PlayRewardInitialize();

		// One background per 100 waves, looping every 1000. Integer division maps waves 1 to 100
		// to background 1, 101 to background 2, 1000 to 10 and 1001 back to 1.
		BM.ChangeBackground((DM.m_nNowWave-1) % 1000 / 100 + 1);

		// Only Single mode starts in PLAY here. The boss and infinite modes set their own states.
		if (DM.eGameMode == DefineEnum.GameMode.Single)
		{
			DM.m_eGameState = DefineEnum.GameState.PLAY;
		}

		if (FirstFlag)
		{
			DM.AttackHealActiveSetting(false);
		}
		else
		{
			DM.AttackHealActiveSetting(true);
		}

		//보스스테이지 선더블로우
		WorldNumber = (DM.m_nNowWave-1) % 1000 / 100 + 1;

		DM.WaveTestValue = DM.m_nNowWave;
		DM.m_bStoryShowFlag = false;
		HeroDeathAfterLiveNowTime = 0;
		DM.m_fWaveStartTime = 0;

		// Position of the flow hero on the progress bar. Waves ending in 00 sit at the full
		// StandardWidget width and waves ending in 01 at 0. Any other wave sits at width × (wave %
		// 100) / (StoryGap × 10).
		int prage = DM.m_nNowWave % 100;
		float dadTempX = 0f;
		float fStandardX = StandardWidget.width;

		if (prage == 0)
			dadTempX = fStandardX;
		else if (prage == 1)
			dadTempX = 0f;
        else
            dadTempX = fStandardX * ((float)(DM.m_nNowWave % 100) / (float)(CommonHeader.GetInstance().StoryGap * 10));

        Util.instance.PlaySpineAnimation(FlowHeroSAnimation, "running", true);

		// Turns the flow hero to face left when it must walk back, as after a loss that moves the
		// wave down.
		if (FlowHero.transform.localPosition.x > dadTempX)
			FlowHero.transform.eulerAngles = new Vector3(0f, -180f, 0f);

		StartCoroutine(Util.instance.MoveToPosition(FlowHero, FlowHero.transform.localPosition, new Vector3(dadTempX, -15.04f), 1.8f));

		// Fires after the same 1.8 s the move takes, so the hero switches to its waiting pose and
		// faces forward when it arrives.
		Util.instance.WaitAfterCallback(1.8f, EndMoveAnimation);

		RevivalButtonClickFlag = false;
		// A nonzero AutoHeal fairy ability keeps the healer on auto at every wave. The attacking
		// fairy's auto mode is checked the same way, using the Attaker fairy's AutoHeal value.
		if (DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AutoHeal) != 0)
		{
			AutoHealFlag = true;
			AutoHealTime = 0.1f;
		}

		if (DM.GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.AutoHeal) != 0)
		{
			AutoAttackFlag = true;
			AutoAttackTime = 0.01f;
		}

		// The potion discount display resets to x3 each wave. MagicPosionClick changes these
		// labels as the cost drops.
		PosionDiscountObject.SetActive(false);
		InfinitePosionDiscountObject.SetActive(false);

		PosionLabel.text = "x3";
		InfinitePosionLabel.text = "x3";

		WaveLimitProcess(FirstFlag);

		// Chooses the BGM by wave: below 499 uses GameBGM, otherwise GameBGM2.
		if (DataManager.instance.m_nNowWave < 499)
		{
			HDSound.SoundManager.instance.PlayBGM(HDSound.eSound.GameBGM);
		}
		else
		{
			HDSound.SoundManager.instance.PlayBGM(HDSound.eSound.GameBGM2);
		}

		ResourceManager.GetInstance().GameStartMonsterObjectInitialize();
        DataManager.instance.UseMonsterSkeletonDataLoad();

        // Tutorial hint for players whose best wave is under 6. An even best wave uses the Part112
        // text and an odd one the Part2 text. The right-side attack hint is shown and the left
        // heal hint hidden.
        if (DataManager.instance.mHighRevivalWave < 6)
        {
            if (DataManager.instance.mHighRevivalWave % 2 == 0)
            {
                RightTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part112_1_2");
                RightTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part112_1_2");
            }
            else
            {
                RightTouchLabel[0].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
                RightTouchLabel[1].text = HDTextLanguage.TextManager.instance.GetText("Tutorial_Part2_1_2");
            }

            RightTouchObject[0].SetActive(true);
            RightTouchObject[1].SetActive(true);
            LeftTouchObject[0].SetActive(false);
            LeftTouchObject[1].SetActive(false);
        }
    }

	public void PlayRewardNextProcess()
	{
		// Called after a play reward is claimed. It restarts the countdown for the next reward, or
		// shows the ready label and glow when none remain.
		if (!DM.PlayRewardAllCompleteFlag)
			StartCoroutine(PlayReward());
		else
		{
			PlayRewardTimeLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardText");
			PlayRewardBackLight.SetActive(true);
		}
	}
	void EndMoveAnimation()
	{
		// Callback at the end of WaveInit's flow-hero move. It returns the hero to the waiting
		// loop and its default facing.
		Util.instance.PlaySpineAnimation(FlowHeroSAnimation, "waiting", true);

		if (FlowHero != null)
			FlowHero.transform.eulerAngles = new Vector3(0f, 0f, 0f);

	}

	public void WaveLimitProcess(bool FirstFlag = false)
	{
		// The unlock wave is the higher of mHighRevivalWave and m_nLastPlayWave once the player
		// has been reborn, and m_nLastPlayWave before that. With revivals 1, high 120 and last 80,
		// HighWave is 120.
		int HighWave = 0;

		if(DM.mRevivalCount > 0)
		{
			if (DM.mHighRevivalWave >= DM.m_nLastPlayWave)
			{
				HighWave = DM.mHighRevivalWave;
			}
			else
			{
				HighWave = DM.m_nLastPlayWave;
			}
		}
		else
		{
			HighWave = DM.m_nLastPlayWave;
		}

		// Only locks whose WaveLockLimit is at or below HighWave are touched, so this method opens
		// features and never closes them. The effect and sound play only on an actual change and
		// never with FirstFlag.
		for (int i = 0; i < WaveLimitLockObject.Length ; i++)
		{
			if (CommonHeader.GetInstance().WaveLockLimit[i] <= HighWave)
			{
				switch (i)
				{
					// Index 0 works the other way round: its object is switched on, not off, and
					// only outside PLAY.
					case 0:
						if (DM.m_eGameState != DefineEnum.GameState.PLAY)
						{
							if(!WaveLimitLockObject[i].activeSelf && !FirstFlag)
							{
								EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform);
								HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);
							}
								
							WaveLimitLockObject[i].SetActive(true);
						}
							
					break;

					// Index 9 is left as it is even when its wave is reached.
					case 9:
						break;

					// These three play their unlock effect only while the tab panel is hidden
					// (m_bHideFlag).
					case 5:
					case 6:
					case 10:
						if (WaveLimitLockObject[i].activeSelf && DM.m_bHideFlag && !FirstFlag)
						{
							EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform);
							HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);
						}
						WaveLimitLockObject[i].SetActive(false);
						break;

					// The boss lock uses BossLockSprite rather than its WaveLockLimit object, and
					// opens the BossStageOpenPopup the first time it unlocks.
					case 11:
						if(BossLockSprite.activeSelf && !FirstFlag)
						{
							EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, WaveLimitLockObject[i].transform);
							HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);

							DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BossStageOpenPopup, DefineEnum.PopupAddType.Overlap);
						}
						BossLockSprite.SetActive(false);
						break;

					// The infinite dungeon works the same way with InfiniteLockSprite and
					// InfiniteStageOpenPopup.
					case 12:
						if (InfiniteLockSprite.activeSelf && !FirstFlag)
						{
							EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, WaveLimitLockObject[i].transform);
							HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);

							DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.InfiniteStageOpenPopup, DefineEnum.PopupAddType.Overlap);
						}
						InfiniteLockSprite.SetActive(false);
						break;
					
					// Index 13 places its effect on LockObjects[11] rather than LockObjects[13].
					case 13:
						if (WaveLimitLockObject[i].activeSelf && !FirstFlag)
						{
							EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[11].transform);
							HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);
						}
						WaveLimitLockObject[i].SetActive(false);
						break;

					// Unlocking index 3 also shows AchievementLabel.
					case 3:
						if (WaveLimitLockObject[i].activeSelf && !FirstFlag)
						{
							EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform);
							HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);
						}
						AchievementLabel.gameObject.SetActive(true);
						WaveLimitLockObject[i].SetActive(false);
						break;

					default:
						if (WaveLimitLockObject[i].activeSelf && !FirstFlag)
						{
							EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, LockObjects[i].transform);
							HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press, false, 0.5f, 1f);
						}
						WaveLimitLockObject[i].SetActive(false);
						break;
				}
				
			}
		}
	}

	IEnumerator PlayReward()
	{
		// Counts down to the next play reward. DM.PlayRewardTime is grown by FixedUpdate in scaled
		// time. With 125 s left the label reads 02:05.
		float SpareTime = 0;
		PlayRewardBackLight.SetActive(false);

		while(DM.PlayRewardTime < DM.NowPlayRewardData(0).nPlayTime)
		{
			SpareTime =  DM.NowPlayRewardData(0).nPlayTime - DM.PlayRewardTime;
			TimeSpan time = TimeSpan.FromSeconds(SpareTime);

			PlayRewardTimeLabel.text = string.Format(PlayRewardTimeFormat, time.Minutes, time.Seconds);
			yield return null;
		}

		// The loop ends once PlayRewardTime reaches the reward's nPlayTime. The label then
		// switches to the claim text and the glow turns on.
		PlayRewardTimeLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardGetText");
		PlayRewardBackLight.SetActive(true);

	}

	IEnumerator WaveClearAnimationPlay(bool perfect = false)
	{
		float fTime = 0f;

		// Records the mode at the start, so that leaving the mode during the 2.5 s display does
		// not set an END or Result state in the new mode.
		DefineEnum.GameMode mode = DataManager.instance.eGameMode;

		// For players past wave 20, a perfect clear shows the perfect banner and drops bonus
		// coins, unless the wave ends in 9. Coin count is m_nWaveInMinGoldCount × 2 / 20 in
		// integer math, so 100 gives 10.
		if (perfect && DataManager.instance.mHighRevivalWave > 20)
		{
			if (DM.m_nNowWave % 10 == 9)
			{
				WaveClearObject.SetActive(true);
				PerfectClearObject.SetActive(false);
			}
			else
			{
				PerfectClearObject.SetActive(true);

                DM.BossCreateCoin(new Vector3(DM.HeroManager[0].transform.localPosition.x + 0.35f, DM.HeroManager[0].transform.localPosition.y + 0.1f, 0f), DM.m_nWaveInMinGoldCount*2/20, 2);
            }
		}
		else
		{
			WaveClearObject.SetActive(true);
		}

		EffectManager.instance.PlayEffect(DefineEnum.EffectType.GameClearEffect, WaveClearObject.transform.localPosition);
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Song_02);

		// Runs about 2.5 s by adding fixedDeltaTime once per rendered frame.
		while (fTime < 2.5f)
		{
			float seconds = Time.fixedDeltaTime;
			fTime+= seconds;
			yield return null;
		}

		PerfectClearObject.SetActive(false);
		WaveClearObject.SetActive(false);

		if (DataManager.instance.eGameMode == mode)
		{
			// Single mode goes to END, which SingleUpdate turns into WAIT and GameReset. The boss
			// mode goes to Result, which opens its result popup.
			if (DataManager.instance.eGameMode == DefineEnum.GameMode.Single)
			{
				DM.m_eGameState = DefineEnum.GameState.END;
			}
			else
			{
				DM.m_eGameState = DefineEnum.GameState.Result;
			}
		}
	}

	IEnumerator FairyMovement()
	{
		// Bobs the healer fairy on a sine wave of amplitude 0.008 that repeats every 2 s of scaled
		// time. At moveTime 0.5 it sits 0.008 above its start. It runs for the life of the object.
		float moveTime = 0f;
		Vector3 StartPosition = HealerFairy.transform.localPosition;

		float percent = 0;
		while (true)
		{
			percent = moveTime / 1f;

			double newRad = Math.Sin(180 * percent / 180 * Math.PI) * 0.008f;

			moveTime += Time.deltaTime * DM.GameSpeed;

			HealerFairy.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y + (float)newRad, StartPosition.z);

			yield return null;
		}
	}

	IEnumerator TitlePlay()
	{
		float Animationtime = 0f;
		Transform trans = m_WaveTitle.gameObject.transform;
		// Shows "Wave N". It fades in and grows from 1 to 1.5 over 0.5 s, holds 2 s, then shrinks
		// and fades out over 0.1 s, all in scaled time.
		m_WaveTitle.text = "Wave " + DM.m_nNowWave;

		m_WaveTitle.alpha = 0f;
		m_WaveTitle.gameObject.SetActive(true);

		while (Animationtime < 0.5f)
		{
			Animationtime += Time.deltaTime * DM.GameSpeed;
			m_WaveTitle.alpha = (Animationtime / 0.5f);
			trans.localScale = new Vector3(1f + 0.5f * m_WaveTitle.alpha, 1f + 0.5f * m_WaveTitle.alpha, 0f);
			yield return null;
		}

		m_WaveTitle.alpha = 1f;
		trans.localScale = new Vector3(1.5f, 1.5f, 0f);

		Animationtime = 0f;
        while (Animationtime < 2f)
		{
			Animationtime += Time.deltaTime * DM.GameSpeed;
			yield return null;
		}

		Animationtime = 0f;
		while (Animationtime < 0.1f)
		{
			Animationtime += Time.deltaTime * DM.GameSpeed;
			m_WaveTitle.alpha = 1f - (Animationtime / 0.1f);
			trans.localScale = new Vector3(1.5f - 0.5f * (Animationtime / 0.1f), 1.5f - 0.5f * (Animationtime / 0.1f), 0f);
			yield return null;
		}
		trans.localScale = new Vector3(1f, 1f, 0f);
		m_WaveTitle.alpha = 0f;
		m_WaveTitle.gameObject.SetActive(false);
	}

	IEnumerator TabLoadProcess()
	{
		// On the first run the tabs are turned on again and the coroutine waits one frame, then
		// falls through to hide the tab background.
		if (InitTickCount == 0)
		{
			InitTickCount = 1;
			for (int i = 0; i < TabObjects.Length; i++)
			{
				TabObjects[i].SetActive(true);
			}
			yield return null;
		}
		else if (InitTickCount == 1)
		{
			InitTickCount++;
			for (int i = 1; i < TabObjects.Length; i++)
			{
				TabObjects[i].SetActive(false);
			}
		}

		TabBackgroundPanel.SetActive(false);
	}

	void FixedUpdate()
	{
		// Each counter below grows by the fixed step times GameSpeed, so a speed of 2 makes timers
		// and play rewards advance twice as fast.
		TickTime = Time.fixedDeltaTime * DM.GameSpeed;

		DM.LocalTime += TickTime;
		DM.TotalPlayTime += TickTime;

		// Whole seconds move from the float accumulator into the long total. A value of 1.3 adds 1
		// and keeps 0.3.
		if (DM.TotalPlayTime >= 1f)
		{
			DM.TotalPlayLongTime += (long) DM.TotalPlayTime;
			DM.TotalPlayTime -= (int) DM.TotalPlayTime;
		}

		DM.PlayRewardTime += TickTime;
		DM.m_fWaveStartTime += TickTime;
		DM.CreateTreasureTime += TickTime;
		TouchAttackTime += TickTime;
		TouchHealTime += TickTime;
		bossStagePlayTime += TickTime;
		PopupCreateTime += TickTime;


		// The fairy tip timers only run on the KR country code, the only place where SingleUpdate
		// shows fairy tips.
		if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
		{
			DM.m_fFiaryTipOpenTime += TickTime;

			for (int i = 0; i < DM.FairyTipTime.Length; i++)
			{
				DM.FairyTipTime[i] += TickTime;
			}
		}

		AutoBonusMissileTime += Time.deltaTime*DM.GameSpeed;
	}

	void LateUpdate()
	{
		// With auto attack on, a touch attack runs every frame, and a bonus missile fires whenever
		// AutoBonusMissileTime passes its threshold with a live hero in PLAY and at least one
		// monster.
		if (AutoAttackFlag)
		{
			AttackTouchProcess();

			if (AutoBonusMissileTime > CommonHeader.GetInstance().AIAutoBonusMissileTime && DataManager.instance.MonsterManager.Count > 0 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY
				&& DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE)
			{
				DataManager.instance.CreateBonusMissile(new Vector3(DataManager.instance.GM.AttackerFairy.transform.localPosition.x + 0.01f, DataManager.instance.GM.AttackerFairy.transform.localPosition.y + 0.04f, 0f));
				AutoBonusMissileTime = 0;

				DM.mFairySuperAttack++;
			}
		}

		if (AutoHealFlag)
		{
			HealTouchProcess();
		}
		
		// Package popup requested by GameReset after a loss: Random.Range(0, 100) below 80 gives
		// the default package, otherwise a sub-hero package.
		if(PackagePopupCreateFlag)
		{
			PackagePopupCreateFlag = false;

			int seed = UnityEngine.Random.Range(0, 100);

			if(seed < 80)
			{
				DefaultPackageLogic();
			}
			else
			{
				SubHeroPackageLogic();
			}
		}

		if(ReborningFlag)
		{
			// Four real seconds after a reborn starts, the reborn sprite fades in and touches are
			// unblocked.
			if(Time.realtimeSinceStartup - ReborningTime > 4f)
			{
				RebornSprite.SetActive(true);
				RebornSprite.GetComponent<TweenAlpha>().ResetToBeginning();
				RebornSprite.GetComponent<TweenAlpha>().Play();
				ReborningFlag = false;
				ReborningTouchBlockObject.SetActive(false);
			}
		}

        // The artifact sale lasts 30 minutes (1800 s) of unscaled frame time.
        if(DM.ArtifactSaleFlag)
        {
            DM.ArtifactSaleTime += Time.deltaTime;

            if(DM.ArtifactSaleTime >= 30*60)
            {
                DM.ArtifactSaleFlag = false;
                DM.ArtifactSaleTime = 0f;
            }
        }
	}

	IEnumerator FadeOutLoadingPage()
	{
		// Plays both curtains backwards after a one-second delay.
		yield return new WaitForSeconds(1f);

		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);
		LoadingTweenPos[0].Play(false);
		LoadingTweenPos[1].Play(false);
	}

	public void SingleUpdate()
	{
		// KR only. The fairy tip bubble opens every FairyTipRepeatTime once the best wave passes
		// 5, and the DeathAfterLive timer runs while the hero is under the low-HP ratio.
		if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
		{
			if (DM.m_fFiaryTipOpenTime > CommonHeader.GetInstance().FairyTipRepeatTime && DM.mHighRevivalWave > 5)
			{
				DM.m_fFiaryTipOpenTime = 0f;

				if (SpeechBubble != null)
				{
					SpeechBubble.GetComponentInChildren<UILabel>().text = DM.GetFairyTipText();
				}
				StartCoroutine(SpeechBubbleProcess());
			}

			if (DM.m_eGameState == DefineEnum.GameState.PLAY)
			{
				if ((float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax < CommonHeader.GetInstance().DeathAfterLiveAchievementPercentMin)
				{
					HeroDeathAfterLiveNowTime += Time.deltaTime * DM.GameSpeed;
				}
				else if ((float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax > CommonHeader.GetInstance().DeathAfterLiveAchievementPercentMax && HeroDeathAfterLiveNowTime >= CommonHeader.GetInstance().DeathAfterLiveAchievementTime)
				{
					DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.DeathAfterLive);
					HeroDeathAfterLiveNowTime = 0f;
				}
			}
		}

		switch (DM.m_eGameState)
		{
			// Waits the curtain tween duration plus one real second, so the curtains are fully
			// closed before INIT rebuilds the scene.
			case DefineEnum.GameState.LoadingFadeIn:
				if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
					DM.m_eGameState = DefineEnum.GameState.INIT;
				}
				break;

			case DefineEnum.GameState.LoadingFadeOut:
				Debug.Log("LoadingFadeOut");
				break;

			// Returns from another mode to the normal stage. It restores the normal UI, shows a
			// pending artifact package popup, clears coins and items, runs WaveInit(true) and
			// leaves the game in NONE on the main screen.
			case DefineEnum.GameState.INIT:
				for (int i = 0; i < NormalUIParent.Length; i++)
				{
					NormalUIParent[i].SetActive(true);

					if (i == 7 && !DataManager.instance.ComebackRewardFlag)
					{
						NormalUIParent[i].SetActive(false);
					}

					if (i == 9 && DataManager.instance.m_eCountryCode != DefineEnum.HDCountryCode.KR)
					{
						NormalUIParent[i].SetActive(false);
					}
				}

				if (InfiniteDungeonPackageFlag)
				{
					DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactPackagePopup, DefineEnum.PopupAddType.Overlap);
					InfiniteDungeonPackageFlag = false;
				}

				BossBottomUI.SetActive(false);
				InfiniteNavigatorObject.SetActive(false);
				InfiniteBottomObject.SetActive(false);
				InfiniteButton.SetActive(true);
				BossStageButtonObject.SetActive(true);
				mWaveUIObject.SetActive(true);
				mBlackUIObject.SetActive(false);

				// Resets the conqueror cooldowns so sub character skills restart from zero in the
				// new mode.
				for (int i = 0; i < 3; i++)
				{
					ConquerorSKillCoolTime[i] = 0f;
				}

				DM.GameResetDataInit();
				BM.ChangeBackground(DM.BossStageIndex);
				DM.CoinAllDelete();
				DM.ItemAllDelete();

				int missionPercent = DM.GetStoryMissionPercent(Mathf.CeilToInt(DM.m_nNowWave / 10));
				NextButtonLabel2.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextButtonLabel2"), missionPercent);

				AutoButton.SetActive(true);
				ReTryButton.SetActive(true);
				MissionButtonObject.SetActive(true);
				ArtifactButtonObject.SetActive(true);

				if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
				{
					NaverCafeButtonObject.SetActive(true);
				}

				PlayRewardButtonObject.SetActive(true);
				AutoNextWaveSprite.SetActive(false);

				LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0f, 0f);
				LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
				LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);
				LoadingFinishFlag = false;

				AutoWaveButtonRefresh();
				WaveInit(true);

				DM.m_eGameState = DefineEnum.GameState.NONE;
				DM.m_eGameResultType = DefineEnum.GameResultType.WIN;

				// loadingTime is restamped only after the tween duration plus one second has
				// passed, so a quick return to a loading state starts a full wait.
				if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
					loadingTime = Time.realtimeSinceStartup;
				}
				break;

			case DefineEnum.GameState.PLAY:
				// During play, sub character skills and wave spawns run every frame, and the
				// quick-start buttons for other modes are hidden.
				ConquerorSkillProcess();
				InfiniteButton.SetActive(false);
				BossStageButtonObject.SetActive(false);

				// Set at the end of GameReset. The curtains open once at the first PLAY frame
				// after a wave change.
				if (LoadingFinishFlag)
				{
					LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0f, 0f);
					LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
					LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);
					LoadingTweenPos[0].Play(false);
					LoadingTweenPos[1].Play(false);
					LoadingFinishFlag = false;
				}

				MonsterCreateProcess();

				// Early-wave hint. Under the heal ratio the left heal hint is shown, over the
				// attack ratio the right attack hint. Between the two the last hint stays.
				if (DM.mHighRevivalWave < 6)
				{
					AIAttackHealHpPercent = (float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax;

					if (AIAttackHealHpPercent < CommonHeader.GetInstance().AIHealMinPercent)
					{
						LeftTouchObject[0].SetActive(true);
						LeftTouchObject[1].SetActive(true);
						RightTouchObject[0].SetActive(false);
						RightTouchObject[1].SetActive(false);
					}
					else if (AIAttackHealHpPercent > CommonHeader.GetInstance().AIAttackMaxPercent)
					{
						RightTouchObject[0].SetActive(true);
						RightTouchObject[1].SetActive(true);
						LeftTouchObject[0].SetActive(false);
						LeftTouchObject[1].SetActive(false);
					}
				}

				// Auto-skill fires every ready skill button from the last index down to the first.
				// It checks the state again because UseSkill can change it.
				if (DM.AutoSkillCheckFlag && DM.m_eGameState == DefineEnum.GameState.PLAY)
				{
					for (int i = SkillButtonObject.Length - 1; i >= 0; i--)
					{
						if (SkillButtonObject[i].isComplete())
						{
							SkillButtonObject[i].UseSkill();
						}
					}
				}
				break;

			// END moves to WAIT before GameReset starts, since GameReset's loop runs only while
			// the state is WAIT.
			case DefineEnum.GameState.END:
				DM.m_eGameState = DefineEnum.GameState.WAIT;
				StartCoroutine(GameReset());
				break;

			// A win turns off the attack and heal buttons and plays the clear banner.
			// WaveClearAnimationPlay moves the state on to END when it finishes.
			case DefineEnum.GameState.WINCEREMONY:
				DM.AttackHealActiveSetting(false);
				DM.m_eGameState = DefineEnum.GameState.WINCEREMONING;
				StartCoroutine(WaveClearAnimationPlay(DM.PerfectClearFlag));

				RightTouchObject[0].SetActive(false);
				RightTouchObject[1].SetActive(false);
				LeftTouchObject[0].SetActive(false);
				LeftTouchObject[1].SetActive(false);
				break;

			// A loss skips the ceremony and goes straight to END. GameReset then handles revival
			// through m_eGameResultType.
			case DefineEnum.GameState.LOSECEREMONY:
				DM.AttackHealActiveSetting(false);
				DM.m_eGameState = DefineEnum.GameState.END;

				RightTouchObject[0].SetActive(false);
				RightTouchObject[1].SetActive(false);
				LeftTouchObject[0].SetActive(false);
				LeftTouchObject[1].SetActive(false);
				break;
		}

		// Counts TotalPlayTime achievement progress on every frame until that achievement is
		// complete.
		if (!DM.GetAchievementCompleteFlag(DefineEnum.AchievementConditionType.TotalPlayTime))
		{
			DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TotalPlayTime);
		}

		// In Push touch mode a held heal or attack button acts every frame, limited only by the
		// touch tick timers.
		if (DM.m_eGameTouchType == DefineEnum.GameTouchType.Push)
		{
			switch (DM.m_eGameTouchState)
			{
				case DefineEnum.GameTouchState.Heal:
					HealTouchProcess();
					break;

				case DefineEnum.GameTouchState.Attack:
					AttackTouchProcess();
					break;
			}
		}

		// AiSystemFlag lets the AI play by itself: auto-next, auto-skill, upgrades, achievements
		// and fairy switching.
		if (CommonHeader.GetInstance().AiSystemFlag)
		{
			AIProcess();
		}
	}

	public void LoadingPageStart()
	{
		// Closes the curtains by sliding the left one in from two widths to one width off-screen,
		// stamps the time and enters LoadingFadeIn for whichever mode is now set. Auto-next is
		// turned off.
		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0f, 0f);
		LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);
		LoadingTweenPos[0].Play(true);
		LoadingTweenPos[1].Play(true);

		loadingTime = Time.realtimeSinceStartup;
		DM.m_eGameState = DefineEnum.GameState.LoadingFadeIn;
		AutoNextFlag = false;
		InfiniteUpLabel.gameObject.SetActive(false);
	}

	public void InifiniteDungeonUpdate()
	{
		// Infinite dungeon flow: LoadingFadeIn, INIT, LoadingFadeOut, StartWait, then PLAY one
		// second later through startIDGame. A loss goes through Result back to Single mode.
		switch (DM.m_eGameState)
		{
			case DefineEnum.GameState.LoadingFadeIn:
				if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
					DM.m_eGameState = DefineEnum.GameState.INIT;
				}
				break;

			// Opens the curtains, hides every normal-mode button, shows the dungeon navigator and
			// bottom bar, and resets the dungeon skill buttons before the one-second start delay.
			case DefineEnum.GameState.LoadingFadeOut:
				LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0f, 0f);
				LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
				LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);

				DM.m_eGameState = DefineEnum.GameState.StartWait;

				RevivalToAdButton.SetActive(false);
				RevivalToMagicStoneButton.SetActive(false);
				FreeRevivalButton.SetActive(false);
				AutoButton.SetActive(false);
				ReTryButton.SetActive(false);
				MissionButtonObject.SetActive(false);
				ArtifactButtonObject.SetActive(false);
				PlayRewardButtonObject.SetActive(false);
				NaverCafeButtonObject.SetActive(false);
				PackageBuyButtonObject.SetActive(false);
				DiePackageButtonObject.SetActive(false);
				InfiniteButton.SetActive(false);
				InfiniteNavigatorObject.SetActive(true);
				InfiniteBottomObject.SetActive(true);

				SkillButtonInitialize();
				SkillTimeReset();

				Util.instance.WaitAfterCallback(1f, startIDGame);
				break;

			case DefineEnum.GameState.INIT:
				// INIT waits again for the curtain time before rebuilding. It resets the hero,
				// background 11, coins, score and spawn counters, and the normal UI apart from
				// indices 1 and 2.
				if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
					for (int i = 0; i < 3; i++)
					{
						ConquerorSKillCoolTime[i] = 0f;
					}

					DM.GameHeroDataInit(false, false);
					DM.GameResetDataInit();
					BM.ChangeBackground(11);
					DM.CoinAllDelete();
					DM.ItemAllDelete();

					for (int i = 0; i < NormalUIParent.Length; i++)
					{
						if (i != 1 && i != 2)
						{
							NormalUIParent[i].SetActive(false);
						}
					}

					StopCoroutine("TitlePlay");
					m_WaveTitle.gameObject.SetActive(false);

					DM.BossClearFlag = false;
					Newrecord = false;
					InfiniteUpLabel.gameObject.SetActive(false);

					mWaveUIObject.SetActive(false);
					mBlackUIObject.SetActive(true);

					DM.m_eGameState = DefineEnum.GameState.LoadingFadeOut;
					loadingTime = Time.realtimeSinceStartup;

					IDMonsterIndex = 0f;
					IDCreateTime = 0f;
					DM.m_fIDMonsterKillScore = 0;
					DM.m_fIDFloatMonsterKillScore = 0f;

					InfiniteNaviMyScoreLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteMyScoreText"), 0);
					InfiniteNaviDeadMonsterLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteKilledMonsterText"), 0);
					mBlackGoldLabel.text = string.Format(CommonHeader.GoldFormat, DM.BlackGold);
				}
				break;

			case DefineEnum.GameState.PLAY:
				ConquerorSkillProcess();
				InfiniteDungeonMonsterCreate();

				// The first time this run's kill score beats the saved best, the new-record banner
				// and the up label show, only once per run.
				if (DM.mInfiniteBestScore < DM.m_fIDMonsterKillScore && !Newrecord)
				{
					Newrecord = true;
					InfiniteUpLabel.gameObject.SetActive(true);
					StartCoroutine(NewrecordCo());
				}

				// Auto-skill fires the dungeon's own skill buttons from the last index down to the
				// first.
				if (DM.AutoSkillCheckFlag && DM.m_eGameState == DefineEnum.GameState.PLAY)
				{
					for (int i = SkillButtonObject.Length - 1; i >= 0; i--)
					{
						if (IDSkillButtonObject[i].isComplete())
						{
							IDSkillButtonObject[i].UseSkill();
						}
					}
				}

				if (DM.m_eGameTouchType == DefineEnum.GameTouchType.Push)
				{
					switch (DM.m_eGameTouchState)
					{
						case DefineEnum.GameTouchState.Heal:
							HealTouchProcess();
							break;

						case DefineEnum.GameTouchState.Attack:
							AttackTouchProcess();
							break;
					}
				}
				break;

			// END keeps the run going in PLAY, so monster deaths never end the dungeon. Only a
			// loss does.
			case DefineEnum.GameState.END:
				DM.m_eGameState = DefineEnum.GameState.PLAY;
				break;

			case DefineEnum.GameState.LOSECEREMONY:
				DM.m_eGameState = DefineEnum.GameState.Result;
				break;

			// Back in Single mode, a score below the best flags an artifact package for the next
			// Single INIT. Any other result is sent to the ranking server, and its callback shows
			// the ranking banner.
			case DefineEnum.GameState.Result:
				DM.m_eGameState = DefineEnum.GameState.NONE;
				SkillTimeReset();
				DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);

				if (DM.m_fIDMonsterKillScore < DM.mInfiniteBestScore)
				{
					InfiniteDungeonPackageFlag = true;
				}
				else
				{
					Web_RegistIDRanking idRankingWeb = new Web_RegistIDRanking(InfiniteRankingCallback);
					HDNetwork.NetworkManager.instance.Web_Request(idRankingWeb);
				}
				break;
		}
	}

	void startIDGame()
	{
		// Callback one second after the dungeon curtains open. It starts play and restamps
		// loadingTime.
		DM.m_eGameState = DefineEnum.GameState.PLAY;
		loadingTime = Time.realtimeSinceStartup;
	}

	public void BossUpdate()
	{
		// Boss flow: LoadingFadeIn, INIT (spawns the boss), LoadingFadeOut, then PLAY. The boss
		// levels up on a timer until BossClearWave steps have passed, and the win or loss ends in
		// the boss result popup.
		switch (DM.m_eGameState)
		{
			case DefineEnum.GameState.LoadingFadeIn:
				if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
					DM.m_eGameState = DefineEnum.GameState.INIT;
				}
				break;

			// Opens the curtains and goes straight to PLAY, hiding every normal-mode button and
			// showing the boss score bar.
			case DefineEnum.GameState.LoadingFadeOut:
				LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width * 2, 0f, 0f);
				LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width, 0f, 0f);
				LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1, 0f, 0f);
				LoadingTweenPos[0].Play(false);
				LoadingTweenPos[1].Play(false);

				DM.m_eGameState = DefineEnum.GameState.PLAY;
				loadingTime = Time.realtimeSinceStartup;

				RevivalToAdButton.SetActive(false);
				RevivalToMagicStoneButton.SetActive(false);
				FreeRevivalButton.SetActive(false);
				AutoButton.SetActive(false);
				ReTryButton.SetActive(false);
				MissionButtonObject.SetActive(false);
				ArtifactButtonObject.SetActive(false);
				PlayRewardButtonObject.SetActive(false);
				NaverCafeButtonObject.SetActive(false);
				PackageBuyButtonObject.SetActive(false);
				DiePackageButtonObject.SetActive(false);
				BossBottomUI.SetActive(true);
				InfiniteButton.SetActive(false);
				break;

			case DefineEnum.GameState.INIT:
				if (Time.realtimeSinceStartup - loadingTime > LoadingTweenPos[0].duration + 1f)
				{
					for (int i = 0; i < 3; i++)
					{
						ConquerorSKillCoolTime[i] = 0f;
					}

					DM.GameHeroDataInit(false, false);
					DM.GameResetDataInit();
					BM.ChangeBackground(DM.BossStageIndex);
					// The boss is spawned here, during INIT, once the curtain wait is over.
					BossModeMonsterCreate();
					DM.CoinAllDelete();
					DM.ItemAllDelete();

					for (int i = 0; i < NormalUIParent.Length; i++)
					{
						NormalUIParent[i].SetActive(false);
					}

					StopCoroutine("TitlePlay");
					m_WaveTitle.gameObject.SetActive(false);

					DM.BossClearFlag = false;
					DM.m_eGameState = DefineEnum.GameState.LoadingFadeOut;
					loadingTime = Time.realtimeSinceStartup;

					BossScore = 0;
					BossBottomUIScoreLabel.text = "0";
					bossStagePlayTime = 0f;
					DM.BossStageStep = 0;
					bossPlayBackupTime = 0f;
					// Step 0 is shown as level 1, so the title always shows BossStageStep + 1.
					BossBottomUITitleLabel.text = "Boss Lv." + (DM.BossStageStep + 1);
					bossStageUpStepLimitTime = DM.GetBossStageUpStepTime();
					BossBottomUIBoxLabel.text = "+1";

					if (TreasureBackupObject != null)
					{
						Destroy(TreasureBackupObject);
					}
				}
				break;

			case DefineEnum.GameState.PLAY:
				ConquerorSkillProcess();

				// The score label is reformatted only when the score changes.
				if (BossScore != DM.BossStageScore)
				{
					BossScore = DM.BossStageScore;
					BossBottomUIScoreLabel.text = string.Format(GoldFormat, BossScore);
				}

				if (DM.HeroManager[0].Stat.HP > 0)
				{
					// Progress towards the next level-up. With the last level-up at 30 s, the next
					// at 60 s and play time 45 s, it shows 50.00% and the bar scales to 0.5.
					BossBottomUIPercentLabel.text = string.Format("{0:#,##0.00}%", (bossStagePlayTime - bossPlayBackupTime) / (bossStageUpStepLimitTime - bossPlayBackupTime) * 100f);
					BossBottomUIPercentSprite.gameObject.transform.localScale = new Vector3((bossStagePlayTime - bossPlayBackupTime) / (bossStageUpStepLimitTime - bossPlayBackupTime), 1f, 1f);
				}

				// On a level-up the reward box count grows, the bar restarts from the current
				// time, the boss attack grows by its GetBossStageUpStepAttack share, and a toast
				// is shown.
				if (DM.HeroManager[0].Stat.HP > 0 && bossStagePlayTime >= bossStageUpStepLimitTime)
				{
					DM.BossStageStep++;
					BossBottomUIBoxLabel.text = "+" + (DM.BossStageStep + 1);
					bossPlayBackupTime = bossStagePlayTime;

					// After BossClearWave level-ups, the first monster is set to DYING and the win
					// starts. The return skips touch processing for this frame.
					if (DM.BossStageStep >= CommonHeader.BossClearWave)
					{
						DataManager.instance.MonsterManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;
						DM.m_eGameState = DefineEnum.GameState.WINCEREMONY;
						return;
					}

					bossStageUpStepLimitTime = DM.GetBossStageUpStepTime();
					BossBottomUITitleLabel.text = "Boss Lv." + (DM.BossStageStep + 1);
					DormeBex.PopupManager.instance.CreateBossToast("[i]Boss Level Up!![-]", "[i]보상 증가![-]");

					if (BossMonsterObject != null)
					{
						BossMonsterObject.Stat.Att += (long)(BossMonsterObject.Stat.Att * DM.GetBossStageUpStepAttack());
					}
				}

				if (DM.m_eGameTouchType == DefineEnum.GameTouchType.Push)
				{
					switch (DM.m_eGameTouchState)
					{
						case DefineEnum.GameTouchState.Heal:
							HealTouchProcess();
							break;

						case DefineEnum.GameTouchState.Attack:
							AttackTouchProcess();
							break;
					}
				}
				break;

			// In boss mode END returns to PLAY, so only the win and loss ceremonies end the stage.
			case DefineEnum.GameState.END:
				DM.m_eGameState = DefineEnum.GameState.PLAY;
				break;

			// BossClearFlag is set before the clear animation. That animation then sets Result
			// because the mode is not Single.
			case DefineEnum.GameState.WINCEREMONY:
				DM.m_eGameState = DefineEnum.GameState.WINCEREMONING;
				DM.BossClearFlag = true;
				StartCoroutine(WaveClearAnimationPlay(false));
				break;

			case DefineEnum.GameState.LOSECEREMONY:
				DM.m_eGameState = DefineEnum.GameState.Result;
				break;

			case DefineEnum.GameState.Result:
				DM.m_eGameState = DefineEnum.GameState.NONE;

				// The result popup is created only if one is not already open.
				if (!DormeBex.PopupManager.instance.IsActivePopup(DefineEnum.PopupType.BossResultPopup))
				{
					DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BossResultPopup, DefineEnum.PopupAddType.Overlap);
				}
				break;
		}
	}

	void Update()
	{
		// LoadingUpdate runs before the mode update, so the opening loading page runs whatever the
		// mode.
		LoadingUpdate();

		switch (DataManager.instance.eGameMode)
		{
			case DefineEnum.GameMode.Single:
				SingleUpdate();
				break;

			case DefineEnum.GameMode.Boss:
				BossUpdate();
				break;

			case DefineEnum.GameMode.InfiniteDungeon:
				InifiniteDungeonUpdate();
				break;
		}

		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			// The back key is ignored while a loading indicator, purchase, play-reward wait, the
			// opening load, a reborn or an artifact change is in progress.
			if (Indicator.instance.m_bIndicatorFlag || DataManager.instance.GoldBuyCompleteFlag || DataManager.instance.m_bPlayRewardWaitingFlag || !LoadingCompleteFlag || ReborningFlag || DM.ArtifactChangeFlag)
				return;

			// With the Continue overlay up, the back key acts like tapping Continue.
			if (ContinueButton.activeSelf)
			{
				ContinueButton.SetActive(false);
				DataManager.instance.GamePause(false);
				return;
			}

			// If the popup manager closed a popup for the back key the game resumes. Otherwise it
			// pauses and asks to exit.
			bool popupClosed = DormeBex.PopupManager.instance.AndroidBackKeyPopupCheck();

			if (!popupClosed)
			{
				DataManager.instance.GamePause(true);
				DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ExitPopup, DefineEnum.PopupAddType.Overlap);
			}
			else
			{
				DataManager.instance.GamePause(false);
			}
		}

		// Saves every 10 real seconds in every mode, including while paused.
		if (Time.realtimeSinceStartup - m_fDataSaveTime > 10f)
		{
			DM.SaveDataFile();
			m_fDataSaveTime = Time.realtimeSinceStartup;
		}
	}
	  
	IEnumerator Heal()
	{
		// Heals for one second of frames, once every 0.1 s or more, by the hero's Heal stat. HP is
		// capped at HPMax, and the achievement counts only heals that did not reach the cap.
		float TotalTime = 0;
		float HealTime = 0;
		while (TotalTime <= 1)
		{
			if (HealTime > 0.1f)
			{
				HealTime = 0f;
				if (DM.m_eGameState == DefineEnum.GameState.PLAY && DM.HeroManager[0].Stat.HP < DM.HeroManager[0].Stat.HPMax && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
				&& DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE)
				{
					int Heal = (int)DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
					DM.HeroManager[0].Stat.HP += Heal;
					if (DM.HeroManager[0].Stat.HP > DM.HeroManager[0].Stat.HPMax)
					{
						DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;
					}
					else
					{
						DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TouchHeal);
					}
				}
			}

			TotalTime += Time.deltaTime;
			HealTime += Time.deltaTime;
			yield return null;
		}

	}
	public void HealTouchProcess()
	{
		// A touch heal needs PLAY, a hero below full HP who is not dying or dead, and a full tick
		// interval. Any other case only sets the healer fairy's animation.
		if (DM.m_eGameState == DefineEnum.GameState.PLAY && DM.HeroManager[0].Stat.HP < DM.HeroManager[0].Stat.HPMax && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
				&& DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && TouchHealTime >= CommonHeader.GetInstance().TouchHealPossibleTickTime)
		{
			DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.TouchHeal, 1);
			// Heal amount. A base of 100 with a 0.1 healer ability gives 100 + round(10) = 110. A
			// rune value of 20 then adds 110 × 20 × 0.01 = 22, for 132.
			float Heal = DM.GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
			Heal = Heal + Mathf.Round(Heal * DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AddHeal10Percent));
			Heal = Heal + Heal * DM.GetRuneAbillityValue(DefineEnum.RuneType.Heal, 0) * 0.01f;

			// Keeps the small overshoot so a held button keeps a steady rate. With a 0.2 s
			// interval and 0.25 s waited, 0.05 s carries over. Overshoots over 0.1 s drop to 0, so
			// a long pause does not give a burst.
			if (TouchHealTime - CommonHeader.GetInstance().TouchHealPossibleTickTime > 0.1f)
			{
				TouchHealTime = 0f;
			 }
			 else
			{
				TouchHealTime = TouchHealTime - CommonHeader.GetInstance().TouchHealPossibleTickTime;
			}

			DM.HeroManager[0].Stat.HP += (long)Heal;
			 
			// HP is capped at HPMax. The TouchHeal achievement counts only heals that stayed below
			// the cap.
			if (DM.HeroManager[0].Stat.HP > DM.HeroManager[0].Stat.HPMax)
			{
			 	DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;
			}
			else
			{
				DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TouchHeal);
			}

			EffectManager.instance.PlayEffect(DefineEnum.EffectType.HealEffect, DM.HeroManager[0].transform.localPosition);
			HealerFairyAnimation.AnimationName = "attack";
		}
		else if (DM.m_eGameState != DefineEnum.GameState.PLAY)
		{
			// Outside PLAY the healer fairy just runs. A dying or dead hero shows its dead pose.
			HealerFairyAnimation.AnimationName = "running";
		}
		else if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DYING || DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DIE)
		{
			HealerFairyAnimation.AnimationName = "dead";
		}
	}

	public void AttackTouchProcess()
	{
		if (SwordNoToMonsterFlag)
			return;

		// Every FairySuperAttackMaxCount bonus missiles give a super attack. This check runs
		// before the state check, so it can fire even outside PLAY.
		if (DM.mFairySuperAttack >= CommonHeader.FairySuperAttackMaxCount)
		{
			DM.mFairySuperAttack = 0;

			if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Devil))
			{
				// The Devil chance is in hundredths of a percent: a 5 percent ability becomes 500,
				// and a roll of 0 to 9999 under 500 succeeds 5 percent of the time.
				int seed = UnityEngine.Random.Range(0, 10000);
				DM.SuperAttackDevilFlag = seed < (int)((CommonHeader.ConquerorDevilPercent + DM.GetArtifactAbility(DefineEnum.ArtifactType.CorDevilPercentAbilityUp)) * 100f);
			}
			else
			{
				DM.SuperAttackDevilFlag = false;
			}

			if (DM.SuperAttackDevilFlag)
			{
				DevilObject.StartSkill();
			}

			StartCoroutine(FairySuperAttackAnimation());
		}

		// A touch attack needs PLAY, a hero with HP above 0 who is not dying or dead, and a full
		// tick interval. It uses the same carry-over rule as the heal.
		if (DM.m_eGameState == DefineEnum.GameState.PLAY && DM.HeroManager[0].Stat.HP > 0 && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
				&& DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && TouchAttackTime >= CommonHeader.GetInstance().TouchAttackPossibleTickTime)
		{
			DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.TouchAttack, 1);

			if (TouchAttackTime - CommonHeader.GetInstance().TouchAttackPossibleTickTime > 0.1f)
			{
				TouchAttackTime = 0f;
			}
			else
			{
				TouchAttackTime = TouchAttackTime - CommonHeader.GetInstance().TouchAttackPossibleTickTime;
			}

			// While the hero is moving or running its one-punch move the fairy plays attack2,
			// otherwise attack. The completion listener then moves it back to running or waiting.
			if (DM.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
			{
				AttackerFairyAnimation.AnimationName = "attack2";
			}
			else
			{
				AttackerFairyAnimation.AnimationName = "attack";
			}
		}
		else if (DM.m_eGameState != DefineEnum.GameState.PLAY)
		{
			AttackerFairyAnimation.AnimationName = "running";
		}
		else if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DYING || DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DIE)
		{
			AttackerFairyAnimation.AnimationName = "dead";
		}
	}

	IEnumerator GameReset(bool First = false)
	{
		// A call from a button (First = true) skips the half-second delay that follows an END.
		if (!First)
		{
			yield return new WaitForSeconds(0.5f);
		}

		StopCoroutine("TitlePlay");
		m_WaveTitle.gameObject.SetActive(false);
		DM.MonsterAllStop();

		int StoryPlay = -1;
		bool StageUpFlag = false;
		bool Hudleflag = false;
		bool PackagePopupFlag = false;
		bool LoseTimeEnd = false;
		int WaitTimeBackup = 0;
		LoadingFinishFlag = false;

		HDSocial.SocialManager.instance.SetLeaderBoardScore("LEADERBOARD_ID_MONSTER_KILL", DM.m_nMonsterKillScore);

		GameWaitTime = Time.realtimeSinceStartup;
		// Marks the start of this post-wave pause and saves the wave the player was on, for
		// revival.
		LoseBackUpNowStage = DM.m_nNowWave;

		// On a loss, the wave goes back one unless it is the first of its ten-wave block: wave 21
		// stays 21 and wave 25 becomes 24.
		int MoveWave = DM.m_nNowWave % 10 == 1 ? DM.m_nNowWave : DM.m_nNowWave - 1;
		int WaveMissionPercent = DM.GetStoryMissionPercent(Mathf.CeilToInt(DM.m_nNowWave / 10));

		// Forces a garbage collection during the pause between waves.
		GC.Collect();

		LeftTouchObject[0].SetActive(false);
		LeftTouchObject[1].SetActive(false);
		RightTouchObject[0].SetActive(false);
		RightTouchObject[1].SetActive(false);

		bool TextSettingFlag = false;

		// Runs once per frame while the state is WAIT. A button, auto-next or a revival moves the
		// state on and ends the loop. Boss mode leaves at once.
		while (DM.m_eGameState == DefineEnum.GameState.WAIT)
		{
			if (DM.eGameMode == DefineEnum.GameMode.Boss)
				yield break;

			if (DM.m_eGameResultType == DefineEnum.GameResultType.WIN)
			{
				// The review popup appears once, after a win, for best waves past 19, except for
				// the CN country code.
				if (!DM.bReviewPopupCompleteFlag && !ReviewPopupFlag && !StageUpFlag && DataManager.instance.mHighRevivalWave > 19 && DataManager.instance.m_eCountryCode != DefineEnum.HDCountryCode.CN)
				{
					DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ReviewPopup, DefineEnum.PopupAddType.Overlap);
					ReviewPopupFlag = true;
					DM.bReviewPopupCompleteFlag = true;
				}

				// Waits for every popup to close before showing the next-wave controls.
				while (DormeBex.PopupManager.instance.PopupOpenCount() != 0)
				{
					yield return null;
				}

				AutoButton.SetActive(true);

				if (DM.mRevivalCount == 0 && DM.mHighRevivalWave <= 5)
				{
					NextWaveLabel.gameObject.SetActive(false);
					AutoCheckSprite.gameObject.SetActive(false);
					AutoNextWaveButtonObject.SetActive(false);
				}
				else
				{
					NextWaveLabel.gameObject.SetActive(true);
					AutoCheckSprite.gameObject.SetActive(true);
					AutoNextWaveButtonObject.SetActive(true);
				}

				ReTryButton.SetActive(true);
				MissionButtonObject.SetActive(true);
				ArtifactButtonObject.SetActive(true);
				PlayRewardButtonObject.SetActive(true);

				if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
				{
					NaverCafeButtonObject.SetActive(true);
				}

				InfiniteButton.SetActive(true);
				BossStageButtonObject.SetActive(true);

				// The retry button appears only for players past wave 20. Those players also see
				// the package button instead of the death package button.
				if (DataManager.instance.mHighRevivalWave <= 20)
				{
					ReTryButton.SetActive(false);
				}

				if (DataManager.instance.mHighRevivalWave > 20)
				{
					PackageBuyButtonObject.SetActive(true);
					DiePackageButtonObject.SetActive(false);
				}

				// Runs once per GameReset, and only after the first GameReset has completed. It
				// gives the hurdle reward and advances the wave.
				if (!StageUpFlag && FirstPlayFlag)
				{
					DM.HudleReward();

					// For reborn players or players past wave 20, a perfect clear skips ahead
					// unless the wave ends in 9. The skip is the Priest ability, capped at the end
					// of the block. At wave 22 with ability 5 it goes to 27. At wave 27 the cap of
					// 3 gives wave 30.
					if ((DM.mRevivalCount > 0 && DM.m_nNowWave % 10 != 9) || (DataManager.instance.mHighRevivalWave > 20 && DM.m_nNowWave % 10 != 9))
					{
						if (!DM.PerfectClearFlag)
						{
							DM.m_nNowWave++;
						}
						else
						{
							if (10 - DM.m_nNowWave % 10 < (int)DM.GetConquerorAbility(DefineEnum.ConquerorType.Priest))
							{
								ReTryBackupWave = 10 - DM.m_nNowWave % 10;
							}
							else
							{
								ReTryBackupWave = (int)DM.GetConquerorAbility(DefineEnum.ConquerorType.Priest);
							}

							DM.m_nNowWave += ReTryBackupWave;
							DM.NowUpStageCount = ReTryBackupWave;
						}
					}
					else
					{
						DM.m_nNowWave++;
						DM.NowUpStageCount = 1;
					}

					// Progress is recorded only when this is not a retry and the new wave is past
					// the last wave played.
					if (!ReTryFlag && DM.m_nLastPlayWave < DM.m_nNowWave)
					{
						DM.m_nLastPlayWave = DM.m_nNowWave;

						// The stage score grows by lastWave / 10 + 1 when a boss appeared in the
						// wave and by lastWave / 100 + 1 otherwise. Wave 250 adds 26 or 3.
						if (BossStageFlag)
						{
							DM.NormalStageScore += (int)(DM.m_nLastPlayWave / 10f) + 1;
						}
						else
						{
							DM.NormalStageScore += (int)(DM.m_nLastPlayWave / 100f) + 1;
						}

						// A ranking is sent for players who have never been reborn, and for reborn
						// players only after a wave with a boss.
						if (DM.mRevivalCount > 0 && BossStageFlag)
						{
							Web_RegistRanking rankingWeb = new Web_RegistRanking(RankingCallback);
							HDNetwork.NetworkManager.instance.Web_Request(rankingWeb);
						}
						else if (DM.mRevivalCount == 0)
						{
							Web_RegistRanking rankingWeb = new Web_RegistRanking(RankingCallback);
							HDNetwork.NetworkManager.instance.Web_Request(rankingWeb);
						}

						BossStageFlag = false;

						// A new best wave also refreshes the artifact slot unlocks, the
						// leaderboard and the analytics value.
						if (DM.mHighRevivalWave < DM.m_nLastPlayWave)
						{
							DM.mHighRevivalWave = DM.m_nLastPlayWave;
							DM.ArtifactSlotOpenInfoRefresh();
							HDSocial.SocialManager.instance.SetLeaderBoardScore("LEADERBOARD_ID_HIGH_WAVE", DM.mHighRevivalWave);
							HDLogger.Instance.Value(LogValues.MAX_WAVE, DM.mHighRevivalWave);
						}

						// The WaveClear mission counts the number of waves skipped for a perfect
						// clear, and 1 otherwise.
						if (DataManager.instance.mHighRevivalWave > 20 && DM.m_nNowWave % 10 != 9 && DM.PerfectClearFlag)
						{
							DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.WaveClear, (int)DM.GetConquerorAbility(DefineEnum.ConquerorType.Priest));
						}
						else
						{
							DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.WaveClear, 1);
						}
					}

					if (!DM.GetAchievementCompleteFlag(DefineEnum.AchievementConditionType.WaveClear))
					{
						DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.WaveClear);
					}

					// Opens any features unlocked by the new wave, then checks the wave 2 to 5
					// tutorials.
					WaveLimitProcess();
					GameClearAfterTutorial();
					StageUpFlag = true;
				}

				if (AutoNextFlag)
				{
					// Three-second count shown as 3, 2, 1. It drops one step per whole second
					// since GameWaitTime (0.4 s gives 3, 1.2 s gives 2), with a tick sound on each
					// change.
					int times = 3 - (int)(Time.realtimeSinceStartup - GameWaitTime);

					if (WaitTimeBackup != times)
					{
						WaitTimeBackup = times;
						NextWaveTimeLabel.text = times.ToString();
						HDSound.SoundManager.instance.PlaySound(HDSound.eSound.Count, false, 0.5f, 1f);
					}

					// After 3 s the first tutorial closes, Part2_2 may start, and Single mode
					// moves to RESTART, which ends the loop.
					if (Time.realtimeSinceStartup - GameWaitTime > 3f)
					{
						TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part1, false);

						if (!DataManager.instance.m_bTutorialProgress[2] && DataManager.instance.mHighRevivalWave >= 5)
						{
							TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part2_2);
						}

						if (DM.eGameMode == DefineEnum.GameMode.Single)
						{
							DM.m_eGameState = DefineEnum.GameState.RESTART;
						}
					}

					// The labels are filled once per GameReset, with or without auto-next.
					if (!TextSettingFlag)
					{
						TextSettingFlag = true;
						AutoButtonNextButtonLabel1_1.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextChallange"), DM.m_nNowWave);
						NextButtonLabel2.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextButtonLabel2"), WaveMissionPercent);
						AutoNextWaveSprite.SetActive(true);
					}
				}
				else if (!TextSettingFlag)
				{
					TextSettingFlag = true;
					AutoButtonNextButtonLabel1_1.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextChallange"), DM.m_nNowWave);
					NextButtonLabel2.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextButtonLabel2"), WaveMissionPercent);
					AutoNextWaveSprite.SetActive(false);
					NextWaveTimeLabel.text = string.Empty;
				}
			}
			else if (DM.m_eGameResultType == DefineEnum.GameResultType.LOSE)
			{
				// A loss gives the hurdle reward once. When it is not given, a package popup is
				// requested through PackagePopupCreateFlag.
				if (!Hudleflag)
				{
					Hudleflag = DM.HudleReward();
				}

				if (!Hudleflag && !PackagePopupFlag && DM.GetPackagePopupActivePossible())
				{
					DM.PackagePopupActiveTimeCycle = DM.LocalTime;
					PackagePopupCreateFlag = true;
				}

				if (DataManager.instance.mHighRevivalWave > 20)
				{
					PackageBuyButtonObject.SetActive(false);
					DiePackageButtonObject.SetActive(true);
				}

				// Set again on each frame. The value stays the same because MoveWave was computed
				// before the loop.
				DM.m_nNowWave = MoveWave;

				// The revival window lasts five real seconds. It offers the free revival while it
				// is unused, otherwise the ad and magic stone options, with a countdown.
				if (!RevivalButtonClickFlag)
				{
					if (!LoseTimeEnd)
					{
						// When the window closes, the normal buttons come back and GameWaitTime is
						// restamped, so the auto-next count that follows starts from here.
						if (Time.realtimeSinceStartup - GameWaitTime > 5f)
						{
							AutoButtonNextButtonLabel1_1.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextChallange"), DM.m_nNowWave);
							DieTImeBackgroundObject.SetActive(false);
							RevivalToAdButton.SetActive(false);
							RevivalToMagicStoneButton.SetActive(false);
							FreeRevivalButton.SetActive(false);
							InfiniteButton.SetActive(true);
							BossStageButtonObject.SetActive(true);
							AutoButton.SetActive(true);
							ReTryButton.SetActive(true);
							MissionButtonObject.SetActive(true);
							ArtifactButtonObject.SetActive(true);
							PlayRewardButtonObject.SetActive(true);

							if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
							{
								NaverCafeButtonObject.SetActive(true);
							}

							InfiniteButton.SetActive(true);
							BossStageButtonObject.SetActive(true);

							if (DataManager.instance.mHighRevivalWave > 20)
							{
								PackageBuyButtonObject.SetActive(true);
								DiePackageButtonObject.SetActive(false);
							}
							else
							{
								ReTryButton.SetActive(false);
							}

							LoseTimeEnd = true;
							GameWaitTime = Time.realtimeSinceStartup;
						}
						else
						{
							if (DM.m_nFreeRevivalCount == 0)
							{
								RevivalToAdButton.SetActive(true);
								RevivalToMagicStoneButton.SetActive(false);
								FreeRevivalButton.SetActive(true);
							}
							else
							{
								RevivalToAdButton.SetActive(true);
								RevivalToMagicStoneButton.SetActive(true);
								FreeRevivalButton.SetActive(false);
							}

							DieTImeBackgroundObject.SetActive(true);

							int times = 5 - (int)(Time.realtimeSinceStartup - GameWaitTime);

							if (WaitTimeBackup != times)
							{
								WaitTimeBackup = times;
								PreWaveTimeLabel.text = times.ToString();
								HDSound.SoundManager.instance.PlaySound(HDSound.eSound.Count, false, 0.5f, 1f);
							}

							PreWaveTimeLabel.text = times.ToString();
						}
					}
					else
					{
						DiePackageButtonObject.SetActive(false);

						if (AutoNextFlag)
						{
							int times = 3 - (int)(Time.realtimeSinceStartup - GameWaitTime);

							if (WaitTimeBackup != times)
							{
								WaitTimeBackup = times;
								NextWaveTimeLabel.text = times.ToString();
								HDSound.SoundManager.instance.PlaySound(HDSound.eSound.Count, false, 0.5f, 1f);
							}

							if (Time.realtimeSinceStartup - GameWaitTime > 3f)
							{
								TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part1, false);

								if (!DataManager.instance.m_bTutorialProgress[2] && DataManager.instance.mHighRevivalWave >= 5)
								{
									TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part2_2);
								}

								if (DM.eGameMode == DefineEnum.GameMode.Single)
								{
									DM.m_eGameState = DefineEnum.GameState.RESTART;
								}
							}

							NextButtonLabel2.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextButtonLabel2"), WaveMissionPercent);
							AutoNextWaveSprite.SetActive(true);
						}
						else
						{
							NextButtonLabel2.text = string.Format(HDTextLanguage.TextManager.instance.GetText("NextButtonLabel2"), WaveMissionPercent);
							AutoNextWaveSprite.SetActive(false);
							NextWaveTimeLabel.text = string.Empty;
						}
					}
				}
				else
				{
					// While a chosen revival is pending, only the countdown text is cleared.
					PreWaveTimeLabel.text = string.Empty;
				}

				// After a loss, the next treasure check in MonsterCreateProcess spawns a box
				// without the random roll.
				DM.GameLoseTreasureBoxFlag = true;
			}
			else
			{
				// Any result other than WIN or LOSE leaves the loop at once.
				break;
			}

			yield return null;
		}

		RevivalToAdButton.SetActive(false);
		RevivalToMagicStoneButton.SetActive(false);
		FreeRevivalButton.SetActive(false);
		AutoButton.SetActive(false);
		ReTryButton.SetActive(false);
		MissionButtonObject.SetActive(false);
		ArtifactButtonObject.SetActive(false);
		NaverCafeButtonObject.SetActive(false);
		PlayRewardButtonObject.SetActive(false);
		PackageBuyButtonObject.SetActive(false);
		DiePackageButtonObject.SetActive(false);
		InfiniteButton.SetActive(false);
		NaverCafeButtonObject.SetActive(false);
		BossStageButtonObject.SetActive(false);
		DieTImeBackgroundObject.SetActive(false);

		// A revival put the game back in PLAY. The result is cleared and the coroutine ends
		// without reloading the wave.
		if (DM.m_eGameState == DefineEnum.GameState.PLAY)
		{
			DM.m_eGameResultType = DefineEnum.GameResultType.NONE;
			yield break;
		}

		float fadeTime = Time.realtimeSinceStartup;
		float percent = 0f;

		if (DM.m_eGameResultType == DefineEnum.GameResultType.WIN)
		{
			DM.Storyinitialize();
			StoryTabObject.AddList();
			StoryPlay = DM.GetShowStoryFlag();

			// A story unlocked by this wave opens once all coins are collected, and pauses the
			// game.
			if (!DM.m_bStoryShowFlag && StoryPlay != -1)
			{
				while (!DM.AllCoinGotFlag())
				{
					yield return null;
				}

				DM.m_bStoryShowFlag = true;
				GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.StoryPopup, DefineEnum.PopupAddType.Overlap);
				popup.GetComponent<StoryPopup>().StorySetting(StoryPlay);
				DM.GamePause(true);
			}

			// At the first wave of a ten-wave block, coins and items are pulled in at once and the
			// foreground sweeps across. The screen turns black after 1.5 s. Other modes stop here.
			if (DM.m_nNowWave % 10 == 1 && FirstPlayFlag)
			{
				DM.ItemFastGetAll(0f);
				DM.CoinFastGetAll(0f);

				while (!DM.AllCoinGotFlag())
				{
					yield return null;
				}

				fadeTime = Time.realtimeSinceStartup;

				if (DM.eGameMode == DefineEnum.GameMode.Single)
				{
					StartCoroutine(ForebackgroudProcess());

					while (percent < 1.5f)
					{
						percent = (float)Util.instance.GetTimePercent(fadeTime, 1.5);
						yield return null;
					}

					m_BlackOut.alpha = 1f;
				}
				else
				{
					yield break;
				}
			}
		}
		else
		{
			// Non-win results drop all coins and items, count a Death on a loss, and fade to black
			// over 0.5 s.
			DM.CoinAllDelete();
			DM.ItemAllDelete();

			if (DM.m_eGameResultType == DefineEnum.GameResultType.LOSE)
			{
				DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.Death);
			}

			while (percent < 0.5f)
			{
				percent = (float)Util.instance.GetTimePercent(fadeTime, 0.5);
				m_BlackOut.alpha = 1f * percent;
				yield return null;
			}

			m_BlackOut.alpha = 1f;
		}

		// The next wave is built behind the black screen.
		WaveInit();

		if (DM.eGameMode == DefineEnum.GameMode.Single)
		{
			DM.m_eGameState = DefineEnum.GameState.NONE;
		}

		// After a loss or a teleport the black fades out over 0.5 s. After a win it is removed on
		// the next line's check.
		if (DM.m_eGameResultType == DefineEnum.GameResultType.LOSE || DM.m_eGameResultType == DefineEnum.GameResultType.TELEPORT)
		{
			percent = 0f;
			fadeTime = Time.realtimeSinceStartup;

			while (percent < 0.5f)
			{
				percent = (float)Util.instance.GetTimePercent(fadeTime, 0.5);
				m_BlackOut.alpha = 1f - 1f * percent;
				yield return null;
			}

			m_BlackOut.alpha = 0f;
		}

		if (m_BlackOut.alpha != 0f)
		{
			m_BlackOut.alpha = 0f;
		}

		DM.m_fWaveStartTime = 0f;

		if (DM.eGameMode == DefineEnum.GameMode.Single)
		{
			DM.m_eGameState = DefineEnum.GameState.PLAY;
		}

		// Final steps for the new wave: buttons back on, result cleared, title played, and
		// perfect-clear tracking set again to true, which the wave can then lose.
		DM.AttackHealActiveSetting(true);
		DM.m_eGameResultType = DefineEnum.GameResultType.NONE;
		FirstPlayFlag = true;

		if (FirstPlayFlag)
		{
			StartCoroutine("TitlePlay");
		}

		DM.PerfectClearFlag = true;
		LoadingFinishFlag = true;
		ReTryFlag = false;
		BossStageFlag = false;
		// Every wave change also saves the game.
		DM.SaveDataFile();
	}

	public void NextWaveButtonProcess()
	{
		// Auto-next cannot be toggled before the player has passed wave 5 or been reborn.
		if (DM.mRevivalCount == 0 && DM.mHighRevivalWave <= 5)
			return;

		GameWaitTime = Time.realtimeSinceStartup;
		AutoNextFlag = !AutoNextFlag;

		if (AutoNextFlag)
		{
			// The countdown sprite shows at once only if a post-wave pause is running. In NONE it
			// appears at the next GameReset.
			if (DM.m_eGameState != DefineEnum.GameState.NONE)
			{
				AutoNextWaveSprite.SetActive(true);
				NextWaveTimeLabel.text = "3";
			}

			AutoCheckSprite.spriteName = "ui_mainnew_10";
			AutoCheckSpriteButton.normalSprite = "ui_mainnew_10";
		}
		else
		{
			AutoNextWaveSprite.SetActive(false);
			NextWaveTimeLabel.text = string.Empty;
			AutoCheckSprite.spriteName = "ui_mainnew_9";
			AutoCheckSpriteButton.normalSprite = "ui_mainnew_9";
		}
	}

	void AutoWaveButtonRefresh()
	{
		// Makes the auto-next sprite and checkbox match AutoNextFlag after a mode change.
		if (AutoNextFlag)
		{
			AutoNextWaveSprite.SetActive(true);
			AutoCheckSprite.spriteName = "ui_mainnew_10";
			AutoCheckSpriteButton.normalSprite = "ui_mainnew_10";
		}
		else
		{
			AutoNextWaveSprite.SetActive(false);
			NextWaveTimeLabel.text = string.Empty;
			AutoCheckSprite.spriteName = "ui_mainnew_9";
			AutoCheckSpriteButton.normalSprite = "ui_mainnew_9";
		}
	}

	public void AutoNextOff()
	{
		// Auto-next is cancelled only between waves (NONE or WAIT), with a toast, when opening
		// menus that would otherwise be interrupted by the countdown.
		if (DM.m_eGameState == DefineEnum.GameState.NONE || DM.m_eGameState == DefineEnum.GameState.WAIT)
		{
			if (AutoNextFlag)
			{
				AutoNextFlag = false;
				AutoNextWaveSprite.SetActive(false);
				NextWaveTimeLabel.text = string.Empty;
				AutoCheckSprite.spriteName = "ui_mainnew_9";
				AutoCheckSpriteButton.normalSprite = "ui_mainnew_9";
				DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("AutoNextCancelText"));
			}
		}
	}

	public void ReTryButtonProcess()
	{
		TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part1, false);

		if (!DataManager.instance.m_bTutorialProgress[2] && DataManager.instance.mHighRevivalWave >= 5)
		{
			TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part2_2);
		}

		// Early players have the tab panel hidden and the NextStage tutorial closed when they
		// press retry.
		if (DM.mHighRevivalWave < 6)
		{
			if (!DataManager.instance.m_bHideFlag)
			{
				DataManager.instance.GM.ClickHideTab();
			}

			TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.NextStage, false);
		}

		// From NONE no GameReset is running, so one is started right away with First = true to
		// skip its delay. From WAIT, setting RESTART ends the running one's loop.
		if (DM.m_eGameState == DefineEnum.GameState.NONE)
		{
			DM.m_eGameState = DefineEnum.GameState.RESTART;
			StartCoroutine(GameReset(true));
		}
		else
		{
			DM.m_eGameState = DefineEnum.GameState.RESTART;
		}
	}

	public void PrevButtonProcess()
	{
		// Ends the post-wave pause and hides the revival buttons.
		DM.m_eGameState = DefineEnum.GameState.RESTART;
		RevivalToAdButton.SetActive(false);
		RevivalToMagicStoneButton.SetActive(false);
		FreeRevivalButton.SetActive(false);
	}

	void InfiniteDungeonMonsterCreate()
	{
		// Spawns one dungeon monster every InfiniteDungeonCreateTime of wave time.
		if (DM.m_fWaveStartTime > IDCreateTime + CommonHeader.InfiniteDungeonCreateTime)
		{
			IDCreateTime = DM.m_fWaveStartTime;
			IDMonsterIndex += CommonHeader.InfiniteDungeonCreateMonsterIndex;

			// The dungeon level is ceil((index + 1) / 170): index 169 gives level 1 and index 170
			// gives 2. From level 2 on, DataManager sets up the stats for that level.
			int level = Mathf.CeilToInt((IDMonsterIndex + 1f) / 170f);

			if (level > 1)
			{
				DataManager.instance.InfiniteNextMonsterStatDataSetting(level);
			}

			DefineStruct.MonsterStat stat = DM.vMonsterStat[(int)IDMonsterIndex];
			GameObject monster = DM.GetMonsterObject();
			monster.SetActive(true);
			MonsterObject monsterObject = monster.GetComponent<MonsterObject>();
			monster.transform.parent = CharacterParent.transform;
			monsterObject.UnitCreateNumber = DM.m_nMonsterCreatedIndex;

			Util.instance.setPosition(monster, new Vector3(800f, 700f, monster.transform.localPosition.z));
			// Each level adds 0.05 to the monster's scale.
			Util.instance.setScale(monster, new Vector3(1f * stat.fMonsterScale + level * 0.05f, 1f * stat.fMonsterScale + level * 0.05f, 1f));

			// Dungeon monsters get 1.5 times the table attack and HP.
			stat.nAtt = (long)(stat.nAtt * 1.5f);
			stat.nHp = (long)(stat.nHp * 1.5f);

			monsterObject.SetUpStat(stat);
			DM.MonsterManager.Add(monsterObject);
			DM.m_nMonsterCreatedIndex++;
		}
	}

	void BossModeMonsterCreate()
	{
		// Spawns the boss only if m_fWaveStartTime is past 2 s at the time of the call.
		if (DM.m_fWaveStartTime > 2f)
		{
			DefineStruct.MonsterStat stat = DM.GetBossMonsterBasicStat();
			DefineStruct.WorldBossMonsterInfo bossInfo = DM.GetBossMonsterStat();

			stat.strPrefabName = bossInfo.strPrefabName;
			stat.strPrefabSkinName = bossInfo.strPrefabSkinName;
			// Boss HP is fixed at 5,000,000. Attack adds bossInfo.nAtt percent: a base of 200 with
			// nAtt 50 becomes 300.
			stat.nHp = 5000000;
			stat.nAtt += (long)(stat.nAtt * (bossInfo.nAtt * 0.01f));
			stat.fAttSpeed = bossInfo.fAttSpeed;
			stat.fCoolTime = bossInfo.fCoolTime;
			stat.nCtp = bossInfo.nCtp;
			stat.nCt = bossInfo.nCt;
			stat.nDex = bossInfo.nDex;
			stat.nMove = bossInfo.nMove;
			stat.nMoveAniSpeed = bossInfo.nMoveAniSpeed;
			stat.fMonsterScale = bossInfo.fMonsterScale;
			stat.strMissilePrefabName = bossInfo.strMissilePrefabName;

			GameObject monster = DM.GetMonsterObject();
			MonsterObject monsterObject = monster.GetComponentInChildren<MonsterObject>();
			monster.SetActive(true);
			monsterObject.CrazyMonster = false;
			BossMonsterObject = monsterObject;
			monster.transform.parent = CharacterParent.transform;
			monsterObject.UnitCreateNumber = DM.m_nMonsterCreatedIndex;

			Util.instance.setPosition(monster, new Vector3(800f, 700f, monster.transform.localPosition.z));

			monsterObject.bBossMonsterFlag = true;
			// The boss intro coroutine pauses the game while the boss banners slide across.
			StartCoroutine(BossSpriteReset());
			monsterObject.BossSpriteOn();

			Util.instance.setScale(monster, new Vector3(1f * stat.fMonsterScale, 1f * stat.fMonsterScale, 1f));

			monsterObject.SetUpStat(stat);
			DM.MonsterManager.Add(monsterObject);
			DM.m_nMonsterCreatedIndex++;
			DM.m_nWaveInMaxMonsterCount++;
		}
	}

	void MonsterCreateProcess()
	{
		// Spawns, in table order from m_nMonsterCreatedIndex, each wave entry whose fCreateTime
		// has passed, with m_nMonsterCreatedIndex going up per spawn.
		for (int i = DM.m_nMonsterCreatedIndex; i < DM.vGameWaveData.Count; i++)
		{
			if (DM.m_fWaveStartTime > DM.vGameWaveData[i].fCreateTime)
			{
				// A treasure may appear when the spawn index reaches TreasureActiveMonsterNumber.
				// This needs a live hero, a best wave over 2 and TreasureCreateTime since the last
				// box. It is certain after a loss and otherwise happens with TreasureMakePercent
				// odds.
				if (DM.m_nMonsterCreatedIndex == CommonHeader.GetInstance().TreasureActiveMonsterNumber && DM.HeroManager[0].Stat.HP > 0
					&& DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
					&& DM.mHighRevivalWave > 2 && DM.CreateTreasureTime >= CommonHeader.TreasureCreateTime)
				{
					DM.CreateTreasureTime = 0f;
					TreasureBackupObject = null;

					if (DM.GameLoseTreasureBoxFlag)
					{
						CreateTreasureBox();
						DM.FairyTipTimeReset(DefineEnum.FairyTipType.TreasureOpen);
					}
					else if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().TreasureMakePercent)
					{
						CreateTreasureBox();
						DM.FairyTipTimeReset(DefineEnum.FairyTipType.TreasureOpen);
					}
				}

				// Stats hold 170 monsters per total level: total level 3 with monster index 5
				// reads entry 345.
				DefineStruct.MonsterStat stat = DM.vMonsterStat[(DM.m_nTotalLevel - 1) * 170 + DM.vGameWaveData[i].nMonsterIndex];
				GameObject monster = DM.GetMonsterObject();
				monster.SetActive(true);
				MonsterObject monsterObject = monster.GetComponent<MonsterObject>();
				monster.transform.parent = CharacterParent.transform;
				monsterObject.UnitCreateNumber = DM.m_nMonsterCreatedIndex;

				Util.instance.setPosition(monster, new Vector3(800f, 700f, monster.transform.localPosition.z));

				// Any stronger type is flagged as a boss, plays the boss intro and marks the wave
				// as a boss wave for scoring.
				if (DM.vGameWaveData[i].eStrongType != DefineEnum.MonsterStrongType.Normal)
				{
					monsterObject.bBossMonsterFlag = true;
					StartCoroutine(BossSpriteReset());
					BossStageFlag = true;
				}
				else
				{
					monsterObject.bBossMonsterFlag = false;
				}

				switch (DM.vGameWaveData[i].eStrongType)
				{
					case DefineEnum.MonsterStrongType.Normal:
						Util.instance.setScale(monster, new Vector3(1f * stat.fMonsterScale, 1f * stat.fMonsterScale, 1f));
						// Artifact reductions are percentages. An NormalMonsterHpDown value of 10
						// on 1000 HP leaves 900.
						stat.nAtt -= (long)(stat.nAtt * DM.GetArtifactAbility(DefineEnum.ArtifactType.NormalMonsterAttackDown) * 0.01f);
						stat.nHp -= (long)(stat.nHp * DM.GetArtifactAbility(DefineEnum.ArtifactType.NormalMonsterHpDown) * 0.01f);
						stat.nMove -= stat.nMove * DM.GetArtifactAbility(DefineEnum.ArtifactType.NormalMonsterMoveSpeedDown) * 0.01f;
						break;

					case DefineEnum.MonsterStrongType.Good:
						// Stronger types multiply attack, HP and scale by the CommonHeader arrays
						// at index 0, 1 or 2 for Good, Better and Best.
						stat.nAtt = (long)(stat.nAtt * CommonHeader.GetInstance().BossMonsterAttackAcc[0]);
						stat.nHp = (long)(stat.nHp * CommonHeader.GetInstance().BossMonsterHpAcc[0]);
						Util.instance.setScale(monster, new Vector3(1f * stat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[0], 1f * stat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[0], 1f));
						break;

					case DefineEnum.MonsterStrongType.Better:
						stat.nAtt = (long)(stat.nAtt * CommonHeader.GetInstance().BossMonsterAttackAcc[1]);
						stat.nHp = (long)(stat.nHp * CommonHeader.GetInstance().BossMonsterHpAcc[1]);
						Util.instance.setScale(monster, new Vector3(1f * stat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[1], 1f * stat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[1], 1f));
						break;

					case DefineEnum.MonsterStrongType.Best:
						stat.nAtt = (long)(stat.nAtt * CommonHeader.GetInstance().BossMonsterAttackAcc[2]);
						stat.nHp = (long)(stat.nHp * CommonHeader.GetInstance().BossMonsterHpAcc[2]);
						Util.instance.setScale(monster, new Vector3(1f * stat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[2], 1f * stat.fMonsterScale * CommonHeader.GetInstance().BossMonstserScaleAcc[2], 1f));
						break;
				}

				// Boss-type monsters then get the boss artifact reductions, after their
				// multiplier.
				if (DM.vGameWaveData[i].eStrongType != DefineEnum.MonsterStrongType.Normal)
				{
					stat.nAtt -= (long)(stat.nAtt * DM.GetArtifactAbility(DefineEnum.ArtifactType.BossMonsterAttackDown) * 0.01f);
					stat.nHp -= (long)(stat.nHp * DM.GetArtifactAbility(DefineEnum.ArtifactType.BossMonsterHpDown) * 0.01f);
					stat.nMove -= stat.nMove * DM.GetArtifactAbility(DefineEnum.ArtifactType.BossMonsterMoveSpeedDown) * 0.01f;
				}

				monsterObject.SetUpStat(stat);

				// Only the wave's last scheduled monster is flagged for the conqueror logic.
				if (i == DM.vGameWaveData.Count - 1)
				{
					monsterObject.ConqeurorCreateMonsterFlag = true;
				}
				else
				{
					monsterObject.ConqeurorCreateMonsterFlag = false;
				}

				monsterObject.CrazySetting();
				DM.MonsterManager.Add(monsterObject);
				DM.m_nMonsterCreatedIndex++;
			}
		}
	}

	public void CompleteListener()
	{
		Util.instance.PlaySpineAnimation(DM.HeroManager[0].GetComponent<SkeletonAnimation>(), "attack1", false);
	}

	public void AttackerFairyAnimationCompleteListener(AnimationState state, int trackIndex, int loopCount)
	{
		// Compares the Spine state's string form with the animation names. After attack the fairy
		// waits while the hero attacks. After attack2 it runs while the hero moves, if auto attack
		// is off and two tick intervals have passed.
		switch(state.ToString())
		{
			case "attack":
				if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.ATTACK || DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.ATTACKING)
	            {
	                AttackerFairyAnimation.AnimationName = "waiting";
	            }
				break;

			case "attack2":
				if ((DM.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag()) && !AutoAttackFlag && TouchAttackTime > CommonHeader.GetInstance().TouchAttackPossibleTickTime * 2)
				{
					AttackerFairyAnimation.AnimationName = "running";
				}
				break;
		}

	}

	public void HealerFairyAnimationCompleteListener(AnimationState state, int trackIndex, int loopCount)
	{
		// While auto heal runs in PLAY, the healer's animation is left alone.
		if (AutoHealFlag && DM.m_eGameState == DefineEnum.GameState.PLAY)
			return;

		switch (state.ToString())
		{
			case "attack":
				if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.ATTACK || DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.ATTACKING)
				{
					HealerFairyAnimation.AnimationName = "waiting";
				}

				if ((DM.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag()) && !AutoHealFlag && TouchHealTime > CommonHeader.GetInstance().TouchHealPossibleTickTime * 2)
				{
					HealerFairyAnimation.AnimationName = "running";
				}
				break;
		}
	}

	public void ClickStoryButton()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		// Opening any tab first slides the hidden panel back in. The other tab buttons follow the
		// same pattern.
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
	    }

	    DM.m_eActiveTabType = DefineEnum.ActiveTabType.Story;
        HDLogger.Instance.Screen("Story");
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 0) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}

		BannerProcess();
	}

	public void ClickCharacterStatButton()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}
		else
		{
			// The Part3 tutorial starts only when the panel was already open and that tutorial has
			// not been done.
			if(!DataManager.instance.m_bTutorialProgress[3])
			{
				TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part3);
			}
		}

		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Character;

		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
		HDLogger.Instance.Screen("Character");
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 1) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}
        BannerProcess();
    }

	public void ClickSkillStatButton()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
	    }

	    DM.m_eActiveTabType = DefineEnum.ActiveTabType.Skill;
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);
		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
        HDLogger.Instance.Screen("Skill");
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 2) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}

		BannerProcess();
	}

	public void ClickEquipmentButton()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}
		else
		{
			if(!DataManager.instance.m_bTutorialProgress[4])
			{
				TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Part4);
			}
		}

		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Equipment;

		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
        HDLogger.Instance.Screen("Equipment");
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 3) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}

		BannerProcess();
	}

	public void ClickStoreButton()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}

		StoreScrollView.ResetPosition();
		StoreScrollGrid.UpdateAllCellData();
		DM.FairyTipTimeReset(DefineEnum.FairyTipType.StoreVisit);

		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Store;

		DM.StoreProductRefresh();

		// When a package popup is allowed, visiting the store shows the default package or a
		// sub-hero package with even odds, and restarts the package popup timer.
		if(DM.GetPackagePopupActivePossible())
		{
			DM.PackagePopupActiveTimeCycle = DM.LocalTime;

			int seed = UnityEngine.Random.Range(0, 2);

			if(seed == 0)
			{
				DefaultPackageLogic();
			}
			else
			{
				SubHeroPackageLogic();
			}
		}
		

		HDLogger.Instance.Screen("Store");
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 4) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}
       
		BannerProcess();
	}

	public void ClickRevivalTabButton()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		if (DM.m_bHideFlag)
		{
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();
		}

		DM.m_eActiveTabType = DefineEnum.ActiveTabType.Reborn;

		ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);
		HDLogger.Instance.Screen("Reborn");
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 5) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}

		BannerProcess();
	}

	void HideAfterMethod()
	{
	}

	public void ClickHideTab()
	{
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.ButtonClick, false, 0.5f, 1f);
		if (DM.m_bHideFlag)
		{
			// HideAfterMethod is empty, so the 0.4 s callback does nothing.
			Util.instance.WaitAfterCallback(0.4f, HideAfterMethod);
			DM.m_bHideFlag = false;
			m_TabObject.PlayReverse();
			m_HideButtonTween.PlayReverse();

            switch (DM.m_eActiveTabType)
            {
                case DefineEnum.ActiveTabType.Story:
                    HDLogger.Instance.Screen("Story");
                    break;
                case DefineEnum.ActiveTabType.Character:
                    HDLogger.Instance.Screen("Character");
                    break;
                case DefineEnum.ActiveTabType.Skill:
                    HDLogger.Instance.Screen("Skill");
                    break;
                case DefineEnum.ActiveTabType.Equipment:
                    HDLogger.Instance.Screen("Equipment");
                    break;
                case DefineEnum.ActiveTabType.Store:
                    HDLogger.Instance.Screen("Store");
                    break;
                case DefineEnum.ActiveTabType.Reborn:
                    HDLogger.Instance.Screen("Reborn");
                    break;
            }
		}
		else
		{
			// Hiding the panel also closes the Part2_2 tutorial for early players who have not
			// done it.
			DM.m_bHideFlag = true;
			m_TabObject.PlayForward();
			m_HideButtonTween.PlayForward();
			if(!DataManager.instance.m_bTutorialProgress[2] && DataManager.instance.mHighRevivalWave>=5)
			{
				TutorialManager.instance.TutorialEnd(DefineEnum.TutorialType.Part2_2,false);
			}

            HDLogger.Instance.Screen("HideTrue");
        }
	}

	private void OnApplicationPause(bool pause)
	{
		// Does nothing until the opening load has finished.
		if (!LoadingCompleteFlag) return;

		if (pause)
		{
			DataManager.instance.GamePause(true);
			// Saves the NTP time at pause unless a comeback reward is already pending or shown. On
			// resume, more than 60 seconds away shows the comeback button.
			if(!DM.ComebackRewardFlag && !ComebackGoldButton.activeSelf)
			{
				DM.ServerRealTime = EvriRen.NTPClient.CurrentTime();
			}
		}
		else
		{
			// The game stays paused after resume until the player taps Continue
			// (ContinueEndProcess).
			ContinueButton.SetActive(true);
			
			// A purchase in progress when the app was paused has its loading indicator cleared on
			// resume.
			if (HDStore.StoreManager.instance.m_bNowBuyFlag)
			{
				Indicator.instance.SetIndicator(false);
			}

			#region 컴백보상
			if(!DM.ComebackRewardFlag)
			{
				if((EvriRen.NTPClient.CurrentTime() - DataManager.instance.ServerRealTime).TotalSeconds > 60)
				{
					ComebackGoldButton.SetActive(true);
				}
			}
			#endregion

			// Returning from the store page after a review request shows a thank-you text.
			if (DataManager.instance.m_bMarketGoFlag)
			{
				DataManager.instance.m_bMarketGoFlag = false;
				DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Review_q4"));
			}
		}
	}

	private void OnApplicationQuit()
	{
		DM.SaveDataFile();
	}

	public void GameInitButton()
	{
		for (int i = 0; i < SkillButtonObject.Length; i++)
		{
			SkillButtonObject[i].Reset();
		}
		// Turns off saving, deletes the SaveData key and reloads the Logo scene, which restarts
		// from a new game.
		DM.NotSaveFlag = true;
		DM.m_bFirstPlayFlag = true;
		PlayerPrefs.DeleteKey("SaveData");

		SceneManager.LoadScene("Logo");
	}

	public void GameMoneyResetButton()
	{
		// Spends all current gold through DM.UseGold.
		DM.UseGold(DM.m_nGold);
	}

	public void GameMoney1000Button()
	{
		// Adds 50,000,000 gold.
		DM.AddGold(50000000);
	}
	public void GameSpeedResetButton()
	{

		// Raises the speed by 1 per press and returns to 1.2 above 10, giving 1.2, 2.2 and so on
		// up to 9.2.
		DM.GameSpeed++;
		if (DM.GameSpeed > 10f)
			DM.GameSpeed = 1.2f;
		GameSpeedLabel.text = "게임속도 " + DM.GameSpeed + "X";
	}
	

	public void AutoAttackButton()
	{
		// The first press turns auto attack on at 1. Each further press lowers it by 0.1 and turns
		// it off once it reaches zero.
		if (AutoAttackFlag == false)
		{
			AutoAttackFlag = true;
			AutoAttackTime = 1;
		}
		else
		{
			AutoAttackTime -= 0.1f;
			if (AutoAttackTime <= 0f)
			{
				AutoAttackFlag = false;
				AutoAttackTime = 0;
			}
		}
	}

	public void AutoAttackBuff(bool flag)
	{
		//인력인 사용시 자동실행
		if (DM.GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.AutoHeal) != 0)
		{
			AutoAttackFlag = true;
			AutoAttackTime = 0.01f;
			return;
		}

		// true only switches auto attack on when it is off. false always switches it off and sets
		// the fairy's pose: running if the hero moves, dead if dying or dead, else waiting.
		if (AutoAttackFlag == false && flag == true)
		{
			AutoAttackFlag = true;
			AutoAttackTime = 0.1f;
		}
		else if (flag == false)
		{
			AutoAttackFlag = false;
			AutoAttackTime = 0;

			if (DM.HeroManager[0].isMoving())
			{
                AttackerFairyAnimation.AnimationName = "running";
			}
			else if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DYING || DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DIE)
			{
                AttackerFairyAnimation.AnimationName = "dead";
			}
			else
			{
                AttackerFairyAnimation.AnimationName = "waiting";
			}
		}
	}

	public void AutoHealBuff(bool flag)
	{
		//인력인 사용시 자동실행
		if (DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AutoHeal) != 0)
		{
			AutoHealFlag = true;
			AutoHealTime = 0.1f;
			return;
		}

		if (AutoHealFlag == false && flag == true)
		{
			AutoHealFlag = flag;
			AutoHealTime = 0.1f;
		}
		else if(flag == false)
		{
			AutoHealFlag = flag;
			AutoHealTime = 0f;
		}
	}

	public void AccSpeedBuff(bool flag)
	{
		// The speed buff sets both GameSpeed and its backup to 2, and turns them back to 1.2 when
		// it ends.
		if (flag)
		{
			DM.GameSpeed = 2;

			DM.GameSpeedBackup = 2;
		}
		else
		{
			DM.GameSpeed = 1.2f;

			DM.GameSpeedBackup = 1.2f;
		}
	}

	/// <summary>
	/// Works like AutoAttackButton for the healer.
	/// </summary>
	public void AutoHealButton()
	{
		if (AutoHealFlag == false)
		{
			AutoHealFlag = true;
			AutoHealTime = 1;
		}
		else
		{
			AutoHealTime -= 0.1f;
			if (AutoHealTime <= 0f)
			{
				AutoHealFlag = false;
				AutoHealTime = 0;
			}
		}
	}

	public void GameWaveResetButton()
	{
		// Adds 1000 magic stones.
		DM.AddMagicStone(1000, true);
	}

	public void SkillButtonInitialize()
	{
		// Fills only the button set for the current mode. Buttons whose skill data is null are
		// left unchanged.
		switch(DM.eGameMode)
		{
			case DefineEnum.GameMode.Single:
				for (int i = 0; i < SkillButtonObject.Length; i++)
				{
					if (DM.m_vHeroSkillData[i] != null)
					{
						SkillButtonObject[i].SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText(DM.vHeroSkillInfo[i].strSkillName);
						HDTextLanguage.TextManager.instance.SetFont(SkillButtonObject[i].SkillNameLabel);
						SkillButtonObject[i].m_nSkillIndex = i;
						SkillButtonObject[i].gameObject.SetActive(true);
					
						SkillButtonObject[i].SkillButtonLockCheck();
					}
				}
			break;

			case DefineEnum.GameMode.InfiniteDungeon:
				for (int i = 0; i < IDSkillButtonObject.Length; i++)
				{
					if (DM.m_vHeroSkillData[i] != null)
					{
						IDSkillButtonObject[i].SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText(DM.vHeroSkillInfo[i].strSkillName);
						HDTextLanguage.TextManager.instance.SetFont(IDSkillButtonObject[i].SkillNameLabel);
						IDSkillButtonObject[i].m_nSkillIndex = i;
						IDSkillButtonObject[i].gameObject.SetActive(true);

						IDSkillButtonObject[i].SkillButtonLockCheck();
					}
				}
			break;
		}
	}

	public void AutoSkillCheck()
	{
		switch (DM.eGameMode)
		{
			case DefineEnum.GameMode.Single:
				if (DM.AutoSkillCheckFlag == true)
				{
					// Turning auto-skill off also stops skill 1 if its button is active.
					DM.AutoSkillCheckFlag = false;

					if (SkillButtonObject[1] != null)
					{
						if (SkillButtonObject[1].gameObject.activeSelf)
						{
							SkillButtonObject[1].StopSkill();
						}
					}
				}
				else
				{
					DM.AutoSkillCheckFlag = true;
				}
			break;

			case DefineEnum.GameMode.InfiniteDungeon:
				if (DM.AutoSkillCheckFlag == true)
				{
					DM.AutoSkillCheckFlag = false;

					if (IDSkillButtonObject[1] != null)
					{
						if (IDSkillButtonObject[1].gameObject.activeSelf)
						{
							IDSkillButtonObject[1].StopSkill();
						}
					}
				}
				else
				{
					DM.AutoSkillCheckFlag = true;
				}
			break;
		}
	}

	public void AutoAchievementCheck()
	{
		// Toggles the global AI flag, which makes SingleUpdate run AIProcess.
		if (CommonHeader.GetInstance().AiSystemFlag)
		{
			CommonHeader.GetInstance().AiSystemFlag = false;
		}
		else
		{
			CommonHeader.GetInstance().AiSystemFlag = true;
		}
	}

	public void AutoStatUpgradeCheck()
	{
		// Toggles DataManager's automatic stat upgrade flag.
		if (DM.AutoCharacterStatUpgradeFlag)
		{
			DM.AutoCharacterStatUpgradeFlag = false;
		}
		else
		{
			DM.AutoCharacterStatUpgradeFlag = true;
		}
	}

	void MapInitialize()
	{
	}

	void CreateTreasureBox()
	{
		// The box is created at the origin under GameTouchParent with depth 11, and saved for boss
		// INIT.
		GameObject obj = Instantiate(Resources.Load("Prefab/Object/Treasure"), Vector3.zero, transform.rotation) as GameObject;
		obj.transform.parent = GameTouchParent.transform;

		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		obj.GetComponent<UISprite>().depth = 11;
		TreasureBackupObject = obj;
	}

	public void CheetButtonClick()
	{
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.CheetPopup, DefineEnum.PopupAddType.Overlap);
	}

	public void PreferencesOpen()
	{
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.PreferencesPopup2, DefineEnum.PopupAddType.Overlap);
	}

	public void RevivalToAdWatchButtonClick()
	{
		// Set first so GameReset stops the revival countdown while the ad plays. If the ad cannot
		// start, an error text is shown.
		RevivalButtonClickFlag = true;
		AdsManager adManager = AdsManager.Instance;

		bool isADActivated = adManager.ShowAd(AdsManager.ADProducts.DontCare,OnAdsShowResultCallBack);

		if (isADActivated == false)
		{
			Indicator.instance.SetIndicator(false);
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADImpossible"));
		}
		else
		{
			DataManager.instance.AdPlayFlag = true;
			Indicator.instance.SetIndicator(true);
		}
	}

	public void RevivalToMagicStoneButtonClick()
	{
		RevivalButtonClickFlag = true;

		// Costs RevivalMagicStoneCost magic stones. It restores the saved wave and hero, resumes
		// play, resets every monster's revival state and cancels the forced treasure. Without
		// enough stones it opens the store prompt.
		if (DM.m_nMagicStone >= CommonHeader.GetInstance().RevivalMagicStoneCost)
		{
			DM.UseMagicStone(CommonHeader.GetInstance().RevivalMagicStoneCost);

			DM.m_nNowWave = LoseBackUpNowStage;

			DM.GameHeroDataInit(false, false);
			DM.m_eGameState = DefineEnum.GameState.PLAY;

			DM.AttackHealActiveSetting(true);
            DiePackageButtonObject.SetActive(false);

            DieTImeBackgroundObject.SetActive(false);
            DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			for (int i = 0; i < DM.MonsterManager.Count; i++)
			{
				DM.MonsterManager[i].RevivalStateReset();
			}

			RevivalButtonClickFlag = false;

			DM.GameLoseTreasureBoxFlag = false;

			Vector3 pos = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y, 0f);
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.HeroRevival, pos);
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Buff_02);
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.REVIVE, LogEventDetail.NONE);
		}
		else
		{
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap);
		}
    }

	private void OnAdsShowResultCallBack(bool finished)
	{
		// Only a finished ad revives. The revival steps are the same as with magic stones, apart
		// from the cost.
		if (finished)
		{
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);

			Vector3 pos = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y + 0.1f, 0f);
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.HeroRevival, pos);
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Buff_02);

			DM.m_nNowWave = LoseBackUpNowStage;

			DM.GameHeroDataInit(false, false);
			DM.m_eGameState = DefineEnum.GameState.PLAY;

			DM.AttackHealActiveSetting(true);
            DiePackageButtonObject.SetActive(false);
            DieTImeBackgroundObject.SetActive(false);
            DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			for (int i = 0; i < DM.MonsterManager.Count; i++)
			{
				DM.MonsterManager[i].RevivalStateReset();
			}

			RevivalButtonClickFlag = false;

			DM.GameLoseTreasureBoxFlag = false;
		}
		else
		{
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"));
		}
		// The indicator and ad flag are cleared whether or not the ad finished.
		Indicator.instance.SetIndicator(false);
		DataManager.instance.AdPlayFlag = false;
	}

	public void BuffButtonClick0()
	{
		BuffButtonProcess(DefineEnum.StoreBuffType.AutoSkill);
	}

	public void BuffButtonClick1()
	{
		BuffButtonProcess(DefineEnum.StoreBuffType.AutoSword);
	}

	public void BuffButtonClick2()
	{
		BuffButtonProcess(DefineEnum.StoreBuffType.AutoHeal);
	}

	public void BuffButtonClick3()
	{
		BuffButtonProcess(DefineEnum.StoreBuffType.GameSpeed);
	}

	public void BuffButtonClick4()
	{
		BuffButtonProcess(DefineEnum.StoreBuffType.Gold);
	}

	void BuffButtonProcess(DefineEnum.StoreBuffType type)
	{
		// The buff's ordinal also picks which "add" prompt to hide.
		DM.m_eNowBuffType = type;
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BuffAdPopup, DefineEnum.PopupAddType.Overlap);
		BuffAddPopup[(int)type].SetActive(false);
	}

	public void ChangeTouchType()
	{
		// Cycles the touch type and goes back to Normal when the next ordinal would be 3.
		if ((int)DM.m_eGameTouchType + 1 == 3)
			DM.m_eGameTouchType = DefineEnum.GameTouchType.Normal;
		else
		{
			DM.m_eGameTouchType += 1;
		}
	}

	public void AIProcess()
	{
		// Auto-next and auto-skill are forced on every frame while the AI runs.
		AutoNextFlag = true;
		DM.AutoSkillCheckFlag = true;
		bool AutoUpgradeFlag = false;
		AutoUpgradeTickTime += Time.deltaTime * DM.GameSpeed;
		AutoAchievementTickTime += Time.deltaTime * DM.GameSpeed;
		AutoEquipemntTickTime += Time.deltaTime * DM.GameSpeed;
		AutoSkillUpgrade += Time.deltaTime * DM.GameSpeed;
		AutoBonusMissileTime += Time.deltaTime*DM.GameSpeed;

		// A stat upgrade is tried first, and a skill upgrade only if no stat upgrade happened.
		if (AutoUpgradeTickTime > CommonHeader.GetInstance().AIAutoStatUpgradeTime)
		{
			AutoUpgradeFlag = DM.HeroStatAutoUpgrade();
			AutoUpgradeTickTime = 0f;
			if(!AutoUpgradeFlag)
			{
				DM.SkillAutoUpgrade();
				AutoSkillUpgrade = 0f;
			}
		}

		if (AutoAchievementTickTime > CommonHeader.GetInstance().AIAutoAchievementTime)
		{
			DM.GetCompleteAchievement(null);
			AutoAchievementTickTime = 0;
		}

		AIAttackHealHpPercent = (float)DM.HeroManager[0].Stat.HP / (float)DM.HeroManager[0].Stat.HPMax;

		// Switches fairies with a gap between the two ratios: below the heal minimum only healing
		// runs, above the attack maximum only attacking. In between the last choice stays.
		if (AIAttackHealHpPercent < CommonHeader.GetInstance().AIHealMinPercent)
		{
			AutoHealBuff(true);
			AutoAttackBuff(false);
		}
		else if (AIAttackHealHpPercent > CommonHeader.GetInstance().AIAttackMaxPercent)
		{
			AutoHealBuff(false);
			AutoAttackBuff(true);
		}

		if (AutoEquipemntTickTime > CommonHeader.GetInstance().AIAutoEquipmenetUpgradeTime)
		{
			DM.EquipmentAutoUpgrade();
			AutoEquipemntTickTime = 0;
		}

		// The AI's bonus missile needs AIBonusMissileFlag and the same conditions as LateUpdate,
		// and shares its timer.
		if (CommonHeader.GetInstance().AIBonusMissileFlag && AutoBonusMissileTime > CommonHeader.GetInstance().AIAutoBonusMissileTime && DataManager.instance.MonsterManager.Count > 0 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY
			&& DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE)
		{
			DataManager.instance.CreateBonusMissile(new Vector3(DataManager.instance.GM.AttackerFairy.transform.localPosition.x + 0.01f, DataManager.instance.GM.AttackerFairy.transform.localPosition.y + 0.04f, 0f));
			AutoBonusMissileTime = 0;

			DM.mFairySuperAttack++;
		}
	}

	public void PlayRewardButtonClick()
	{
		// Cancels auto-next before opening the play-reward popup.
		AutoNextOff();
		if(!DM.PlayRewardAllCompleteFlag)
		{
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.PlayRewardPopup, DefineEnum.PopupAddType.Overlap);
		}
	}

	public IEnumerator StartAchievementPop(string comment)
	{
		// AchievementPopFlag stays true for the whole banner. It fades in over 0.3 s, holds 2 s
		// and fades out over 0.2 s, all in scaled time.
		DM.AchievementPopFlag = true;

		float time = 0f;
		float percent = 0f;
		float fadetime = 0.3f;

		AchievementPopLabel.text = comment;
		AchievementPop.SetActive(true);
		UISprite achievementSprite = AchievementPop.GetComponent<UISprite>();

		while (time < fadetime)
		{
			percent = time / fadetime;
			time += Time.deltaTime * DM.GameSpeed;

			achievementSprite.alpha = percent;
			yield return null;
		}

		achievementSprite.alpha = 1f;

		time = 0f;
		while (time < 2f)
		{
			time += Time.deltaTime * DM.GameSpeed;

			yield return null;
		}

		time = 0f;
		while (time < 0.2f)
		{
			percent = time / 0.2f;
			time += Time.deltaTime * DM.GameSpeed;

			achievementSprite.alpha = 1f - percent;
			yield return null;
		}

		achievementSprite.alpha = 0f;

		DM.AchievementPopFlag = false;
		AchievementPop.SetActive(false);
	}

	public void MagicPosionClick()
	{
		// A potion needs a living hero below full HP and PosionUseMagicGold magic stones, and
		// restores full HP.
		if (DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && DM.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DM.HeroManager[0].Stat.HP > 0 && DM.HeroManager[0].Stat.HP != DM.HeroManager[0].Stat.HPMax && DM.m_nMagicStone >= DM.PosionUseMagicGold)
		{
			HDLogger.Instance.Event(LogEventCategory.GEM, LogEventItem.PURCHASE_POTION, LogEventDetail.NONE);

			DM.UseMagicStone(DM.PosionUseMagicGold);
			DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;

			if(DM.eGameMode == DefineEnum.GameMode.Single)
			{
				EffectManager.instance.UIEffect(DefineEnum.EffectType.PotionButtonEffect, PosionButton.transform);
			}
			else
			{
				EffectManager.instance.UIEffect(DefineEnum.EffectType.PotionButtonEffect, InfinitePosionButton.transform);
			}

			EffectManager.instance.PlayEffect(DefineEnum.EffectType.PotionHeroEffect, new Vector3(DM.HeroManager[0].transform.localPosition.x,DM.HeroManager[0].transform.localPosition.y-0.1f,0f));
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Buff_01);

			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_PickItem_03);

			// Each use lowers the cost by one down to 1 and updates both potion labels: 3 becomes
			// 2, 2 becomes 1. At 1 the cost stays.
			if (DM.PosionUseMagicGold >= 2)
			{
				PosionDiscountObject.SetActive(true);
				InfinitePosionDiscountObject.SetActive(true);

				DM.PosionUseMagicGold--;
				switch(DM.PosionUseMagicGold)
				{
					case 2:
						PosionLabel.text = "x2";
						InfinitePosionLabel.text = "x2";
						PosionDiscountLabel.text = HDTextLanguage.TextManager.instance.GetText("PosionSale1");
						InfinitePosionDiscountLabel.text = HDTextLanguage.TextManager.instance.GetText("PosionSale1");
					break;

					case 1:
						PosionLabel.text = "x1";
						InfinitePosionLabel.text = "x1";
						PosionDiscountLabel.text = HDTextLanguage.TextManager.instance.GetText("PosionSale2");
						InfinitePosionDiscountLabel.text = HDTextLanguage.TextManager.instance.GetText("PosionSale2");
					break;
				}
			}
		}
		else
		{
		}

	}

	public void AutoUpgradeButtonClick()
	{
		// Runs DataManager's automatic stat upgrade once, with level-up effects if anything was
		// upgraded.
		bool AutoUpgradeFlag = DM.HeroStatAutoUpgrade();

		if (AutoUpgradeFlag)
		{
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform.localPosition);
			EffectManager.instance.HudEffect(DefineEnum.EffectType.LevelUpEffect, DataManager.instance.HeroManager[0].transform, 0);
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Recovery_02);
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press);
		}
	}

	public void AutoAchievementButtonClick()
	{
		// Collects all completed achievements and refreshes the achievement list.
		DM.GetCompleteAchievement(AchievementAutoButton, true);
		ListManager.GetInstance().UpgradeAllCellAchievement(DefineEnum.ListViewType.AchievementRefresh, DefineEnum.AchievementConditionType.WaveClear);
		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.SFX_Button_Press);
	}

	IEnumerator SpeechBubbleProcess()
	{
		float time = 0;
		float percent = 0;
		// The bubble follows the healer fairy, converted from world to UI position. It grows over
		// 0.1 s, stays 6 s and shrinks over 0.1 s, all in scaled time.
		if(SpeechBubble != null)
		{
			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp(new Vector3(HealerFairy.transform.position.x+0.05f, HealerFairy.transform.position.y+0.15f, HealerFairy.transform.position.z));
			SpeechBubble.SetActive(true);
		}

		while (time < 0.1f)
		{
			time += Time.deltaTime * DM.GameSpeed;
			percent = time / 0.1f;

			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp(new Vector3(HealerFairy.transform.position.x+0.05f, HealerFairy.transform.position.y+0.11f, HealerFairy.transform.position.z));
			if (percent >= 1f)
				percent = 1f;
			SpeechBubble.transform.localScale = new Vector3(percent, percent, 0);
			yield return null;
		}
		SpeechBubble.transform.localScale = new Vector3(1, 1, 0);

		time = 0;
		while (time < 6f)
		{
			time += Time.deltaTime * DM.GameSpeed;

			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp(new Vector3(HealerFairy.transform.position.x+0.05f, HealerFairy.transform.position.y+0.11f, HealerFairy.transform.position.z));
			yield return null;
		}
		time = 0;

		while (time < 0.1f)
		{
			time += Time.deltaTime * DM.GameSpeed;
			percent = time / 0.1f;

			SpeechBubble.transform.localPosition = Util.instance.UbpToUsp(new Vector3(HealerFairy.transform.position.x+0.05f, HealerFairy.transform.position.y+0.11f, HealerFairy.transform.position.z));
			if (percent >= 1f)
				percent = 1f;
			SpeechBubble.transform.localScale = new Vector3(1f - percent, 1f - percent, 0);
			yield return null;
		}

		SpeechBubble.transform.localScale = new Vector3(0, 0, 0);
	}

	void SubHeroPackageLogic()
	{
		// Even odds between a max-evolution package and an evolution package. When no conqueror
		// type fits (Max), the default package is used.
		int seed = UnityEngine.Random.Range(0, 2);

		if(seed == 0)
		{
			DefineEnum.ConquerorType Type = DM.GetConquerorEvolutionMaxRandomSeed();

			if(Type != DefineEnum.ConquerorType.Max)
			{
				GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.EvolutionPackagePopup, DefineEnum.PopupAddType.Overlap);
				popup.GetComponent<EvolutionPackagePopup>().Setting(Type, true);
			}
			else
			{
				DefaultPackageLogic();
			}
		}
		else
		{
			DefineEnum.ConquerorType Type = DM.GetConquerorEvoutionRandomSeed();

			if(Type != DefineEnum.ConquerorType.Max)
			{
				GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.EvolutionPackagePopup, DefineEnum.PopupAddType.Overlap);
				popup.GetComponent<EvolutionPackagePopup>().Setting(Type, false);
			}
			else
			{
				DefaultPackageLogic();
			}
		}
	}

	void DefaultPackageLogic()
	{
		int seed = 0;
		bool searchFlag = true;

		//패키지 구매가능 경우의 수
		//포션 x, 무기합성 Ⅰ, 방어구합성 Ⅰ, 무기합성 Ⅱ, 방어구합성 Ⅱ, 무기합성 Ⅲ, 방어구합성 Ⅲ, 무기오버히트 Ⅰ, 방어구오버히트 Ⅰ
		// :  0,         1,         2,         3,        4,         5,        6,          7,          8

		while(searchFlag)
		{
			// Draws 0 to 7 until one is accepted. Seeds 0 to 6 need their condition and 7 is
			// always accepted, so each pass ends the search with at least one-in-eight odds. The
			// chosen seed indexes vPackageProductData.
			seed  = UnityEngine.Random.Range(0, 8);

			switch(seed)
			{
                case 4:
                    if(DM.GetFairyPackageBuyPossible())
                    {
                        searchFlag = false;
                    }
				break;

				case 5:
				case 6:
                    if(DM.GetFairyPackage2BuyPossible())
                    {
                        searchFlag = false;
                    }
				break;

				case 0:
					if(DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon, 2) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet, 2)
						&& DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor, 2) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield, 2))
					{
						searchFlag = false;
					}
				break;

				case 1:
					if(DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon, 4) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet, 4)
						&& DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor, 4) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield, 4))
					{
						searchFlag = false;
					}
				break;

				case 2:
					if(DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon, 16) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet, 16)
						&& DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor, 16) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield, 16))
					{
						searchFlag = false;
					}
				break;

				case 3:
					if(DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon, 32) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet, 32)
						&& DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor, 32) && DM.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield, 32))
					{
						searchFlag = false;
					}
				break;

				default:
					searchFlag = false;
				break;
			}
		}

		GameObject popup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup, DefineEnum.PopupAddType.Overlap);
		popup.GetComponent<PackagePopup>().PackageSetting(DM.vPackageProductData[seed]);
	}

	public void PackageBuyClick()
	{
		// Even odds between the default and sub-hero package logic.
		int seed = UnityEngine.Random.Range(0, 2);

		if (seed == 0)
		{
			DefaultPackageLogic();
		}
		else
		{
			SubHeroPackageLogic();
		}
	}

	public bool PackageBuyPossible()
	{
		return true;
	}

	IEnumerator BossSpriteReset()
	{
		// Waits 0.5 / GameSpeed real seconds (0.25 s at speed 2), then pauses the game. Both boss
		// banners move across, mirrored on x, for 1 s. The game then resumes, and 0.5 s later the
		// banners return to their start.
		float SpeedBackup = DM.GameSpeed;
		
		float startTime = Time.realtimeSinceStartup;

		while(true)
		{
			if(Time.realtimeSinceStartup - startTime > 0.5f/DM.GameSpeed)
			{
				DM.GamePause(false);
				break;
			}

			yield return null;
		}
		
		DM.GamePause(true);
		
		m_TweenBossSprite1.from = new Vector3(m_TransformBossSprite1.localPosition.x, m_TransformBossSprite1.localPosition.y);
		m_TweenBossSprite1.to = new Vector3(-m_TransformBossSprite1.localPosition.x, m_TransformBossSprite1.localPosition.y);
		m_TweenBossSprite1.duration = m_TweenBossSprite1.duration ;
		m_TweenBossSprite1.Play();

		m_TweenBossSprite2.from = new Vector3(m_TransformBossSprite2.localPosition.x, m_TransformBossSprite2.localPosition.y);
		m_TweenBossSprite2.to = new Vector3(-m_TransformBossSprite2.localPosition.x, m_TransformBossSprite2.localPosition.y);
		m_TweenBossSprite2.duration = m_TweenBossSprite1.duration ;
		m_TweenBossSprite2.Play();

		startTime = Time.realtimeSinceStartup;

		while(true)
		{
			if(Time.realtimeSinceStartup - startTime > 1f)
			{
				DM.GamePause(false);
				break;
			}

			yield return null;
		}

		startTime = Time.realtimeSinceStartup;

		while(true)
		{
			if(Time.realtimeSinceStartup - startTime > 0.5f)
			{
				BossReset();
				break;
			}

			yield return null;
		}
	}

	public void BossReset()
	{
		m_TweenBossSprite1.ResetToBeginning();
		m_TweenBossSprite2.ResetToBeginning();
	}

	public void SkillTimeReset()
	{
		for (int i = 0; i < IDSkillButtonObject.Length; i++)
		{
			// Clears every dungeon skill's saved use state, its wait time and its used flag, and
			// resets its button.
			DataManager.instance.vInfiniteSkillUsedInfo[i].eNowUsedState = DefineEnum.SkillUseDataSaveState.NotUse;
			DataManager.instance.vInfiniteSkillUsedInfo[i].nWaitTime = 0;
			DM.setSkillUsed((DefineEnum.SkillType)(i), false);
			IDSkillButtonObject[i].SkillReset();
		}
	}

	public void GotoStore()
	{
		// Opens the store tab from elsewhere, and shows the panel again if it was hidden.
		StoreToggleObject.Set(true, true);

		StoreScrollView.ResetPosition();
		StoreScrollGrid.UpdateAllCellData();

		DataManager.instance.m_eActiveTabType = DefineEnum.ActiveTabType.Store;
		DM.StoreProductRefresh();
		
		if (DataManager.instance.m_bHideFlag)
		{
			DataManager.instance.GM.ClickHideTab();
		}
		
		for (int i = 0; i < m_MainButtonLabels.Length; i++) {
			if (i == 4) {
				m_MainButtonLabels[i].color = new Color(1,1,1);
			}
			else {
				m_MainButtonLabels[i].color = new Color(28f/255f,18f/255f,16f/255f);
			}
		}
	}

	public void FreeRevival()
	{
		// The free revival works once: the count goes up, and this method and GameReset's buttons
		// check for 0.
		if (DM.m_nFreeRevivalCount == 0)
		{
			DM.m_nFreeRevivalCount++;
			DM.m_nNowWave = LoseBackUpNowStage;

			DM.GameHeroDataInit(false);
			DM.m_eGameState = DefineEnum.GameState.PLAY;

			DM.AttackHealActiveSetting(true);

			DiePackageButtonObject.SetActive(false);
			DieTImeBackgroundObject.SetActive(false);
			DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			for (int i = 0; i < DM.MonsterManager.Count; i++)
			{
				DM.MonsterManager[i].RevivalStateReset();
			}

			RevivalButtonClickFlag = false;

			DM.GameLoseTreasureBoxFlag = false;
		}
	}

	public void NaverCafeClick()
	{
		// Pauses the game and shows Continue, so the game stays paused after GLink's home screen
		// closes until the player taps Continue.
		DataManager.instance.GamePause(true);
		ContinueButton.SetActive(true);
		GLink.sharedInstance().executeHome();
		GLink.sharedInstance().setShowWidgetWhenUnloadSDK(false);
	}

	#region 튜토리얼 마지막

	public void GameClearAfterTutorial()
	{
		// The first clear of best waves 2 to 5 uses tutorial flags 8 to 11, so best wave 3 uses
		// flag 9. If gold covers the first attack upgrade, the level-up tutorial starts now.
		// Otherwise it is queued as Wave4LevelUp. Auto-next is turned off.
		switch (DM.mHighRevivalWave)
		{
			case 2:
			case 3:
			case 4:
			case 5:
				if (!DM.m_bTutorialProgress[8 + (DM.mHighRevivalWave - 2)])
				{
					if (DataManager.instance.GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0) <= DataManager.instance.m_nGold)
					{
						TutorialManager.instance.TutorialStart(DefineEnum.TutorialType.Wave1LevelUp);
					}
					else
					{
						TutorialManager.instance.CharacterUpgradeType = DefineEnum.TutorialType.Wave4LevelUp;
					}

					DataManager.instance.m_bTutorialProgress[8 + (DM.mHighRevivalWave - 2)] = true;
					AutoNextFlag = false;
				}
				break;
		}
	}
	#endregion

	public void ContinueEndProcess()
	{
		// Resumes from the pause set by OnApplicationPause, the back key or NaverCafeClick.
		ContinueButton.SetActive(false);
		DataManager.instance.GamePause(false);
	}

	public void ClickComebackGoldButton()
	{
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ComebackMoneyPopup, DefineEnum.PopupAddType.Overlap);
	}

	public void ClickBossStageButton()
	{
		// The boss stage needs a best wave of 21 or more. Below that, a toast quotes 20.
		if (DM.mHighRevivalWave < 21)
		{
			DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("BossLockText"), 20));
		}
		else
		{
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BossStagePopup, DefineEnum.PopupAddType.Overlap);
		}
	}

	IEnumerator ForebackgroudProcess()
	{
		// Moves the foreground from x 2000 to 360 in 1 s, holds it 0.5 s, then moves it to -1280
		// in 1 s, timed by deltaTime.
		float ingTime = 0f;
		float percent = 0f;
		Transform tf = ForegroundBackground.transform;

		while (true)
		{
			ingTime += Time.deltaTime;
			percent = ingTime / 1f;

			if (percent >= 1f)
				break;

			Util.instance.setPosition(ForegroundBackground, new Vector3(2000f - 1640f * percent, 640f, -1f));
			yield return null;
		}

		ingTime = 0f;
		Util.instance.setPosition(ForegroundBackground, new Vector3(360f, 640f, -1f));

		while (true)
		{
			ingTime += Time.deltaTime;
			percent = ingTime / 0.5f;

			if (percent >= 1f)
				break;

			yield return null;
		}

		ingTime = 0f;

		while (true)
		{
			ingTime += Time.deltaTime;
			percent = ingTime / 1f;

			if (percent >= 1f)
				break;

			Util.instance.setPosition(ForegroundBackground, new Vector3(360f - 1640f * percent, 640f, -1f));
			yield return null;
		}

		Util.instance.setPosition(ForegroundBackground, new Vector3(-1280f, 640f, -1f));
	}

	IEnumerator FairySuperAttackAnimation()
	{
		// The attacking fairy grows from 1 to 2 over 0.2 s, plays attack, and waits another 0.2 s.
		// Then the camera shakes harder for the Devil, a super sword missile is launched from the
		// hero, and the fairy shrinks back over 0.2 s.
		float intTime = 0f;
		float percent = 0f;

		while (true)
		{
			intTime += Time.deltaTime;
			percent = intTime / 0.2f;

			if (percent >= 1f)
				break;

			float Scale = 1f + 1f * percent;
			AttackerFairy.transform.localScale = new Vector3(Scale, Scale);
			yield return null;
		}

		Util.instance.PlaySpineAnimation(AttackerFairyAnimation, "attack", true, 2f);
		AttackerFairy.transform.localScale = new Vector3(2f, 2f);

		intTime = 0f;
		percent = 0f;

		HDSound.SoundManager.instance.PlaySound(HDSound.eSound.FiaryAttackSound2, false, 3f, 1f);

		while (true)
		{
			intTime += Time.deltaTime;
			percent = intTime / 0.2f;

			if (percent >= 1f)
				break;

			yield return null;
		}

		if (DataManager.instance.SuperAttackDevilFlag)
		{
			StartCoroutine(DataManager.instance.CameraShake(0.7f, 5f));
		}
		else
		{
			StartCoroutine(DataManager.instance.CameraShake(0.7f, 4f));
		}

		SwordEnegy swordEnergy = DM.GetNowSwordMissile();
		swordEnergy.gameObject.transform.parent = MissileParent.transform;
		swordEnergy.gameObject.transform.localPosition = new Vector3(DM.HeroManager[0].transform.localPosition.x - 0.05f, DM.HeroManager[0].transform.localPosition.y + 0.02f, 0f);
		Util.instance.setScale(swordEnergy.gameObject, new Vector3(DataManager.instance.SuperAttackKnifeSize, DataManager.instance.SuperAttackKnifeSize, 1f));
		swordEnergy.SuperSetting();
		swordEnergy.gameObject.SetActive(true);

		intTime = 0f;
		percent = 0f;

		while (true)
		{
			intTime += Time.deltaTime;
			percent = intTime / 0.2f;

			if (percent >= 1f)
				break;

			float Scale = 2f - 1f * percent;
			AttackerFairy.transform.localScale = new Vector3(Scale, Scale);
			yield return null;
		}

		AttackerFairy.transform.localScale = new Vector3(1f, 1f);
	}

	public void ClickReTryWaveButton()
	{
		ReTryFlag = true;
		// Retry after a win, for players past wave 20, outside waves ending in 9 and not at wave
		// 1, undoes the advance. It steps back 1 wave, or ReTryBackupWave waves after a perfect
		// clear.
		if (DM.m_eGameResultType == DefineEnum.GameResultType.WIN && DataManager.instance.mHighRevivalWave > 20 && DM.m_nNowWave % 10 != 9 && DM.m_nNowWave != 1)
		{
            if(!DM.PerfectClearFlag)
            {
                DM.m_nNowWave--;
            }
            else
            {
                if((10 - DM.m_nNowWave % 10) < (int)DM.GetConquerorAbility(DefineEnum.ConquerorType.Priest))
				{
					DM.m_nNowWave -= ReTryBackupWave;
				}
				else
				{
					DM.m_nNowWave -= ReTryBackupWave;
				}

                ReTryBackupWave = 0;
                DM.NowUpStageCount = 0;
            }
		}
		// Then restarts the same way as ReTryButtonProcess.
		if (DM.m_eGameState == DefineEnum.GameState.NONE)
		{
			DM.m_eGameState = DefineEnum.GameState.RESTART;
			StartCoroutine(GameReset(true));
		}
		else
		{
			DM.m_eGameState = DefineEnum.GameState.RESTART;
		}
	}

	public void StageRankingRefresh(DefineEnum.GameMode eMode)
	{
		StartCoroutine(NormalRankingRefreshCo(eMode));
	}

	IEnumerator NormalRankingRefreshCo(DefineEnum.GameMode eMode)
	{
		float WaitTime = 0;
		float percent = 0;
        int best = 0;
        int now = 0;
        long score = 0;

		// Saves the previous best rank and then overwrites it with the current one, so the next
		// refresh compares against this result.
		switch (eMode)
		{
			case DefineEnum.GameMode.Single:
				best = DM.mBestRanking;
				now = DM.mNowRanking;
                score = DM.NormalStageScore;

                StageRankingTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("NormalRankingTitleText");

				DM.mBestRanking = DM.mNowRanking;

				InfiniteRankingSprite.SetActive(false);
				NormalRankingSprite.SetActive(true);
				break;

			case DefineEnum.GameMode.InfiniteDungeon:
                best = DM.mInfiniteBestRanking;
                now = DM.mInfiniteNowRanking;
                score = DM.mInfiniteBestScore;
                DM.mInfiniteBestRanking = DM.mInfiniteNowRanking;

				StageRankingTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("InfiniteRankingTitleText");
				InfiniteRankingSprite.SetActive(true);
				NormalRankingSprite.SetActive(false);
				break;
		}

		StageRankingNavigatorTP.from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width - StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width, StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.to = new Vector3(StageRankingNavigatorTP.gameObject.transform.localPosition.x + StageRankingNavigatorTP.gameObject.GetComponent<UISprite>().width, StageRankingNavigatorTP.gameObject.transform.localPosition.y, 0);
		StageRankingNavigatorTP.Play(true);

        StageRankingScoreLabel.text = string.Format(CommonHeader.GoldFormat, score);

        // Lower ranks are better. Going from best 150 to now 120 first shows 150 with a red ▲30,
        // then flips to 120. A worse rank shows a blue ▼ with the gap. No previous rank or no
        // change shows (-).
        if (best == 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}(-)", HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), now);
		}
		else if (best - now > 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[FF0000](▲{2:#,##0})[-]", HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), (best == 0) ? now : best, (best - now));
		}
		else if (best - now < 0)
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[0000FF](▼{2:#,##0})[-]", HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), now, (now - best));
		}
		else
		{
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}(-)", HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), now);
		}

		WaitTime = 0;
		while (true)
		{
			WaitTime += Time.deltaTime;

			if (WaitTime >= 1)
			{
				break;
			}

			yield return null;
		}

		// Rotates the label on x from 0 to 90 times the percent. The loop stops once the percent
		// reaches 0.7, about 0.49 s, and the angle is set to 90. The text changes to the new rank,
		// then the label rotates back the same way.
		if (best - now > 0)
		{
			WaitTime = 0;
			while (true)
			{
				WaitTime += Time.deltaTime;

				percent = WaitTime / 0.7f;

				if (percent >= 0.7f)
				{
					break;
				}

				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90 * percent, 0f, 0f);

				yield return null;
			}

			StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			StageRankingNavigatorLabel.text = string.Format("[d276fb]{0} : [-]{1:#,##0}[FF0000](▲{2:#,##0})[-]", HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), now, (best - now));

			WaitTime = 0;
			while (true)
			{
				WaitTime += Time.deltaTime;

				percent = WaitTime / 0.7f;

				if (percent >= 0.7f)
				{
					break;
				}

				StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(90 - (90 * percent), 0f, 0f);

				yield return null;
			}
		}

		StageRankingNavigatorLabel.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

		WaitTime = 0;
		while (true)
		{
			WaitTime += Time.deltaTime;
			if (WaitTime >= 1)
			{
				break;
			}

			yield return null;
		}

		// After one more second the banner plays backwards and resets.
		StageRankingNavigatorTP.Play(false);
		StageRankingNavigatorTP.ResetToBeginning();
	}

	IEnumerator NewrecordCo()
	{
		float WaitTime = 0;

		// Slides the new-record banner in from past the left edge, holds 2 s, then slides it back.
		InfiniteNewRecordNavigatorTP.from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width - InfiniteNewRecordNavigatorTP.gameObject.GetComponent<UISprite>().width, InfiniteNewRecordNavigatorTP.gameObject.transform.localPosition.y, 0);
		InfiniteNewRecordNavigatorTP.to = new Vector3(InfiniteNewRecordNavigatorTP.gameObject.transform.localPosition.x + InfiniteNewRecordNavigatorTP.gameObject.GetComponent<UISprite>().width, InfiniteNewRecordNavigatorTP.gameObject.transform.localPosition.y, 0);
		InfiniteNewRecordNavigatorTP.Play(true);

		WaitTime = 0;
		while (true)
		{
			WaitTime += Time.deltaTime;

			if (WaitTime >= 2)
			{
				break;
			}

			yield return null;
		}

		InfiniteNewRecordNavigatorTP.Play(false);
		InfiniteNewRecordNavigatorTP.ResetToBeginning();
	}

	public void RankingCallback(bool bResult)
	{
		// A successful ranking upload shows the normal ranking banner.
		if(bResult)
			StageRankingRefresh(DefineEnum.GameMode.Single);
	}

	public void InfiniteRankingCallback(bool bResult)
	{
		// A successful dungeon ranking upload shows its banner after a two-second delay.
		if(bResult)
			StartCoroutine(InfiniteRankingCo());
	}

	IEnumerator InfiniteRankingCo()
	{
		float WaitTime = 0;

		while (true)
		{
			WaitTime += Time.deltaTime;

			if (WaitTime >= 2)
			{
				break;
			}

			yield return null;
		}

		StageRankingRefresh(DefineEnum.GameMode.InfiniteDungeon);
	}

	public void ClickInfiniteButton()
	{
		// The infinite dungeon needs a best wave of 50.
		if(DM.mHighRevivalWave < 50)
		{
			DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("BossLockText"), 50));
		}
		else
		{
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.InfinitePopup, DefineEnum.PopupAddType.Overlap);
		}
	}

	public void ClickMissionButton()
	{
		AutoNextOff();
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.MissionPopup, DefineEnum.PopupAddType.Overlap);
	}

	public void ClickRevivalButton()
	{
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.RebornPopup, DefineEnum.PopupAddType.Overlap);
	}

	bool HeroIsAliveFlag()
	{
		// The hero counts as alive in PLAY with HP above 0 and a state that is not DYING or DIE.
		return DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY &&
			DataManager.instance.HeroManager[0].Stat.HP > 0 &&
			DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING &&
			DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE;
	}

	void ConquerorSkillProcess()
	{
		if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Warrior))
		{
			// Each unlocked sub character's timer grows by unscaled frame time. When it reaches
			// the cooldown while the hero is alive, the skill fires and the timer resets.
			// Otherwise it keeps counting, so the skill fires as soon as the hero is alive.
			ConquerorSKillCoolTime[0] += Time.deltaTime;

			if (ConquerorSKillCoolTime[0] >= DM.GetConquerorData(DefineEnum.ConquerorType.Warrior).nConquerorCoolTime)
			{
				if (HeroIsAliveFlag())
				{
					WarriorSubObject.StartSkill();
					ConquerorSKillCoolTime[0] = 0;
				}
			}
		}

		if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Magician))
		{
			ConquerorSKillCoolTime[1] += Time.deltaTime;

			if (ConquerorSKillCoolTime[1] >= DM.GetConquerorData(DefineEnum.ConquerorType.Magician).nConquerorCoolTime)
			{
				if (HeroIsAliveFlag())
				{
					MagicianObject.StartSkill();
					ConquerorSKillCoolTime[1] = 0;
				}
			}
		}

		if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Archer))
		{
			ConquerorSKillCoolTime[2] += Time.deltaTime;

			if (ConquerorSKillCoolTime[2] >= DM.GetConquerorData(DefineEnum.ConquerorType.Archer).nConquerorCoolTime)
			{
				if (HeroIsAliveFlag())
				{
					ConquerorSKillCoolTime[2] = 0;
					ArcherObject.StartSkill();
				}
			}
		}
	}

    public void SubCharInitialize(DefineEnum.ConquerorType eType = DefineEnum.ConquerorType.Max, bool refresh = false)
    {
        // A single type with refresh only changes the skin. Without refresh it also sets skill
        // type, position and 1.3 scale. Max does this for all four and then hides them.
        switch (eType)
        {
            case DefineEnum.ConquerorType.Warrior:
				if(refresh)
				{
					WarriorSubObject.ChangeSubSkin();
				}
				else
				{
					WarriorSubObject.skillType = DefineEnum.ConquerorType.Warrior;
	                Util.instance.setPosition(WarriorSubObject.gameObject, new Vector3(100, 830, -1.1f));
	                Util.instance.setScale(WarriorSubObject.gameObject, new Vector3(1.3f, 1.3f, 1));
	                WarriorSubObject.ChangeSubSkin();
				}
                break;

            case DefineEnum.ConquerorType.Magician:
				if(refresh)
				{
					MagicianObject.ChangeSubSkin();
				}
				else
				{
					MagicianObject.skillType = DefineEnum.ConquerorType.Magician;
	                Util.instance.setPosition(MagicianObject.gameObject, new Vector3(130, 820, -1.2f));
	                Util.instance.setScale(MagicianObject.gameObject, new Vector3(1.3f, 1.3f, 1));
	                MagicianObject.ChangeSubSkin();
				}
                break;

            case DefineEnum.ConquerorType.Archer:
				if(refresh)
				{
					ArcherObject.ChangeSubSkin();
				}
				else
				{
					ArcherObject.skillType = DefineEnum.ConquerorType.Archer;
	                Util.instance.setPosition(ArcherObject.gameObject, new Vector3(170, 830, -1.1f));
	                Util.instance.setScale(ArcherObject.gameObject, new Vector3(1.3f, 1.3f, 1));
	                ArcherObject.ChangeSubSkin();
				}
                break;
			case DefineEnum.ConquerorType.Devil:
				if(refresh)
				{
					DevilObject.ChangeSubSkin();
				}
				else
				{
					DevilObject.skillType = DefineEnum.ConquerorType.Devil;
					Util.instance.setPosition(DevilObject.gameObject, new Vector3(65, 900, 0.1f));
					Util.instance.setScale(DevilObject.gameObject, new Vector3(1.3f, 1.3f, 1));
					DevilObject.ChangeSubSkin();
				}	
				break;
			case DefineEnum.ConquerorType.Max:
				WarriorSubObject.skillType = DefineEnum.ConquerorType.Warrior;
				Util.instance.setPosition(WarriorSubObject.gameObject, new Vector3(100, 830, -1.1f));
				Util.instance.setScale(WarriorSubObject.gameObject, new Vector3(1.3f, 1.3f, 1));
				WarriorSubObject.ChangeSubSkin();
				WarriorSubObject.gameObject.SetActive(false);
				
				MagicianObject.skillType = DefineEnum.ConquerorType.Magician;
				Util.instance.setPosition(MagicianObject.gameObject, new Vector3(130, 820, -1.2f));
				Util.instance.setScale(MagicianObject.gameObject, new Vector3(1.3f, 1.3f, 1));
				MagicianObject.ChangeSubSkin();
				MagicianObject.gameObject.SetActive(false);
				
				ArcherObject.skillType = DefineEnum.ConquerorType.Archer;
				Util.instance.setPosition(ArcherObject.gameObject, new Vector3(170, 830, -1.1f));
				Util.instance.setScale(ArcherObject.gameObject, new Vector3(1.3f, 1.3f, 1));
				ArcherObject.ChangeSubSkin();
				ArcherObject.gameObject.SetActive(false);
				
				DevilObject.skillType = DefineEnum.ConquerorType.Devil;
				Util.instance.setPosition(DevilObject.gameObject, new Vector3(65, 900, 0.1f));
				Util.instance.setScale(DevilObject.gameObject, new Vector3(1.3f, 1.3f, 1));
				DevilObject.ChangeSubSkin();
				DevilObject.gameObject.SetActive(false);
				break;
        }
    }

	// On a tab change, once BannerPopupCreateTime seconds of play have passed since the last one, the promotion banner
	// pops up, its two faces in turn.
	void BannerProcess()
	{
		if (PopupCreateTime < CommonHeader.BannerPopupCreateTime)
			return;
		// The timer resets before the popup is created, so a failed creation still waits a full
		// interval.
		PopupCreateTime = 0f;
		GameObject bannerPopup = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BannerPopup, DefineEnum.PopupAddType.Overlap);
		if (bannerPopup != null && BannerPopupIndex % 2 == 1)
			bannerPopup.GetComponent<BannerPopup>().zombieSetting();
		BannerPopupIndex++;
	}

	public void ClickConnetReward()
	{
		// The daily connection reward is claimed once. The flag and button clear right away and
		// the indicator shows during the request.
		if(DataManager.instance.mTodayRewardFlag)
		{
			Web_GetAutoReward webGetReward = new Web_GetAutoReward(null);
			HDNetwork.NetworkManager.instance.Web_Request(webGetReward);
			Indicator.instance.SetIndicator(true);
			DataManager.instance.mTodayRewardFlag = false;
			ConnectRewardObject.SetActive(false);
		}
	}

	public void ClickAtifactButton()
	{
		// Cancels auto-next before opening the artifact popup.
		AutoNextOff();
		DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactPopup, DefineEnum.PopupAddType.Overlap);
	}
}
