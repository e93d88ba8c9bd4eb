/*
 * Submits the infinite-mode best score and stores the world rank that comes back. Request itself
 * updates the stored best. When the current kill score beats it, the new score is sent and becomes
 * mInfiniteBestScore, and the wave kill count is stored with it; otherwise the old best is sent.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class Web_RegistIDRanking : NetworkBase
{
	HDNetwork.NetworkCallBack callback = null;
	public int nScore = 0;
	public string mNickName = "";

	public Web_RegistIDRanking(HDNetwork.NetworkCallBack del)
	{
		callback = del;
	}
	
	public override string GetURL ()
	{
		return CommonHeader.rURL + "AddInfiniteRank.php";
	}
	
	public override string Request ()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		
		writer.WriteObjectStart();

		writer.WritePropertyName("uuid");
		writer.Write(DataManager.instance.UniqueID);

		writer.WritePropertyName("score");
		if(DataManager.instance.mInfiniteBestScore < DataManager.instance.m_fIDMonsterKillScore)
		{
			writer.Write(DataManager.instance.m_fIDMonsterKillScore);
			DataManager.instance.mInfiniteBestScore = DataManager.instance.m_fIDMonsterKillScore;
			DataManager.instance.mInfiniteMonsterKillCount = DataManager.instance.m_nWaveinDieMonsterCount;
		}
		else
		{
			writer.Write(DataManager.instance.mInfiniteBestScore);
		}
		
		writer.WriteObjectEnd();
		
		return sb.ToString();
	}
	
	public override void Receive (int nResultCode, string strResult, string strError)
	{
		if(nResultCode == -1)
			return;

		JsonData JD = JsonMapper.ToObject(strResult);
		// A failed transfer or a reply without result returns quietly, without calling the
		// callback.
		if(!JD.Keys.Contains("result"))
			return;
		
		int nRet = int.Parse(JD["result"].ToString());
		
		if(JD.Keys.Contains("worldranking"))
		{
			// The stored rank is the server value plus one, so 0 becomes 1. The callback fires
			// only here.
			DataManager.instance.mInfiniteNowRanking = int.Parse(JD["worldranking"].ToString())+1;

			if(callback != null)
				callback(true);
		}
	}
}
