/*
 * Runs one enemy's lifecycle in one of five lanes: SetUpStat copies a MonsterStat into Stat, picks
 * a lane and start position and starts walking. LateUpdate then hands each frame to a process
 * method chosen by m_eMonsterType, which steps Stat.CharacterState through MOVE, ATTACK,
 * ATTACKING, DYING and DIE. Hero contact in OnTriggerEnter2D, followed by MoreMove, usually
 * switches the monster to ATTACK once it passes a lane limit. The three damage entry points apply
 * damage, drop loot and set DYING; the process method then pays gold and plays "dead", whose
 * completion runs DieMotion to hide the object. Start must run first, and SetUpStat calls it when
 * needed.
 */
using UnityEngine;
using System.Collections;
using HDSound;
using System.Collections.Generic;
using DefineStruct;
using DefineEnum;

/* 몬스터의 다양한 능력치와 Process를 정의해놓은 스크립트이구나 */
public class MonsterObject : MonoBehaviour {
	// 몬스터의 스탯
    public Status Stat;
    // 몬스터의 능력치를 구조체로 정의해놓은 것이구나
    public DefineStruct.MonsterStat sMonsterStat;
	// 몬스터 캐릭터의 에니메이션 ( Walking, Attack, Dead )을 재생하는 애니메이션 객체
    public Spine.Unity.SkeletonAnimation AnimationObject;
    // 몬스터의 인덱스를 표시해주는 텍스트 객체
    public TextMesh MonsterIndexLabel;
    // 보스 몬스터의 스프라이트 객체
    public GameObject BossSpriteObject;
    // 강화된 보스의 스프라이트 객체
    public GameObject CrazySpriteObject;
    // 적을 처치했을 때, 추가로 얻을 골드게이지를 양을 표기하는 텍스트 객체
    public UILabel GaugeLabel;
    // 몬스터의 공격력을 표기하는 텍스트 객체
    public UILabel AttackLabel;
    // 이 몬스터 객체에서 만들어낸 몬스터의 개체 수를 담아두는 변수
    public int UnitCreateNumber;
    // 몬스터 스킨 이미지
    public GameObject RealMonsterObject;
    // 몬스터 스킨이미지의 Transform 객체를 담아두는 변수
    public Transform RealMonsterTrans;
    // 몬스터의 Transform 객체를 담아두는 변수
    public Transform Monstertransform;
	// 몬스터의 특수능력을 형태별로 구분해놓은 것
    public MonsterType m_eMonsterType;
    /// <summary>
    /// Fetched in Start. The DYING branches of every process method disable it, while SetUpStat and
    /// the Revival branch of DamageMonster enable it again. DieWithFriendHealMonsterProcess also
    /// reads its size and offset to build the heal rectangle.
    /// </summary>
    private BoxCollider2D m_BoxCollider;
    // Hero의 x축 스크린 좌표 비율과 Monster의 x축 스크린 좌표의 비율 비교값 보관용
    private float m_fConstGap;
    // 최초 등장 위치 좌표의 Min값
    private int ShowMin;
    // 최초 등장 위치 좌표의 Max값
    private int ShowMax;
    // 땅에서 솟아오르는 몬스터가 등장할 때, 복원할 원래의 Y축 크기
    private float scaleY;
    // 몬스터 인덱스
    public int m_nIndex;
    /// <summary>
    /// Effective cool time that Stat.NowCoolTime must reach before an attack or missile starts.
    /// AttackSpeedSet recomputes it from Stat.CoolTime every frame the monster is ready to attack,
    /// so the freeze skill's lengthening lasts only while the freeze is active.
    /// </summary>
    private float fCoolTime;
    // 주인공 스킬 사용 도중, 몬스터가 프리즈 당한 경우인지를 확인
    private bool bFreezeFlag;
    // State을 복구할 때, 사용하는 변수
    // ( 원래 몬스터의 Stat의 CharacterState상태값이 DYING(죽는 중)인데, 부활, 스킬레벨업 등의 요인으로 다시 살아났을 때,
    // State를 DYING로 유지시키면, 회복 후 이동중이라도 자동으로 해당 객체 삭제되므로, 이 값을 원복시킬 때 사용함.
    // 또한, 스킬 사용으로 멈춘 몬스터를 강제로 이동시킬 때 사용한다. )
    private DefineEnum.CharacterState BackupStat;
    // 몬스터가 등장하는 레이아웃 번호(Index) (Min : 1, Max : 5) => 5번째 Index가 제일 Top임
    public int CreateGround;
    /// <summary>
    /// Filled in Start from CommonHeader.GetInstance(), so it is null until Start has run.
    /// SkillAttack and the DieWithFriendHeal branch read their trigger percentages through it.
    /// </summary>
    private CommonHeader CM;
    /// <summary>
    /// Cached from DataManager.instance in Start. Every method that reads it depends on Start
    /// having run first, which SetUpStat and AddCharacterSetUpStat guarantee through InitFlag.
    /// </summary>
    private DataManager DM;
    // Hide 상태인지 Show 상태인지를 저장하는 변수 ( 몬스터 특수능력 )
    public bool m_bHideNShow;
    /// <summary>
    /// Spine renderer taken from RealMonsterObject. DamageEffect tints its skeleton colour for the
    /// hit flash, and ShowNHideMonsterProcess drives its alpha for the fade cycle.
    /// </summary>
    private Spine.Unity.SkeletonRenderer m_Renderer;
    // Invincibillty 상태인지 저장하는 변수 ( 몬스터 특수능력 )
    private bool isInvinchible;
    // 광폭화 상태인지 저장하는 변수 ( 몬스터 특수능력 )
    private bool isAngryAttack;
    // 원거리 공격이 가능한지를 체크하는 변수 ( 몬스터 특수능력 )
    private bool MissileAttackFlag;
    // SuicideBombing
    // 자폭이 가능한지를 체크하는 변수 ( 몬스터 특수능력 )
    private bool isSuicideBombingFlag;
    // Revival
    // 부활이 가능한지를 체크하는 변수 ( 몬스터 특수능력 )
    private bool isRevival;
	// Hero와 접촉(Trigger)했는지를 체크하는 변수
    public bool isTrigger;
    // 몬스터가 프리즈 당할 때, 기존 원복될 속도 값을 담아두는 변수
    private float fFreezeMoveSpeedBackup;
    // 몬스터가 프리즈 당할 때, 기존 원복될 에니메이션 속도 값을 담아두는 변수
    private float fFreezeAnimationTimeBackup;
    // 몬스터가 damage를 입은 후 체력바가 다두는데 소요되는 시간을 담아두는 변수
    private float fHpRefreshTime;
    // Damage를 전부 누적한 후, Accumulation의 셋팅값 조건확인 이후에 Gold를 동전으로 생성하기 때문에, 이를 체크하는 변수
    private float fFairyDamageAcc;
    // 파편으로 인해 몬스터가 입은 Damage의 총량이다. - 동전 생성용
    private int nFairyDamageTotalAcc;
    // 몬스터가 Damage를 입었다는 것을 확인하는 변수
    private bool bDamagingFlag;
    // 강화형 몬스터인지를 체크하는 변수
    public bool CrazyMonster;
    // 보스 몬스터인지를 체크하는 변수
    public bool bBossMonsterFlag;
    // 보스 몬스터 등장 시, 몬스터를 감싸는 알이모양 이펙트
    private GameObject BossEffect1;
    // 보스 몬스터 등장 시, 보스를 죽여야 파괴할 수 있는 안내 이펙트
    private GameObject BossEffect2;
    // 게이지 표시 여부를 저장하는 변수
    private bool GaugeOnFlag;
    // 몬스터의 현재 Scale(크기값)을 저장하는 변수
    public float SpriteHeight;
    // Freeze 스킬 이펙트 객체
    private GameObject FreezeEffectObject;
    // 몬스터가 날리는 미사일 객체
    private Object MissileObject;
    // 몬스터가 날리는 미사일 객체를 보관하는 List.
    private List<GameObject> MissileList;
    // 몬스터(RealMonster)의 초기 Scale 값을 담아두는 변수
    private Vector2 DefaultSize;
    // 특정한 연산에 사용되는 변수같은데, 정확한 값은 모르겠음.
    private float RealSizePercent;
    // 값을 초기설정했는지 체크하는 변수
    private bool InitFlag;

    // Hp바가 뒤에 있는 이유는, Spine에 UI.GUITexture를 먹일 수 없기 때문
    // ( spine에서 지원하지 않는 방식이라 Hp 배경 Z-Level 값을 먹이기 힘들기 때문에, 몬스터의 자식이 아니라
    // BackupHpBar(A)라는 GameObject(a)의 자식으로서 작동하도록 하였음.
    public GameObject BackgroundHpBar;
    public GameObject ForegroundHpBar;
    /// <summary>
    /// Trailing HP bar whose x scale HpDecreasingCo slides down toward the new HP ratio after a
    /// hit. SetUpStat resets its scale to one for each new spawn.
    /// </summary>
    public GameObject BackupForegroundHpBar;
    /// <summary>
    /// LateUpdate sets it to HP/HPMax every frame. The damage methods force it to 0 at the moment
    /// HP drops below 1.
    /// </summary>
    public UISlider HpSlider;
    /// <summary>
    /// True while HpDecreasingCo is running. Extra hits taken during that time only move
    /// fHPDecreasingGapPercent, so a second coroutine does not fight the first over the bar scale.
    /// </summary>
    private bool bHpDecreasingFlag;
    /// <summary>
    /// Target x scale for the trailing bar, computed as (HP before the hit − damage) / HPMax.
    /// </summary>
    private float fHPDecreasingGapPercent;
    /// <summary>
    /// True for CommonHeader.Invincibility seconds (scaled by GameSpeed) after each melee swing.
    /// The flag is passed on to DataManager.AttackHeroToMonster.
    /// </summary>
    public bool Invincibility;
    /// <summary>
    /// Counts GameSpeed-scaled time spent in SHOWCEREMONING by GroundUp and SkyDown monsters before
    /// they switch to MOVE.
    /// </summary>
    private float stateChangeTime;
    /// <summary>
    /// When set, a death in Single mode also calls CreateConqueror. SetUpStat clears it for every
    /// spawn.
    /// </summary>
    public bool ConqeurorCreateMonsterFlag;
    /// <summary>
    /// Phase timer of ShowNHideMonsterProcess. It runs from 0 to 1 and its value is used directly
    /// as the alpha.
    /// </summary>
    private float ShowTime;
    /// <summary>
    /// Healer timer. It advances only in the MOVE state, and a heal roll is made each time it
    /// reaches 2.
    /// </summary>
    private float HealTime;
    /// <summary>
    /// SwordClear timer. It advances only in the MOVE state, and a roll is made each time it
    /// reaches 0.5.
    /// </summary>
    private float ClearTime;
    /// <summary>
    /// Rolled in SetUpStat against MonsterRunnerCreatePercent. It enables one temporary speed burst
    /// in RunnerMonsterProcess and is cleared when that burst ends.
    /// </summary>
    private bool isRunnerFlag;
    /// <summary>
    /// GameSpeed-scaled time the runner burst has been applied. The burst stops once this passes
    /// MonsterRunnerSecond.
    /// </summary>
    private float RunnerTime;
    /// <summary>
    /// Makes the burst start (skill text and animation speed-up) happen only once per burst.
    /// </summary>
    private bool isRunnerEffectFlag;
    /// <summary>
    /// Base time scale of the walking animation, copied from nMoveAniSpeed. Pause and the walking
    /// playback multiply it by GameSpeed.
    /// </summary>
    private float RunAnimationSpeed = 1f;
    /// <summary>
    /// Animation speed multiplier, normally 1. Freeze sets it to 0.1 and EndFreeze restores 1, and
    /// every attack or walk playback multiplies its time scale by it.
    /// </summary>
    private float fFreezeMoveSpeedAnimationBackup = 1f;

    /* 유니티에서는 애플리케이션에서 시작되는 모든 이벤트에서 Awake()가 가장 먼저 호출된다.
     Awake()는 일반적으로 참조 변수를 채우기 위해 모든 프리팹에 대하여 객체를 생성할 때 이용된다.
      프리팹의 경우 플레이어의 동작을 인스턴스화한 직후 Awake()를 호출하므로 다른 게임 객체(예: 플레이어)와 관계없이 초기화할 수 있다.*/
	private void Awake()
    {

    }
    /*
	모든 Awake() 함수가 호출된 다음 각 스크립트에 대해 Start() 함수가 한 번 호출된다.
     이는 모든 객체가 초기화된 다음에 운영되기 때문에 이전에 속했던 함수와는 상반된다.*/
	private void Start () {
        // InitFlag makes this body run only once, whether Unity's own Start call or an early call
        // from SetUpStat or AddCharacterSetUpStat comes first. Without the guard, the Status
        // object would be replaced after stats were already loaded.
        if (InitFlag == false)
        {
            Stat = new Status();
            // A fresh Status begins in MOVE so that the process methods walk the monster forward
            // until something changes the state.
            Stat.CharacterState = DefineEnum.CharacterState.MOVE;
            Monstertransform = gameObject.transform;

            m_BoxCollider = GetComponent<BoxCollider2D>();

            // RealMonsterObject must carry a SkeletonRenderer, because DamageEffect and
            // ShowNHideMonsterProcess dereference m_Renderer.skeleton without a null check.
            m_Renderer = RealMonsterObject.GetComponent<Spine.Unity.SkeletonRenderer>();
            CM = CommonHeader.GetInstance();
            DM = DataManager.instance;

            // CompleteListener is what advances the state machine after an "attack" or "dead"
            // animation ends. Without it, melee monsters would stay in ATTACKING and dead ones
            // would never be hidden.
            AnimationObject.state.Complete += CompleteListener;
            MissileList = new List<GameObject>();
            InitFlag = true;
        }
    }

