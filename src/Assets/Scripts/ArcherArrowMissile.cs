/*
 * Flies a spinning projectile from its current spot toward a monster over a fixed span of game
 * time, bending sideways on an arc that starts and ends on the straight line. ShootMissile
 * switches the object on and starts the MonsterShoot coroutine. The flight ends when the trigger
 * meets a Monster-tagged collider or when the time runs out, and each ending calls a different
 * DataManager attack. Both endings disable the object, and Unity stops a GameObject's coroutines
 * when it is disabled.
 */
using UnityEngine;
using System.Collections;

public class ArcherArrowMissile : MonoBehaviour
{
	public Transform m_transform;
	public MonsterObject m_MonsterObject;
	public bool MissileDirection = false;
	public ParticleSystem PS;

	/// <summary>
	/// Any Monster-tagged collider ends the flight, not only the aimed target, and the monster that
	/// was hit gets the effect and the bonus missile attack.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Monster") {
			MonsterObject m_ArrivalMonster = other.GetComponent<MonsterObject>();
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.FireballEffect, m_ArrivalMonster.Monstertransform, m_ArrivalMonster.Monstertransform);
			DataManager.instance.AttackBonusMissileMonster(m_ArrivalMonster);
			this.gameObject.SetActive(false);
		}
	}
	
	public void ShootMissile(MonsterObject ArriavalObject, bool direction, DefineEnum.ConquerorType eType)
	{
		MissileDirection = direction;
		this.gameObject.SetActive(true);
		PS.playbackSpeed = 3f;
		// The 0.7 is in game-time seconds, so at GameSpeed 2 the flight lasts 0.35 real seconds.
		StartCoroutine(MonsterShoot(0.7f, ArriavalObject, eType));
	}
	
	public IEnumerator MonsterShoot(float CompleteTime, MonsterObject ArrivalObject, DefineEnum.ConquerorType eType)
	{
		float m_dMovingTime = 0;
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		float AccRotate = 0f;
		Vector3 ArrivalLocation = Vector3.zero;
		// A missing or already dead target cancels the shot at once, with no effect and no attack.
		if (ArrivalObject != null && ArrivalObject.Stat.HP > 0) {
			ArrivalLocation = Util.instance.UnityToUserPosition(new Vector3(ArrivalObject.Monstertransform.localPosition.x, ArrivalObject.Monstertransform.localPosition.y+0.1f, 0));
		} else {
			if(this.gameObject != null)
			{
				this.gameObject.SetActive(false);
			}
			yield break;
		}
		Vector3 Gap = ArrivalLocation - StartLocation;
	
		float StartTime = 0;
		float percent = 0;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		float fRand = UnityEngine.Random.Range(1f,3f);
		while(percent < 1)
		{
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			AccRotate += Time.deltaTime * DataManager.instance.GameSpeed * 1500;
			
			percent = StartTime/CompleteTime;
			// m_dMovingTime maps progress onto 0..60. It is clamped so the last frame, where
			// percent may pass 1, still uses 60.
			if(percent > 1)
			{
				m_dMovingTime = 60;
			}
			else
			{
				m_dMovingTime = (float)percent * 60f;
			}
			// The target is read again each frame while it is alive, so the missile follows it.
			// After it dies, the last known location is kept.
			if (ArrivalObject != null && ArrivalObject.Stat.HP > 0) {
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			}
			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y+0.05f, 0)) - StartLocation;
			// The power uses the rate from the previous frame, because accelRate is refreshed only
			// after it. On the first frame that rate is zero.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
			acc.x = (Gap.x > 0) ? acc.x : acc.x * -1f;
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
			acc.y = (Gap.y > 0) ? acc.y : acc.y * -1f;
			// The sin(percent·π) term is 0 at both ends and 1 midway. For example, at percent 0.5
			// m_dMovingTime is 30 and the offset is fRand·30, between 30 and 90 user units. It is
			// subtracted from x, and added to y, or subtracted from y when MissileDirection is
			// set.
			double y = System.Math.Sin((100 * percent/100)*System.Math.PI)*(fRand*m_dMovingTime);
			float xx = (float)y * (-1);
			if(MissileDirection)
				y *= (-1);
			this.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x + xx, StartLocation.y + acc.y + (float)y, StartLocation.z));
			// Spin grows by 1500 degrees per game second.
			this.transform.localRotation = Quaternion.Euler(0, 0, AccRotate);
			
			yield return null;
		}
		if(this.gameObject != null)
		{
			this.gameObject.SetActive(false);
		}
		// Only null is checked here, so when the time runs out the effect and
		// ConquerorSkillMissileAttack use the original target and eType.
		if (ArrivalObject != null) {
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.FireballEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);
			DataManager.instance.ConquerorSkillMissileAttack(ArrivalObject, eType);
			this.gameObject.SetActive(false);
		}
		
	} 
}
