/*
 * Runs one skill button in the game UI. UseSkill starts a skill only when the cooldown overlay is
 * empty and the skill is unlocked. Coroutines then time an active phase, a cooldown phase, or
 * both, and Update redraws the overlay fill and the remaining-time label each frame from
 * m_fNowCoolTime and m_fCoolTime. The coroutines record each phase change in
 * m_eSkillCollTimeState, which Update reads and moves from End back to None. In Single and
 * InfiniteDungeon modes the phase and the seconds left are also written into DataManager's
 * per-skill records, and InitUseSkill reads them back to resume a phase. SuperAttack waits for a
 * DataManager callback before its cooldown starts, and in Boss mode UseSkill and Update do
 * nothing.
 */
using DefineEnum;
using HDSound;
using HDTextLanguage;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One instance per skill slot. The inspector-assigned m_nSkillIndex is both the index into
/// DataManager's skill arrays and, cast to SkillType, the skill this button fires. Which skill a
/// button runs therefore depends on the order of the SkillType enum.
/// </summary>
public class SkillButton : MonoBehaviour
{
    public UILabel SkillNameLabel;
    public UISprite SkillCoolTimeSprite;
    public UISprite SkillButtonSprite;
    public UILabel SkillButtonLockLabel;
    public UISprite SkillButtonShadow;
    public UILabel SkillCoolTimeLabel;

    /// <summary>
    /// Seconds that have passed in the phase currently shown on the overlay. Update advances it,
    /// and the clear-down paths set it back to 0.
    /// </summary>
    private float m_fNowCoolTime;
    /// <summary>
    /// Set by SkillReset so that both wait loops in ShootSkillAfterCoolTime stop at their next
    /// check. It is cleared only at the start of UseSkill.
    /// </summary>
    private bool ResetFlag;
    public int m_nSkillIndex;
    /// <summary>
    /// Display state for Update. SkillUsing and SkillWaiting make the overlay count down, End makes
    /// Update clear the overlay and switch to None, and None and SkillAllWays leave the overlay
    /// unchanged.
    /// </summary>
    public DefineEnum.SkillCollTimeType m_eSkillCollTimeState;
    /// <summary>
    /// Localized prefix that Update puts before the mm:ss time. Each phase swaps it for its own
    /// text key.
    /// </summary>
    private string CoolTimeText;
    /// <summary>
    /// Total length in seconds of the phase shown on the overlay, and the divisor for the fill
    /// ratio in Update. Each skill path sets it to that skill's active or cooldown length.
    /// </summary>
    private float m_fCoolTime = 1f;
    /// <summary>
    /// Two-digit minutes and seconds. For example, 1 minute 5 seconds becomes "01:05".
    /// </summary>
    private string format = "{0:d2}:{1:d2}";

    /// <summary>
    /// Empties the overlay, which is what lets UseSkill accept a press, and applies the current
    /// language font to the three labels. StopSkill and Reset call it again for the same effect.
    /// </summary>
    void Awake()
    {
        SkillCoolTimeSprite.fillAmount = 0f;
        TextManager.instance.SetFont(this.SkillNameLabel);
        TextManager.instance.SetFont(this.SkillButtonLockLabel);
        TextManager.instance.SetFont(this.SkillCoolTimeLabel);
    }

