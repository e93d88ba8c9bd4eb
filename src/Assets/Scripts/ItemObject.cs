/*
 * Spawns a dropped item that gets thrown upward, drifts left while the hero advances, then flies
 * to a fixed point on screen before it is collected. Init must run first: it applies the launch
 * force, caches the transform and sets the screen thresholds. Update, FastGetItem and the Complete
 * flag together make sure ObjectiveRewardEffect starts at most once. That coroutine moves the item
 * along an accelerating path. When the path ends it takes the drop count from DataManager, removes
 * the item from the shared item list, destroys it and plays the pickup HUD effect and sound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HDSound;

public class ItemObject : MonoBehaviour
{
    [HideInInspector] public UnityEngine.Transform  m_transform;
    public Rigidbody2D                              m_Rigidbody;

    /// <summary>
    /// Seconds since this object began updating; only the AchievementFlag check reads it.
    /// </summary>
    private float time = 0f;
    public Vector2 DirectionValue = new Vector2();
    /// <summary>
    /// One-shot guard shared by Update and FastGetItem so the reward coroutine is started only
    /// once.
    /// </summary>
    private bool Complete = false;
    public float m_fGold = 0f;

    public int m_nItemIndex = 0;
    public int m_nMonsterIndex = 0;
    
    public bool AchievementFlag = false;
    /// <summary>
    /// Screen-scaled thresholds set in Init; once the item is left of getPosition and below
    /// getPositionY, collection begins.
    /// </summary>
    private float getPosition = 0f;
    private float getPositionY = 0f;

    public void Init(int ItemIndex, int MonsterIndex, bool boss = false)
    {
        m_nItemIndex = ItemIndex;
        m_transform = transform;

        m_nMonsterIndex = MonsterIndex;

        if (boss == true)
        {
            // Integer Random.Range excludes the maximum, so lr is 0 or 1 and dbLR falls in 50..99.
            int lr = UnityEngine.Random.Range(0, 2);

            if (lr == 0)
            {
                int dbLR = UnityEngine.Random.Range(50, 100);
                int dbTB = UnityEngine.Random.Range(70, 230);

                m_Rigidbody.AddForce(new Vector2(dbLR, dbTB));
            }
            else
            {
                int dbLR = UnityEngine.Random.Range(50, 100);
                int dbTB = UnityEngine.Random.Range(70, 230);

                m_Rigidbody.AddForce(new Vector2(dbLR, dbTB));
            }
        }
        else
        {
            // A non-boss drop gets a weaker push, with sideways force 15..59 and upward force
            // 70..179.
            int lr = UnityEngine.Random.Range(0, 2);

            if (lr == 0)
            {
                int dbLR = UnityEngine.Random.Range(15, 60);
                int dbTB = UnityEngine.Random.Range(70, 180);

                m_Rigidbody.AddForce(new Vector2(dbLR, dbTB));

            }
            else
            {
                int dbLR = UnityEngine.Random.Range(15, 60);
                int dbTB = UnityEngine.Random.Range(70, 180);

                m_Rigidbody.AddForce(new Vector2(dbLR, dbTB));
            }
        }

        getPosition = Util.instance.getResolutionX(200f);
        getPositionY = Util.instance.getResolutionY(1000f);
    }
    /// <summary>
    /// m_transform is assigned in Init, so Update depends on Init having been called.
    /// </summary>
    void Update()
    {
        time += Time.deltaTime;

        // The item scrolls left with the world only while the first hero moves or runs, at
        // MonsterAccSpeed scaled by GameSpeed.
        if (DataManager.instance.HeroManager[0].isMoving() || DataManager.instance.HeroManager[0].OnePunchRunningFlag())
        {
            m_transform.localPosition = new Vector3(m_transform.localPosition.x - (CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed )), m_transform.localPosition.y, m_transform.localPosition.z);
        }


        if (!Complete)
        {
            if (getPosition > m_transform.localPosition.x)
            {
                if (getPositionY > m_transform.localPosition.y)
                {
                    Complete = true;
                    m_Rigidbody.isKinematic = true;
                    StartCoroutine(ObjectiveRewardEffect(1f, 0.1f, new Vector3(130f, 950f, gameObject.transform.localPosition.z)));
                }
            }
        }

        // The 0.3 s delay gives the launch force time to act before an achievement item is pulled
        // away.
        if (AchievementFlag && time > 0.3f)
        {
            if (!Complete)
            {
                Complete = true;
                m_Rigidbody.isKinematic = true;
                StartCoroutine(ObjectiveRewardEffect(1f, 0.1f, new Vector3(130f, 950f, gameObject.transform.localPosition.z)));
            }
        }
    }

    public void FastGetItem()
    {
        if (!Complete)
        {
            Complete = true;
            m_Rigidbody.isKinematic = true;
            // A random duration of 0.5 to 1 s staggers items that are collected together.
            StartCoroutine(ObjectiveRewardEffect(1f, UnityEngine.Random.Range(0.5f, 1f), new Vector3(130f, 950f, gameObject.transform.localPosition.z)));
        }
    }
    /// <summary>
    /// CompleteTime is the flight duration in seconds; rndValue is not read.
    /// </summary>
    public IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0f;

        Vector3 StartLocation = Util.instance.UnityToUserPosition(this.transform.localPosition);
        Vector3 ArrivalLocation = ArrivalPos;

        Vector3 Gap = ArrivalLocation - StartLocation;

        DateTime StartTime      = DateTime.UtcNow;

        float percent = 0.0f;

        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;
        
        while (percent < 1)
        {
            // percent is the elapsed fraction of CompleteTime and can go past 1 on the last frame,
            // which also ends the loop.
            percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
            
            // The exponent is clamped to 0..60, so percent 0.5 gives 30 and percent 1.2 gives 60,
            // making the final frame land at full offset.
            if (percent > 1)
            {
                m_dMovingTime = 60;
            }
            else
            {
                m_dMovingTime = percent * 60;
            }

            // The offset on each axis is accelRate raised to the scaled time, so it grows slowly
            // and then faster, and it is negated when the gap is negative so it moves toward the
            // target.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = Gap.x > 0 ? acc.x : acc.x * -1;

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = Gap.y > 0 ? acc.y : acc.y * -1;

            // The same user-space point is converted to NGUI space for achievement items and to
            // Unity space for the rest.
            if (AchievementFlag)
            {
                this.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            }
            else
            {
                this.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            }

            yield return null;
        }

        // Destroy takes effect at the end of the frame, so the lines after it still run and can
        // read this object's fields.
        int itemCount = DataManager.instance.GetDropItem(m_nMonsterIndex);
        if (DataManager.instance.m_vItemObjectList.Contains(this))
        {
            DataManager.instance.m_vItemObjectList.Remove(this);
        }
        Destroy(this.gameObject);

        EffectManager.instance.ItemGetHudEffect(DataManager.instance.HeroManager[0].transform, m_nItemIndex, itemCount);

        HDSound.SoundManager.instance.PlaySound(HDSound.eSound.item_get, false, 0.5f, 1f);


    }

}
