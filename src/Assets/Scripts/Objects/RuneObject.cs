/*
 * Drops a rune pickup that is thrown by physics, scrolls with the world, and then flies to a HUD
 * point. Init stores the rune type and count and launches the Rigidbody2D with a random force.
 * Update shifts the rune left while the lead hero moves. It starts ObjectiveRewardEffect once the
 * rune passes a screen threshold, or shortly after spawn when AchievementFlag is set. FastGetItem
 * starts the flight early. Complete makes sure only one of these starts it. On arrival the rune is
 * credited, removed from DataManager's list, destroyed, and a HUD effect and sound play.
 */
using System.Collections;
using HDSound;
using UnityEngine;

public class RuneObject : MonoBehaviour
{
	public Transform m_transform;

	public Rigidbody2D m_Rigidbody;

	private float time;

	public Vector2 DirectionValue;

	private bool Complete;

	public float m_fGold;

	public int m_nItemIndex;

	public bool AchievementFlag;

	private float getPosition;

	private float getPositionY;

	private DefineEnum.RuneType eRuneType;

	private int RuneCount;

	/// <summary>
	/// The integer Random.Range excludes its maximum. A boss drop gets x force 50..99 and y force
	/// 70..229, and a normal drop gets x 15..59 and y 70..179. Both values of side give the same
	/// positive-x force range.
	/// </summary>
	public void Init(DefineEnum.RuneType eType, int Count, bool boss = false)
	{
		eRuneType = eType;
		RuneCount = Count;
		m_transform = base.transform;
		if (boss)
		{
			int side = Random.Range(0, 2);
			if (side == 0)
			{
				int forceX = Random.Range(50, 100);
				int forceY = Random.Range(70, 230);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
			else
			{
				int forceX = Random.Range(50, 100);
				int forceY = Random.Range(70, 230);
				m_Rigidbody.AddForce(new Vector2(forceX, forceY));
			}
		}
		else
		{
			int side = Random.Range(0, 2);
			if (side == 0)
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
		}
		// Thresholds Update compares against: 200 and 1000 passed through getResolutionX/Y.
		getPosition = Util.instance.getResolutionX(200f);
		getPositionY = Util.instance.getResolutionY(1000f);
	}

	private void Update()
	{
		time += Time.deltaTime;
		// While hero 0 is moving or running its one-punch action, the rune moves left by
		// MonsterAccSpeed·deltaTime·GameSpeed, the same scroll the monsters get.
		if (DataManager.instance.HeroManager[0].isMoving() || DataManager.instance.HeroManager[0].OnePunchRunningFlag())
		{
			m_transform.localPosition = new Vector3(m_transform.localPosition.x - CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed), m_transform.localPosition.y, m_transform.localPosition.z);
		}
		// Collection starts once the rune is both left of getPosition and below getPositionY. The
		// flight time is 0.1.
		if (!Complete && getPosition > m_transform.localPosition.x && getPositionY > m_transform.localPosition.y)
		{
			Complete = true;
			// Making the body kinematic stops gravity and forces, so the coroutine alone sets the
			// position.
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(1f, 0.1f, new Vector3(130f, 950f, base.gameObject.transform.localPosition.z)));
		}
		// An AchievementFlag rune waits for more than 0.3 of accumulated deltaTime, then flies
		// whatever its position.
		if (AchievementFlag && time > 0.3f && !Complete)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(1f, 0.1f, new Vector3(130f, 950f, base.gameObject.transform.localPosition.z)));
		}
	}

	public void FastGetItem()
	{
		if (!Complete)
		{
			Complete = true;
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(1f, Random.Range(0.5f, 1f), new Vector3(130f, 950f, base.gameObject.transform.localPosition.z)));
		}
	}

	public IEnumerator ObjectiveRewardEffect(float rndValue, float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0f;
		// The start point is converted with UnityToUserPosition. Gap is then measured against
		// ArrivalPos in that same space.
		Vector3 StartLocation = Util.instance.UnityToUserPosition(base.transform.localPosition);
		Vector3 ArrivalLocation = ArrivalPos;
		Vector3 Gap = ArrivalLocation - StartLocation;
		System.DateTime StartTime = System.DateTime.UtcNow;
		float percent = 0f;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		while (percent < 1.0)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			if (percent > 1.0)
			{
				m_dMovingTime = 60f;
			}
			else
			{
				m_dMovingTime = percent * 60f;
			}
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
			acc.x = ((Gap.x > 0f) ? acc.x : (acc.x * -1f));
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
			acc.y = ((Gap.y > 0f) ? acc.y : (acc.y * -1f));
			// Each frame's position is converted back to NGUI space for AchievementFlag runes and
			// to Unity space otherwise.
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
		DataManager.instance.AddRune(eRuneType, RuneCount, false);
		// The rune leaves DataManager's list only if it is still there, before it is destroyed.
		if (DataManager.instance.m_vRuneObjectList.Contains(this))
		{
			DataManager.instance.m_vRuneObjectList.Remove(this);
		}
		Object.Destroy(base.gameObject);
		// The HUD effect is anchored on hero 0's transform, not the rune, since the rune's
		// destruction is already queued.
		EffectManager.instance.RuneGetHudEffect(DataManager.instance.HeroManager[0].transform, eRuneType, RuneCount);
		SoundManager.instance.PlaySound(eSound.item_get, false, 0.5f, 1f);
	}
}
