using UnityEngine;
using System.Collections;

// The fire ball of a conqueror's skill: flies from where it is made to a monster on screen in a wide arc (to one
// side or the other, by direction), follows the monster as it moves, and hits it on arrival.
public class FireBallMissile : MonoBehaviour
{
	public bool MissileDirection = false;
	public ParticleSystem PS;

	public void ShootMissile(MonsterObject ArrivalObject, bool direction, DefineEnum.ConquerorType eType)
	{
		MissileDirection = direction;
		gameObject.SetActive(true);
		if (PS != null)
			PS.Play();
		StartCoroutine(MissileShoot(0.8f, ArrivalObject, eType));
	}

	private IEnumerator MissileShoot(float CompleteTime, MonsterObject ArrivalObject, DefineEnum.ConquerorType eType)
	{
		if (ArrivalObject == null || ArrivalObject.Stat.HP <= 0)
		{
			gameObject.SetActive(false);
			yield break;
		}
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.localPosition);
		Vector3 ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
		float elapsed = 0f;
		float percent = 0f;
		while (percent < 1f)
		{
			elapsed += Time.deltaTime * DataManager.instance.GameSpeed;
			percent = Mathf.Min(1f, elapsed / CompleteTime);
			if (ArrivalObject != null && ArrivalObject.Stat.HP > 0)
				ArrivalLocation = ArrivalObject.Monstertransform.localPosition;
			Vector3 target = Util.instance.UnityToUserPosition(new Vector3(ArrivalLocation.x, ArrivalLocation.y + 0.05f, 0f));
			Vector3 line = Vector3.Lerp(StartLocation, target, percent * percent);
			float arc = Mathf.Sin(percent * Mathf.PI) * 120f * (MissileDirection ? -1f : 1f);
			transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(line.x, line.y + arc, StartLocation.z));
			yield return null;
		}
		gameObject.SetActive(false);
		if (ArrivalObject != null && ArrivalObject.Stat.HP > 0)
		{
			EffectManager.instance.PlayEffect(DefineEnum.EffectType.FireballEffect, ArrivalObject.Monstertransform, ArrivalObject.Monstertransform);
			DataManager.instance.ConquerorSkillMissileAttack(ArrivalObject, eType);
		}
	}
}
