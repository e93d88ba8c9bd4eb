/*
 * Flies a collected coin to a fixed point on the NGUI layer and credits its gold when it lands.
 * Init arms the object by clearing Complete; the first Update, or an earlier FastGetCoin, sets
 * Complete and starts NoPhysicsReward, so one flight starts per arming. The coroutine first makes
 * a short random hop around the start point, then accelerates toward ArrivalPos, then adds m_fGold
 * through DataManager and deactivates the object instead of destroying it.
 */
using System.Collections;
using UnityEngine;

public class NGUICoinObject : MonoBehaviour
{
	public Transform m_transform;

	private float time;

	public Vector2 DirectionValue;

	private bool Complete;

	public float m_fGold;

	public bool AchievementFlag;

	private bool m_bMagicStoneFlag;

	private float getPosition;

	private float getPositionY;

	public DefineEnum.CoinGetType eType;

	/// <summary>
	/// Clearing Complete re-arms a pooled coin, so the next Update starts a new flight.
	/// </summary>
	public void Init(DefineEnum.CoinGetType type, bool boos = false)
	{
		m_transform = base.transform;
		time = 0f;
		eType = type;
		Complete = false;
		getPosition = Util.instance.getResolutionX(200f);
		getPositionY = Util.instance.getResolutionY(1000f);
	}

	private void Update()
	{
		time += Time.fixedDeltaTime;
		// Complete is the only guard shared with FastGetCoin: whichever runs first starts the
		// flight, and the other then does nothing.
		if (!Complete)
		{
			Complete = true;
			StartCoroutine(NoPhysicsReward(1f, 0.7f, new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
	}

	public void FastGetCoin()
	{
		if (!Complete)
		{
			Complete = true;
			// Same target as Update, but the flight time is random between 0.5 and 1 instead of
			// 0.7.
			StartCoroutine(NoPhysicsReward(1f, Random.Range(0.5f, 1f), new Vector3(100f, 1250f, base.gameObject.transform.localPosition.z)));
		}
	}

	public IEnumerator NoPhysicsReward(float rndValue, float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0f;
		float fRand = 0f;
		float fXRand = 0f;
		float percent = 0f;
		System.DateTime StartTime = System.DateTime.UtcNow;
		Vector3 StartLocation = base.transform.localPosition;
		fXRand = Random.Range(-0.7f, 0.7f);
		fRand = Random.Range(0.5f, 1f);
		while (percent < 1.0)
		{
			percent = (float)Util.instance.GetTimePercent(StartTime, 0.30000001192092896);
			if (percent > 1.0)
			{
				m_dMovingTime = 60f;
			}
			else
			{
				m_dMovingTime = percent * 60f;
			}
			// Hop phase: percent grows past 1 over the 0.3 duration given to GetTimePercent, and
			// m_dMovingTime is percent scaled to 0..60. At percent 0.5 with fRand 0.8, height is
			// sin(π/2)·0.8·30 = 24, and with fXRand 0.5 the x offset is 12. Near percent 1 the
			// sine returns to 0, so the coin ends close to its start.
			double height = System.Math.Sin(100f * percent / 100f * System.Math.PI) * (double)(fRand * m_dMovingTime);
			float offsetX = (float)height * fXRand;
			base.transform.localPosition = new Vector3(StartLocation.x + offsetX, StartLocation.y + (float)height, StartLocation.z);
			yield return null;
		}
		percent = 0f;
		StartLocation = Util.instance.UnityToUserPosition(base.transform.localPosition);
		Vector3 ArrivalLocation = ArrivalPos;
		StartLocation = Util.instance.NguiToUserPosition(base.transform.localPosition);
		ArrivalLocation = ArrivalPos;
		// ArrivalPos is used directly as a point in the NguiToUserPosition space, and Gap is the
		// distance to it along each axis.
		Vector3 Gap = ArrivalLocation - StartLocation;
		StartTime = System.DateTime.UtcNow;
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
			// Each axis offset is accelRate raised to m_dMovingTime, with its sign taken from Gap.
			// accelRate is refreshed from getAccelRate on |Gap| only after the power is taken, so
			// each frame uses the rate from the frame before.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
			acc.x = ((Gap.x > 0f) ? acc.x : (acc.x * -1f));
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
			acc.y = ((Gap.y > 0f) ? acc.y : (acc.y * -1f));
			base.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			yield return null;
		}
		// The cast truncates, so an m_fGold of 12.9 credits 12.
		DataManager.instance.StoreAndAchievAddGold((int)m_fGold);
		base.gameObject.SetActive(false);
	}
}