    /// <summary>
    /// Acts only when flag is false, restoring the time scale of whichever animation is playing; a
    /// true flag changes nothing here. Example: walking with RunAnimationSpeed 1.2 and GameSpeed 2
    /// gives 2.4, or 0.24 while frozen because the 0.1 multiplier applies.
    /// </summary>
    public void Pause(bool flag)
    {
        if (!flag)
        {
            switch (AnimationObject.AnimationName)
            {
                case "walking":
                    AnimationObject.timeScale = RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup;
                    break;

                case "attack":
                    AnimationObject.timeScale = Stat.AttSpeed * DataManager.instance.GameSpeed * fFreezeMoveSpeedAnimationBackup;
                    break;

                case "dead":
                    // "dead" always resumes at a fixed scale of 3 here, whatever scale the DYING
                    // branch originally chose.
                    AnimationObject.timeScale = 3f;
                    break;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // isTrigger keeps this branch from running again while the monster stays in contact.
        // Escape clears it on a successful flee, so a later contact can register the monster
        // again.
        if (other.tag == "Hero" && isTrigger == false)
        {
            // if 해당 몬스터 객체가 Hero를 발견했고, 몬스터 객체가 isTrigger값을 false를 설정했다면 
			isTrigger = true;
			// The monster joins MonsterAttackList only while the hero is neither dying, dead nor
			// in NONE. MoreMove below still starts either way, so the state can still turn to
			// ATTACK.
			if(DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
               && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
               && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.NONE)
            {
                DataManager.instance.MonsterAttackList.Add(this);
                DataManager.instance.ViewUpMonster();
            }
			StartCoroutine(MoreMove()); // 몬스터가 객체마다 일정한 거리 간격을 두고 움직이게 해준다.
        }
    }
    // <1> 몬스터가 객체마다 일정한 거리 간격을 두고 움직이게 해주는 함수
    private IEnumerator MoreMove()
    {
        // Stays 0 for any CreateGround outside 1–5. In that case the loop below waits until x
        // drops to 0.
        float Xlimit = 0.0f;

        // Lanes get different stopping points, given in reference units converted by
        // getResolutionX: lanes 1 and 5 stop at 270, lanes 2 and 4 at 285, and lane 3 at 300. The
        // middle lane therefore halts furthest to the right, spreading monsters apart.
        switch (CreateGround)
        {
            case 1:
                Xlimit = Util.instance.getResolutionX(270f);
                break;
            case 2:
                Xlimit = Util.instance.getResolutionX(285f);
                break;
            case 3:
                Xlimit = Util.instance.getResolutionX(300f);
                break;
            case 4:
                Xlimit = Util.instance.getResolutionX(285f);
                break;
            case 5:
                Xlimit = Util.instance.getResolutionX(270f);
                break;
        }

        // The MOVE branch of the process method keeps pushing x down while this loop polls once
        // per frame. The coroutine ends early if the object is deactivated, because Unity stops
        // coroutines on inactive objects.
        while (Monstertransform.localPosition.x > Xlimit)
        {
            // 몬스터 transform의 locaPosition의 x값이 Xlimit보다 크면 계속 기다린다.
            yield return null;
        }
		// The hero and this monster are both checked again at arrival, so a monster that died or
		// whose target died on the way does not switch to ATTACK. Every branch except Escape
		// applies that same test.
		switch (m_eMonsterType)
        {
		case DefineEnum.MonsterType.SmallDevils:
		case DefineEnum.MonsterType.Normal:
	    case DefineEnum.MonsterType.LongAttackArc:
            case DefineEnum.MonsterType.LongAttackStraight:            
	    case DefineEnum.MonsterType.GroundUp:
	    case DefineEnum.MonsterType.SkyDown:
            case DefineEnum.MonsterType.DieWithFriendHeal:            
	    case DefineEnum.MonsterType.Poison:            
	    case DefineEnum.MonsterType.Stun:            
	    case DefineEnum.MonsterType.SwordMissileAbsorb:            
	    case DefineEnum.MonsterType.LongAttackYRandom:            
	    case DefineEnum.MonsterType.ShowNHide:            
	    case DefineEnum.MonsterType.Revival:            
	    case DefineEnum.MonsterType.Invinchible:
	    case DefineEnum.MonsterType.Runner:
	    case DefineEnum.MonsterType.SuperAttack:
			if(DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
			   && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
			   && Stat.CharacterState != DefineEnum.CharacterState.DYING
			   && Stat.CharacterState != DefineEnum.CharacterState.DIE)
			{
				Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			}
            //Hero의 상태값이 Dying 혹은 Die가 아니고, 해당 몬스터 객체의 상태가 Dying 혹은 Die가 아닌경우에
            //몬스터객체의 CharacterState를 Attack상태로 바꿔준다.
            break;
	    case DefineEnum.MonsterType.Escape:            
	            // Random.Range(0, 100) returns an int from 0 to 99, so a MonsterEscapePercent of
	            // 30 succeeds on 30 of the 100 values.
	            if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterEscapePercent)
		    {
		    	EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Escape");
		    	// A successful escape moves the monster back to x = getResolutionX(700) and leaves
		    	// its state unchanged, so it keeps walking in from there.
		    	Monstertransform.localPosition = new Vector3(Util.instance.getResolutionX(700), Monstertransform.localPosition.y, Monstertransform.localPosition.z);
			// 도망치는 몬스터의 경우는 Hero가 죽을 경우 멈추지 않도록, Trigger에서 지워버린다.
		    	DataManager.instance.MonsterAttackList.Remove(this);
				// Clearing isTrigger lets OnTriggerEnter2D register the monster again when it
				// reaches the hero a second time, and that contact rolls the escape once more.
				isTrigger = false;
		    }
            else
            {
                if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                       && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                       && Stat.CharacterState != DefineEnum.CharacterState.DYING
                       && Stat.CharacterState != DefineEnum.CharacterState.DIE)
                {
                    Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
                }
            }
			break;
		case DefineEnum.MonsterType.AngryMonster:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        case DefineEnum.MonsterType.EarthQuake:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        case DefineEnum.MonsterType.SuicideBombing:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        case DefineEnum.MonsterType.Healer:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;            
        case DefineEnum.MonsterType.SmallDevil:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        case DefineEnum.MonsterType.EarthQuakeUpgrade:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        case DefineEnum.MonsterType.LongAttackSwordLock:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        case DefineEnum.MonsterType.SwordClear:
            if (DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING
                && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE
                && Stat.CharacterState != DefineEnum.CharacterState.DYING
                && Stat.CharacterState != DefineEnum.CharacterState.DIE)
            {
                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
            }
            break;
        }
    }


    /// <summary>
    /// Rolls the enhanced form with CommonHeader.CrazyMonsterPercent, except that bosses are never
    /// enhanced. SetUpStat reads CrazyMonster when it runs to triple the stats, and at its end it
    /// deactivates both BossSpriteObject and CrazySpriteObject, so the order of the two calls
    /// decides which of these effects survive.
    /// </summary>
    public void CrazySetting()
    {
        CrazyMonster = UnityEngine.Random.Range(0, 100) < CommonHeader.CrazyMonsterPercent;

        if (bBossMonsterFlag)
        {
            CrazyMonster = false;
            BossSpriteObject.SetActive(true);
            // The instance is created at world (0, 0, 10) and then parented. Assigning
            // localPosition afterwards overrides that placement, so it ends up 35 units in front
            // of the monster on z at 0.3 scale.
            BossEffect1 = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Effect/BossEffect"), new Vector3(0, 0, 10), Quaternion.identity);
            BossEffect1.transform.parent = transform;
            Vector3 effectvector = new Vector3(0.0f, 0.0f, -35f);
            BossEffect1.transform.localPosition = effectvector;
            BossEffect1.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);

            // A second effect with the same setup, placed 0.1 higher. DieMotion, DeleteObject and
            // SuicideBombing destroy both effects when the monster leaves.
            BossEffect2 = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Effect/BossEffect2"), new Vector3(0, 0, 10), Quaternion.identity);
            BossEffect2.transform.parent = transform;
            BossEffect2.transform.localPosition = new Vector3(0.0f, 0.1f, -35);
            BossEffect2.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
        }

