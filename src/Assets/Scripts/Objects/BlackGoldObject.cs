/*
 * A black-gold pickup that pops out with a random physics push, then flies to a fixed point on
 * screen and adds its value. Init sets the type and gives the push. Update moves the pickup with
 * the scrolling world and decides when to start collecting it. FastGetCoin can force that start
 * early. Whichever path comes first sets Complete, turns off physics and runs
 * ObjectiveRewardEffect, which moves the pickup along an accelerating path. At the end it adds
 * m_fGold as black gold and deactivates the object.
 */
using DefineEnum;
using UnityEngine;

public class BlackGoldObject : MonoBehaviour
{
	public Transform m_transform;

	public Rigidbody2D m_Rigidbody;

	private float time;

	public Vector2 DirectionValue;

	private bool Complete;

	public float m_fGold;

	public bool AchievementFlag;

	private bool m_bMagicStoneFlag;

	private float getPosition;

	private float getPositionY;

	public CoinGetType eType;

	/// <summary>
	/// Resets time, Complete and the kinematic flag, so a pooled object can be used again. Only the
	/// None type uses boos, which widens the push range.
	/// </summary>
	public void Init(CoinGetType type, bool boos = false)
	{
		m_transform = base.transform;
		time = 0f;
		eType = type;
		Complete = false;
		m_Rigidbody.isKinematic = false;
		switch (eType)
		{
		case CoinGetType.None:
		{
			AchievementFlag = false;
			m_bMagicStoneFlag = false;
			int direction = Random.Range(0, 2);
			if (direction == 0)
			{
				// The integer Random.Range excludes its maximum, so this gives x in 15..59 and y
				// in 70..179. Both direction branches push right and up.
				int forceX = Random.Range(15, 60);
				int forceY = Random.Range(70, 180);
				if (boos)
				{
					forceX = Random.Range(50, 100);
					forceY = Random.Range(70, 230);
				}
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			else
			{
				int forceX = Random.Range(15, 60);
				int forceY = Random.Range(70, 180);
				if (boos)
				{
					forceX = Random.Range(50, 100);
					forceY = Random.Range(70, 230);
				}
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			break;
		}
		case CoinGetType.Achievement:
		{
			AchievementFlag = true;
			m_bMagicStoneFlag = false;
			int direction = Random.Range(0, 2);
			if (direction == 0)
			{
				int forceX = Random.Range(0, 10);
				int forceY = Random.Range(80, 100);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			else
			{
				int forceX = Random.Range(0, 10);
				int forceY = Random.Range(80, 100);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			break;
		}
		case CoinGetType.TreasureBox:
		{
			AchievementFlag = false;
			m_bMagicStoneFlag = false;
			int direction = Random.Range(0, 2);
			if (direction == 0)
			{
				int forceX = Random.Range(15, 60);
				int forceY = Random.Range(70, 180);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			else
			{
				int forceX = Random.Range(15, 60);
				int forceY = Random.Range(70, 180);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			break;
		}
		case CoinGetType.MagicStone:
		{
			AchievementFlag = false;
			m_bMagicStoneFlag = true;
			int direction = Random.Range(0, 2);
			if (direction == 0)
			{
				int forceX = Random.Range(15, 60);
				int forceY = Random.Range(70, 180);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			else
			{
				int forceX = Random.Range(15, 60);
				int forceY = Random.Range(70, 180);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			break;
		}
		case CoinGetType.Store:
		{
			AchievementFlag = true;
			m_bMagicStoneFlag = false;
			int direction = Random.Range(0, 2);
			if (direction == 0)
			{
				int forceX = Random.Range(0, 20);
				int forceY = Random.Range(80, 100);
				// For Store, only direction 0 negates x, so the push goes left by 0..19 instead of
				// right.
				m_Rigidbody.AddForce(new Vector2(-forceX, forceY));
			}
			else
			{
				int forceX = Random.Range(0, 20);
				int forceY = Random.Range(80, 100);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			break;
		}
		}
		// These are resolution-scaled thresholds. Update uses them to decide when a falling pickup
		// has reached the collect area.
		getPosition = Util.instance.getResolutionX(200f);
		getPositionY = Util.instance.getResolutionY(1000f);
	}

	private void Update()
	{
		time += Time.deltaTime;
		// While the hero runs, the pickup scrolls left at the monster speed, scaled by game speed.
		if (DataManager.instance.HeroManager[0].isMoving() || DataManager.instance.HeroManager[0].OnePunchRunningFlag())
		{
			m_transform.localPosition = new Vector3(m_transform.localPosition.x - CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed), m_transform.localPosition.y, m_transform.localPosition.z);
		}
		// A non-achievement pickup inside both thresholds is collected with a sound. The Complete
		// flag keeps each branch from starting the flight twice, and kinematic mode stops physics
		// from fighting the coroutine.
		if (!AchievementFlag && !Complete && getPosition > m_transform.localPosition.x && getPositionY > m_transform.localPosition.y)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_get, false, 0.2f, 1f);
			StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
		else if (AchievementFlag && time > 0.3f && !Complete)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
		else if (!AchievementFlag && m_transform.localPosition.y < 0f && !Complete)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
		else if (time > 3f && !Complete)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(1f, 0.7f, new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
	}

	public void FastGetCoin()
	{
		if (!Complete)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			// A random duration of 0.5 to 1 s spreads out arrival times when many pickups are
			// collected at once.
			StartCoroutine(ObjectiveRewardEffect(1f, Random.Range(0.5f, 1f), new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
	}

	public System.Collections.IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0f;
		Vector3 StartLocation = Util.instance.UnityToUserPosition(base.transform.localPosition);
		Vector3 ArrivalLocation = ArrivalPos;
		if (AchievementFlag)
		{
			// Achievement pickups live in NGUI space, so they convert from and back to NGUI
			// coordinates. All others use Unity world conversion.
			StartLocation = Util.instance.NguiToUserPosition(base.transform.localPosition);
			ArrivalLocation = ArrivalPos;
		}
		Vector3 Gap = ArrivalLocation - StartLocation;
		System.DateTime StartTime = System.DateTime.UtcNow;
		float percent = 0f;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		while ((double)percent < 1.0)
		{
			// Progress is measured from a UTC start time against CompleteTime. Before it reaches
			// 1, the exponent is percent times 60; for example, 0.5 gives 30. Past 1 it is held at
			// 60 and the loop ends.
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			if ((double)percent > 1.0)
			{
				m_dMovingTime = 60f;
			}
			else
			{
				m_dMovingTime = percent * 60f;
			}
			// The power uses the rate stored on the previous pass, and the rate is refreshed just
			// after. The sign then follows the direction of the gap on each axis.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
			acc.x = ((!(Gap.x > 0f)) ? (acc.x * -1f) : acc.x);
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
			acc.y = ((!(Gap.y > 0f)) ? (acc.y * -1f) : acc.y);


			if (AchievementFlag)
			{
				base.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			}
			else
			{
				base.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			}
			yield return null;
		}
		// The cast truncates the value; for example, 12.9 adds 12.
		DataManager.instance.AddBlackGold((int)m_fGold);
		base.gameObject.SetActive(false);
	}
}
