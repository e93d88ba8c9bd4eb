/*
 * A pooled 2D monster projectile. A spawner sets damage, parent type and index, then calls shoot,
 * which hides the sprite for a wait time and starts either a straight coroutine or an arc
 * coroutine. Both flights run twice as fast while the first hero is moving. Touching a "Hero"
 * trigger starts MoreMove, which waits until the missile passes a resolution-scaled x limit. It
 * then applies damage, may apply sword lock, plays an effect chosen by MonsterIndex and
 * deactivates the object.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterMissile : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake and used by every coroutine for position, scale and rotation, so Awake must
    /// run before shoot.
    /// </summary>
    Transform               m_transform                 = null;
    /// <summary>
    /// Set through AttackDamage and passed to DataManager when a hit resolves; it stays 0 if
    /// AttackDamage is never called.
    /// </summary>
    float                   m_fDamage                   = 0f;
    /// <summary>
    /// Only LongAttackSwordLock adds behavior in MoreMove; every other value skips the sword lock
    /// roll.
    /// </summary>
    public DefineEnum.MonsterType eParentMonsterType    =                           DefineEnum.MonsterType.None ;
    /// <summary>
    /// May be null; MoreMove checks it before the invincibility and freeze calls.
    /// </summary>
    public MonsterObject   MonsterObject     = null;

    /// <summary>
    /// Prefers a CircleCollider2D and falls back to a BoxCollider2D; it stays null if the object
    /// has neither.
    /// </summary>
    public Collider2D collider;
    /// <summary>
    /// Picks the effect and rotation cases in MoreMove, startAngles and Rotation; an index that no
    /// case lists gets neither.
    /// </summary>
    public int MonsterIndex;
    /// <summary>
    /// Loop flag for ShootMissileStraight. shoot sets it, and MoreMove or the off-screen check
    /// clears it; the arc coroutine never reads it.
    /// </summary>
    bool whileEnd = true;

    void Awake()
    {
        m_transform = transform;
        collider = GetComponent<CircleCollider2D>();
        if (collider == null)
        {
            collider = GetComponent<BoxCollider2D>();
        }

    }

    /// <summary>공격 데미지 </summary>
    /// <param name="fDamage">몬스터의 공격 파워</param>
    public void AttackDamage(float fDamage)
    {
        m_fDamage = fDamage;
    }

    /// <summary>
    /// Tags are compared as strings, and every collider without the "Hero" tag is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Hero")
        {
            StartCoroutine(MoreMove());
        }
    }

    /// <summary>
    /// The hit is resolved only once the missile has travelled to a fixed screen x, not at the
    /// moment of contact.
    /// </summary>
    IEnumerator MoreMove()
    {
        float Xlimit = 0;

        Xlimit = Util.instance.getResolutionX(175f);

        // Waits frame by frame while x is still right of the limit; the flight coroutines keep
        // moving the missile meanwhile.
        while (m_transform.localPosition.x > Xlimit)
        {
            yield return null;
        }

        // Invincibility is read again after InvincibilityStart, so DataManager receives whatever
        // state that call left; with no MonsterObject it receives false.
        if(MonsterObject != null && MonsterObject.Invincibility == false)
        {
            MonsterObject.InvincibilityStart();
        }

        DataManager.instance.AttackHeroToMonsterMissile(m_fDamage, MonsterObject != null && MonsterObject.Invincibility);

        switch (eParentMonsterType)
        {
            case DefineEnum.MonsterType.LongAttackSwordLock:
                {
                    // Integer Random.Range(0, 100) returns 0 to 99, so MonsterSwordLock acts as a
                    // percent chance: a value of 30 succeeds on 30 of the 100 outcomes.
                    if (UnityEngine.Random.Range(0, 100) < CommonHeader.GetInstance().MonsterSwordLock)
                    {
                        DataManager.instance.SwordLockMonster();

                        if (MonsterObject != null)
                        {
                            MonsterObject.FairyFreeze();
                        }
                    }
                }
                break;
        }

        // Stops the straight flight loop on its next check if it is still running.
        whileEnd = false;

        // Only the 18–30 and 35–47 groups play an effect, at the first hero's local position; the
        // other listed groups do nothing here.
        switch (MonsterIndex)
        {
            case 1:
            case 3:
            case 6:
            case 11:
            case 13:
            {

            }
            break;

            case 18:
            case 20:
            case 23:
            case 28:
            case 30:
            {
                    EffectManager.instance.PlayEffect(DefineEnum.EffectType.TreeMissileEffect, DataManager.instance.HeroManager[0].transform.localPosition);
            }
            break;

            case 35:
            case 37:
            case 40:
            case 45:
            case 47:
            {
                    EffectManager.instance.PlayEffect(DefineEnum.EffectType.CactusMissileEffect, DataManager.instance.HeroManager[0].transform.localPosition);
            }
            break;

            case 52:
            case 54:
            case 57:
            case 62:
            case 64:
            {
            }
            break;

            case 69:
            case 71:
            case 74:
            case 79:
            case 81:
            {
            }
            break;

            case 96:
            case 98:
            case 101:
            case 86:
            case 88:
            case 91:
            {

            }
            break;

            case 103:
            case 105:
            case 113:
            case 115:
            case 118:
            case 108:
            {

            }
            break;

            case 120:
            case 122:
            case 125:
            case 130:
            case 134:
            {

            }
            break;

            case 154:
            case 156:
            case 159:
            case 164:
            case 166:
            {

            }
            break;
        }
        // Deactivates rather than destroys so the object can be reused; this also stops every
        // coroutine running on it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// mTime, gap and both positions are used only by Arc, and WaitTime is used by both flights.
    /// Resetting whileEnd lets a reused straight missile fly again. Any other MissileType starts
    /// nothing.
    /// </summary>
    public void shoot(Vector3 startPosition, Vector3 endPosition,float mTime, float gap, DefineEnum.MonsterMissileType MissileType, float WaitTime)
    {
        whileEnd = true;
        switch (MissileType)
        {
            case DefineEnum.MonsterMissileType.Straight:
            case DefineEnum.MonsterMissileType.StraightYRandom:
            {

                    StartCoroutine(ShootMissileStraight(WaitTime));
            }
            break;


            case DefineEnum.MonsterMissileType.Arc:
            {
                    StartCoroutine(ShootMissileTime(startPosition, endPosition, mTime, gap, WaitTime));
            }
            break;
        }


    }

    public IEnumerator ShootMissileTime(Vector3 startPosition, Vector3 endPosition,float mTime, float gap, float WaitTime)
    {
        // Zero scale hides the missile for the wait, and the saved scale is restored afterwards.
        Vector2 scaleBackup = m_transform.localScale;
        m_transform.localScale = Vector2.zero;

        yield return new WaitForSeconds(WaitTime);

        m_transform.localScale = scaleBackup;

        // The factor scales both the duration and the arc height. For example, hero x = -3,
        // missile x = 6 and gap = 2 give time = 3 + 3 = 6, so an mTime of 0.5 becomes 3 seconds.
        float time = Mathf.Abs(DataManager.instance.HeroManager[0].transform.localPosition.x) + (m_transform.localPosition.x / gap);
        mTime = mTime * time;

        float AccTime = 0f;
        float percent = AccTime / mTime;

        // Start minus end, so start - CulValue * percent moves linearly from start at percent 0 to
        // end at percent 1.
        Vector3 CulValue = new Vector3(startPosition.x - endPosition.x, startPosition.y - endPosition.y);

        startAngles();

        while (AccTime < mTime)
        {
            if (DataManager.instance.HeroManager[0].isMoving())
            {
                // Time advances at double rate while the hero moves, which shortens the flight.
                float Speed = Time.deltaTime * DataManager.instance.GameSpeed * 2f;
                AccTime += Speed;
            }
            else
            {
                float Speed = Time.deltaTime * DataManager.instance.GameSpeed;
                AccTime += Speed;
            }

            percent = AccTime / mTime;

            if(gameObject != null)
            {
                // This is sin(π·percent): zero at both ends and largest at percent 0.5, where it
                // equals 0.2 * time. A time of 6 gives a lift of 1.2.
                double pos = Math.Sin(180f * percent / 180 * Math.PI) * (0.2f * time);

                m_transform.localPosition = new Vector3(startPosition.x - (CulValue.x * percent), startPosition.y - (CulValue.y * percent) + (float)pos, startPosition.z);
            }

            Rotation(percent);

            yield return null;
        }

        if(gameObject != null)
        {
            // The last step can push percent past 1, so the position is snapped to the exact end.
            // The missile stays active afterwards.
            m_transform.localPosition = endPosition;
        }


    }

    /// <summary>
    /// Moves left by MonsterStraightMissileSpeed per second, scaled by GameSpeed and doubled while
    /// the hero moves, until whileEnd is cleared.
    /// </summary>
    public IEnumerator ShootMissileStraight(float WaitTime)
    {
        Vector2 scaleBackup = m_transform.localScale;
        m_transform.localScale = Vector2.zero;

        yield return new WaitForSeconds(WaitTime);

        m_transform.localScale = scaleBackup;

        float speed = 0f;

        while (whileEnd)
        {


            if (DataManager.instance.HeroManager[0].isMoving())
            {
                speed = CommonHeader.GetInstance().MonsterStraightMissileSpeed * Time.deltaTime * DataManager.instance.GameSpeed * 2f;
            }
            else
            {
                speed = CommonHeader.GetInstance().MonsterStraightMissileSpeed * Time.deltaTime * DataManager.instance.GameSpeed;
            }


            // Rotation ignores its percent argument, so 0 only satisfies the signature.
            Rotation(0f);

            if(gameObject != null)
            {
                m_transform.localPosition = new Vector3(m_transform.localPosition.x - (speed), m_transform.localPosition.y, m_transform.localPosition.z);

                // The check uses user coordinates; passing -100 ends the loop, and the missile
                // then deactivates.
                if (Util.instance.UnityToUserPosition(m_transform.localPosition).x < -100)
                {
                    whileEnd = false;

                }
            }



            yield return null;

        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called once when an arc starts. Group 18–30 gets one frame's worth of spin, group 52–64 is
    /// set to an absolute -30° tilt, and every other index keeps its rotation.
    /// </summary>
    public void startAngles()
    {
        switch (MonsterIndex)
        {
            case 18:
            case 20:
            case 23:
            case 28:
            case 30:
            {
                    m_transform.Rotate(new Vector3(0f, 0f, 720 * Time.deltaTime));
            }
            break;

            case 35:
            case 37:
            case 40:
            case 45:
            case 47:
            {
            }
            break;

            case 52:
            case 54:
            case 57:
            case 62:
            case 64:
            {
                    m_transform.eulerAngles = new Vector3(0, 0, -30);
            }
            break;

            case 69:
            case 71:
            case 74:
            case 79:
            case 81:
            {

            }
            break;

            case 96:
            case 98:
            case 101:
            case 86:
            case 88:
            case 91:
            {

            }
            break;

            case 103:
            case 105:
            case 113:
            case 115:
            case 118:
            case 108:
            {

            }
            break;

            case 120:
            case 122:
            case 125:
            case 130:
            case 134:
            {

            }
            break;

            case 154:
            case 156:
            case 159:
            case 164:
            case 166:
            {

            }
            break;
        }


    }

    /// <summary>
    /// Called every frame by both flights. Groups 18–30 and 35–47 spin at 720°/s. Group 52–64 turns
    /// at 45°/s times GameSpeed, doubled while the hero moves, so an arc that starts at -30° tilts
    /// further over time.
    /// </summary>
    public void Rotation(float percent)
    {
        switch (MonsterIndex)
        {
            case 18:
            case 20:
            case 23:
            case 28:
            case 30:
            {
                    m_transform.Rotate(new Vector3(0f, 0f, 720 * Time.deltaTime));
            }
            break;

            case 35:
            case 37:
            case 40:
            case 45:
            case 47:
            {
                    m_transform.Rotate(new Vector3(0f, 0f, 720 * Time.deltaTime));
            }
            break;

            case 52:
            case 54:
            case 57:
            case 62:
            case 64:
            {
                if (DataManager.instance.HeroManager[0].isMoving())
                {
                    m_transform.Rotate(new Vector3(0f, 0f, 45 * Time.deltaTime * DataManager.instance.GameSpeed * 2f));
                }
                else
                {
                    m_transform.Rotate(new Vector3(0f, 0f, 45 * Time.deltaTime * DataManager.instance.GameSpeed));
                }
            }
            break;

            case 69:
            case 71:
            case 74:
            case 79:
            case 81:
            {

            }
            break;

            case 96:
            case 98:
            case 101:
            case 86:
            case 88:
            case 91:
            {

            }
            break;

            case 103:
            case 105:
            case 113:
            case 115:
            case 118:
            case 108:
            {

            }
            break;

            case 120:
            case 122:
            case 125:
            case 130:
            case 134:
            {

            }
            break;

            case 154:
            case 156:
            case 159:
            case 164:
            case 166:
            {

            }
            break;
        }
    }

}
