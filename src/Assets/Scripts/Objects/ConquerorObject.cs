/*
 * Init throws a dropped point up with a random force (stronger for a boss) and physics carries it
 * while Update scrolls it left as the hero advances. Once it settles low on the left, falls below
 * the ground or has lived 3 seconds, ObjectiveRewardEffect flies it to design point (500,1250),
 * adds ConquerorPoint and deactivates it.
 */
using UnityEngine;

// A conqueror point dropped by a monster: it jumps out, falls, and flies to the reborn point counter at the top,
// where its ConquerorPoint is added.
public class ConquerorObject : MonoBehaviour
{
	public Transform m_transform;

	public Rigidbody2D m_Rigidbody;

	public long ConquerorPoint;

	private float time;

	private bool Complete;

	private float getPosition;

	private float getPositionY;

	/// <summary>
	/// Needed before each reuse: it resets the timer and the Complete flag and makes the body
	/// dynamic again.
	/// </summary>
	public void Init(bool boss)
	{
		m_transform = base.transform;
		if (m_Rigidbody == null)
			m_Rigidbody = GetComponent<Rigidbody2D>();
		time = 0f;
		Complete = false;
		m_Rigidbody.isKinematic = false;
		int forceX = boss ? Random.Range(50, 100) : Random.Range(15, 60);
		int forceY = boss ? Random.Range(70, 230) : Random.Range(70, 180);
		m_Rigidbody.AddForce(new Vector2(forceX, forceY));
		getPosition = Util.instance.getResolutionX(200f);
		getPositionY = Util.instance.getResolutionY(1000f);
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (DataManager.instance.HeroManager[0].isMoving() || DataManager.instance.HeroManager[0].OnePunchRunningFlag())
		{
			// Scrolling goes on even after Complete, so a flying point still drifts with the
			// stage.
			m_transform.localPosition = new Vector3(m_transform.localPosition.x - CommonHeader.GetInstance().MonsterAccSpeed * (Time.deltaTime * DataManager.instance.GameSpeed), m_transform.localPosition.y, m_transform.localPosition.z);
		}
		if (Complete)
			return;
		if ((getPosition > m_transform.localPosition.x && getPositionY > m_transform.localPosition.y) || m_transform.localPosition.y < 0f || time > 3f)
		{
			Complete = true;
			// Kinematic keeps gravity and forces from fighting the scripted flight.
			m_Rigidbody.isKinematic = true;
			StartCoroutine(ObjectiveRewardEffect(0.7f, new Vector3(500f, 1250f, m_transform.localPosition.z)));
		}
	}

	public System.Collections.IEnumerator ObjectiveRewardEffect(float CompleteTime, Vector3 ArrivalLocation)
	{
		float m_dMovingTime = 0f;
		Vector3 StartLocation = Util.instance.UnityToUserPosition(base.transform.localPosition);
		Vector3 Gap = ArrivalLocation - StartLocation;
		System.DateTime StartTime = System.DateTime.UtcNow;
		float percent = 0f;
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;
		while (percent < 1f)
		{
			// Progress follows wall-clock UTC, so the 0.7 seconds do not change with GameSpeed.
			percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);
			m_dMovingTime = percent > 1f ? 60f : percent * 60f;
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1f);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1f);
			// The offset grows exponentially: with Gap.x 400 the rate is 400^(1/60), so at percent
			// 0.5 the offset is 400^0.5 = 20 pixels and at the end the full 400.
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime) * (Gap.x > 0f ? 1f : -1f);
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime) * (Gap.y > 0f ? 1f : -1f);
			base.transform.localPosition = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			yield return null;
		}
		DataManager.instance.addConquerorPoint(ConquerorPoint);
		base.gameObject.SetActive(false);
	}
}