    void Update()
    {
        // Boss mode freezes the overlay: it is neither advanced nor cleared while that mode is
        // active.
        if(DataManager.instance.eGameMode == GameMode.Boss)
        {
            return;
        }

        switch (this.m_eSkillCollTimeState)
        {
            case DefineEnum.SkillCollTimeType.None:
                {
                    break;
                }
            // Both timed phases share one countdown. Only m_fCoolTime and CoolTimeText, which the
            // coroutines set at each phase change, tell them apart.
            case DefineEnum.SkillCollTimeType.SkillUsing:
            case DefineEnum.SkillCollTimeType.SkillWaiting:
                {
                    // GameSpeed scales the clock, so at speed 2 each real second counts as two
                    // seconds here. The coroutines use the same scaling, which keeps the display
                    // in step with them.
                    m_fNowCoolTime += Time.deltaTime * DataManager.instance.GameSpeed;
                    // The fill drains from 1 toward 0. With m_fCoolTime 10 and m_fNowCoolTime 4,
                    // the fill is 1 − 0.4 = 0.6.
                    SkillCoolTimeSprite.fillAmount = 1f - (m_fNowCoolTime / this.m_fCoolTime);

                    // Capping elapsed time at the phase length keeps the remaining time from going
                    // below zero in the label on the frames before the coroutine reports End.
                    if(m_fCoolTime <= m_fNowCoolTime)
                    {
                        m_fNowCoolTime = m_fCoolTime;
                    }

                    // Remaining time in the current phase. With m_fCoolTime 90 and m_fNowCoolTime
                    // 14.6 it is 75.4 s, which has Minutes 1 and Seconds 15, so the label ends in
                    // "01:15".
                    TimeSpan RemainTime = TimeSpan.FromSeconds(this.m_fCoolTime) - TimeSpan.FromSeconds(this.m_fNowCoolTime);
                    SkillCoolTimeLabel.text = this.CoolTimeText + string.Format(this.format, RemainTime.Minutes, RemainTime.Seconds);

                    // The remaining seconds, cut down to a whole number (75.4 becomes 75), are
                    // saved every frame. InitUseSkill later passes this nWaitTime back as the
                    // length of whichever phase was running.
                    switch(DataManager.instance.eGameMode)
                    {
                        case GameMode.Single:
                            DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime = (int)RemainTime.TotalSeconds;
                            break;
                        case GameMode.InfiniteDungeon:
                            DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime = (int)RemainTime.TotalSeconds;
                            break;
                    }
                    break;
                }
            case DefineEnum.SkillCollTimeType.SkillAllWays:
                {
                    break;
                }
            // The coroutines set End when their last wait finishes. This branch clears the overlay
            // for the next press and returns to None, the state isComplete looks for.
            case DefineEnum.SkillCollTimeType.End:
                {
                    m_fNowCoolTime = 0f;
                    SkillCoolTimeLabel.gameObject.SetActive(false);
                    SkillCoolTimeSprite.fillAmount = 0f;
                    this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.None;
                    break;
                }
        }
    }

