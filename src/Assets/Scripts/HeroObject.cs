/*
 * Drives the player hero as a frame-by-frame state machine in Update, reading and writing
 * Stat.CharacterState. Collision with a monster moves the hero to ATTACK, and Update starts a
 * randomly chosen swing once the cooldown has built up. Spine animation events then deal the
 * damage through DataManager. The Spine completion callback picks the next state, or a death and
 * revival outcome. Poison, stun, revival cooldown and the lagging HP bar run as coroutines that
 * share that state and the flags below, while LateUpdate scales the HP bar to HP over HPMax every
 * frame.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

using Spine;
using AnimationState = Spine.AnimationState;

/// <summary>
/// Must sit on the same GameObject as SkeletonAnimation and SkeletonRenderer, because Awake fetches
/// both with GetComponent.
/// </summary>
public class HeroObject : MonoBehaviour
{
    /// <summary>
    /// Created fresh in Awake; CharacterState on it is the state that Update, the Spine callbacks
    /// and the coroutines all read and change.
    /// </summary>
    public Status Stat;

    public SkeletonAnimation AnimationObject;
    public SkeletonRenderer AnimationRenderer;

    public GameObject BackgroundHpBar;
    public GameObject ForegroundHpBar;
    public GameObject BackupForegroundHpBar;

    /// <summary>
    /// Cached in Start so LateUpdate does not fetch ForegroundHpBar.transform every frame.
    /// </summary>
    Transform ForegroundHpBarTransform;

    /// <summary>
    /// True while HpDecreasingCo is running, so a new hit only moves its target instead of starting
    /// a second coroutine.
    /// </summary>
    private bool bHpDecreasingFlag;
    /// <summary>
    /// Target width of the backup bar, as the fraction of HPMax left after the latest hit.
    /// </summary>
    private float fHPDecreasingGapPercent;

    public DataManager DM;
    /// <summary>
    /// Effective cooldown for the current swing, recomputed each ATTACK frame from Stat.CoolTime
    /// and the active skills.
    /// </summary>
    private float CoolTime;
    /// <summary>
    /// Game-scaled seconds spent in MOVE; reset to 0 on ATTACK and DYING, and the run dust effect
    /// needs at least 1.
    /// </summary>
    private float RunTime;

    private int AttackType;

    /// <summary>
    /// Set while HeroPoison is ticking; clearing it from outside ends the poison loop on its next
    /// frame.
    /// </summary>
    public bool m_bPoisonFlag;
    /// <summary>
    /// Count of poison ticks already applied; the loop stops at 5, and writing 0 restarts the
    /// count.
    /// </summary>
    private int nPoisonTime;

    /// <summary>
    /// Set only when a monster is touched while in MOVE, so it marks the first swing after a run;
    /// cleared when a follow-up attack or revival starts.
    /// </summary>
    public bool FirstAttackFlag;

    /// <summary>
    /// Result of the one-hit kill check for the pending swing; cleared every MOVE frame.
    /// </summary>
    private bool OnpunchFlag;

    /// <summary>
    /// Starts true and is set again by AnimationPlayRun. While true, the next swing is forced
    /// critical and, without SuperAttack, uses attack3.
    /// </summary>
    private bool m_bMoveAfterAttackFlag = true;

    /// <summary>
    /// Game-scaled time spent in ATTACKING; after 3 seconds Update leaves the swing as if its
    /// animation had completed.
    /// </summary>
    private float AttackBugTime;

    /// <summary>
    /// Critical roll of the latest swing, read later by the damage code when the animation event
    /// fires.
    /// </summary>
    private bool m_bisCritical;

    private void Awake()
    {
        Stat = new Status();
        DM = DataManager.instance;

        AnimationObject = this.GetComponent<SkeletonAnimation>();
        AnimationRenderer = this.GetComponent<SkeletonRenderer>();

        // Equipment setup receives the skeleton fetched just above, so it must come after the
        // GetComponent calls.
        EquipmentManager.GetInstance().HeroEquipmentInitailize(AnimationObject);
    }

    public GameObject SwordEffect1;
    public GameObject SwordEffect2;
    public GameObject HeadEffect;
    public GameObject BodyEffect;
    public GameObject ShieldEffect;
    void Start()
    {
        // Subscribing here routes swing endings to CompleteListener and animation events to
        // RunEvent; both handlers drive the state changes below.
        AnimationObject.state.Complete += CompleteListener;
        AnimationObject.state.Event += RunEvent;

        ForegroundHpBarTransform = ForegroundHpBar.transform;

        bHpDecreasingFlag = false;
    }

    /// <summary>
    /// Only objects tagged "Monster" count; a hero that is dying, dead, already swinging or stunned
    /// ignores the contact.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Monster")
        {
            if (Stat.CharacterState != DefineEnum.CharacterState.DIE &&
            Stat.CharacterState != DefineEnum.CharacterState.DYING &&
            Stat.CharacterState != DefineEnum.CharacterState.ATTACKING &&
            Stat.CharacterState != DefineEnum.CharacterState.STUN)
            {
                // The check happens before the state is overwritten, so only an attack that begins
                // straight from running is flagged as first.
                if (Stat.CharacterState == DefineEnum.CharacterState.MOVE)
                {
                    FirstAttackFlag = true;
                }

                Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
                DataManager.instance.PetAnimation(0, DefineEnum.FairyAnimationType.Wait);
            }
        }

        return;
    }

    /// <summary>
    /// Every animation event passes through here. Only events whose Int is 0 or 1 deal damage, but
    /// the run dust check below applies to every event.
    /// </summary>
    public void RunEvent(AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Int == 0 || e.Int == 1)
        {
            // The chance works out as fpercent percent: for example, rune 3 plus artifact 2 gives
            // 5, scaled to 500, and Range(0, 10000) falls below 500 five times in a hundred.
            float fpercent = DM.GetRuneAbillityValue(DefineEnum.RuneType.Speed, 0);

            fpercent += DM.GetArtifactAbility(DefineEnum.ArtifactType.DoubleAttackPercentUp);
            fpercent *= 100f;

            if (UnityEngine.Random.Range(0, 10000) < fpercent)
            {
                // On a double attack AttackFromEvent runs twice. The first call clears
                // SuperAttack, so the second hit is computed without the SuperAttack bonus.
                AttackFromEvent();
                AttackFromEvent();
                DM.DoubleAttackFlag = true;
            }
            else
            {
                AttackFromEvent();
            }
        }

        if (RunTime >= 1)  // 달리다 바로 점프시킬 경우 달리기 이펙트가 그냥 나오는 경우가 있어서 한번 체크함.
        {
            EffectManager.instance.PlayEffect(DefineEnum.EffectType.RunDust, this.transform, this.transform);
        }
    }

    /// <summary>
    /// Returns false while Stat is unset, and also when the state is MOVE but HP has dropped to 0
    /// or below.
    /// </summary>
    public bool isMoving()
    {
        if (Stat != null)
        {
            return Stat.CharacterState == DefineEnum.CharacterState.MOVE && Stat.HP > 0 ? true : false;
        }
        return false;
    }

    /// <summary>
    /// Each branch handles one CharacterState. DIE has no branch, so a dead hero does nothing here
    /// until CompleteListener or revival changes the state.
    /// </summary>
    void Update()
    {
        if (Stat.CharacterState == DefineEnum.CharacterState.NONE)
        {
            AttackBugTime = 0f;
            // The cooldown also builds up while idle and while running, so the first swing after a
            // run can start at once.
            Stat.NowCoolTime += Time.deltaTime * DM.GameSpeed;
        }
        else if (Stat.CharacterState == DefineEnum.CharacterState.ATTACKING)
        {
            AttackBugTime += Time.deltaTime * DM.GameSpeed;
            // After 3 game-scaled seconds this repeats the attack-completion handling from
            // CompleteListener: attack again if a target exists, otherwise run, and reset the
            // cooldown.
            if (AttackBugTime >= 3f)
            {
                // The state is already ATTACKING inside this branch, so this test always passes;
                // it mirrors the guard in CompleteListener.
                if (Stat.CharacterState != DefineEnum.CharacterState.DIE &&
                        Stat.CharacterState != DefineEnum.CharacterState.DYING &&
                        Stat.CharacterState != DefineEnum.CharacterState.STUN)
                {
                    if (DataManager.instance.GetAttackPossibleMonster() == true)
                    {
                        Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
                        FirstAttackFlag = false;
                    }
                    else
                    {
                        AnimationPlayRun();
                    }
                    Stat.NowCoolTime = 0;
                }
            }
        }
        else if (Stat.CharacterState == DefineEnum.CharacterState.ATTACK)
        {
            // Runs every ATTACK frame, before the critical roll below, so it uses the
            // m_bisCritical value left by the previous swing.
            OnpunchFlagSetting();  // 한방에 잡는지 확인

            AttackBugTime = 0f;

            RunTime = 0f;

            // Boss mode ignores the attack speed skill. For example, Stat.CoolTime 1.0 with
            // SkillAttackSpeedUp 0.2 gives 0.8 in Single or InfiniteDungeon and stays 1.0 in Boss.
            switch (DM.eGameMode)
            {
                case DefineEnum.GameMode.Single:
                    {
                        if (DM.isSkillUsed(DefineEnum.SkillType.AttackSpeedUp))
                        {
                            CoolTime = Stat.CoolTime - (Stat.CoolTime * CommonHeader.GetInstance().SkillAttackSpeedUp);
                        }
                        else
                        {
                            CoolTime = Stat.CoolTime;
                        }
                    }
                    break;
                case DefineEnum.GameMode.InfiniteDungeon:
                    {
                        if (DM.isSkillUsed(DefineEnum.SkillType.AttackSpeedUp))
                        {
                            CoolTime = Stat.CoolTime - (Stat.CoolTime * CommonHeader.GetInstance().SkillAttackSpeedUp);
                        }
                        else
                        {
                            CoolTime = Stat.CoolTime;
                        }
                    }
                    break;
                case DefineEnum.GameMode.Boss:
                    {
                        CoolTime = Stat.CoolTime;
                    }
                    break;
            }

            // Until the accumulated cooldown reaches CoolTime the else branch keeps adding
            // game-scaled time, and the hero stays in ATTACK.
            if (Stat.NowCoolTime >= CoolTime && AnimationObject != null)
            {
                string AniName;
                float SpeedRunTime = 0;
                // Range(0, 100) returns 0 to 99, so a critical chance of 25 succeeds on 25 of the
                // 100 values. Values of 100 or more always succeed.
                int Percent = UnityEngine.Random.Range(0, 100);

                float AttackPercentValue = Stat.CriticalPercent;

                switch (DM.eGameMode)
                {
                    case DefineEnum.GameMode.Single:
                        {
                            AttackPercentValue = DM.isSkillUsed(DefineEnum.SkillType.CriticalPercentUp) == true ?
                        AttackPercentValue * CommonHeader.GetInstance().SkillCriticalPercentUp : AttackPercentValue;
                        }
                        break;
                    case DefineEnum.GameMode.InfiniteDungeon:
                        {
                            AttackPercentValue = DM.isSkillUsed(DefineEnum.SkillType.CriticalPercentUp) == true ?
                        AttackPercentValue * CommonHeader.GetInstance().SkillCriticalPercentUp : AttackPercentValue;
                        }
                        break;
                    case DefineEnum.GameMode.Boss:
                        {

                        }
                        break;
                }

                m_bisCritical = Percent < AttackPercentValue ? true : false;

                // The first swing after running is always critical, whatever the roll.
                if (m_bMoveAfterAttackFlag)
                {
                    m_bisCritical = true;
                }

                #region Attack
                AniName = string.Empty;

                // SuperAttack takes priority over the after-run attack3 and picks one of the first
                // three animations at speed 1.2.
                if (DM.isSkillUsed(DefineEnum.SkillType.SuperAttack))
                {
                    int nAni = UnityEngine.Random.Range(0, 3);
                    switch (nAni)
                    {
                        case 0:
                            AniName = "attack1";
                            break;
                        case 1:
                            AniName = "attack2";
                            break;
                        case 2:
                            AniName = "attack3";
                            break;
                    }

                    // SpeedRunTime is the playback speed passed to PlaySpineAnimation below.
                    SpeedRunTime = 1.2f;
                    AttackType = 1;
                    HDSound.SoundManager.instance.PlaySound(HDSound.eSound.hero_attack1, false, 0.3f, 0.8f * DataManager.instance.GameSpeed);
                }
                else
                {
                    #region attack3 ?
                    // The after-run swing is attack3 at 2.2 speed with AttackType 2 and its own
                    // sound.
                    if (m_bMoveAfterAttackFlag)
                    {
                        AniName = "attack3";
                        SpeedRunTime = 2.2f;
                        AttackType = 2;
                        HDSound.SoundManager.instance.PlaySound(HDSound.eSound.hero_attack2, false, 0.3f, 1f * DataManager.instance.GameSpeed);
                    }
                    else
                    {
                        // Both branches pick from the same seven animations at CommonAttackSpeed;
                        // only the critical branch plays a sound.
                        if (m_bisCritical)
                        {
                            int nAni = UnityEngine.Random.Range(0, 7);
                            switch (nAni)
                            {
                                case 0:
                                    AniName = "attack1";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 1:
                                    AniName = "attack2";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 2:
                                    AniName = "attack3";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 3:
                                    AniName = "attack4";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 4:
                                    AniName = "attack5";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 5:
                                    AniName = "attack6";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 6:
                                    AniName = "attack7";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                            }

                            AttackType = 1;  // 보통공격
                            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.hero_attack1, false, 0.3f, 0.8f * DataManager.instance.GameSpeed);
                        }
                        else
                        {
                            int nAni = UnityEngine.Random.Range(0, 7);
                            switch (nAni)
                            {
                                case 0:
                                    AniName = "attack1";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 1:
                                    AniName = "attack2";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 2:
                                    AniName = "attack3";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 3:
                                    AniName = "attack4";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 4:
                                    AniName = "attack5";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 5:
                                    AniName = "attack6";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                                case 6:
                                    AniName = "attack7";
                                    SpeedRunTime = CommonHeader.CommonAttackSpeed;
                                    break;
                            }

                            AttackType = 1;  // 보통공격
                        }
                    }
                    #endregion
                }

                // Cleared after every chosen swing, so only one swing per run gets the forced
                // critical and attack3.
                m_bMoveAfterAttackFlag = false;

                #endregion

                Util.instance.PlaySpineAnimation(AnimationObject, AniName, false, SpeedRunTime);

                // ATTACKING lasts until CompleteListener fires for the attack animation or the
                // 3-second timeout above.
                Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
            }
            else
            {
                Stat.NowCoolTime += Time.deltaTime * DM.GameSpeed;
            }
        }
        else if (Stat.CharacterState == DefineEnum.CharacterState.STUN)
        {
            AttackBugTime = 0f;
        }
        else if (Stat.CharacterState == DefineEnum.CharacterState.MOVE)
        {
            AttackBugTime = 0f;

            // RunTime and the cooldown both accumulate while running.
            RunTime += Time.deltaTime * DM.GameSpeed;
            Stat.NowCoolTime += Time.deltaTime * DM.GameSpeed;
            // A fresh one-hit check is needed once the hero runs, so the stale result is dropped.
            OnpunchFlag = false;
        }
        else if (Stat.CharacterState == DefineEnum.CharacterState.DYING)
        {
            AttackBugTime = 0f;

            RunTime = 0;

            // Moving to DIE at once means this branch runs for a single frame. The "dead"
            // animation completing later triggers CompleteListener.
            Stat.CharacterState = DefineEnum.CharacterState.DIE;
            Util.instance.PlaySpineAnimation(AnimationObject, "dead", false, 0.3f);

            DataManager.instance.PetAnimation(0, DefineEnum.FairyAnimationType.Dead);

            // Monsters are stopped when the hero dies; the revival path in CompleteListener resets
            // them through RevivalStateReset.
            DM.MonsterAllStop();

            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.hero_die, false, 0.5f, 1f);
        }
    }

    public void EquipmentEffect(DefineEnum.EquipmentType eType, bool flag)
    {
    }

    /// <summary>
    /// Only unpausing does anything: it restores the time scale for the current animation.
    /// Animations not listed, and a pause call, leave timeScale unchanged.
    /// </summary>
    public void Pause(bool flag)
    {
        if (flag == false)
        {
            switch (AnimationObject.AnimationName)
            {
                case "running":
                    {
                        AnimationObject.timeScale = 1.5f;
                    }
                    break;
                case "attack1":
                case "attack2":
                    {
                        // For example, AttSpeed 2 at GameSpeed 1 gives 2 × 1 × 0.3 = 0.6.
                        AnimationObject.timeScale = Stat.AttSpeed * DM.GameSpeed * 0.3f;
                    }
                    break;
                case "dead":
                    {
                        AnimationObject.timeScale = 0.3f;
                    }
                    break;
            }
        }
    }

    void LateUpdate()
    {
        // For example, HP 300 of HPMax 1000 sets the bar width to 0.3; negative HP is clamped to 0
        // by the else branch.
        float ScaleX = ((float)Stat.HP / (float)Stat.HPMax);

        if (ScaleX >= 0)
        {
            ForegroundHpBarTransform.localScale = new Vector3(ScaleX, 1, 1);
        }
        else
        {
            ForegroundHpBarTransform.localScale = new Vector3(0, 1, 1);
        }
    }


    public void SetGaugeBar(GameObject HpbarObject)
    {
    }

    /// <summary>
    /// Predicts whether the pending swing kills in one hit by computing the same damage as
    /// AttackFromEvent, without dealing it.
    /// </summary>
    void OnpunchFlagSetting()
    {
        float fCommonAttack = 0;

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                {
                    // In Single and InfiniteDungeon the AttackUp skill adds a flat bonus from the
                    // first hero skill entry; Boss uses the bare attack value.
                    fCommonAttack = DM.isSkillUsed(DefineEnum.SkillType.AttackUp) == true ?
                Stat.Att + DM.m_vHeroSkillData[0].fSkillAbility : Stat.Att;
                }
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                {
                    fCommonAttack = DM.isSkillUsed(DefineEnum.SkillType.AttackUp) == true ?
                Stat.Att + DM.m_vHeroSkillData[0].fSkillAbility : Stat.Att;
                }
                break;
            case DefineEnum.GameMode.Boss:
                {
                    fCommonAttack = Stat.Att;
                }
                break;
        }

        // The SuperAttack bonus is a percentage from the second skill entry and applies only in
        // Single. For example, attack 100 with an ability of 50 becomes 100 + 100 × 50 × 0.01 =
        // 150.
        if (DM.eGameMode == DefineEnum.GameMode.Single)
        {
            if (DM.isSkillUsed(DefineEnum.SkillType.SuperAttack))
            {
                fCommonAttack += fCommonAttack * DM.m_vHeroSkillData[1].fSkillAbility * 0.01f;
            }
        }

        float fHeroCritical = Stat.Critical;

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                {
                    // CriticalUp scales the critical multiplier in Single and InfiniteDungeon, and
                    // Boss keeps Stat.Critical unchanged.
                    fHeroCritical = DM.isSkillUsed(DefineEnum.SkillType.CriticalUp) == true ?
                fHeroCritical * CommonHeader.GetInstance().SkillCriticalUp : fHeroCritical;
                }
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                {
                    fHeroCritical = DM.isSkillUsed(DefineEnum.SkillType.CriticalUp) == true ?
                fHeroCritical * CommonHeader.GetInstance().SkillCriticalUp : fHeroCritical;
                }
                break;
            case DefineEnum.GameMode.Boss:
                {

                }
                break;

        }

        // A critical hit multiplies attack by the critical value; for example, 150 × 2 = 300.
        float fWeaponDamage = m_bisCritical == true ? fCommonAttack * fHeroCritical : fCommonAttack;

        // The result feeds OnePunchRunningFlag, which combines it with FirstAttackFlag.
        OnpunchFlag = DM.AttackOnePunchMonster(fWeaponDamage);
    }

    /// <summary>
    /// Deals one hit, called from RunEvent once or twice per damage event. It uses the same formula
    /// as OnpunchFlagSetting, with the critical flag stored when the swing began.
    /// </summary>
    private void AttackFromEvent()
    {
        float fCommonAttack = 0;

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                {
                    fCommonAttack = DM.isSkillUsed(DefineEnum.SkillType.AttackUp) == true ?
                Stat.Att + DM.m_vHeroSkillData[0].fSkillAbility : Stat.Att;
                }
                break;

            case DefineEnum.GameMode.InfiniteDungeon:
                {
                    fCommonAttack = DM.isSkillUsed(DefineEnum.SkillType.AttackUp) == true ?
                Stat.Att + DM.m_vHeroSkillData[0].fSkillAbility : Stat.Att;
                }
                break;
                
            case DefineEnum.GameMode.Boss:
                {
                    fCommonAttack = Stat.Att;
                }
                break;
        }

        if (DM.eGameMode == DefineEnum.GameMode.Single)
        {
            if (DM.isSkillUsed(DefineEnum.SkillType.SuperAttack))
            {
                fCommonAttack += fCommonAttack * DM.m_vHeroSkillData[1].fSkillAbility * 0.01f;
            }
        }

        float fHeroCritical = Stat.Critical;

        switch (DM.eGameMode)
        {
            case DefineEnum.GameMode.Single:
                {
                    fHeroCritical = DM.isSkillUsed(DefineEnum.SkillType.CriticalUp) == true ?
                fHeroCritical * CommonHeader.GetInstance().SkillCriticalUp : fHeroCritical;
                }
                break;
            case DefineEnum.GameMode.InfiniteDungeon:
                {
                    fHeroCritical = DM.isSkillUsed(DefineEnum.SkillType.CriticalUp) == true ?
                fHeroCritical * CommonHeader.GetInstance().SkillCriticalUp : fHeroCritical;
                }

                break;
            case DefineEnum.GameMode.Boss:
                {

                }
                break;

        }

        float fWeaponDamage = m_bisCritical == true ? fCommonAttack * fHeroCritical : fCommonAttack;

        // The third argument is true only for a predicted one-hit kill on the first swing after
        // running.
        DM.AttackOneMonster(fWeaponDamage, m_bisCritical, OnePunchRunningFlag());

        // SuperAttack is consumed by the first hit that lands in Single or InfiniteDungeon, which
        // then triggers the extra SuperSkillAttack once.
        if (DM.eGameMode == DefineEnum.GameMode.Single || DM.eGameMode == DefineEnum.GameMode.InfiniteDungeon)
        {
            if (DM.isSkillUsed(DefineEnum.SkillType.SuperAttack))
            {
                DM.setSkillUsed(DefineEnum.SkillType.SuperAttack, false);
                DM.SuperSkillAttack();
            }
        }

        // Each call counts once toward the HeroAttack mission, so a double attack counts twice.
        DM.AddSpecialMissionValue(DefineEnum.SpecialMissionType.HeroAttack, 1);
    }

    /// <summary>
    /// Sets the lose state and result at once; the 0.2 second wait comes after both assignments and
    /// delays nothing.
    /// </summary>
    IEnumerator DieMotion()
    {
        DataManager.instance.m_eGameState = DefineEnum.GameState.LOSECEREMONY;
        DataManager.instance.SetGameResult(DefineEnum.GameResultType.LOSE);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Clearing the flag also ends a HeroPoison loop still running, which then restores the
    /// skeleton colour on its next frame.
    /// </summary>
    public void HeroDataReset()
    {
        m_bPoisonFlag = false;
        nPoisonTime = 0;
    }

    /// <summary>
    /// Spine calls this when an animation ends. The state's string form is matched against
    /// animation names: an attack name chooses the next swing or a run, and "dead" settles revival
    /// or defeat.
    /// </summary>
    public void CompleteListener(AnimationState state, int trackIndex, int loopCount)
    {
        switch (state.ToString())
        {
            case ("attack1"):
            case ("attack2"):
            case ("attack3"):
            case ("attack4"):
            case ("attack5"):
            case ("attack6"):
            case ("attack7"):
                {
                    // A stunned hero is skipped, since HeroStun chooses the state itself when the
                    // stun ends.
                    if (Stat.CharacterState != DefineEnum.CharacterState.DIE &&
    Stat.CharacterState != DefineEnum.CharacterState.DYING &&
    Stat.CharacterState != DefineEnum.CharacterState.STUN)
                    {
                        if (DataManager.instance.GetAttackPossibleMonster() == true)
                        {
                            Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
                            FirstAttackFlag = false;
                        }
                        else
                        {
                            AnimationPlayRun();
                        }
                        // The cooldown restarts from 0 after every completed swing, whether the
                        // hero attacks again or runs.
                        Stat.NowCoolTime = 0;
                    }
                }
                break;
            case ("dead"):
                {
                    // m_bHeroRevivalFlag is true while FairyRevival's cooldown runs, so a second
                    // death within that window is final.
                    if (DM.m_bHeroRevivalFlag == false)
                    {
                        // Revival needs a non-zero Healer revival ability. The hero data is
                        // reinitialised, the game returns to PLAY and the hero goes straight to
                        // ATTACK.
                        if (DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.Revival) != 0f)
                        {
                            DM.GameHeroDataInit(false, false);
                            DM.m_eGameState = DefineEnum.GameState.PLAY;
                            DM.HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
                            FirstAttackFlag = false;

                            // Every monster is reset, undoing the MonsterAllStop issued when the
                            // hero died.
                            for (int i = 0; i < DM.MonsterManager.Count; i++)
                            {
                                DM.MonsterManager[i].RevivalStateReset();
                            }
                            // Started by name because FairyRevival is a private coroutine method;
                            // it sets the revival cooldown flag.
                            StartCoroutine("FairyRevival");

                        }
                        else
                        {
                            StartCoroutine(DieMotion());
                        }
                    }
                    else
                    {
                        StartCoroutine(DieMotion());
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Loops "running" at 1.5 speed and re-arms m_bMoveAfterAttackFlag, so the next swing gets the
    /// after-run treatment.
    /// </summary>
    public void AnimationPlayRun()
    {
        Util.instance.PlaySpineAnimation(AnimationObject, "running", true, 1.5f);
        Stat.CharacterState = DefineEnum.CharacterState.MOVE;
        m_bMoveAfterAttackFlag = true;

        DataManager.instance.PetAnimation(0, DefineEnum.FairyAnimationType.Running);
    }

    //Poison
    public void SetHeroPoison()
    {
        // A second poison while one is active does not stack; it resets the tick count, giving a
        // full five ticks again.
        if (m_bPoisonFlag == false)
        {
            StartCoroutine("HeroPoison");
        }
        else
        {
            nPoisonTime = 0;
        }
    }

    /// <summary>
    /// Tints the skeleton by halving its green channel, then removes a fraction of current HP once
    /// per game-scaled second, for at most five ticks.
    /// </summary>
    IEnumerator HeroPoison()
    {
        nPoisonTime = 0;
        float timeValue = 0f;
        m_bPoisonFlag = true;
        EffectManager.instance.PlayEffect(DefineEnum.EffectType.Poison, new Vector3(transform.localPosition.x, transform.localPosition.y + 0.1f,
            transform.localPosition.z));
        AnimationRenderer.skeleton.g = 0.5f;
        // The loop ends after 5 ticks or when m_bPoisonFlag is cleared from outside, for example
        // by HeroDataReset.
        while (nPoisonTime < 5 && m_bPoisonFlag == true)
        {
            timeValue += Time.deltaTime * DM.GameSpeed;

            if (timeValue >= 1f)
            {
                // The loss is a share of current HP, truncated to a whole number. For example, HP
                // 1000 at 0.1 loses 100, leaving 900, and the next tick removes 90.
                Stat.HP -= (long)(Stat.HP * CommonHeader.GetInstance().HeroPoisonHpPercent);

                // Once HP drops below PerfectClearHP, the perfect clear is lost for good within
                // this code.
                if (DM.PerfectClearFlag == true)
                {
                    if (Stat.HP < DM.PerfectClearHP)
                    {
                        DM.PerfectClearFlag = false;
                    }
                }

                // Poison can kill; moving to DYING hands the death sequence to Update's DYING
                // branch.
                if (Stat.HP < 1 && Stat.CharacterState != DefineEnum.CharacterState.DIE && Stat.CharacterState != DefineEnum.CharacterState.DYING)
                {
                    Stat.CharacterState = DefineEnum.CharacterState.DYING;
                    // Leaving here skips the reset below, so m_bPoisonFlag stays true and the
                    // green tint stays on.
                    yield break;
                }

                timeValue = 0f;
                nPoisonTime = nPoisonTime + 1;
            }

            yield return null;
        }

        m_bPoisonFlag = false;
        AnimationRenderer.skeleton.g = 1f;
    }

    // stun
    public void SetHeroStun()
    {
        // A stun is ignored while another stun is running or the hero is dying or dead, so
        // HeroStun never runs twice at once.
        if (Stat.CharacterState != DefineEnum.CharacterState.DIE &&
   Stat.CharacterState != DefineEnum.CharacterState.DYING &&
   Stat.CharacterState != DefineEnum.CharacterState.STUN)
        {
            StartCoroutine("HeroStun");
        }
    }

    /// <summary>
    /// Holds STUN for HeroStunTime game-scaled seconds with the looping "stun2" animation, then
    /// resumes attacking or running.
    /// </summary>
    IEnumerator HeroStun()
    {
        Stat.CharacterState = DefineEnum.CharacterState.STUN;

        float StunTime = 0;
        Util.instance.PlaySpineAnimation(AnimationObject, "stun2", true, 1.0f);
        while (StunTime < CommonHeader.GetInstance().HeroStunTime)
        {
            StunTime += Time.deltaTime * DM.GameSpeed;
            yield return null;
        }

        // If the hero died during the stun, the death sequence owns the state and nothing is
        // changed.
        if (Stat.CharacterState == DefineEnum.CharacterState.DIE ||
            Stat.CharacterState == DefineEnum.CharacterState.DYING)
        {
            yield break;
        }

        // Unlike CompleteListener, this leaves FirstAttackFlag and the cooldown untouched.
        if (DataManager.instance.GetAttackPossibleMonster() == true)
        {
            Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
        }
        else
        {
            AnimationPlayRun();
        }
    }

    // 요정 부활
    // 주의 : DM.m_bHeroRevivalFlag 사용
    IEnumerator FairyRevival()
    {
        // Holds m_bHeroRevivalFlag true for RevivalCoolTime game-scaled seconds; CompleteListener
        // reads that flag to refuse a second revival during the window.
        float RevivalCoolTime = 0;
        DM.m_bHeroRevivalFlag = true;

        while (RevivalCoolTime < CommonHeader.GetInstance().RevivalCoolTime)
        {
            RevivalCoolTime += Time.deltaTime * DM.GameSpeed;
            yield return null;
        }

        DM.m_bHeroRevivalFlag = false;
    }

    /// <summary>
    /// True only when the latest one-hit check succeeded and the swing is the first after a run.
    /// </summary>
    public bool OnePunchRunningFlag()
    {
        if (OnpunchFlag == true && FirstAttackFlag == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the backup bar's target to (fNowHp - fDamage) / HPMax, for example (800 - 300) / 1000 =
    /// 0.5. If no shrink is running, it starts one.
    /// </summary>
    public void HpDecreasing(long fNowHp, long fDamage)
    {
        if (bHpDecreasingFlag == false)
        {
            fHPDecreasingGapPercent = (fNowHp - fDamage) / (float)Stat.HPMax;

            // The shrink is not started when HP is already 0 or below or the GameObject is
            // inactive; Unity cannot run coroutines on an inactive object.
            if(Stat.HP > 0 && gameObject.activeSelf)
                StartCoroutine(HpDecreasingCo());
        }
        else
            fHPDecreasingGapPercent = (fNowHp - fDamage) / (float)Stat.HPMax;
    }

    /// <summary>
    /// Shrinks the backup bar by one unit of scale per real second, not game-scaled, until it
    /// passes the target; then it snaps the bar to the target, or to 0 if the target is 0 or less.
    /// </summary>
    private IEnumerator HpDecreasingCo()
    {
        bHpDecreasingFlag = true;

        // The target may move lower between frames through HpDecreasing, and the loop follows it.
        // For example, going from 1.0 to 0.5 takes about half a second.
        while (fHPDecreasingGapPercent <= BackupForegroundHpBar.transform.localScale.x)
        {
            // A step that would reach zero or below sets the bar to 0 and ends the coroutine
            // early.
            if (BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * 1 <= 0)
            {
                BackupForegroundHpBar.transform.localScale = new Vector2(0, BackupForegroundHpBar.transform.localScale.y);
                bHpDecreasingFlag = false;
                yield break;
            }

            BackupForegroundHpBar.transform.localScale = new Vector2(BackupForegroundHpBar.transform.localScale.x - Time.deltaTime * 1,
                BackupForegroundHpBar.transform.localScale.y);

            yield return null;
        }

        // A target of 0 or below leaves the bar at 0; otherwise the bar is snapped back up to the
        // exact target after any overshoot.
        if (fHPDecreasingGapPercent <= 0)
        {
            BackupForegroundHpBar.transform.localScale = new Vector2(0, BackupForegroundHpBar.transform.localScale.y);
            bHpDecreasingFlag = false;
        }
        else
        {
            BackupForegroundHpBar.transform.localScale = new Vector2(fHPDecreasingGapPercent, BackupForegroundHpBar.transform.localScale.y);
            bHpDecreasingFlag = false;
        }
    }
}
