/*
 * Runs a ticket pickup. Init launches it with a random upward force, and it scrolls left while the
 * hero advances. Once it is in the collection zone, or FastGetItem is called, a coroutine flies it
 * to user position (90, 1100). When the flight ends it adds one ticket, removes itself from
 * DataManager's list, destroys itself and plays a sound. The Complete flag makes sure the flight
 * starts only once.
 */
using UnityEngine;
using System.Collections;
using DormeBex;

public class TicketObject : MonoBehaviour {
    public Transform m_transform;
    public Rigidbody2D m_Rigidbody;
    float time;
    public Vector2 DirectionValue;
    int RuneCount = 1;
    bool Complete;
    public  float m_fGold;
    public int m_nItemIndex;
    public bool AchievementFlag;

    float getPosition;
    float getPositionY;
    DefineEnum.RuneType eRuneType;

    /// <summary>
    /// Sets m_transform and the two collection thresholds that Update reads, so it is meant to run
    /// before the first Update.
    /// </summary>
    public void Init(int Count,bool boss=false) {
        RuneCount = Count;
        m_transform = transform;

        if (boss)
        {
            // Integer Random.Range excludes its maximum, so value is 0 or 1. For a boss, x force
            // is 50 to 99 and y force is 70 to 229.
            int value = Random.Range(0, 2);
            if (value == 0)
            {
                int randX = Random.Range(50, 100);
                int randY = Random.Range(70, 230);
                m_Rigidbody.AddForce(new Vector2(randX, randY));
            }
            else
            {
                int randX = Random.Range(50, 100);
                int randY = Random.Range(70, 230);
                m_Rigidbody.AddForce(new Vector2(randX, randY));
            }
        }
        else
        {
            int value = Random.Range(0, 2);
            if (value == 0)
            {
                // Normal drops use a smaller push: x force 15 to 59 and y force 70 to 179.
                int randX = Random.Range(15, 60);
                int randY = Random.Range(70, 180);
                m_Rigidbody.AddForce(new Vector2(randX, randY));

            }
            else
            {
                int randX = Random.Range(15, 60);
                int randY = Random.Range(70, 180);
                m_Rigidbody.AddForce(new Vector2(randX, randY));
            }
        }

        getPosition = Util.instance.getResolutionX(200);
        getPositionY = Util.instance.getResolutionY(1000);
    }

    void Update () {
        time += Time.deltaTime;
        
        // Keeps pace with the scrolling ground: it moves left by MonsterAccSpeed times deltaTime
        // times GameSpeed while the first hero moves or OnePunchRunningFlag is true.
        if (DataManager.instance.HeroManager[0].isMoving() || DataManager.instance.HeroManager[0].OnePunchRunningFlag())
        {
            m_transform.localPosition = new Vector3(m_transform.localPosition.x - CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed), m_transform.localPosition.y, m_transform.localPosition.z);
        }


        if (!Complete)
        {
            // Collection starts only when x is below getPosition and y is below getPositionY at
            // the same time.
            if (getPosition > m_transform.localPosition.x)
            {
                if (getPositionY > m_transform.localPosition.y)
                {
                    Complete = true;
                    // Kinematic, so physics stops moving the body while the coroutine sets its
                    // position.
                    m_Rigidbody.isKinematic = true;
                    StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(90f, 1100f, gameObject.transform.localPosition.z)));
                }
            }
        }
    }

    public void FastGetItem()
    {
        if (!Complete)
        {
            Complete = true;
            m_Rigidbody.isKinematic = true;
            // Float Random.Range includes both ends, so the flight takes 0.5 to 1 second.
            StartCoroutine(ObjectiveRewardEffect(1f, Random.Range(0.5f,1f), new Vector3(90f, 1100f, gameObject.transform.localPosition.z)));
        }

    }

    /// <summary>
    /// Flies the object from its current spot to ArrivalPos in user coordinates. Progress is
    /// elapsed time over CompleteTime, mapped to an exponent from 0 to 60 and capped at 60. Each
    /// axis moves by accelRate raised to that exponent, signed like the gap on that axis.
    /// </summary>
    public IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
    {
        float m_dMovingTime = 0.0f;

        Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
        Vector3 ArrivalLocation = ArrivalPos;

        Vector3 Gap = ArrivalLocation - StartLocation;

        // Timing uses UtcNow wall-clock time, so the flight ignores Time.timeScale and GameSpeed.
        System.DateTime StartTime = System.DateTime.UtcNow;

        float percent = 0;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;

        while (percent < 1)
        {
            percent = (float)Util.instance.GetTimePercent(StartTime, (double)CompleteTime);

            if (percent > 1f)
            {
                m_dMovingTime = 60f;
            }
            else
            {
                m_dMovingTime = percent * 60f;
            }

            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
            acc.x = Gap.x > 0f ? acc.x : acc.x * -1f;


            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
            acc.y = Gap.y > 0f ? acc.y : acc.y * -1f;

            // The computed user position is converted back with the NGUI mapping when
            // AchievementFlag is set, and with the Unity mapping otherwise.
            if (AchievementFlag)
            {
                transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));

            } 
            else
            {
                transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
            }
            yield return null;
        }
        // The ticket is granted only after the flight loop ends.
        DataManager.instance.AddTicket(1,false);

        if (DataManager.instance.m_vTicketObjectList.Contains(this))
        {
            DataManager.instance.m_vTicketObjectList.Remove(this);
        }

        Destroy(gameObject);

        HDSound.SoundManager.instance.PlaySound(HDSound.eSound.item_get, false, 0.5f, 1.0f);
    }
}