    //스킬버튼을 누르면 실행됨.
    public void UseSkill()
    {
        // Boss mode ignores presses, matching the early return in Update.
        if (DataManager.instance.eGameMode == GameMode.Boss)
        {
            return;
        }

        // A press is accepted only when the overlay is empty (fillAmount at or below 0). Awake,
        // the End branch of Update and SkillReset leave it in that state, and starting any skill
        // below refills it, so this check also blocks a second press while a phase is running.
        if (SkillCoolTimeSprite.fillAmount <= 0)
        {
            m_fNowCoolTime = 0f;
        }
        else
        {
            //쿨타임 중에는 스킬사용 안되게.
            return;
        }

        // Locked skills stop here, after the cooldown check. The achievement count and fairy-tip
        // reset at the end are skipped too.
        if (!DataManager.instance.m_vHeroSkillData[m_nSkillIndex].bSkillUnlockStateFlag)
        {
            return;
        }

        // Cleared before any coroutine starts, so an earlier SkillReset does not end the new
        // skill's phases on their first check.
        ResetFlag = false;

        switch ((SkillType)m_nSkillIndex)
        {
            case DefineEnum.SkillType.AttackUp:
                // Timed buffs pass the active length and then the cooldown (nSkillCoolTime) to
                // ShootSkillAfterCoolTime. StartCoroutine runs the coroutine's opening steps at
                // once, up to its first yield. The m_fCoolTime set on the next line then drives
                // the active-phase countdown until the coroutine replaces it with the cooldown
                // length.
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, CommonHeader.GetInstance().SkillAttackUpTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = CommonHeader.GetInstance().SkillAttackUpTime;
                // The effect plays on the first entry of HeroManager, which this code takes as the
                // hero, both as the transform it uses and the parent it attaches to.
                EffectManager.instance.PlayEffect(EffectType.SkillAttackUp, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform);
                SoundManager.instance.PlaySound(eSound.SFX_Boost_01, false, 0.5f, 1f);
                break;

            case DefineEnum.SkillType.SuperAttack:
                // SuperAttack starts no timer of its own. A full overlay with the waiting text
                // blocks further presses until DataManager fires SuperAttackSkillCallback.
                DataManager.instance.setSkillUsed((SkillType)m_nSkillIndex, true);
                SkillCoolTimeSprite.fillAmount = 1f;
                CoolTimeText = TextManager.instance.GetText("SkillButtonUseText2");
                SkillCoolTimeLabel.gameObject.SetActive(true);
                SkillCoolTimeLabel.text = CoolTimeText;

                // Subscribes SuperAttackSkillUse to DataManager's callback. When DataManager
                // invokes it, the camera shakes and the cooldown starts through
                // SuperSkillUseWaitTime.
                DataManager.SuperAttackSkillDelegate Temp = SuperAttackSkillUse;
                DataManager.instance.SuperAttackSkillCallback += Temp;

                // UseWait is the saved state InitUseSkill checks to re-arm this waiting super
                // attack.
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.UseWait;
                        break;
                    case GameMode.InfiniteDungeon:
                        DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.UseWait;
                        break;
                }
                break;

            case DefineEnum.SkillType.AttackSpeedUp:
                EffectManager.instance.PlayEffect(EffectType.SkillAttackSpeed, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform);
                SoundManager.instance.PlaySound(eSound.SFX_Boost_01, false, 0.5f, 1f);
                // For these four buffs, fSkillAbility serves as the active duration in seconds,
                // both for the coroutine and for the countdown shown on the overlay.
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility;
                break;

            case DefineEnum.SkillType.HeroDefUp:
                EffectManager.instance.PlayEffect(EffectType.SkillDefenceUp, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform);
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility;
                SoundManager.instance.PlaySound(eSound.SFX_Boost_01, false, 0.5f, 1f);
                break;

            case DefineEnum.SkillType.CriticalUp:
                EffectManager.instance.PlayEffect(EffectType.SkillCriticalUp, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform);
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility;
                SoundManager.instance.PlaySound(eSound.SFX_Buff_02, false, 0.5f, 1f);
                break;

            case DefineEnum.SkillType.CriticalPercentUp:
                EffectManager.instance.PlayEffect(EffectType.SkillCriticalPercentUp, DataManager.instance.HeroManager[0].transform, DataManager.instance.HeroManager[0].transform);
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility;
                SoundManager.instance.PlaySound(eSound.SFX_Charge_02, false, 0.5f, 1f);
                break;

            case DefineEnum.SkillType.AreaOfEffectAttack:
                // With auto-skill on, the attack fires only if DataManager reports targets it can
                // hit. With auto-skill off it always fires. Auto-skill on with no valid targets
                // takes the return below.
                if(DataManager.instance.AutoSkillCheckFlag && DataManager.instance.isPossibleAllMonsterAttackInScreen())
                {
                    // Area skills have no active phase. ShootSkill runs only the cooldown, so
                    // m_fCoolTime is set to nSkillCoolTime.
                    StartCoroutine(ShootSkill(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                    DataManager.instance.AttackAllMonsterInScreen();
                    this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime;
                    // The damage has already been applied by AttackAllMonsterInScreen.
                    // AreaAttackEffect and the camera shake only add the visual bursts and the
                    // screen shake.
                    StartCoroutine(AreaAttackEffect());
                    StartCoroutine(DataManager.instance.CameraShake(0.2f, 10f));
                }
                else if (!DataManager.instance.AutoSkillCheckFlag)
                {
                    StartCoroutine(ShootSkill(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                    DataManager.instance.AttackAllMonsterInScreen();
                    this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime;
                    StartCoroutine(AreaAttackEffect());
                    StartCoroutine(DataManager.instance.CameraShake(0.2f, 10f));
                }
                else
                {
                    // Returning here skips the achievement count and the fairy-tip reset, so an
                    // auto attempt with no targets does not count as a use.
                    return;
                }
                break;

            case DefineEnum.SkillType.AreaOfEffectFreeze:
                // Same choice as the area attack: auto mode needs valid targets, manual mode
                // always freezes.
                if(DataManager.instance.AutoSkillCheckFlag && DataManager.instance.isPossibleAllMonsterAttackInScreen())
                {
                    StartCoroutine(ShootSkill(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                    DataManager.instance.FreezeAllMonsterInScreen();
                    this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime;
                }
                else if (!DataManager.instance.AutoSkillCheckFlag)
                {
                    StartCoroutine(ShootSkill(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                    DataManager.instance.FreezeAllMonsterInScreen();
                    this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime;
                }
                else
                {
                    return;
                }
                break;

            case DefineEnum.SkillType.SwordisAngry:
                // The effect is placed 0.1 units above the fairy's local position, with z set to
                // 0.
                Vector3 TempEffectPos = new Vector3(DataManager.instance.GM.AttackerFairy.transform.localPosition.x, DataManager.instance.GM.AttackerFairy.transform.localPosition.y + 0.1f, 0f);
                EffectManager.instance.PlayEffect(EffectType.SkillAngryFairy, TempEffectPos);
                SoundManager.instance.PlaySound(eSound.SFX_Buff_03, false, 0.5f, 1f);
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, CommonHeader.GetInstance().IamJustAngryAlltheTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = CommonHeader.GetInstance().IamJustAngryAlltheTime;
                // The aura stays on for the active phase. ShootSkillAfterCoolTime turns it off
                // when its wait ends, for the button whose index is 8.
                DataManager.instance.GM.FairyAuraObject.SetActive(true);
                break;

            case DefineEnum.SkillType.GoldUp:
                // Built the same way as the fairy effect position, but offset from the first
                // hero's local position.
                Vector3 TempEffectPosGold = new Vector3(DataManager.instance.HeroManager[0].transform.localPosition.x, DataManager.instance.HeroManager[0].transform.localPosition.y + 0.1f, 0f);
                EffectManager.instance.PlayEffect(EffectType.SkillGoldGetUp, TempEffectPosGold);
                StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, CommonHeader.GetInstance().IamJustHungryAlltheTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                this.m_fCoolTime = CommonHeader.GetInstance().IamJustHungryAlltheTime;
                break;
        }

        // Reached only when a skill actually started. The boss, cooldown, lock and no-target paths
        // all return earlier.
        DataManager.instance.UpAddAchievementCount(AchievementConditionType.SkillUse);
        DataManager.instance.FairyTipTimeReset(FairyTipType.SkillUse);

        // The extra button-press effect is shown only while m_bHideFlag is set.
        if (DataManager.instance.m_bHideFlag)
        {
            EffectManager.instance.UIEffect(EffectType.SkillUseButtonEffect, SkillButtonSprite.transform);
        }
    }

    /// <summary>
    /// Plays eight explosion bursts in a fixed order at screen points given in user coordinates,
    /// which Util.UserToUnityPosition converts. A burst fires each time more than 0.02 scaled
    /// seconds have built up. At 60 fps and GameSpeed 1, one frame adds about 0.0167 and two frames
    /// about 0.033, so a burst lands about every second frame.
    /// </summary>
    IEnumerator AreaAttackEffect()
    {
        int count = 0;
        float time = 0f;

        while(true)
        {
            time += Time.deltaTime * DataManager.instance.GameSpeed;
            // Time is zeroed after each burst rather than reduced by 0.02, so any leftover time is
            // dropped and the next burst needs a fresh 0.02.
            if(time > 0.02f)
            {
                switch(count)
                {
                    case 0:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(300f, 980f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 1:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(500f, 980f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 2:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(360f, 980f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 3:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(300f, 900f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 4:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(500f, 900f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 5:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(250f, 1050f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 6:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(500f, 1050f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                    case 7:
                        EffectManager.instance.PlayEffect(EffectType.SkillAreaOfEffectAttack, Util.instance.UserToUnityPosition(new Vector3(360f, 980f, 90f)));
                        SoundManager.instance.PlaySound(eSound.SFX_Explode_10, false, 0.5f, 1f);
                        break;
                }
                time = 0f;
                count++;
                // This break sits outside the switch, so it ends the while loop and the coroutine
                // after the eighth burst (count 7).
                if(count == 8)
                {
                    break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Resumes a skill from the saved record for the current mode, using the state and nWaitTime
    /// that Update and the coroutines wrote earlier. NotUse means nothing was running. The
    /// fairy-tip reset at the top runs even in that case.
    /// </summary>
    public void InitUseSkill()
    {
        DataManager.instance.FairyTipTimeReset(FairyTipType.SkillUse);

        switch(DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                // Modes other than Single and InfiniteDungeon skip this check. The saved-state
                // checks further down also match nothing in those modes, so no coroutine starts.
                if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.NotUse)
                {
                    return;
                }
                break;
            case GameMode.InfiniteDungeon:
                if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.NotUse)
                {
                    return;
                }
                break;
        }

        switch ((SkillType)m_nSkillIndex)
        {
            case DefineEnum.SkillType.AttackUp:
                switch(DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            // Restoring during cooldown: an active length of 0 still runs one
                            // frame of the first loop (0 >= 0), then the saved nWaitTime seconds
                            // become the cooldown. On that next frame the coroutine overwrites the
                            // m_fCoolTime set below with nWaitTime.
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            // Restoring during the active phase: the saved seconds left become the
                            // active length, and the full nSkillCoolTime follows as the cooldown.
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                        }
                        break;
                }
                // Set after the coroutine's first yield, so it drives the overlay for the resumed
                // active phase.
                this.m_fCoolTime = CommonHeader.GetInstance().SkillAttackUpTime;
                break;

            case DefineEnum.SkillType.SuperAttack:
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            // A super attack saved during its cooldown restarts
                            // SuperSkillUseWaitTime with the seconds that were left.
                            StartCoroutine(SuperSkillUseWaitTime(m_nSkillIndex, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.UseWait)
                        {
                            // A super attack saved while waiting to fire is re-armed just as
                            // UseSkill does it: a full overlay, the waiting text, and a new
                            // subscription to the callback.
                            DataManager.instance.setSkillUsed((SkillType)m_nSkillIndex, true);
                            SkillCoolTimeSprite.fillAmount = 1f;
                            CoolTimeText = TextManager.instance.GetText("SkillButtonUseText2");
                            SkillCoolTimeLabel.gameObject.SetActive(true);
                            SkillCoolTimeLabel.text = CoolTimeText;
                            DataManager.SuperAttackSkillDelegate Temp = SuperAttackSkillUse;
                            DataManager.instance.SuperAttackSkillCallback += Temp;
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(SuperSkillUseWaitTime(m_nSkillIndex, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.UseWait)
                        {
                            DataManager.instance.setSkillUsed((SkillType)m_nSkillIndex, true);
                            SkillCoolTimeSprite.fillAmount = 1f;
                            CoolTimeText = TextManager.instance.GetText("SkillButtonUseText2");
                            SkillCoolTimeLabel.gameObject.SetActive(true);
                            SkillCoolTimeLabel.text = CoolTimeText;
                            DataManager.SuperAttackSkillDelegate Temp = SuperAttackSkillUse;
                            DataManager.instance.SuperAttackSkillCallback += Temp;
                        }
                        break;
                }
                break;

            // These four buffs share one restore path and all take fSkillAbility as the overlay
            // length, as in UseSkill.
            case DefineEnum.SkillType.AttackSpeedUp:

            case DefineEnum.SkillType.HeroDefUp:

            case DefineEnum.SkillType.CriticalUp:

            case DefineEnum.SkillType.CriticalPercentUp:
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                        }
                        break;
                }
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].fSkillAbility;
                break;

            case DefineEnum.SkillType.AreaOfEffectAttack:
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        // Area skills are only ever saved in CoolTimeWait, since they have no
                        // active phase. Their cooldown resumes through ShootSkillAfterCoolTime
                        // with an active length of 0, not through ShootSkill.
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        break;
                }
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime;
                break;

            case DefineEnum.SkillType.AreaOfEffectFreeze:
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        break;
                }
                this.m_fCoolTime = DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime;
                break;

            case DefineEnum.SkillType.SwordisAngry:
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            // Resuming the active phase also turns the fairy aura back on, as
                            // UseSkill does. The cooldown-only path leaves it as it is.
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                            DataManager.instance.GM.FairyAuraObject.SetActive(true);
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                            DataManager.instance.GM.FairyAuraObject.SetActive(true);
                        }
                        break;
                }
                this.m_fCoolTime = CommonHeader.GetInstance().IamJustAngryAlltheTime;
                break;

            case DefineEnum.SkillType.GoldUp:
                switch (DataManager.instance.eGameMode)
                {
                    case GameMode.Single:
                        if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                        }
                        break;
                    case GameMode.InfiniteDungeon:
                        if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.CoolTimeWait)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, 0f, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime));
                        }
                        else if (DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState == SkillUseDataSaveState.Using)
                        {
                            StartCoroutine(ShootSkillAfterCoolTime(m_nSkillIndex, DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].nWaitTime, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
                        }
                        break;
                }
                this.m_fCoolTime = CommonHeader.GetInstance().IamJustHungryAlltheTime;
                break;
        }
    }

    //스킬을 사용하고 바로 사용할 수 없고 쿨타임 돌때까지 기다림.
    IEnumerator ShootSkill(int index, float endTime)
    {
        switch(DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.CoolTimeWait;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.CoolTimeWait;
                break;
        }

        CoolTimeText = TextManager.instance.GetText("SkillButtonUseText3");
        SkillCoolTimeLabel.gameObject.SetActive(true);
        this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillWaiting;
        // Vertical fill turned by −180 degrees. The same three sprite settings are used for every
        // cooldown phase in this class, while the active phase uses a radial fill with no
        // rotation.
        SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
        SkillCoolTimeSprite.fillAmount = 1f;
        SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0f, 0f, -180f);
        DataManager.instance.setSkillUsed((DefineEnum.SkillType)index, true);
        float waittime = 0f;
        // Because the test is >=, the loop always runs at least one frame, even when endTime is 0.
        while (endTime >= waittime)         
        {
            switch (DataManager.instance.eGameMode)
            {
                case GameMode.Single:
                case GameMode.InfiniteDungeon:
                    // Time moves only in Single and InfiniteDungeon. In any other mode waittime
                    // stays still and the wait pauses until the mode changes back.
                    waittime += Time.deltaTime * DataManager.instance.GameSpeed;
                    break;
            }
            yield return null;
        }
        DataManager.instance.setSkillUsed((DefineEnum.SkillType)index, false);
        SkillCoolTimeLabel.gameObject.SetActive(false);
        // End is cleared back to None by Update on the next frame, which also empties the overlay
        // so the button can be pressed again.
        this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.End;
        switch(DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.NotUse;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.NotUse;
                break;
        }
    }

    /// <summary>
    /// Two-phase timing for the timed buffs. The saved state goes from Using to CoolTimeWait to
    /// NotUse. The overlay first shows the active phase with a radial fill, then the cooldown with
    /// a flipped vertical fill, and setSkillUsed is true only during the active phase. Both loops
    /// stop early once ResetFlag is set: after SkillReset, the coroutine still runs through the
    /// cooldown setup and sets End in the same frame, and Update then returns the button to None.
    /// </summary>
    IEnumerator ShootSkillAfterCoolTime(int index, float endTime, float AfterTime)
    {
        switch(DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.Using;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.Using;
                break;
        }

        this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillUsing;
        CoolTimeText = TextManager.instance.GetText("SkillButtonUseText1");
        SkillCoolTimeLabel.gameObject.SetActive(true);
        SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Radial360;
        SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        DataManager.instance.setSkillUsed((DefineEnum.SkillType)index, true);

        float waittime = 0f;
        // endTime is the active length: the skill's duration for a new press, the saved seconds
        // left on restore, or 0 to go straight to cooldown.
        while (endTime >= waittime && !ResetFlag)
        {
            switch(DataManager.instance.eGameMode)
            {
                case GameMode.Single:
                case GameMode.InfiniteDungeon:
                    waittime += Time.deltaTime * DataManager.instance.GameSpeed;
                    break;
            }
            yield return null;
        }

        // For the button whose index equals 8, the fairy aura object is turned off when the active
        // phase ends.
        if(m_nSkillIndex == 8)
        {
            DataManager.instance.GM.FairyAuraObject.SetActive(false);
        }

        switch(DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.CoolTimeWait;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.CoolTimeWait;
                break;
        }
        DataManager.instance.setSkillUsed((DefineEnum.SkillType)index, false);
        this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.SkillWaiting;
        SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
        SkillCoolTimeSprite.fillAmount = 1f;
        SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0f, 0f, -180f);
        // Starts the overlay countdown again for the cooldown. Update reads the new m_fCoolTime
        // and CoolTimeText from the next frame on.
        m_fNowCoolTime = 0f;
        m_fCoolTime = AfterTime;
        CoolTimeText = TextManager.instance.GetText("SkillButtonUseText3");

        waittime = 0f;
        while (AfterTime >= waittime && !ResetFlag) //스킬아이콘 돌아올때 기다려야 하는 시간
        {
            switch (DataManager.instance.eGameMode)
            {
                case GameMode.Single:
                case GameMode.InfiniteDungeon:
                    waittime += Time.deltaTime * DataManager.instance.GameSpeed;
                    break;
            }
            yield return null;
        }
        // The saved state is set to NotUse only after the full cooldown, or after an early exit
        // through ResetFlag.
        this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.End;
        switch (DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.NotUse;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.NotUse;
                break;
        }
    }

    /// <summary>
    /// Marks the skill as used and switches the label prefix to the waiting text. It does not
    /// change the overlay fill or subscribe to the callback, unlike the SuperAttack path in
    /// UseSkill.
    /// </summary>
    public void SuperAttack(int index)
    {
        DataManager.instance.setSkillUsed((DefineEnum.SkillType)index, true);
        CoolTimeText = TextManager.instance.GetText("SkillButtonUseText2");
    }

    /// <summary>
    /// Subscribed through SuperAttackSkillCallback and invoked by DataManager. It shakes the camera
    /// and starts the full nSkillCoolTime cooldown for this button.
    /// </summary>
    public void SuperAttackSkillUse()
    {
        StartCoroutine(DataManager.instance.CameraShake(0.12f, 10f));
        StartCoroutine(SuperSkillUseWaitTime(m_nSkillIndex, DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nSkillCoolTime));
    }

    /// <summary>
    /// Cooldown phase for SuperAttack, used after the callback fires and when InitUseSkill restores
    /// a saved cooldown. It clears the used flag set while the attack was waiting, shows the
    /// flipped vertical overlay, and waits AfterTime scaled seconds. It then sets End and NotUse
    /// and hides the label. This loop does not check ResetFlag.
    /// </summary>
    IEnumerator SuperSkillUseWaitTime(int index, float AfterTime)
    {
        SkillCoolTimeLabel.gameObject.SetActive(true);
        switch (DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.CoolTimeWait;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.CoolTimeWait;
                break;
        }
        DataManager.instance.setSkillUsed((SkillType)index, false);
        this.m_eSkillCollTimeState = SkillCollTimeType.SkillWaiting;
        SkillCoolTimeSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
        SkillCoolTimeSprite.fillAmount = 1f;
        SkillCoolTimeSprite.transform.localEulerAngles = new Vector3(0f, 0f, -180f);
        m_fNowCoolTime = 0f;
        m_fCoolTime = AfterTime;
        CoolTimeText = TextManager.instance.GetText("SkillButtonUseText3");

        float waittime = 0f;
        while (AfterTime >= waittime)
        {
            switch (DataManager.instance.eGameMode)
            {
                case GameMode.Single:
                case GameMode.InfiniteDungeon:
                    waittime += Time.deltaTime * DataManager.instance.GameSpeed;
                    break;
            }
            yield return null;
        }
        this.m_eSkillCollTimeState = DefineEnum.SkillCollTimeType.End;

        switch (DataManager.instance.eGameMode)
        {
            case GameMode.Single:
                DataManager.instance.vSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.NotUse;
                break;
            case GameMode.InfiniteDungeon:
                DataManager.instance.vInfiniteSkillUsedInfo[m_nSkillIndex].eNowUsedState = SkillUseDataSaveState.NotUse;
                break;
        }
        SkillCoolTimeLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when the button object is active and no phase is running. A button that has just
    /// reached End stays incomplete until Update moves it to None on the following frame.
    /// </summary>
    public bool isComplete()
    {
        return gameObject.activeSelf && this.m_eSkillCollTimeState == SkillCollTimeType.None;
    }

    /// <summary>
    /// For the SuperAttack button only, re-runs Awake. The emptied overlay passes the fillAmount
    /// check in UseSkill, and the label fonts are applied again.
    /// </summary>
    public void StopSkill()
    {
        if(m_nSkillIndex == (int)SkillType.SuperAttack)
        {
            Awake();
        }
    }

    /// <summary>
    /// Shows the skill's own icon and shadow when it is unlocked, or the lock sprite and a lock
    /// label when it is not. The lock label text is always refreshed. Icon names come from the
    /// index counted from 1, so index 0 uses "skill1" and index 8 uses "skill9". The same name is
    /// also set as the UIButton's normal sprite so its state changes keep the same image.
    /// </summary>
    public void SkillButtonLockCheck()
    {
        if (DataManager.instance.m_vHeroSkillData[m_nSkillIndex].bSkillUnlockStateFlag)
        {
            SkillButtonShadow.gameObject.SetActive(true);
            SkillButtonLockLabel.gameObject.SetActive(false);
            SkillButtonSprite.spriteName = "skill"+(m_nSkillIndex+1);
            SkillButtonSprite.GetComponent<UIButton>().normalSprite = "skill" + (m_nSkillIndex + 1);
        }
        else
        {
            SkillButtonShadow.gameObject.SetActive(false);
            SkillButtonLockLabel.gameObject.SetActive(true);
            SkillButtonSprite.spriteName = "ui_skill2_1";
            SkillButtonSprite.GetComponent<UIButton>().normalSprite = "ui_skill2_1";
        }

        // Picks a localized format per skill type and fills its first placeholder with
        // nUnlockCount. Several skill types share the attack text key.
        switch ((SkillType)m_nSkillIndex)
        {
            case DefineEnum.SkillType.AttackUp:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_AttackText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.SuperAttack:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_AttackText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.AttackSpeedUp:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_AttackText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.HeroDefUp:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_DefText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.CriticalUp:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_CriticalText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.CriticalPercentUp:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_CriticalText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.AreaOfEffectAttack:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_AttackText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.AreaOfEffectFreeze:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_AttackText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.SwordisAngry:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_BlessText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;

            case DefineEnum.SkillType.GoldUp:
                SkillButtonLockLabel.text = string.Format(TextManager.instance.GetText("SkillButtonLock_AttackText"), DataManager.instance.m_vHeroSkillData[m_nSkillIndex].nUnlockCount);
                break;
        }
    }

    /// <summary>
    /// Repeats Awake's overlay clear and font setup. Because of this name, Unity also calls it in
    /// the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        Awake();
    }

    /// <summary>
    /// Clears the overlay and display state at once and raises ResetFlag so any running
    /// ShootSkillAfterCoolTime leaves its wait loops at the next frame. The saved per-mode record
    /// is updated only when that coroutine finishes.
    /// </summary>
    public void SkillReset()
    {
        m_fNowCoolTime = 0f;
        SkillCoolTimeLabel.gameObject.SetActive(false);
        SkillCoolTimeSprite.fillAmount = 0f;
        this.m_eSkillCollTimeState = SkillCollTimeType.None;
        ResetFlag = true;
    }
}
