/*
 * Submits the accumulated conqueror points as a ranking score, then stores the world rank that
 * comes back and compares it with the best rank kept.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class Web_RegistRebornRanking : NetworkBase
{
	HDNetwork.NetworkCallBack callback = null;
	public int nScore = 0;
	public string mNickName = "";

	public Web_RegistRebornRanking(HDNetwork.NetworkCallBack del)
	{
		callback = del;
	}
	
	public override string GetURL ()
	{
		return CommonHeader.rURL + "AddRebornRanking.php";
	}
	
	public override string Request ()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		
		writer.WriteObjectStart();
	
		writer.WritePropertyName("uuid");
		writer.Write(DataManager.instance.UniqueID);

		writer.WritePropertyName("score");
		writer.Write(DataManager.instance.AccConquerorPoint);
		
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
			// The rank is stored as the server value plus one, and lower is better. For example,
			// with best at 10: a new rank of 7 sets prev to 10 and best to 7; 12 keeps best at 10
			// and sets prev to 10; 10 sets prev to 10.
			DataManager.instance.mConquerorNowRanking = int.Parse(JD["worldranking"].ToString())+1;

			if(DataManager.instance.mConquerorNowRanking < DataManager.instance.mConquerorBestRanking)
			{
				DataManager.instance.mConquerorPrevRanking = DataManager.instance.mConquerorBestRanking;
				DataManager.instance.mConquerorBestRanking = DataManager.instance.mConquerorNowRanking;
			}
			else if(DataManager.instance.mConquerorNowRanking > DataManager.instance.mConquerorBestRanking)
			{
				DataManager.instance.mConquerorPrevRanking = DataManager.instance.mConquerorBestRanking;
			}
			else
			{
				DataManager.instance.mConquerorPrevRanking = DataManager.instance.mConquerorNowRanking;
			}

			// The callback fires only when a rank arrived.
			if(callback != null)
				callback(true);
		}
	}
}
