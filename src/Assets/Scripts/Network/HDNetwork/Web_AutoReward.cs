using UnityEngine;
using LitJson;

// The same sign/autoreward request as Web_GetAutoReward, sent at the start of the game only to ask whether rewards
// wait: if some do, the connection reward button shows (ClickConnetReward then claims them with Web_GetAutoReward).
public class Web_AutoReward : Web_GetAutoReward
{
	public Web_AutoReward(HDNetwork.NetworkCallBack del) : base(del)
	{
	}

	public override void Receive(int nResultCode, string strResult, string strError)
	{
		if (nResultCode == -1 || string.IsNullOrEmpty(strResult))
			return;

		JsonData JD = JsonMapper.ToObject(strResult);
		bool waiting = JD.Keys.Contains("rewards") && JD["rewards"].Count > 0;
		DataManager.instance.mTodayRewardFlag = waiting;
		if (DataManager.instance.GM != null)
			DataManager.instance.GM.ConnectRewardObject.SetActive(waiting);
	}
}
