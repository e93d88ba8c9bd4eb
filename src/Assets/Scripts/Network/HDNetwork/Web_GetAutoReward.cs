/*
 * Asks the server for rewards waiting for this device and redeems each one through the coupon
 * flow. The response's rewards array holds codes. Every entry becomes its own Web_Coupon request,
 * so each code is granted and shown in its own popup. A missing or empty array does nothing beyond
 * hiding the indicator.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class Web_GetAutoReward : NetworkBase
{
	HDNetwork.NetworkCallBack callback = null;
	public int nScore = 0;
	public string couponText = "";
	bool resetFlag = false;

	public Web_GetAutoReward(HDNetwork.NetworkCallBack del)
	{
		callback = del;
	}
	
	public override string GetURL ()
	{
		return HDNetwork.NetworkManager.instance.DefaultURL + "sign/autoreward";
	}
	
	public override string Request ()
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		
		writer.WriteObjectStart();
		writer.WritePropertyName("app");
		writer.Write("heroassassin");
		writer.WritePropertyName("os");
		writer.Write("and");
		writer.WritePropertyName("AppVersion");
		writer.Write(CommonHeader.GetInstance().GameVersion);
		
		writer.WritePropertyName("uuid");
		writer.Write(Util.instance.GetUniqueID());

		writer.WriteObjectEnd();
		
		return sb.ToString();
	}
	
	public override void Receive (int nResultCode, string strResult, string strError)
	{
		Indicator.instance.SetIndicator(false);
		// A failed transfer shows the network error popup and stops there.
		if(nResultCode == -1)
		{
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_NetworkError"), DefineEnum.PopupAddType.Overlap);
			return;
		}

		JsonData JD = JsonMapper.ToObject(strResult);
		if(JD.Keys.Contains("rewards"))
		{
			JsonData jaBoss = JD["rewards"];
			int nCount = jaBoss.Count;
			
			if(nCount > 0)
			{
				for(int i = 0 ; i < nCount ; i++)
				{
					string str = jaBoss[i].ToString();

					// A null callback is passed, so the results are handled entirely by
					// Web_Coupon.Receive.
					Web_Coupon wr = new Web_Coupon(null);
					wr.couponText = str;
					
					HDNetwork.NetworkManager.instance.Web_Request(wr);
				}
			}
		}
	}
}
