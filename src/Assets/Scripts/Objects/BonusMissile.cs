/*
 * Fires a spinning missile at a monster along a curved path that tracks the target. ShootMissile
 * activates the missile and starts MonsterShoot. MonsterShoot advances by game-speed-scaled time,
 * steers toward the monster's current position each frame and adds a sine-shaped sideways bow. At
 * the end of the flight it deals bonus-missile damage. A trigger contact with any object tagged
 * Monster deals the same damage and deactivates the missile first.
 */
using System;
using UnityEngine;

public class BonusMissile : MonoBehaviour
{
	public Transform m_transform;

	public MonsterObject m_MonsterObject;

	public bool MissileDirection;

	public SpriteRenderer spriteRenderer;

	public Color color = Color.black;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Monster")
		{
			MonsterObject monster = other.GetComponent<MonsterObject>();
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, monster.Monstertransform, monster.Monstertransform);
			DataManager.instance.AttackBonusMissileMonster(monster);
			// Deactivating also stops the running MonsterShoot coroutine, so a hit in mid-flight
			// ends the flight early.
			base.gameObject.SetActive(false);
		}
	}

	public void ShootMissile(MonsterObject ArriavalObject, bool direction)
	{
		MissileDirection = direction;
		base.gameObject.SetActive(true);
		StartCoroutine(MonsterShoot(0.5f, ArriavalObject));
	}

	public System.Collections.IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject)
	{
		float m_dMovingTime = 0f;
		Vector3 StartLocation = Util.instance.UnityToUserPosition(base.transform.localPosition);
		float AccRotate = 0f;
		Vector3 ArrivalLocation = Vector3.zero;
		// A target that is missing or already at 0 HP cancels the shot at once.
		if (ArrivalObject != null && ArrivalObject.Stat.HP > 0)
		{
			ArrivalLocation = Util.instance.UnityToUserPosition(new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y + 0.1f, 0f));
		}
		else
		{
			if (base.gameObject != null)
			{
				base.gameObject.SetActive(false);
			}
			yield break;
		}
		Vector3 Gap = ArrivalLocation - StartLocation;
		float StartTime = 0f;
		float percent = 0f;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		float fRand = UnityEngine.Random.Range(1f, 3f);
		while ((double)percent < 1.0)
		{
			// Progress uses deltaTime times GameSpeed, so at speed 2 the 0.5 s flight takes 0.25
			// s. The spin runs at 1500 degrees per scaled second.
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			AccRotate += Time.deltaTime * DataManager.instance.GameSpeed * 1500f;
			percent = StartTime / CompleteTime;
			if ((double)percent > 1.0)
			{
				m_dMovingTime = 60f;
			}
			else
			{
				m_dMovingTime = percent * 60f;
			}
			if (ArrivalObject != null && ArrivalObject.Stat.HP > 0)
			{
				// The destination follows the monster only while it is alive. After it dies, the
				// last known position is kept.
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			}
			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.05f, 0f)) - StartLocation;
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
			acc.x = ((!(Gap.x > 0f)) ? (acc.x * -1f) : acc.x);
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
			acc.y = ((!(Gap.y > 0f)) ? (acc.y * -1f) : acc.y);
			// The bow peaks mid-flight and returns to zero at the end. For example, at percent 0.5
			// with fRand 2, sin(π/2) × 2 × 30 gives 60. That moves x by −60 and y by +60, or by
			// −60 when MissileDirection is set.
			double curveOffset = Math.Sin((double)(100f * percent / 100f) * Math.PI) * (double)(fRand * m_dMovingTime);
			float xx = (float)curveOffset * -1f;
			if (MissileDirection)
			{
				curveOffset *= -1.0;
			}
			base.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + xx, StartLocation.y + acc.y + (float)curveOffset, StartLocation.z));
			base.transform.localRotation = Quaternion.Euler(0f, 0f, AccRotate);
			yield return null;
		}
		if (base.gameObject != null)
		{
			base.gameObject.SetActive(false);
		}
		// Damage is applied whenever the target object still exists, even if its HP has dropped to
		// 0 during the flight.
		if (ArrivalObject != null)
		{
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.BonusMissileEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);
			DataManager.instance.AttackBonusMissileMonster(ArrivalObject);
			base.gameObject.SetActive(false);
		}
	}
}