        if(CrazyMonster)
        {
            CrazySpriteObject.SetActive(true);
        }
    }

    /// <summary>
    /// Prepares a spawn by resetting the per-spawn ability flags, copying the table stats into
    /// Stat, loading the skeleton and skin, placing the monster and applying the enhanced
    /// multipliers. Start runs first if needed because Stat, DM and the collider are created there.
    /// </summary>
    public void SetUpStat(DefineStruct.MonsterStat stat)
    {
        if (InitFlag == false)
        {
            Start();
        }

        m_eMonsterType = stat.eType;

        Invincibility = false;
        isTrigger = false;
        ConqeurorCreateMonsterFlag = false;
        isRevival = false;
        isSuicideBombingFlag = false;
        isAngryAttack = false;
        sMonsterStat = stat;
        Stat.AttSpeed = stat.fAttSpeed;
        Stat.CoolTime = stat.fCoolTime;
        fCoolTime = Stat.CoolTime;
        
        // Only Single mode applies the revision multipliers. Example: nHp 1000 × HpRevisionValue
        // 1.5 gives 1500, and the long cast truncates any fraction.
        if (DM.eGameMode == DefineEnum.GameMode.Single)
        {
            Stat.HP = (long)(stat.nHp * sMonsterStat.HpRevisionValue);
            Stat.Att = (long)(stat.nAtt * sMonsterStat.AttRevisionValue);
        }
        else
        {
            Stat.HP = stat.nHp;
            Stat.Att = stat.nAtt;
        }

        // HPMax is taken after the revision, so the HP bar ratio starts at exactly 1.
        Stat.HPMax = Stat.HP;
        Stat.Def = stat.nDef;
        // nCtp is stored as a multiplier: 150 becomes 1.5, and a critical hit then deals Att ×
        // 1.5.
        Stat.Critical = ((float)stat.nCtp) * 0.01f;
        // Compared with Random.Range(0, 100), which gives 0–99, so a value of 20 crits on 20 of
        // the 100 values.
        Stat.CriticalPercent = stat.nCt;
        Stat.Dex = stat.nDex;
        // nMove is scaled by 0.001, and the process methods later multiply by 50. Example: 40
        // becomes 0.04, which is 2 units per GameSpeed-scaled second.
        Stat.MoveSpeed = ((float)stat.nMove) * 0.001f;
        RunAnimationSpeed = stat.nMoveAniSpeed;
        Stat.DropItemIndex = stat.nDropItemIndex;
        Stat.DropItemCount = stat.nDropItemCount;
        Stat.DropItemPercent = stat.nDropItemPercent;
        Stat.DropGoldMin = stat.nGoldMin;
        Stat.DropGoldMax = stat.nGoldMax;
        Stat.CharacterName = stat.strMonsterName;

        Stat.MissileName = stat.strMissilePrefabName;
        ShowMin = stat.nShowMin;
        ShowMax = stat.nShowMax;
        ShowTime = 0f;
        HealTime = 0f;
        ClearTime = 0f;
        isRunnerFlag = false;
        RunnerTime = 0f;
        isRunnerEffectFlag = false;
        // Overwrites the false set just above with a fresh roll, so each spawn independently gets
        // a chance at the runner burst.
        isRunnerFlag = UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterRunnerCreatePercent;

        m_nIndex = stat.nIndex;
        // Computed from the position the object has before SetupStartPosition runs below. The
        // value is handed to MonsterMissile.shoot.
        m_fConstGap = Mathf.Abs(DataManager.instance.HeroManager[0].transform.localPosition.x) + this.transform.localPosition.x;

		// The skeleton must be loaded before the animation and skin below are applied, because
		// CharacterSetting re-initializes AnimationObject.
		CharacterSetting ();


        AnimationObject.state.Complete += CompleteListener;
        Stat.CharacterState = DefineEnum.CharacterState.MOVE;
        Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup);
        Util.instance.SpineSkinChange(AnimationObject, stat.strPrefabSkinName);
        // Starting the cool time at its full value means the first attack check passes on the
        // first frame the monster is in ATTACK.
        Stat.NowCoolTime = fCoolTime;

        // AttackLabel is optional, so the attack text is written only when the label is wired.
        if(!(AttackLabel == null))
        {
            AttackLabel.text = Stat.Att.ToString();
        }
        SetupStartPosition();
        // Taken after the skin change, from the width stored in the skeleton data.
        SpriteHeight = AnimationObject.skeleton.data.width;

        // Enhanced monsters get three times the attack and HP and double the gold range. Their
        // transform scale is multiplied by 1.1 rather than set, so the result builds on whatever
        // scale the object already has, including the lane scale applied just before.
        if (CrazyMonster)
        {
            Stat.Att = (long)(Stat.Att * 3f);
            Stat.HPMax = Stat.HPMax * 3;
            Stat.HP = Stat.HPMax;
            Stat.DropGoldMin = Stat.DropGoldMin * 2;
            Stat.DropGoldMax = Stat.DropGoldMax * 2;
            transform.localScale = new Vector3(transform.localScale.x * 1.1f , transform.localScale.y * 1.1f, transform.localScale.z * 1.1f);
        }

        // Captured after every scale change above, so ObjectShake bulges from and returns to this
        // size.
        DefaultSize = RealMonsterTrans.localScale;
        // Example: a root x scale of 20 gives 0.5, and ObjectShake then grows the sprite by 0.25.
        // Any result above 1 is clamped to 1 there.
        RealSizePercent = 10f / Monstertransform.localScale.x;
        BackupForegroundHpBar.transform.localScale = Vector3.one;
        bHpDecreasingFlag = false;

        // The HP bar is shown in Single and InfiniteDungeon and hidden in Boss mode, where damage
        // only adds score and HP never drops. Other modes keep whatever state it had.
        switch (DataManager.instance.eGameMode)
        {
            case DefineEnum.GameMode.Single:
            case DefineEnum.GameMode.InfiniteDungeon:
                BackgroundHpBar.SetActive(true);
                break;
            case DefineEnum.GameMode.Boss:
                BackgroundHpBar.SetActive(false);
                break;
        }
        
        // The DYING branches disable the collider, so a reused object needs it back before it can
        // meet the hero again.
        m_BoxCollider.enabled = true;

        if(BossSpriteObject != null)
        {
            BossSpriteObject.SetActive(false);
        }

        CrazySpriteObject.SetActive(false);
        // Resets the bonus-coin accumulators so that the 30-percent allowance in
        // FairyDamageBonusGold starts fresh.
        fFairyDamageAcc = 0f;
        nFairyDamageTotalAcc = 0;
    }

    /// <summary>
    /// A lighter reload of the table stats. Compared with SetUpStat, it applies no revision or
    /// enhanced multipliers, does not place the monster, reset the ability flags or set the state,
    /// and plays walking without the freeze multiplier.
    /// </summary>
    public void AddCharacterSetUpStat(DefineStruct.MonsterStat stat)
    {
        if (InitFlag == false)
        {
            Start();
        }

        sMonsterStat = stat;
        Stat.Att = stat.nAtt;
        Stat.AttSpeed = stat.fAttSpeed;
        Stat.CoolTime = stat.fCoolTime;
        fCoolTime = Stat.CoolTime;
        Stat.HP = stat.nHp;
        Stat.HPMax = Stat.HP;
        Stat.Def = stat.nDef;
        Stat.Critical = ((float)stat.nCtp) * 0.01f;
        Stat.CriticalPercent = stat.nCt;
        Stat.Dex = stat.nDex;
        Stat.MoveSpeed = ((float)stat.nMove) * 0.001f;
        RunAnimationSpeed = stat.nMoveAniSpeed;
        Stat.DropItemIndex = stat.nDropItemIndex;
        Stat.DropItemCount = stat.nDropItemCount;
        Stat.DropItemPercent = stat.nDropItemPercent;
        Stat.DropGoldMin = stat.nGoldMin;
        Stat.DropGoldMax = stat.nGoldMax;
        Stat.CharacterName = stat.strMonsterName;

        Stat.MissileName = stat.strMissilePrefabName;
        ShowMin = stat.nShowMin;
        ShowMax = stat.nShowMax;

        m_eMonsterType = stat.eType;

        m_nIndex = stat.nIndex;

		CharacterSetting ();

        // Computed after CharacterSetting, from wherever the object already stands, because this
        // path does not reposition it.
        m_fConstGap = Mathf.Abs(DataManager.instance.HeroManager[0].transform.localPosition.x) + this.transform.localPosition.x;
        Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, (RunAnimationSpeed * DM.GameSpeed));
        Util.instance.SpineSkinChange(AnimationObject, stat.strPrefabSkinName);
    }

    /// <summary>
    /// Picks the lane and depth and applies the type-specific entrance. Random.Range(1, 6) gives an
    /// int from 1 to 5, and Boss mode always uses the middle lane, 3.
    /// </summary>
    public void SetupStartPosition()
    {
        CreateGround = UnityEngine.Random.Range(1, 6);

        if (DM.eGameMode == GameMode.Boss)
        {
            CreateGround = 3;
        }

        // Higher lanes sit higher on screen: lane 1 gives y = 842 and lane 5 gives y = 930.
        int y = 820 + CreateGround * 22;
        // Higher lanes are drawn smaller. Example: with MonsterScaleToGround 0.02, lane 1 scales
        // by 0.98 and lane 5 by 0.90.
        float scale = (1f - CreateGround * CommonHeader.GetInstance().MonsterScaleToGround);

        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Normal:
            case DefineEnum.MonsterType.LongAttackArc:
            case DefineEnum.MonsterType.LongAttackStraight:
            case DefineEnum.MonsterType.DieWithFriendHeal:
            case DefineEnum.MonsterType.Poison:
            case DefineEnum.MonsterType.Stun:
            case DefineEnum.MonsterType.SwordMissileAbsorb:
            case DefineEnum.MonsterType.LongAttackYRandom:
            case DefineEnum.MonsterType.ShowNHide:
            case DefineEnum.MonsterType.Revival:
            case DefineEnum.MonsterType.Invinchible:
            case DefineEnum.MonsterType.Runner:
            case DefineEnum.MonsterType.SuperAttack:
            case DefineEnum.MonsterType.Escape:
            case DefineEnum.MonsterType.AngryMonster:
            case DefineEnum.MonsterType.EarthQuake:
            case DefineEnum.MonsterType.SuicideBombing:
            case DefineEnum.MonsterType.Healer:
            case DefineEnum.MonsterType.SmallDevil:
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
            case DefineEnum.MonsterType.LongAttackSwordLock:
            case DefineEnum.MonsterType.SwordClear:
                // A ShowMin of 0 means the monster enters from x = 800 at its lane's z layer.
                // Otherwise its position is left as it was, and only the lane scale is applied.
                if (ShowMin == 0)
                {
                    Util.instance.setPosition(this.gameObject, new Vector3(800, y, DM.MonsterZlayer[CreateGround - 1]));
                }
                Monstertransform.localScale = new Vector3(Monstertransform.localScale.x * scale, Monstertransform.localScale.y * scale, Monstertransform.localScale.z);
                break;
            case DefineEnum.MonsterType.GroundUp:
                // SHOWCEREMONY makes GroundUpMonsterProcess grow the monster from zero height
                // before it starts walking.
                Stat.CharacterState = DefineEnum.CharacterState.SHOWCEREMONY;
                // The int overload excludes ShowMax, so ShowMin 300 and ShowMax 400 place the
                // monster at x 300–399.
                int rand = UnityEngine.Random.Range(ShowMin, ShowMax);
                // The real height is saved before y scale is set to 0, so the process method knows
                // what height to grow back to.
                scaleY = Monstertransform.localScale.y;
                Util.instance.setPosition(this.gameObject, new Vector3(rand, y, Monstertransform.localPosition.z));
                Util.instance.setScale(this.gameObject, new Vector3(Monstertransform.localScale.x, 0f, Monstertransform.localScale.z));
                break;
            case DefineEnum.MonsterType.SkyDown:
                Stat.CharacterState = DefineEnum.CharacterState.SHOWCEREMONY;
                int rand2 = UnityEngine.Random.Range(ShowMin, ShowMax);
                // Starts the monster high on screen at y = 960. SkyDownMonsterProcess then moves
                // it down to getResolutionY(700).
                Util.instance.setPosition(this.gameObject, new Vector3(rand2, 960, Monstertransform.localPosition.z));
                break;
        }

        // Each spawn nudges its lane's z by 0.001, so monsters in the same lane sit at different
        // depths and are drawn in a stable order.
        DM.MonsterZlayer[CreateGround - 1] = DM.MonsterZlayer[CreateGround - 1] + 0.001f;

        // A monster spawned after the hero has died is stopped at once through MonsterStop, so it
        // does not walk in.
        if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DIE)
        {
            MonsterStop();
        }
    }

    /// <summary>
    /// Creates the same two boss effects as the boss branch of CrazySetting, without touching
    /// BossSpriteObject or the enhanced flag.
    /// </summary>
    public void BossSpriteOn()
    {
        BossEffect1 = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Effect/BossEffect"), new Vector3(0, 0, 10), Quaternion.identity);
        BossEffect1.transform.parent = this.transform;
        Vector3 effectvector = new Vector3(0.0f, 0.0f, -35f);
        BossEffect1.transform.localPosition = effectvector;
        BossEffect1.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);

        BossEffect2 = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Effect/BossEffect2"), new Vector3(0, 0, 10), Quaternion.identity);
        BossEffect2.transform.parent = this.transform;
        BossEffect2.transform.localPosition = new Vector3(0.0f, 0.1f, -35);
        BossEffect2.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
    }

	/// <summary>
	/// Loads the SkeletonDataAsset at "Spine/Monster/AssetAtlas/" plus strPrefabName from
	/// Resources. Initialize(true) then rebuilds the skeleton, so the later animation and skin
	/// calls work on the new data.
	/// </summary>
	public void CharacterSetting()
	{
		string strPrefab = "Spine/Monster/AssetAtlas/" + sMonsterStat.strPrefabName;
		if (strPrefab != "") {
            AnimationObject.skeletonDataAsset = (Spine.Unity.SkeletonDataAsset)Resources.Load(strPrefab);
            AnimationObject.Initialize(true);
        }
	}

    void LateUpdate()
    {
        // HP and HPMax are divided as floats. An overkill leaves HP negative, and the check below
        // then keeps the last non-negative slider value.
        float Hp = (float)(Stat.HP / (float)Stat.HPMax);

        if (Hp >= 0)
        {
            HpSlider.value = Hp;
        }

        // Types not listed here get no per-frame processing at all. SmallDevils shares the normal
        // process, while SmallDevil has its own.
        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.SmallDevils:
            case DefineEnum.MonsterType.Normal:
    	    case DefineEnum.MonsterType.Poison:
    	    case DefineEnum.MonsterType.Stun:
    	    case DefineEnum.MonsterType.SwordMissileAbsorb:
    	    case DefineEnum.MonsterType.Revival:
    	    case DefineEnum.MonsterType.Invinchible:
    	    case DefineEnum.MonsterType.SuperAttack:
            case DefineEnum.MonsterType.AngryMonster:
            case DefineEnum.MonsterType.EarthQuake:
            case DefineEnum.MonsterType.SuicideBombing:
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                NormalMonsterProcess();
                break;
            case DefineEnum.MonsterType.LongAttackArc:
            case DefineEnum.MonsterType.LongAttackStraight:
            case DefineEnum.MonsterType.LongAttackYRandom:
    	    case DefineEnum.MonsterType.Escape:
            case DefineEnum.MonsterType.LongAttackSwordLock:
                LongAttackMonsterProcess();
                break;
            case DefineEnum.MonsterType.GroundUp:
                GroundUpMonsterProcess();
                break;
            case DefineEnum.MonsterType.SkyDown:
                SkyDownMonsterProcess();
                break;
            case DefineEnum.MonsterType.DieWithFriendHeal:
                DieWithFriendHealMonsterProcess();
                break;
            case DefineEnum.MonsterType.ShowNHide:
                ShowNHideMonsterProcess();
                break;
            case DefineEnum.MonsterType.Healer:
                HealerMonsterProcess();
                break;
            case DefineEnum.MonsterType.SwordClear:
                SwordClearProcess();
                break;
            case DefineEnum.MonsterType.Runner:
                RunnerMonsterProcess();
                break;
            case DefineEnum.MonsterType.SmallDevil:
                SmallDevilMonsterProcess();
                break;
        }
    }

	/// <summary>
	/// Melee hit coroutine started by the ATTACK branches. Damage and modifiers are rolled at once,
	/// the hit lands after a delay scaled by attack speed, and the invincibility window follows.
	/// The state stays ATTACKING until CompleteListener resets it.
	/// </summary>
	private IEnumerator AttackProcess() // 공격모드에 대한 코루틴 함수
    {
        float AttSpeed = Stat.AttSpeed;
        // Under the freeze skill in Single mode, attack speed is cut by the skill's fraction,
        // which lengthens the delay below. Example: 1.0 − 1.0 × 0.3 = 0.7, so the normal 0.7 s
        // delay becomes 1 s at GameSpeed 1.
        if (DM.eGameMode == DefineEnum.GameMode.Single && DM.isSkillUsed(DefineEnum.SkillType.AreaOfEffectFreeze))
        {
            AttSpeed = Stat.AttSpeed - Stat.AttSpeed * DataManager.instance.m_vHeroSkillData[7].fSkillAbility;
        }

        int rand = UnityEngine.Random.Range(0, 100);
        // Uses the same crit roll whose result is later reported as the isCritical argument, so
        // the displayed crit matches the damage.
        float attack = rand < Stat.CriticalPercent ? Stat.Att * Stat.Critical : Stat.Att;

        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.SuperAttack:
                // SuperAttack and EarthQuake roll against the same MonsterSuperAttackPercent.
                // SuperAttack multiplies damage by 3 and EarthQuake by 4, and EarthQuake also
                // shakes the camera.
                if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSuperAttackPercent)
                {
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_SuperAttack");
                    attack *= 3f;

                    EffectManager.instance.PlayEffect(EffectType.MonsterSuperAttack, DM.HeroManager[0].transform.localPosition);
                    SoundManager.instance.PlaySound(eSound.SFX_DaggerAttack_01, false, 0.5f);
                }
                break;
            case DefineEnum.MonsterType.EarthQuake:
                if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSuperAttackPercent)
                {
                    attack *= 4f;
                    StartCoroutine(DataManager.instance.CameraShake(0.2f));
                    EffectManager.instance.PlayEffect(EffectType.MonsterSuperAttack, DM.HeroManager[0].transform.localPosition);
                    SoundManager.instance.PlaySound(eSound.SFX_DaggerAttack_01, false, 0.5f);
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_EarthQuake");
                }
                break;
        }

        // The delay is divided by attack speed and GameSpeed. Example: AttSpeed 1 at GameSpeed 2
        // waits 0.35 s normally and 0.125 s in Boss mode.
        if (DM.eGameMode == DefineEnum.GameMode.Boss)
        {
            yield return new WaitForSeconds(0.25f / (AttSpeed * DataManager.instance.GameSpeed));
        }
        else
        {
            yield return new WaitForSeconds(0.7f / (AttSpeed * DataManager.instance.GameSpeed));
        }

        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.AngryMonster:
                // isAngryAttack keeps the angry bonus to one triggered hit per spawn. SetUpStat
                // clears the flag.
                if (isAngryAttack == false && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterAngryPercent)
                {
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_AngryMonster");
                    attack *= CommonHeader.GetInstance().MonsterAngryAttackAcc;
                    isAngryAttack = true;
                }
                break;
        }

        DataManager.instance.AttackHeroToMonster(attack, this, (rand < Stat.CriticalPercent), Invincibility);

        // Each landed swing opens the invincibility window unless one is already running.
        if (Invincibility == false)
        {
            InvincibilityStart();
        }
    }



    /// <summary>
    /// Matches the text of state.ToString() against the animation names, and advances the state
    /// machine when an animation finishes.
    /// </summary>
    public void CompleteListener(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        switch (state.ToString())
        {
            case "attack":
                switch (m_eMonsterType)
                {
                    case DefineEnum.MonsterType.SmallDevils:
                    case DefineEnum.MonsterType.Normal:
		    case DefineEnum.MonsterType.GroundUp:
		    case DefineEnum.MonsterType.SkyDown:
		    case DefineEnum.MonsterType.DieWithFriendHeal:
		    case DefineEnum.MonsterType.Poison:
		    case DefineEnum.MonsterType.Stun:
		    case DefineEnum.MonsterType.SwordMissileAbsorb:
		    case DefineEnum.MonsterType.ShowNHide:
		    case DefineEnum.MonsterType.Revival:
		    case DefineEnum.MonsterType.Invinchible:
		    case DefineEnum.MonsterType.Runner:
		    case DefineEnum.MonsterType.SuperAttack:
                    case DefineEnum.MonsterType.AngryMonster:
                    case DefineEnum.MonsterType.EarthQuake:
                    case DefineEnum.MonsterType.SuicideBombing:
                    case DefineEnum.MonsterType.Healer:
                    case DefineEnum.MonsterType.SmallDevil:
                    case DefineEnum.MonsterType.EarthQuakeUpgrade:
                    case DefineEnum.MonsterType.SwordClear:
                        if (Stat.CharacterState != DefineEnum.CharacterState.DIE
                            && Stat.CharacterState != DefineEnum.CharacterState.DYING)
                        {
                            // Melee monsters go back to ATTACK with the cool time at 0, so the
                            // next swing waits a full fCoolTime. A dead or dying monster is left
                            // alone.
                            Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
                            Stat.NowCoolTime = 0f;
                        }

                        break;
                    case DefineEnum.MonsterType.LongAttackArc:
                    case DefineEnum.MonsterType.LongAttackStraight:
                    case DefineEnum.MonsterType.LongAttackYRandom:
		    case DefineEnum.MonsterType.Escape:
                    case DefineEnum.MonsterType.LongAttackSwordLock:
                        // Ranged monsters attack from MOVE. Once the shot's animation ends they
                        // resume walking, and clearing MissileAttackFlag lets the MOVE branch use
                        // their own speed again.
                        if (Stat.CharacterState == DefineEnum.CharacterState.MOVE)
                        {
                               Util.instance.PlaySpineAnimation(AnimationObject, "walking", true, (RunAnimationSpeed * DM.GameSpeed * fFreezeMoveSpeedAnimationBackup));
                                 
                            MissileAttackFlag = false; 
                        }
                        break;
                }

                break;

            case "dead":
		// The "dead" animation ending is the only trigger for the final cleanup in DieMotion.
		StartCoroutine (DieMotion ());
                break;
        }
    }

	private IEnumerator DieMotion()
	{
		// The 0.2 s wait is not divided by GameSpeed, so the body lingers slightly after the death
		// animation.
		yield return new WaitForSeconds (0.2f);
		
		if (BossEffect1 != null)
		{
			Destroy(BossEffect1);
		}
		
		if (BossEffect2 != null)
		{
			Destroy(BossEffect2);
		}
		DataManager.instance.ViewUpMonster ();
		// The monster has already been removed from MonsterManager in the DYING branch, so the
		// game-clear check sees the reduced list.
		DM.GameClearCheck();
		DataManager.instance.AddMonsterKill(m_nIndex);
		// In-flight missiles are deactivated and forgotten, so none keep hitting the hero after
		// their shooter has gone.
		for (int i = 0; i < MissileList.Count; i++)
		{
			MissileList[i].SetActive(false);
		}
		
		MissileList.Clear();
		this.gameObject.SetActive(false);
		
		// Set after deactivation because the running HpDecreasingCo stops with the object and
		// cannot clear the flag itself. Without this, the next spawn's HP bar would never animate.
		bHpDecreasingFlag = false;
	}

    /// <summary>
    /// Cleanup for removing the monster without a kill. It destroys the boss effects, hides
    /// missiles and deactivates the object, but skips the kill count and game-clear check done in
    /// DieMotion.
    /// </summary>
    public void DeleteObject()
    {
        if (BossEffect1 != null)
        {
            Destroy(BossEffect1);
        }

        if (BossEffect2 != null)
        {
            Destroy(BossEffect2);
        }

        for(int i = 0; i < MissileList.Count; ++i)
        {
            MissileList[i].SetActive(false);
        }

        MissileList.Clear();
        this.gameObject.SetActive(false);
        bHpDecreasingFlag = false;
    }

    /// <summary>
    /// Fires one missile at the hero. MissileAttackFlag is set so that LongAttackMonsterProcess
    /// stops the monster's own walking until CompleteListener clears the flag after the attack
    /// animation.
    /// </summary>
    void MonsterMissileAttack(DefineEnum.MonsterMissileType eMissileType)
    {
        MissileAttackFlag = true;
        Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);

        GameObject Bullet = null;
        float fObjectScale = 0f;
        float fXCorrection = 0f;
        float fYAdd = 0f;
        float fXAdd = 0f;

        // The monster index picks the missile shape from DataManager's storage, together with the
        // scale and the y, x-correction and x offsets. Any index not listed falls back to the
        // default shape at scale 0.1 with no offsets.
        switch(m_nIndex)
	{
		case 1:
		case 3:
		case 6:
		case 11:
		case 13:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.LittleDevil].GetStorageObject();
			fObjectScale = 0.15f;
			fYAdd = 0.07f;
			fXAdd = 0.2f;
			break;

		case 18:
		case 20:
		case 23:
		case 28:
		case 30:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.Tree].GetStorageObject();
			fObjectScale = 0.1f;
			fXAdd = 0.1f;
			break;

		case 35:
		case 37:
		case 40:
		case 45:
		case 47:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.Cactus].GetStorageObject();
			fObjectScale = 0.15f;
			fYAdd = 0.5f;
			break;

		case 52:
		case 54:
		case 57:
		case 62:
		case 64:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.Archer].GetStorageObject();
			fObjectScale = 0.2f;
			break;

		case 69:
		case 71:
		case 74:
		case 79:
		case 81:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.Warrior].GetStorageObject();
			fObjectScale = 0.15f;
			fYAdd = 0.05f;
			fXAdd = 0.1f;
			break;

		case 96:
		case 98:
		case 101:
		case 86:
		case 88:
		case 91:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.Centaur].GetStorageObject();
			fObjectScale = 0.15f;
			fYAdd = 0.15f;
			fXAdd = 0.4f;
			break;

		case 103:
		case 105:
		case 113:
		case 115:
		case 118:
		case 108:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.LittleDragon].GetStorageObject();
			fObjectScale = 0.15f;
			fYAdd = 0.1f;
			fXAdd = 0.2f;
			break;

		case 120:
		case 122:
		case 125:
		case 130:
		case 134:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.DarkElf].GetStorageObject();
			fObjectScale = 0.15f;
			fYAdd = 0.1f;
			fXAdd = 0.1f;
			break;

		case 154:
		case 156:
		case 159:
		case 164:
		case 166:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.Succubus].GetStorageObject();
			fObjectScale = 0.1f;
			fYAdd = 0.1f;
			fXCorrection = -0.29f;
			fXAdd = 0.36f;
			break;

		default:
			Bullet = DM.vMonsterMissileStorage[MonsterMissileShapeType.LittleDevil].GetStorageObject();
			fObjectScale = 0.1f;
			break;

	}
        Bullet.SetActive(true);
        // Parented to the monster's parent rather than the monster, so the missile keeps its own
        // path when the monster moves or is hidden.
        Bullet.transform.parent = base.transform.parent;

        Vector3 pos = Vector3.zero;
		// Arc shots start 0.04 above the monster. Straight shots use the table's x correction and
		// y offset, and YRandom shots start a random 0.01–0.07 higher.
		switch (eMissileType)
  		{
    		case MonsterMissileType.Arc:
		        pos = new Vector3(Monstertransform.localPosition.x, Monstertransform.localPosition.y + 0.04f, 0);
		        break;
            case MonsterMissileType.Straight:
                pos = new Vector3(Monstertransform.localPosition.x + fXCorrection, Monstertransform.localPosition.y + fYAdd, 0);
                break;
            case MonsterMissileType.StraightYRandom:
                pos = new Vector3(Monstertransform.localPosition.x, Monstertransform.localPosition.y + UnityEngine.Random.Range(0.01f, 0.07f), 0);
                break;
		}
        Bullet.transform.localPosition = pos;
        Util.instance.setScale(Bullet, new Vector3(fObjectScale, fObjectScale, 1f));

        // The aim point is 0.1 above the hero's local position, keeping the hero's z.
        Vector3 tagetpos = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y + 0.1f, DataManager.instance.HeroManager[0].transform.localPosition.z);
        int rand = UnityEngine.Random.Range(0, 100);
        float attack = rand < Stat.CriticalPercent ? Stat.Att * Stat.Critical : Stat.Att;

        MonsterMissile missile = Bullet.GetComponent<MonsterMissile>();
        missile.MonsterObject = this;
        missile.AttackDamage(attack);
        missile.eParentMonsterType = m_eMonsterType;
        missile.MonsterIndex = m_nIndex;
        // The flight time of 1.5 / GameSpeed makes missiles fly faster at higher game speed. fXAdd
        // comes from the index table above.
        missile.shoot(pos, tagetpos, 1.5f / DataManager.instance.GameSpeed, m_fConstGap, eMissileType, fXAdd);
        // Ranged monsters restart their cool time at the moment they fire, not when the animation
        // ends as melee monsters do.
        Stat.NowCoolTime = 0.0f;
        // Tracked so that DieMotion, DeleteObject and SuicideBombing can deactivate every missile
        // still flying.
        MissileList.Add(Bullet);
    }

    public void FairyFreeze()
    {
        EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_LongAttackSwordLock");
    }

    /// <summary>
    /// Saves the move speed and the animation time scale, then zeroes both, so the process methods
    /// stop moving the monster. The animation multiplier becomes 0.1 for any playback started
    /// during the freeze. EndFreeze is scheduled after fSkillAbility of the skill data at index 7.
    /// </summary>
    public void Freeze()
    {
        bFreezeFlag = true;
        fFreezeMoveSpeedBackup = Stat.MoveSpeed;
        fFreezeMoveSpeedAnimationBackup = 0.1f;
        Stat.MoveSpeed = 0f;
        fFreezeAnimationTimeBackup = AnimationObject.timeScale;
        AnimationObject.timeScale = 0.0f;
        FreezeEffectObject = EffectManager.instance.PlayEffects(DefineEnum.EffectType.FreezeEffect, this.Monstertransform);
        Util.instance.WaitAfterCallback(DM.m_vHeroSkillData[7].fSkillAbility, this.EndFreeze);
    }

    /// <summary>
    /// Restores the speed and animation saved by Freeze. A saved time scale of 0 would leave the
    /// animation stopped, so 1 is used instead.
    /// </summary>
    void EndFreeze()
    {
        bFreezeFlag = false;
        Stat.MoveSpeed = fFreezeMoveSpeedBackup;
        fFreezeMoveSpeedAnimationBackup = 1f;
        if (fFreezeAnimationTimeBackup == 0)
        {
            AnimationObject.timeScale = 1f;
        }
        else
        {
            AnimationObject.timeScale = fFreezeAnimationTimeBackup;
        }
    }

	/// <summary>
	/// Picks the effective cool time each frame. Example: in Single mode while frozen under the
	/// freeze skill, CoolTime 2 with ability 0.5 gives 3. Modes not listed keep the previous
	/// fCoolTime.
	/// </summary>
	private void AttackSpeedSet()
	{
        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
            case DefineEnum.GameMode.InfiniteDungeon:
	            if (bFreezeFlag && DM.isSkillUsed(DefineEnum.SkillType.AreaOfEffectFreeze))
                {
                    fCoolTime = Stat.CoolTime + (Stat.CoolTime * DataManager.instance.m_vHeroSkillData[7].fSkillAbility);
                }
                else
                {
                    fCoolTime = Stat.CoolTime;
                }
                break;
            case DefineEnum.GameMode.Boss:
                fCoolTime = Stat.CoolTime;
                break;
        }
    }

    /// <summary>
    /// Brings a stopped or revived monster back to a working state. A monster still touching the
    /// hero resumes ATTACK; otherwise it resumes the state saved in BackupStat, and a saved NONE
    /// becomes MOVE.
    /// </summary>
    public void RevivalStateReset()
    {
        if (isTrigger)
        {
            Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
        }
        else if(BackupStat == DefineEnum.CharacterState.NONE)
        {
            Stat.CharacterState = DefineEnum.CharacterState.MOVE;
        }
        else
        {
            Stat.CharacterState = BackupStat;
        }
    }

    /// <summary>
    /// Saves the state to resume in BackupStat and sets STOP. The process methods turn STOP into
    /// NONE on the next frame, and NONE only accumulates cool time, so the monster stands still
    /// until RevivalStateReset.
    /// </summary>
    public void MonsterStop()
    {
        if (isTrigger)
        {
    		BackupStat = DefineEnum.CharacterState.ATTACK;
        }
        else if(Stat.CharacterState == DefineEnum.CharacterState.NONE)
        {
    		BackupStat = DefineEnum.CharacterState.MOVE;
        }
        else
        {
    		BackupStat = Stat.CharacterState;
        }
                    Stat.CharacterState = DefineEnum.CharacterState.STOP;
    }

    /// <summary>
    /// Poison and Stun roll their CommonHeader percentages and apply the effect to the first hero.
    /// Every other type does nothing here.
    /// </summary>
    public void SkillAttack() // 몬스터 스킬 사용 함수
    {
        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Poison:
                if (UnityEngine.Random.Range(0, 100) < CM.HeroPoisonPercent)
                {
                    DM.HeroManager[0].SetHeroPoison();

                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Poison");
                }
                
                break;
            case DefineEnum.MonsterType.Stun:
                if (UnityEngine.Random.Range(0, 100) < CM.HeroStunPercent)
                {
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Stun");
                    DM.HeroManager[0].SetHeroStun();
                }
                break;
        }
    }

    /// <summary>
    /// Explodes after 0.7 / GameSpeed seconds for four times the monster's attack. It then sets DIE
    /// directly rather than DYING, so the process methods skip their payout, and the gold, ticket
    /// and cleanup that DYING and DieMotion would do are repeated here.
    /// </summary>
    IEnumerator SuicideBombing()
    {
        EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_SuicideBombing");

        yield return new WaitForSeconds(0.7f / DataManager.instance.GameSpeed);

        EffectManager.instance.PlayEffect(DefineEnum.EffectType.MonstesrSuicideBombing, Monstertransform.localPosition);
        SoundManager.instance.PlaySound(eSound.SFX_Explode_09, false, 0.5f);
        DataManager.instance.AttackHeroToMonster(Stat.Att * 4, this, Invincibility, false);
        DataManager.instance.MonsterManager.Remove(this);
        DataManager.instance.MonsterAttackList.Remove(this);
        Stat.CharacterState = DefineEnum.CharacterState.DIE;
        // The int overload excludes the maximum: DropGoldMin 10 and DropGoldMax 20 give 10–19
        // gold, and equal bounds give exactly that value.
        int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

        if (DM.eGameMode == DefineEnum.GameMode.Single)
        {
            if (bBossMonsterFlag)
            {
                DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
            }
            else
            {
                DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
            }

            DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

            if (ConqeurorCreateMonsterFlag)
            {
                DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
            }
        }
        else if (DM.eGameMode == DefineEnum.GameMode.InfiniteDungeon)
        {
            DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
        }

        if (BossEffect1 != null)
        {
            Destroy(BossEffect1);
        }

        if (BossEffect2 != null)
        {
            Destroy(BossEffect2);
        }

        DataManager.instance.ViewUpMonster();
        DM.GameClearCheck();
        DataManager.instance.AddMonsterKill(m_nIndex);
        for (int i = 0; i < MissileList.Count; i++)
        {
            MissileList[i].SetActive(false);
        }

        MissileList.Clear();
        this.gameObject.SetActive(false);
		
        bHpDecreasingFlag = false;

        if (Invincibility == false)
        {
            InvincibilityStart();
        }
    }

	/// <summary>
	/// Two-phase hit bulge, each phase lasting EndTime GameSpeed-scaled seconds. The sprite first
	/// grows by up to 0.5 × RealSizePercent while holding a random tilt of 0 to −12 degrees, then
	/// shrinks back as the tilt eases to 0. It ends exactly at DefaultSize with no rotation.
	/// </summary>
	public IEnumerator ObjectShake(Transform trans, float EndTime)
	{
        // Hero 객체가 공격했을 때만 몬스터 객체가 흔들림
		float ShakeTime = 0f;
		
		// Clamping keeps the growth at no more than 0.5 scale units, whatever the root scale.
		if (RealSizePercent > 1f)
		{
			RealSizePercent = 1f;
		}
		
		// Example: RealSizePercent 0.5 grows each axis by 0.25 at the peak.
		Vector2 SizeUp = new Vector2(0.5f * RealSizePercent, 0.5f * RealSizePercent);
		float percent = 0f;
		float degree = UnityEngine.Random.Range(-12f, 0f);
		
		while (EndTime > ShakeTime)
		{
			percent = ShakeTime / EndTime;
			float z = percent * degree;
			RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, degree);
			RealMonsterTrans.localScale = new Vector3(DefaultSize.x + (percent * SizeUp.x), DefaultSize.y + (percent * SizeUp.y), 1f);
			ShakeTime = ShakeTime + (Time.deltaTime * DM.GameSpeed);
			yield return null;
		}
		
		RealMonsterTrans.localScale = new Vector3(DefaultSize.x + SizeUp.x, DefaultSize.y + SizeUp.y, 1);
		RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, degree);
		
		percent = 0f;
		ShakeTime = 0f;
		
		while (EndTime > ShakeTime)
		{
			percent = ShakeTime / EndTime;
			float z = percent * degree;
			RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, degree - z);
			RealMonsterTrans.localScale = new Vector3((DefaultSize.x + SizeUp.x) - (percent * SizeUp.x), (DefaultSize.y + SizeUp.y) - (percent * SizeUp.y), 1f);
			ShakeTime = ShakeTime + (Time.deltaTime * DM.GameSpeed);
			yield return null;
		}
		
		RealMonsterTrans.localScale = new Vector3(DefaultSize.x, DefaultSize.y, 1f);
		RealMonsterTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
    }

	/// <summary>
	/// Hit flash: the skeleton colour fades from white to (1, 100/255, 0) over 0.09 s and back to
	/// white over 0.04 s, using unscaled deltaTime. It also starts DataManager's shake on the root
	/// transform.
	/// </summary>
	private IEnumerator DamageEffect()
	{
		float effectTime = 0f;
        float Percent = 0f;
        StartCoroutine(DM.ObjectShake(Monstertransform, 0.05f, 0.01f));
        float Green = 100f / 255f;
        
        while (effectTime < 0.09f)
		{
			effectTime += Time.deltaTime;
            Percent = (effectTime / 0.09f);
            if (Percent >= 1f)
            {
                Percent = 1f;
            }
            
			m_Renderer.skeleton.r = 1f;
            // Example: halfway through the first phase (Percent 0.5), g is about 1 − 0.608 × 0.5 ≈
            // 0.70 and b is 0.5.
            m_Renderer.skeleton.g = 1f - (1f - Green) * Percent;
            m_Renderer.skeleton.b = 1f - (1f - 0f) * Percent;
			yield return null;
		}
		
		m_Renderer.skeleton.r = 1f;
		m_Renderer.skeleton.g = (Green);
		m_Renderer.skeleton.b = 0f;
		effectTime = 0f;
		
		while (effectTime < 0.04f)
		{
			effectTime += Time.deltaTime;
            Percent = (effectTime / 0.04f);
            if (Percent >= 1f)
            {
                Percent = 1f;
            }

            m_Renderer.skeleton.r = 1f;
            m_Renderer.skeleton.g = Green + ((1f - Green) * Percent);
            m_Renderer.skeleton.b = 1f * Percent;
			yield return null;
		}
		
        m_Renderer.skeleton.r = 1f;
		m_Renderer.skeleton.g = 1f;
		m_Renderer.skeleton.b = 1f;
	}

    /// <summary>
    /// Handles direct hero hits in order: invincibility check, dodge roll, defense, mode-specific
    /// HP or score change, bonus coins, effects, death handling, then the type's reactive ability.
    /// OnshotFlag and FirstAttackFlag choose which critical presentation is played.
    /// </summary>
    public void DamageMonster(float fAttackDamage, bool isCritical, bool OnshotFlag = false, bool FairyCritical = false)
    {
        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Invinchible:
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                if (isInvinchible)
                {
                    return;
                }
                break;
        }

        // Random.Range(0, 101) gives 0–100, so Dex 10 dodges on 10 of the 101 values. The dodge is
        // skipped while the SuperAttack skill is active.
        if (UnityEngine.Random.Range(0, 101) < Stat.Dex && !DM.isSkillUsed(DefineEnum.SkillType.SuperAttack))
        {
            EffectManager.instance.HudEffect(EffectType.MonsterMissEffect, Monstertransform, 0);
            return;
        }

		int damage = 0;

        // Hero의 공격력 - Monster 방어력 = 실제 데미지
        if (Stat.Def < fAttackDamage)
        {
            // Damage is truncated to an int with a minimum of 1. Example: an attack of 120.7
            // against Def 50 deals 70, and 40 against Def 50 deals 1.
            damage = (int)(fAttackDamage - Stat.Def);
	    }
        else
        {
            damage = 1;
        }

        // Called with HP from before the subtraction below, because HpDecreasing subtracts the
        // damage itself to find the bar target.
        HpDecreasing(Stat.HP, damage);

        if (Stat.HP > 0)
        {
            StartCoroutine(ObjectShake(Monstertransform, 0.1f));
        }

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                Stat.HP -= damage;
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                Stat.HP -= damage;
                DM.AddIDScore((damage / 100f));
                break;
            case DefineEnum.GameMode.Boss:
                // Boss mode never lowers HP; damage only adds score. Example: 5000 damage at
                // BossStageIndex 3 adds ceil(5000 × 0.001 × 3) = 15.
                DM.BossStageScore += Mathf.CeilToInt(damage * 0.001f * DM.BossStageIndex);
                break;
        }

        SoundManager.instance.PlaySound(eSound.Monster_damage2, false, 0.8f);
        
        if(DM.eGameMode == DefineEnum.GameMode.Single)
        {
            FairyDamageBonusGold((float)damage);
        }

        StartCoroutine(DamageEffect());

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
            case DefineEnum.GameMode.InfiniteDungeon:
                if (DM.isSkillUsed(DefineEnum.SkillType.SuperAttack))
                {
                    EffectManager.instance.PlayEffect(EffectType.SkillSuperAttack, Monstertransform, Monstertransform);
                    SoundManager.instance.PlaySound(eSound.SFX_Explode_11, false, 0.5f);
                    EffectManager.instance.HudEffect(DefineEnum.EffectType.DamageText, Monstertransform, -damage, isCritical);
                }
                break;
        }

        if (DM.eGameMode == DefineEnum.GameMode.InfiniteDungeon)
        {
            if (isCritical)
            {
                DM.AddIDScore(10f);
            }
        }

        // A crit on the first attack that is not a one-shot plays the dash effect, and a crit on a
        // later attack plays the critical effect. The crash effect can only be reached by a
        // one-shot crit on the first attack, and every other hit shows plain damage text.
        if (DM.HeroManager[0].FirstAttackFlag && isCritical && !OnshotFlag)
        {
            StartCoroutine(DataManager.instance.CameraShake(0.12f, 4f));

            EffectManager.instance.HudEffect(EffectType.HeroDashEffect, Monstertransform, -damage, false);
            EffectManager.instance.PlayEffect(EffectType.CriticalParticle, Monstertransform.localPosition + (UnityEngine.Random.insideUnitSphere * 0.03f));
            EffectManager.instance.PlayEffect(EffectType.CriticalParticle, Monstertransform.localPosition + (UnityEngine.Random.insideUnitSphere * 0.03f));
            SoundManager.instance.PlaySound(eSound.SFX_Hit_09, false, 0.5f);
        }
        else if(!DM.HeroManager[0].FirstAttackFlag && isCritical)
        {
            StartCoroutine(DataManager.instance.CameraShake(0.12f, 4f));

            EffectManager.instance.HudEffect(EffectType.HeroCriticalEffect, Monstertransform, -damage, false);
            EffectManager.instance.PlayEffect(EffectType.CriticalParticle, this.Monstertransform.localPosition);
            SoundManager.instance.PlaySound(eSound.SFX_Hit_09, false, 0.5f);
        }
        else if (isCritical && OnshotFlag)
        {
            EffectManager.instance.HudEffect(EffectType.HeroCrashEffect, Monstertransform, -damage, false);
            EffectManager.instance.PlayEffect(EffectType.CriticalParticle, Monstertransform.localPosition + (UnityEngine.Random.insideUnitSphere * 0.03f));
            EffectManager.instance.PlayEffect(EffectType.CriticalParticle, Monstertransform.localPosition + (UnityEngine.Random.insideUnitSphere * 0.03f));
            EffectManager.instance.PlayEffect(EffectType.CriticalParticle, Monstertransform.localPosition + (UnityEngine.Random.insideUnitSphere * 0.03f));
            SoundManager.instance.PlaySound(eSound.SFX_Hit_09, false, 0.5f);
        }
        else
        {
            EffectManager.instance.HudEffect(EffectType.DamageText, Monstertransform, -damage, isCritical);
        }

        // DoubleAttackFlag is shared through DataManager, so it is cleared here once its extra
        // text has been shown.
        if(DM.DoubleAttackFlag)
        {
            EffectManager.instance.HudEffect(EffectType.HeroDoubleAttackEffect, Monstertransform, -damage, false);
            DM.DoubleAttackFlag = false;
        }

        if (Stat.HP < 1)
        {
            HpSlider.value = 0f;

            // An ATTACKING state is saved as ATTACK, so that a revived monster re-enters the
            // attack cycle instead of waiting for an animation that has already ended.
            if (Stat.CharacterState == DefineEnum.CharacterState.ATTACKING)
            {
                BackupStat = DefineEnum.CharacterState.ATTACK;
            }
            else
            {
                BackupStat = Stat.CharacterState;
            }

            // Only marks the monster as dying. The process method does the list removal, gold and
            // "dead" animation on the next LateUpdate, which leaves room for the Revival check
            // below to cancel the death.
            Stat.CharacterState = DefineEnum.CharacterState.DYING;
            DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.MonsterKill);
            int rand = UnityEngine.Random.Range(0, 100);

            // Bosses always drop four items, indices 0 to 3 of their table, and never take part in
            // the normal item roll below.
            if(bBossMonsterFlag)
            {
                DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.BossHunt, 1);

                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 0, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 1, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 2, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 3, CreateGround, true);
                SoundManager.instance.PlaySound(eSound.item_drop, false, 0.5f);
            }

            if (rand < Stat.DropItemPercent && bBossMonsterFlag == false)
            {
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, sMonsterStat.nDropItemIndex, CreateGround, false);
                SoundManager.instance.PlaySound(eSound.item_drop, false, 0.5f);
            }
            CreateRune();   // the runes a kill may drop (CreateRune had no caller)

            // Example: a monster with index 41 adds 42 to the kill score. Indices whose value plus
            // one reaches 1000 add nothing.
            if ((m_nIndex + 1) < 1000)
            {
                DM.m_nMonsterKillScore += (m_nIndex + 1);
            }
        }

        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Invinchible:
                // The shield is rolled after the hit lands, so it only blocks later hits. It lasts
                // MosnterInvinchibleTime, while EarthQuakeUpgrade uses the longer-named
                // MonsterSuperInvinchibleTime.
                if (isInvinchible == false && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterInvinchiblePercent)
                {
                    isInvinchible = true;
                    EffectManager.instance.PlayEffect(EffectType.MonsterInvinchibleEffect, Monstertransform, Monstertransform);
                    Util.instance.WaitAfterCallback(CommonHeader.GetInstance().MosnterInvinchibleTime, EndInvinchible);
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Invinchible");
                }
                break;
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                if (isInvinchible == false && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterInvinchiblePercent)
                {
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_EarthQuakeUpgrade");

                    isInvinchible = true;
                    EffectManager.instance.PlayEffect(EffectType.MonsterSuperInvinchibleEffect, Monstertransform, Monstertransform);
                    Util.instance.WaitAfterCallback(CommonHeader.GetInstance().MonsterSuperInvinchibleTime, EndInvinchible);
                }
                break;
            case DefineEnum.MonsterType.SuicideBombing:
                // Self-destruct needs all of the following: it has not fired yet, the HP ratio is
                // below MonsterSuicideBombingHP while HP is still positive, the roll succeeds, and
                // the monster is not walking.
                if (isSuicideBombingFlag == false && (float)Stat.HP / (float)Stat.HPMax < CommonHeader.GetInstance().MonsterSuicideBombingHP && Stat.HP > 0 && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSuicideBombingPercent && Stat.CharacterState != DefineEnum.CharacterState.MOVE)
                {
                    isSuicideBombingFlag = true;
                    StartCoroutine(SuicideBombing());
                }
                break;
            case DefineEnum.MonsterType.Revival:
                // Revival happens at most once per spawn. Because the state is still DYING,
                // restoring BackupStat and half HP here cancels the removal, although the death
                // drops and kill score above have already been granted.
                if(UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterRevivalPercent && isRevival == false && Stat.CharacterState == DefineEnum.CharacterState.DYING)
                {
                    Stat.CharacterState = BackupStat;
                    Stat.HP = (long)(Stat.HPMax * 0.5f);
                    isRevival = true;
                    m_BoxCollider.enabled = true;
                    EffectManager.instance.PlayEffect(EffectType.MonsterRevival, Monstertransform.localPosition);
                    SoundManager.instance.PlaySound(eSound.SFX_Spawn_01, false, 0.5f);
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Revival");
                }

                break;
        }
    }

    /// <summary>
    /// Turns small hits into bonus coins, measured as percent of HPMax. Hits below the threshold
    /// accumulate until they reach it; larger hits pay out at once. Coin value is ceil(percent ×
    /// DropGoldMax × 0.001), and the total paid is measured against a 30-percent allowance.
    /// </summary>
    public void FairyDamageBonusGold(float Damage)
    {
        if (nFairyDamageTotalAcc <= 30f)
        {
            // Example: 30 damage against HPMax 1000 is 3 percent.
            float addGoldPercent = Damage / Stat.HPMax * 100f;

            if (addGoldPercent < CommonHeader.GetInstance().FairyAttackAccGoldPercent)
            {
                // Only hits below the threshold are added to the accumulator. A large hit is paid
                // by the branches below, and those branches reset the accumulator too.
                fFairyDamageAcc = fFairyDamageAcc + addGoldPercent;
            }

            if (fFairyDamageAcc >= CommonHeader.GetInstance().FairyAttackAccGoldPercent && (nFairyDamageTotalAcc + fFairyDamageAcc) >=30f)
            {
                // Pays only the remainder of the 30-percent allowance. Example: a total of 26 with
                // DropGoldMax 200 pays ceil(4 × 200 × 0.001) = 1 coin value, and the total becomes
                // 30.
                int coinValue = Mathf.CeilToInt(((30 - nFairyDamageTotalAcc) * Stat.DropGoldMax) * 0.001f);
                nFairyDamageTotalAcc = nFairyDamageTotalAcc + (30 - nFairyDamageTotalAcc);
                DataManager.instance.CreateCoin(this.transform.localPosition, coinValue, CreateGround, true);
                fFairyDamageAcc = 0;
            }
            else  if (fFairyDamageAcc >= CommonHeader.GetInstance().FairyAttackAccGoldPercent)
            {
                // Example: two 3-percent hits reach 6 with a threshold of 5; with DropGoldMax 200
                // that pays ceil(1.2) = 2 and adds 6 to the total.
                int coinValue = Mathf.CeilToInt((fFairyDamageAcc * Stat.DropGoldMax) * 0.001f);
                DataManager.instance.CreateCoin(this.transform.localPosition, coinValue, CreateGround, true);
                nFairyDamageTotalAcc = nFairyDamageTotalAcc + Mathf.CeilToInt(fFairyDamageAcc);
                fFairyDamageAcc = 0;
            }
            else if (addGoldPercent >= CommonHeader.GetInstance().FairyAttackAccGoldPercent && (nFairyDamageTotalAcc + addGoldPercent) >= 30f)
            {
                int coinValue = Mathf.CeilToInt(((30 - nFairyDamageTotalAcc) * Stat.DropGoldMax) * 0.001f);
                DataManager.instance.CreateCoin(this.transform.localPosition, coinValue, CreateGround, true);
                nFairyDamageTotalAcc = nFairyDamageTotalAcc + (30 - nFairyDamageTotalAcc);
                fFairyDamageAcc = 0;
            }
            else if (addGoldPercent >= CommonHeader.GetInstance().FairyAttackAccGoldPercent)
            {
                // Example: a 10-percent hit with DropGoldMax 200 pays ceil(2.0) = 2, adds 10 to
                // the total, and drops any pending small-hit percent.
                int coinValue = Mathf.CeilToInt((addGoldPercent * Stat.DropGoldMax) * 0.001f);
                DataManager.instance.CreateCoin(this.transform.localPosition, coinValue, CreateGround, true);
                nFairyDamageTotalAcc = nFairyDamageTotalAcc + Mathf.CeilToInt(addGoldPercent);
                fFairyDamageAcc = 0;
            }
        }
    }

    /// <summary>
    /// Fairy-missile hits. Compared with DamageMonster there is no dodge roll, and there are extra
    /// immunities: an absorb roll for SwordMissileAbsorb and the hidden phase of ShowNHide. The
    /// fairy attack bonus is added, and the effects depend on crit or bonus flags. Revival here
    /// needs no roll.
    /// </summary>
    public void MissileDamageMonster(float fAttackDamage, bool isCritical, bool BonusMissile)
    {
        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.SwordMissileAbsorb:
                if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().HeroSwordMissileAbsorbPercent)
                {
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_SwordMissileAbsorb");

                    EffectManager.instance.PlayEffect(EffectType.MonsterShield, Monstertransform, Monstertransform);
                    return;
                }
                break;
            case DefineEnum.MonsterType.ShowNHide:
            // m_bHideNShow is false during the fade-out half of the ShowNHide cycle, and missiles
            // pass through without effect then.
            if(m_bHideNShow == false)
                {
                    return;
                }
                break;
            case DefineEnum.MonsterType.Invinchible:
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                if (isInvinchible)
                {
                    return;
                }
                    break;
        }

        int damage = 0;

        // Hero의 공격력 - Monster 방어력 = 실제 데미지
        if (Stat.Def < fAttackDamage)
        {
            damage = (int)(fAttackDamage - Stat.Def);
        }
        else
        {
			damage = 1;
        }

        // Example: 100 damage with a fairy ability of 0.1 becomes 110. The bonus is truncated to
        // an int.
        damage += (int)(damage * DataManager.instance.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AddHeal10Percent));
        HpDecreasing(Stat.HP, damage);
        if (Stat.HP > 0)
        {
            StartCoroutine(ObjectShake(Monstertransform, 0.1f));
        }

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                Stat.HP -= damage;
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                Stat.HP -= damage;
                DM.AddIDScore((damage / 100f));
                break;
            case DefineEnum.GameMode.Boss:
                DM.BossStageScore += Mathf.CeilToInt(damage * 0.001f * DM.BossStageIndex);
                break;
        }

        if (isCritical)
        {
            EffectManager.instance.HudEffect(EffectType.MonsterFairyCriticalEffect, Monstertransform, -damage, false);
        }
        else if (BonusMissile)
        {
            EffectManager.instance.HudEffect(EffectType.BonusMissileEffect, Monstertransform, -damage, false);
        }
        else
        {
            EffectManager.instance.HudEffect(EffectType.MonsterFairyDamageText, Monstertransform, -damage, false);
        }

        if (DM.eGameMode == DefineEnum.GameMode.Single)
        {
            FairyDamageBonusGold((float)damage);
        }
		
        if (Stat.HP < 1)
        {
            HpSlider.value = 0f;

            if (Stat.CharacterState == DefineEnum.CharacterState.ATTACKING)
            {
                BackupStat = DefineEnum.CharacterState.ATTACK;
            }
            else
            {
                BackupStat = Stat.CharacterState;
            }

            Stat.CharacterState = DefineEnum.CharacterState.DYING;
            DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.MonsterKill);
            int rand = UnityEngine.Random.Range(0, 100);
		
            if (bBossMonsterFlag)
            {
                DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.BossHunt, 1);

                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 0, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 1, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 2, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 3, CreateGround, true);
                SoundManager.instance.PlaySound(eSound.item_drop, false, 0.5f);
            }
		
            if (rand < Stat.DropItemPercent && bBossMonsterFlag == false)
            {
                DataManager.instance.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, sMonsterStat.nDropItemIndex, CreateGround, false);
                SoundManager.instance.PlaySound(eSound.item_drop, false, 0.5f);
            }
            CreateRune();

            if ((m_nIndex + 1) < 1000)
            {
                DM.m_nMonsterKillScore += (m_nIndex + 1);
            }
        }

        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.SuicideBombing:
                if (isSuicideBombingFlag == false && (float)Stat.HP / (float)Stat.HPMax < CommonHeader.GetInstance().MonsterSuicideBombingHP && Stat.HP > 0 && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSuicideBombingPercent && Stat.CharacterState != DefineEnum.CharacterState.MOVE)
                {
                    isSuicideBombingFlag = true;
                    StartCoroutine(SuicideBombing());
                }
                break;
            case DefineEnum.MonsterType.Revival:
                // Unlike DamageMonster, a missile kill revives the Revival type every time it
                // first dies, with no percent roll and no effects.
                if(isRevival == false && Stat.CharacterState == DefineEnum.CharacterState.DYING)
                {
                    Stat.CharacterState = BackupStat;
                    Stat.HP = (long)(Stat.HPMax * 0.5f);
                    isRevival = true;
                }

                break;
        }
    }

    /// <summary>
    /// Hits every monster with no dodge roll, no sound, tint or bonus coins, and always shows plain
    /// damage text. Death handling and the reactive abilities match DamageMonster, except that
    /// Revival here needs no roll.
    /// </summary>
    public void AllAttackDamageMonster(float fAttackDamage)
    {
        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Invinchible:
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                if (isInvinchible)
                {
                    return;
                }
                break;
        }

        int damage = 0;

        // Hero의 공격력 - Monster 방어력 = 실제 데미지
        if (Stat.Def < fAttackDamage)
        {
            damage = (int)(fAttackDamage - Stat.Def);
        }
        else
        {
            damage = 1;
        }

        HpDecreasing(Stat.HP, damage);
        if (Stat.HP > 0)
        {
            StartCoroutine(ObjectShake(Monstertransform, 0.1f));
        }

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                Stat.HP -= damage;
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                Stat.HP -= damage;
                DM.AddIDScore((damage / 100f));
                break;
            case DefineEnum.GameMode.Boss:
                DM.BossStageScore += Mathf.CeilToInt(damage * 0.001f * DM.BossStageIndex);
                break;
        }

        EffectManager.instance.HudEffect(DefineEnum.EffectType.DamageText, Monstertransform, -damage, false);
		
        if (Stat.HP < 1)
        {
            HpSlider.value = 0f;

            if (Stat.CharacterState == DefineEnum.CharacterState.ATTACKING)
            {
                BackupStat = DefineEnum.CharacterState.ATTACK;
            }
            else
            {
                BackupStat = Stat.CharacterState;
            }

            Stat.CharacterState = DefineEnum.CharacterState.DYING;
            DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.MonsterKill);
            int rand = UnityEngine.Random.Range(0, 100);
		
            if (bBossMonsterFlag)
            {
                DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.BossHunt, 1);

                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 0, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 1, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 2, CreateGround, true);
                DM.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, 3, CreateGround, true);
                SoundManager.instance.PlaySound(eSound.item_drop, false, 0.5f);
            }
		
            if (rand < Stat.DropItemPercent && bBossMonsterFlag == false)
            {
                DataManager.instance.CreateItem(this.transform.localPosition, sMonsterStat.nIndex, sMonsterStat.nDropItemIndex, CreateGround, false);
                SoundManager.instance.PlaySound(eSound.item_drop, false, 0.5f);
            }
            CreateRune();

            if ((m_nIndex + 1) < 1000)
            {
                DM.m_nMonsterKillScore += (m_nIndex + 1);
            }
        }

        switch (m_eMonsterType)
        {
            case DefineEnum.MonsterType.Invinchible:
                if (isInvinchible == false && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterInvinchiblePercent)
                {
                    isInvinchible = true;
                    EffectManager.instance.PlayEffect(EffectType.MonsterInvinchibleEffect, Monstertransform, Monstertransform);
                    Util.instance.WaitAfterCallback(CommonHeader.GetInstance().MosnterInvinchibleTime, EndInvinchible);
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Invinchible");
                }
                break;
            case DefineEnum.MonsterType.EarthQuakeUpgrade:
                if (isInvinchible == false && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterInvinchiblePercent)
                {
                    isInvinchible = true;
                    EffectManager.instance.PlayEffect(EffectType.MonsterInvinchibleEffect, Monstertransform, Monstertransform);
                    Util.instance.WaitAfterCallback(CommonHeader.GetInstance().MonsterSuperInvinchibleTime, EndInvinchible);
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_EarthQuakeUpgrade");
                }
                break;
            case DefineEnum.MonsterType.SuicideBombing:
                if (isSuicideBombingFlag == false && (float)Stat.HP / (float)Stat.HPMax < CommonHeader.GetInstance().MonsterSuicideBombingHP && Stat.HP > 0 && UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSuicideBombingPercent && Stat.CharacterState != DefineEnum.CharacterState.MOVE)
                {
                    isSuicideBombingFlag = true;
                    StartCoroutine(SuicideBombing());
                }
                break;
            case DefineEnum.MonsterType.Revival:
                if (isRevival == false && Stat.CharacterState == DefineEnum.CharacterState.DYING)
                {
                    Stat.CharacterState = BackupStat;
                    Stat.HP = (long)(Stat.HPMax * 0.5f);
                    isRevival = true;
                }

                break;
        }
    }

    public void EndInvinchible()
    {
        isInvinchible = false;
    }

    /// <summary>
    /// Knock-back: pushes the monster 0.1 units right over 0.07 GameSpeed-scaled seconds, then
    /// back. Each frame applies only the change since the last frame, so other movement in the same
    /// frames is kept. bDamagingFlag is true throughout.
    /// </summary>
    IEnumerator AttackNuckBackAnimation()
    {
        bDamagingFlag = true;

        float time = 0f;
        float move = 0.1f;
        float backTime = 0.07f;
        float totalMoveValue = 0f;
        float percent = 0f;
        float nowMove = 0f;
        
        while (time < backTime)
        {
            // While the game is paused, this yields one extra frame before continuing the step.
            if (DataManager.instance.m_bGamePause)
            {
                yield return null;
            }
            
            time += (Time.deltaTime * DM.GameSpeed);
            percent = time / backTime;

            if (percent > 1f)
            {
                // The final step moves exactly the remainder, so the total push is 0.1 even when
                // the last frame overshoots.
                nowMove = (1f * move) - totalMoveValue;
                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x + nowMove, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            }

            nowMove = (percent * move) - totalMoveValue;
            Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x + nowMove, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
            totalMoveValue = totalMoveValue + nowMove;
            yield return null;
        }

        time = 0f;
        totalMoveValue = 0f;
        nowMove = 0f;
        percent = 0f;

        while (time < backTime)
        {
            if (DataManager.instance.m_bGamePause)
            {
                yield return null;
            }

            time += (Time.deltaTime * DM.GameSpeed);
            percent = time / backTime;
            
            if (percent > 1f)
            {
                nowMove = (1f * move) - totalMoveValue;
                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - nowMove, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            }
            
            nowMove = (percent * move) - totalMoveValue;
            Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - nowMove, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
            totalMoveValue = totalMoveValue + nowMove;
            yield return null;
        }
        
        bDamagingFlag = false;
    }

    /// <summary>
    /// Only stores the flag.
    /// </summary>
    public void GaugeOnOff(bool flag)
    {
        GaugeOnFlag = flag;
    }

    /// <summary>
    /// When DataManager allows runes, each of the five rune types gets its own fresh 0–99 roll
    /// against its CommonHeader percent, so one kill can drop several runes.
    /// </summary>
    void CreateRune()
    {
        int Percent = UnityEngine.Random.Range(0, 100);

        if (DM.isCreatePossibleRune())
        {
            if (Percent < CommonHeader.GetInstance().RuneSPercent)
            {
                DM.CreateRune(this.transform.localPosition, RuneType.Speed, 1, CreateGround);
            }

            // Critcal
            Percent = UnityEngine.Random.Range(0, 100);

            if (Percent < CommonHeader.GetInstance().RuneCPercent)
            {
                DM.CreateRune(this.transform.localPosition, RuneType.Critical, 1, CreateGround);
            }

            // Freeze ( Escape )
            Percent = UnityEngine.Random.Range(0, 100);

            if (Percent < CommonHeader.GetInstance().RuneEPercent)
            {
                DM.CreateRune(this.transform.localPosition, RuneType.Escape, 1, CreateGround);
            }

            // Attack
            Percent = UnityEngine.Random.Range(0, 100);

            if (Percent < CommonHeader.GetInstance().RuneAPercent)
            {
                DM.CreateRune(this.transform.localPosition, RuneType.Attack, 1, CreateGround);
            }

            Percent = UnityEngine.Random.Range(0, 100);

            if (Percent < CommonHeader.GetInstance().RuneHPercent)
            {
                DM.CreateRune(this.transform.localPosition, RuneType.Heal, 1, CreateGround);
            }

            Percent = UnityEngine.Random.Range(0, 100);
        }
    }

    /// <summary>
    /// fNowHp must be the HP before the hit. Example: HP 800, damage 300 and HPMax 1000 give a
    /// target of 0.5. A new coroutine starts only if none is running, HP is positive and the object
    /// is active; otherwise the running one just gets the new target.
    /// </summary>
    public void HpDecreasing(float fNowHp, float fDamage)
    {
        if (!bHpDecreasingFlag)
        {
            fHPDecreasingGapPercent = (fNowHp - fDamage) / Stat.HPMax;

            if (Stat.HP > 0 && gameObject.activeSelf)
            {
                StartCoroutine(HpDecreasingCo());
            }
        }
        else
        {
            fHPDecreasingGapPercent = (fNowHp - fDamage) / Stat.HPMax;
        }
    }

    /// <summary>
    /// Shrinks the trailing bar by deltaTime per frame, so a full bar empties in about one second
    /// of real frame time. Once it passes below the target it snaps to the target exactly, and a
    /// target of 0 or below leaves scale zero.
    /// </summary>
    IEnumerator HpDecreasingCo()
    {
        bHpDecreasingFlag = true;

        while (fHPDecreasingGapPercent <= BackupForegroundHpBar.transform.localScale.x)
        {
            // If the next step would reach zero, the bar is set to zero and the coroutine ends at
            // once, clearing the flag itself.
            if (BackupForegroundHpBar.transform.localScale.x - (Time.deltaTime * 1f) <= 0f)
            {
                BackupForegroundHpBar.transform.localScale = Vector3.zero;
                bHpDecreasingFlag = false;
                yield break;
            }

            BackupForegroundHpBar.transform.localScale = new Vector2(BackupForegroundHpBar.transform.localScale.x - (Time.deltaTime * 1f),
                BackupForegroundHpBar.transform.localScale.y);
            yield return null;
        }

        if (fHPDecreasingGapPercent <= 0)
        {
            BackupForegroundHpBar.transform.localScale = Vector3.zero;
        }
        else
        {
            BackupForegroundHpBar.transform.localScale = new Vector2(fHPDecreasingGapPercent, BackupForegroundHpBar.transform.localScale.y);
        }

        bHpDecreasingFlag = false;
    }

    /// <summary>
    /// Does nothing while a window is already running, so back-to-back swings do not stack or
    /// extend it.
    /// </summary>
    public void InvincibilityStart()
    {
        if (Invincibility == false)
        {
            StartCoroutine(InvincibilityStartCo());
        }
    }

    IEnumerator InvincibilityStartCo()
    {
        float inviTime = 0f;
        Invincibility = true;

        // Counts GameSpeed-scaled time until CommonHeader.Invincibility is reached, then clears
        // the flag.
        while (true)
        {
            inviTime += (Time.deltaTime * DM.GameSpeed);
            if (inviTime >= CommonHeader.Invincibility)
            {
                break;
            }

            yield return null;
        }

        Invincibility = false;
    }

    /// <summary>
    /// Per-frame state machine for melee types. ATTACK waits out the cool time and starts a swing,
    /// and MOVE walks left. DYING runs once to remove the monster and pay gold, and DIE only drifts
    /// with the scrolling world until "dead" finishes. STOP becomes NONE, where cool time still
    /// builds.
    /// </summary>
    private void NormalMonsterProcess()
    {
        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.NONE:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
            case DefineEnum.CharacterState.ATTACK:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;

                // While frozen, cool time still builds but no swing starts.
                if (bFreezeFlag)
                {
                    break;
                }

                AttackSpeedSet();

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
                    // ATTACKING blocks new swings until CompleteListener sets ATTACK again and
                    // zeroes the cool time.
                    Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
                    StartCoroutine(AttackProcess());
                }

                // The damage methods normally set DYING once HP drops below 1; this branch catches
                // a negative HP seen while attacking.
                if (Stat.HP < 0)
                {
                    Stat.CharacterState = DefineEnum.CharacterState.DYING;
                }

                break;
            case DefineEnum.CharacterState.MOVE:
                
                float value = 0f;

                // While the hero runs or dashes, MonsterAccSpeed is added so monsters close in
                // faster. Example: MoveSpeed 0.04 at dt 0.016 and GameSpeed 1 moves 0.032, or 0.08
                // with MonsterAccSpeed 3.
                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }
                else
                {
                    value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                // A monster that walks past x = −5 is put back at x = 0, keeping it near the left
                // edge instead of leaving the field.
                if (Monstertransform.localPosition.x < -5f)
                {
                    Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                }
                break;


            case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
                // Removal from both lists comes first, so other code, such as heal loops and
                // game-clear checks, no longer counts this monster.
                DataManager.instance.MonsterManager.Remove(this);
                DataManager.instance.MonsterAttackList.Remove(this);
                Stat.CharacterState = DefineEnum.CharacterState.DIE;
                m_BoxCollider.enabled = false;
                // Bosses play "dead" at normal speed, while other monsters play it at triple
                // speed.
                Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, bBossMonsterFlag ? 1f : 3.0f);
                int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

                // Single mode pays gold (boss coins for bosses), one ticket and an optional
                // conqueror drop. InfiniteDungeon pays black gold instead, and Boss mode pays
                // nothing.
                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        if (bBossMonsterFlag)
                        {
                            DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        else
                        {
                            DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

                        if (ConqeurorCreateMonsterFlag)
                        {
                            DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
                        break;
                }

                break;
            case DefineEnum.CharacterState.DIE:
                float value1 = 0f;

                // A dead body moves only while the hero is moving, at walk plus scroll speed, so
                // it stays fixed relative to the ground.
                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
            default:
                // Other states such as ATTACKING and SHOWCEREMONY add raw deltaTime here, not
                // scaled by GameSpeed.
                Stat.NowCoolTime += Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// State machine for ranged types. They fire from both ATTACK and MOVE whenever the cool time
    /// is ready, and stand still while a shot animation plays unless the world is scrolling.
    /// </summary>
    private void LongAttackMonsterProcess()
    {
        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.NONE:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
            case DefineEnum.CharacterState.ATTACK:
                AttackSpeedSet();
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;

                if (bFreezeFlag)
                {
                    break;
                }

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    switch (m_eMonsterType)
                    {
                        case DefineEnum.MonsterType.LongAttackArc:
                            MonsterMissileAttack(DefineEnum.MonsterMissileType.Arc);
                            break;
                        case DefineEnum.MonsterType.LongAttackStraight:
                        case DefineEnum.MonsterType.Escape:
                        case DefineEnum.MonsterType.LongAttackSwordLock:
                            MonsterMissileAttack(DefineEnum.MonsterMissileType.Straight);
                            break;
                        case DefineEnum.MonsterType.LongAttackYRandom:
                            MonsterMissileAttack(DefineEnum.MonsterMissileType.StraightYRandom);
                            break;
                    }
                }
                break;
            case DefineEnum.CharacterState.MOVE:
                float value = 0f;

                // Own walking speed applies only when no shot is in progress. During a shot the
                // monster moves only with the scroll speed, or not at all while the hero stands.
                if (!MissileAttackFlag && (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag()))
                {
                    value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }
                else if(!MissileAttackFlag)
                {
                    value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
                }

                if(MissileAttackFlag && (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag()))
                {
                    value = (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                
                // Cool time builds while walking, so ranged monsters keep shooting on their way
                // in.
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;

                if (bFreezeFlag)
                {
                    break;
                }

                AttackSpeedSet();

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    switch (m_eMonsterType)
                    {
                        case DefineEnum.MonsterType.LongAttackArc:
                            MonsterMissileAttack(DefineEnum.MonsterMissileType.Arc);
                            break;
                        case DefineEnum.MonsterType.LongAttackStraight:
                        case DefineEnum.MonsterType.Escape:
                        case DefineEnum.MonsterType.LongAttackSwordLock:
                            MonsterMissileAttack(DefineEnum.MonsterMissileType.Straight);
                            break;
                        case DefineEnum.MonsterType.LongAttackYRandom:
                            MonsterMissileAttack(DefineEnum.MonsterMissileType.StraightYRandom);
                            break;
                    }
                }
                if (Monstertransform.localPosition.x < -5f)
                {
                    Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                }
                break;

            case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
                DataManager.instance.MonsterManager.Remove(this);
                DataManager.instance.MonsterAttackList.Remove(this);
                Stat.CharacterState = DefineEnum.CharacterState.DIE;
                m_BoxCollider.enabled = false;
                // Unlike the melee process, the death animation here runs at 3 even for bosses.
                Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
                int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        if (bBossMonsterFlag)
                        {
                            DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        else
                        {
                            DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

                        if (ConqeurorCreateMonsterFlag)
                        {
                            DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
                        break;
                }
                break;
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
            case DefineEnum.CharacterState.DIE:
                float value1 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            default:
                // Here other states add deltaTime scaled by GameSpeed, unlike the melee process.
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
        }
    }

    /// <summary>
    /// Same flow as the melee process, with an entrance in front of it. SHOWCEREMONY starts growing
    /// the monster from zero height to the saved scaleY, and SHOWCEREMONING waits before MOVE
    /// begins.
    /// </summary>
    private void GroundUpMonsterProcess()
    {
        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.SHOWCEREMONY:
                Vector2 BackupScale = new Vector2(Monstertransform.localScale.x, scaleY);
                // The target keeps the current x scale and restores the height saved in
                // SetupStartPosition.
                StartCoroutine(Util.instance.ScaleToScale(this.gameObject, Monstertransform.localScale, BackupScale, 0.8f / DataManager.instance.GameSpeed));
                stateChangeTime = 0f;
                Stat.CharacterState = DefineEnum.CharacterState.SHOWCEREMONING;
                break;
            case DefineEnum.CharacterState.SHOWCEREMONING:
                stateChangeTime += Time.deltaTime * DataManager.instance.GameSpeed;
                // Both sides scale with GameSpeed: at GameSpeed 2 the 0.4 threshold is reached
                // after 0.2 s of frame time.
                if (stateChangeTime >= 0.8f / DataManager.instance.GameSpeed)
                {
                    stateChangeTime = 0f;
                    Stat.CharacterState = DefineEnum.CharacterState.MOVE;
                }
                break;
            case DefineEnum.CharacterState.NONE:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
            case DefineEnum.CharacterState.ATTACK:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                AttackSpeedSet();

                if (bFreezeFlag)
                {
                    break;
                }

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
                    Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
                    StartCoroutine(AttackProcess());
                }

                break;
            case DefineEnum.CharacterState.MOVE:
                float value2 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value2 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }
                else
                {
                    value2 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value2, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				if (Monstertransform.localPosition.x < -5f)
				{
					Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				}
                break;


            case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
                DataManager.instance.MonsterManager.Remove(this);
                DataManager.instance.MonsterAttackList.Remove(this);
                Stat.CharacterState = DefineEnum.CharacterState.DIE;
                m_BoxCollider.enabled = false;
                Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
                int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        if (bBossMonsterFlag)
                        {
                            DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        else
                        {
                            DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

                        if (ConqeurorCreateMonsterFlag)
                        {
                            DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
                        break;
                }
                break;
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
            case DefineEnum.CharacterState.DIE:
                float value3 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value3 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value3, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            default:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
        }
    }

    /// <summary>
    /// Same flow as the melee process, with an entrance in front of it. SHOWCEREMONY moves the
    /// monster down from y 960 to getResolutionY(700), and SHOWCEREMONING waits before MOVE begins.
    /// </summary>
    private void SkyDownMonsterProcess()
    {
        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.SHOWCEREMONY:
                // Assigning the Vector3 to a Vector2 drops z, so the target position keeps only x
                // and y.
                Vector2 target = new Vector3(Monstertransform.localPosition.x, Util.instance.getResolutionY(700), Monstertransform.localPosition.z);
                StartCoroutine(Util.instance.MoveToPosition(this.gameObject, Monstertransform.localPosition, target, 0.8f / DataManager.instance.GameSpeed));
                stateChangeTime = 0f;
                Stat.CharacterState = DefineEnum.CharacterState.SHOWCEREMONING;
                break;
            case DefineEnum.CharacterState.SHOWCEREMONING:
                stateChangeTime += Time.deltaTime * DataManager.instance.GameSpeed;
                if (stateChangeTime >= 0.8f / DataManager.instance.GameSpeed)
                {
                    stateChangeTime = 0f;
                    Stat.CharacterState = DefineEnum.CharacterState.MOVE;
                }
                break;
            case DefineEnum.CharacterState.NONE:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
            case DefineEnum.CharacterState.ATTACK:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                AttackSpeedSet();

                if (bFreezeFlag)
                {
                    break;
                }

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
                    Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
                    StartCoroutine(AttackProcess());
                }
                break;
            case DefineEnum.CharacterState.MOVE:
                float value4 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value4 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }
                else
                {
                    value4 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value4, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				if (Monstertransform.localPosition.x < -5f)
				{
					Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				}
                break;


            case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
                DataManager.instance.MonsterManager.Remove(this);
                DataManager.instance.MonsterAttackList.Remove(this);
                Stat.CharacterState = DefineEnum.CharacterState.DIE;
                m_BoxCollider.enabled = false;
                Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
                int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        if (bBossMonsterFlag)
                        {
                            DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        else
                        {
                            DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

                        if (ConqeurorCreateMonsterFlag)
                        {
                            DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
                        break;
                }
                break;
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
            case DefineEnum.CharacterState.DIE:
                float value5 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value5 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value5, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            default:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
        }
    }

    /// <summary>
    /// Melee process whose DYING branch may also heal nearby monsters by 20 percent of their
    /// current HP.
    /// </summary>
    private void DieWithFriendHealMonsterProcess()
    {
        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.NONE:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                break;
            case DefineEnum.CharacterState.ATTACK:
                Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                AttackSpeedSet();

                if (bFreezeFlag)
                {
                    break;
                }

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
                    Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
                    StartCoroutine(AttackProcess());
                }

                if (Stat.HP < 0)
                {
                    Stat.CharacterState = DefineEnum.CharacterState.DYING;
                }
                break;
            case DefineEnum.CharacterState.MOVE:
                float value6 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value6 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }
                else
                {
                    value6 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value6, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				if (Monstertransform.localPosition.x < -5f)
				{
					Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				}
                break;


            case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
                DataManager.instance.MonsterManager.Remove(this);
                DataManager.instance.MonsterAttackList.Remove(this);
                Stat.CharacterState = DefineEnum.CharacterState.DIE;
                m_BoxCollider.enabled = false;
                Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
                int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        if (bBossMonsterFlag)
                        {
                            DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        else
                        {
                            DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

                        if (ConqeurorCreateMonsterFlag)
                        {
                            DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
                        break;
                }
                
                // The heal rolls CM.DieWithFriendHealPercent once per death.
                if (UnityEngine.Random.Range(0, 100) < CM.DieWithFriendHealPercent)
                {
                    EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_DieWithFriendHeal");
                    // The rectangle is packed as (left, bottom, right, top) around this monster.
                    // Example: at x 3 with collider width 2 and no offset, it spans x 2.9 to 4.0.
                    Vector4 pos = new Vector4
                        (
                            Monstertransform.localPosition.x - (m_BoxCollider.size.x * 0.5f * 0.1f) - m_BoxCollider.offset.x,
                            Monstertransform.localPosition.y - (m_BoxCollider.size.y * 0.5f * 0.1f) - m_BoxCollider.offset.y,
							Monstertransform.localPosition.x + (m_BoxCollider.size.x * 0.5f),
							Monstertransform.localPosition.y + (m_BoxCollider.size.y * 0.5f)
    					);

                    // This monster has already been removed from MonsterManager above, so it never
                    // heals itself.
                    for (int i = 0; i < DM.MonsterManager.Count; i++)
                    {
                        MonsterObject targetmonster = DM.MonsterManager[i];
                        Vector4 targetpos = new Vector4
                            (
                                targetmonster.Monstertransform.localPosition.x - (targetmonster.m_BoxCollider.bounds.size.x * 0.5f),
                                targetmonster.Monstertransform.localPosition.y - (targetmonster.m_BoxCollider.bounds.size.y * 0.5f),
							targetmonster.Monstertransform.localPosition.x + (targetmonster.m_BoxCollider.size.x * 0.5f),
							targetmonster.Monstertransform.localPosition.y + (targetmonster.m_BoxCollider.size.y * 0.5f)
    						);
                        if (Util.instance.getRectCollisionCheckForUnity(targetpos, pos))
                        {
                            // The increase is 20 percent of the current HP and is not capped: 500
                            // HP becomes 600 even if HPMax is 520.
                            targetmonster.Stat.HP = targetmonster.Stat.HP + (long)(targetmonster.Stat.HP * 0.2f);
                            EffectManager.instance.PlayEffect(EffectType.MonsterSkill_Heal, targetmonster.Monstertransform.localPosition); 
                            SoundManager.instance.PlaySound(eSound.SFX_Buff_02, false, 0.5f);
                        }
                    }
                }

                break;
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
            case DefineEnum.CharacterState.DIE:
                float value7 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value7 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value7, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            default:
                Stat.NowCoolTime += Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// Alternates the monster between fading in and fading out every GameSpeed-scaled second, then
    /// runs the usual melee state machine. Missile hits are ignored during the fade-out half.
    /// </summary>
    private void ShowNHideMonsterProcess()
    {
        float DeltaTime = Time.deltaTime * DataManager.instance.GameSpeed;
        ShowTime += DeltaTime;

        if(ShowTime >= 1f)
        {
            ShowTime = 0f;
            // Example: 0.25 s into a fade-out phase the alpha is 0.75, and 0.25 s into a fade-in
            // phase it is 0.25.
            m_bHideNShow = m_bHideNShow ? false : true;
        }

        if(m_bHideNShow)
        {
            m_Renderer.skeleton.a = ShowTime;
        }
        else
        {
            m_Renderer.skeleton.a = 1 - ShowTime;
        }

        switch (Stat.CharacterState)
        {
            case DefineEnum.CharacterState.NONE:
                Stat.NowCoolTime += DeltaTime;
                break;
            case DefineEnum.CharacterState.ATTACK:
                Stat.NowCoolTime += DeltaTime;
                AttackSpeedSet();

                if (bFreezeFlag)
                {
                    break;
                }

                if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
                {
                    Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
                    Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
                    StartCoroutine(AttackProcess());
                }

                if (Stat.HP < 0)
                {
                    Stat.CharacterState = DefineEnum.CharacterState.DYING;
                }
                break;
            case DefineEnum.CharacterState.MOVE:
                float value = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value = (Stat.MoveSpeed * 50f) * DeltaTime + (CommonHeader.GetInstance().MonsterAccSpeed *DeltaTime);
                }
                else
                {
                    value = (Stat.MoveSpeed * 50f) * DeltaTime;
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				if (Monstertransform.localPosition.x < -5f)
				{
					Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
				}
                break;


            case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
                DataManager.instance.MonsterManager.Remove(this);
                DataManager.instance.MonsterAttackList.Remove(this);
                Stat.CharacterState = DefineEnum.CharacterState.DIE;
                m_BoxCollider.enabled = false;
                Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
                int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        if (bBossMonsterFlag)
                        {
                            DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        else
                        {
                            DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
                        }
                        DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

                        if (ConqeurorCreateMonsterFlag)
                        {
                            DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
                        break;
                }
                break;
            case DefineEnum.CharacterState.STOP:
                Stat.CharacterState = DefineEnum.CharacterState.NONE;
                break;
            case DefineEnum.CharacterState.DIE:
                float value1 = 0f;

                if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
                {
                    value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
                }

                Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
                break;
            default:
                Stat.NowCoolTime += Time.deltaTime;
                break;
        }
    }

	/// <summary>
	/// Melee process whose MOVE branch also heals living monsters while the healer walks in.
	/// </summary>
	void HealerMonsterProcess()
    {
        switch (Stat.CharacterState)
	    {
	    	case DefineEnum.CharacterState.NONE:
	    		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
	    		break;
	    	case DefineEnum.CharacterState.ATTACK:
	    		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
	    		AttackSpeedSet();
	    
	    		if (bFreezeFlag)
	    		{
	    			break;
	    		}
	    
	    		if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
	    		{
	    			Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
	    			Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
	    			StartCoroutine(AttackProcess());
	    		}
	    
	    		if (Stat.HP < 0)
	    		{
	    			Stat.CharacterState = DefineEnum.CharacterState.DYING;
	    		}
	    
	    		break;
	    	case DefineEnum.CharacterState.MOVE:
	    		float value = 0f;
	    		if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
	    		{
	    			value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
	    		}
	    		else
	    		{
	    			value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
	    		}

	    
	    		Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    		if (Monstertransform.localPosition.x < -5f)
	    		{
	    			Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    		}

	    
	    		// The timer is checked before it is advanced, so the first roll comes at least 2
	    		// scaled seconds after MOVE begins. Later rolls follow every 2 seconds, each
	    		// against MonsterHealerPercent.
	    		if (HealTime >= 2f)
	    		{
	    			HealTime = 0f;
	    			if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterHealerPercent)
	    			{
	    				EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Healer");
	    				for (int i = 0; i < DataManager.instance.MonsterManager.Count; i++)
	    				{
	    				MonsterObject targetmonster = DataManager.instance.MonsterManager[i];
	    				// The heal is 10 percent of current HP, capped at HPMax: 500 with a cap of
	    				// 520 becomes 520. Monsters at 0 HP or below are skipped, and the healer
	    				// heals itself while it is still in the list.
	    				if (targetmonster.Stat.HP > 0)
	    					targetmonster.Stat.HP = (long)((targetmonster.Stat.HP + targetmonster.Stat.HP * 0.1f) > targetmonster.Stat.HPMax ? targetmonster.Stat.HPMax : (targetmonster.Stat.HP + targetmonster.Stat.HP * 0.1f));
	    				}
	    			}
	    		}
	    		HealTime = HealTime + (Time.deltaTime * DataManager.instance.GameSpeed);
	    		break;


	    	case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
	    		DataManager.instance.MonsterManager.Remove(this);
	    		DataManager.instance.MonsterAttackList.Remove(this);
	    		Stat.CharacterState = DefineEnum.CharacterState.DIE;
	    		m_BoxCollider.enabled = false;
	    		Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);

	    		switch (DM.eGameMode)
	    		{
	    			case DefineEnum.GameMode.Single:
	    			// Gold is rolled inside each mode case, so Boss mode skips the roll entirely.
	    			int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);
	    			if (bBossMonsterFlag)
	    			{
	    				DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
	    			}
	    			else
	    			{
	    				DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
	    			}
	    			DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

	    			if (ConqeurorCreateMonsterFlag)
	    			{
	    				DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
	    			}
	    			break;
	    		case DefineEnum.GameMode.InfiniteDungeon:
	    			int Gold1 = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);
	    			DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold1, CreateGround);
	    			break;
	    	}
	    	break;
	    case DefineEnum.CharacterState.STOP:
	    	Stat.CharacterState = DefineEnum.CharacterState.NONE;
	    	break;
	    case DefineEnum.CharacterState.DIE:
	    	float value1 = 0f;

	    	if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
	    	{
	    		value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
	    	}

	    	Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    	break;
	    default:
	    	Stat.NowCoolTime += Time.deltaTime;
	    	break;
        }
    }

	/// <summary>
	/// Melee process whose MOVE branch may also clear the hero's sword missiles every half second.
	/// Unlike the other processes, MOVE does nothing while frozen.
	/// </summary>
	void SwordClearProcess()
    {
        switch (Stat.CharacterState)
	    {
        	case DefineEnum.CharacterState.NONE:
        		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
        		break;
        	case DefineEnum.CharacterState.ATTACK:
        		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
        		AttackSpeedSet();
        
        		if (bFreezeFlag)
        		{
        			break;
        		}
        
        		if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
        		{
        			Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
        			Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
        			StartCoroutine(AttackProcess());
        		}
        
        		if (Stat.HP < 0)
        		{
        			Stat.CharacterState = DefineEnum.CharacterState.DYING;
        		}
        		break;
        	case DefineEnum.CharacterState.MOVE:
        		if (bFreezeFlag)
        		{
        			break;
        		}
        		float value = 0f;
        
        		if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
        		{
        			value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
        		}
        		else
        		{
        			value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
        		}
        
        
        		Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
        		if (Monstertransform.localPosition.x < -5f)
        		{
        			Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
        		}
        
        		// Each time the timer passes 0.5 it is reset and a roll is made against
        		// MonsterSwordClear.
        		if (ClearTime >= 0.5f) // 0.5초마다 일정 확률로 칼 삭제
        		{
        			ClearTime = 0f;
        			if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSwordClear)
        			{
        				EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_SwordClear");
        				// Deactivates the first 30 entries of DataManager.vSwordMissile, which
        				// must hold at least that many.
        				for (int i = 0; i < 30; i++)
        				{
        					DataManager.instance.vSwordMissile[i].gameObject.SetActive(false);
        				}
        			}
        		}
        		ClearTime = ClearTime + (Time.deltaTime * DataManager.instance.GameSpeed);
        		break;
        
        
        	case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
        		DataManager.instance.MonsterManager.Remove(this);
        		DataManager.instance.MonsterAttackList.Remove(this);
        		Stat.CharacterState = DefineEnum.CharacterState.DIE;
        		m_BoxCollider.enabled = false;
        		Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
        		int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);
        
        		switch (DM.eGameMode)
        		{
        			case DefineEnum.GameMode.Single:
        				if (bBossMonsterFlag)
        				{
        					DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
        				}
        				else
        				{
        					DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
        				}
        				DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);
        
        				if (ConqeurorCreateMonsterFlag)
        				{
        					DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
        				}
        				break;
        			case DefineEnum.GameMode.InfiniteDungeon:
        				DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
        				break;
        		}
        		break;
        	case DefineEnum.CharacterState.STOP:
        		Stat.CharacterState = DefineEnum.CharacterState.NONE;
        		break;
        	case DefineEnum.CharacterState.DIE:
        		float value1 = 0f;
        
        		if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
        		{
        			value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
        		}
        
        		Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
        		break;
        	default:
        		Stat.NowCoolTime += Time.deltaTime;
        		break;
        }
	}

	/// <summary>
	/// Melee process with a one-time speed burst, active only while the monster is on screen and
	/// isRunnerFlag is set. The scroll speed is added after the burst multiplier, so it is not
	/// boosted.
	/// </summary>
	void RunnerMonsterProcess()
    {
        switch (Stat.CharacterState)
	    {
	    	case DefineEnum.CharacterState.NONE:
	    		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
	    		break;
	    	case DefineEnum.CharacterState.ATTACK:
	    		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
	    		AttackSpeedSet();
	    
	    		if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
	    		{
	    			Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
	    			Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
	    			StartCoroutine(AttackProcess());
	    		}
	    
	    		if (Stat.HP < 0)
	    		{
	    			Stat.CharacterState = DefineEnum.CharacterState.DYING;
	    		}
	    		break;
	    	case DefineEnum.CharacterState.MOVE:
	    		float value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
	    
	    		if (isRunnerFlag)
	    		{
	    			// The burst applies only while the monster is inside the screen and RunnerTime
	    			// is within MonsterRunnerSecond. A monster still off screen builds no burst
	    			// time.
	    			if (Util.instance.isObjectInScreen(this.gameObject, m_BoxCollider) && RunnerTime <= CommonHeader.GetInstance().MonsterRunnerSecond)
	    			{
	    				if (isRunnerEffectFlag == false)
	    				{
	    					EffectManager.instance.SkillUseTextEffect(DefineEnum.EffectType.SkillUseStartEffect, Monstertransform, "MonsterSkillText_Runner");
	    					isRunnerEffectFlag = true;
	    					// The animation speeds up once, when the burst starts. The end branch
	    					// divides by the same factor, so the speed-up is undone.
	    					AnimationObject.timeScale = AnimationObject.timeScale * CommonHeader.GetInstance().MonsterRunnerAcc;
	    				}

	    				// Example: with MonsterRunnerAcc 2 and MonsterRunnerSecond 1.5, the
	    				// monster walks twice as fast for about 1.5 scaled seconds on screen.
	    				value = value * CommonHeader.GetInstance().MonsterRunnerAcc;
	    				RunnerTime = RunnerTime + (Time.deltaTime * DataManager.instance.GameSpeed);
	    			}
	    			else if (RunnerTime >= CommonHeader.GetInstance().MonsterRunnerSecond)
	    			{
	    				isRunnerFlag = false;
	    				AnimationObject.timeScale = AnimationObject.timeScale / CommonHeader.GetInstance().MonsterRunnerAcc;
	    			}
	    		}
	    
	    		if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
	    		{
	    			value = value + ((CommonHeader.GetInstance().MonsterAccSpeed) * (Time.deltaTime * DataManager.instance.GameSpeed));
	    		}
	    		Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    		if (Monstertransform.localPosition.x < -5f)
	    		{
	    			Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    		}
	    		break;


	    	case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
	    		DataManager.instance.MonsterManager.Remove(this);
	    		DataManager.instance.MonsterAttackList.Remove(this);
	    		Stat.CharacterState = DefineEnum.CharacterState.DIE;
	    		m_BoxCollider.enabled = false;
	    		Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
	    		int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

	    		switch (DM.eGameMode)
	    		{
	    			case DefineEnum.GameMode.Single:
	    			if (bBossMonsterFlag)
	    			{
	    				DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
	    			}
	    			else
	    			{
	    				DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
	    			}
	    			DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

	    			if (ConqeurorCreateMonsterFlag)
	    			{
	    				DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
	    			}
	    			break;
	    		case DefineEnum.GameMode.InfiniteDungeon:
	    			DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
	    			break;
	    	}
	    	break;
	    case DefineEnum.CharacterState.STOP:
	    	Stat.CharacterState = DefineEnum.CharacterState.NONE;
	    	break;
	    case DefineEnum.CharacterState.DIE:
	    	float value1 = 0f;

	    	if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
	    	{
	    		value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
	    	}

	    	Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    	break;
	    default:
	    	Stat.NowCoolTime += Time.deltaTime;
	    	break;
        }
    }

    /// <summary>
    /// Melee process like the normal one, except that movement starts from the base walk speed and
    /// adds the scroll speed only while the hero moves or dashes.
    /// </summary>
    void SmallDevilMonsterProcess()
    {
        switch (Stat.CharacterState)
	    {
	    	case DefineEnum.CharacterState.NONE:
	    		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
	    		break;
	    	case DefineEnum.CharacterState.ATTACK:
	    		Stat.NowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
	    		AttackSpeedSet();
	    
	    		if (bFreezeFlag)
	    		{
	    			break;
	    		}
	    
	    		if (Stat.NowCoolTime >= fCoolTime && AnimationObject != null)
	    		{
	    			Util.instance.PlaySpineAnimation(AnimationObject, "attack", false, (Stat.AttSpeed * DataManager.instance.GameSpeed) * fFreezeMoveSpeedAnimationBackup);
	    			Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
	    			StartCoroutine(AttackProcess());
	    		}
	    
	    		if (Stat.HP < 0)
	    		{
	    			Stat.CharacterState = DefineEnum.CharacterState.DYING;
	    		}
	    		break;
	    	case DefineEnum.CharacterState.MOVE:
	    		float value = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed);
	    
	    		if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
	    		{
	    			value = value + ((CommonHeader.GetInstance().MonsterAccSpeed) * (Time.deltaTime * DataManager.instance.GameSpeed));
	    		}
	    		Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    		if (Monstertransform.localPosition.x < -5f)
	    		{
	    			Monstertransform.localPosition = new Vector3(0, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    		}
	    		break;


	    	case DefineEnum.CharacterState.DYING: //<2> 몬스터의 체력 0이 되면 Dying 상태로 전환. (Die 동작을 몬스터 동작이 수행)
	    		DataManager.instance.MonsterManager.Remove(this);
	    		DataManager.instance.MonsterAttackList.Remove(this);
	    		Stat.CharacterState = DefineEnum.CharacterState.DIE;
	    		m_BoxCollider.enabled = false;
	    		Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 3.0f);
	    		int Gold = UnityEngine.Random.Range(Stat.DropGoldMin, Stat.DropGoldMax);

	    		switch (DM.eGameMode)
	    		{
	    			case DefineEnum.GameMode.Single:
	    			if (bBossMonsterFlag)
	    			{
	    				DataManager.instance.BossCreateCoin(this.transform.localPosition, Gold, CreateGround);
	    			}
	    			else
	    			{
	    				DataManager.instance.CreateCoin(this.transform.localPosition, Gold, CreateGround);
	    			}
	    			DataManager.instance.CreateTicket(this.transform.localPosition, 1, CreateGround);

	    			if (ConqeurorCreateMonsterFlag)
	    			{
	    				DataManager.instance.CreateConqueror(this.transform.localPosition, CreateGround);
	    			}
	    			break;
	    		case DefineEnum.GameMode.InfiniteDungeon:
	    			DataManager.instance.CreateBlackGold(this.transform.localPosition, Gold, CreateGround);
	    			break;
	    	}
	    	break;
	    case DefineEnum.CharacterState.STOP:
	    	Stat.CharacterState = DefineEnum.CharacterState.NONE;
	    	break;
	    case DefineEnum.CharacterState.DIE:
	    	float value1 = 0f;

	    	if (DataManager.instance.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag())
	    	{
	    		value1 = (Stat.MoveSpeed * 50f) * (Time.deltaTime * DataManager.instance.GameSpeed) + (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed));
	    	}

	    	Monstertransform.localPosition = new Vector3(Monstertransform.localPosition.x - value1, Monstertransform.localPosition.y, Monstertransform.localPosition.z);
	    	break;
	    default:
	    	Stat.NowCoolTime += Time.deltaTime;
	    	break;
        }
    }
}
