/*
 * Signs the device in with the server, sending the app identity, the version, the device id when
 * one is known, the push token and the country. Receive sets bSignFlag on network failure and on
 * every result except 1. Result 1 instead stores the market link and opens the app update popup.
 * On result 0 a server uuid that differs from the local id, or arrives when none is stored,
 * replaces it and is saved to PlayerPrefs, and a purchased value of 1 sets PurchaseFlag.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class Web_RegistPushToken : NetworkBase
{
	HDNetwork.NetworkCallBack callback = null;
	public int nScore = 0;
	
	public Web_RegistPushToken(HDNetwork.NetworkCallBack del)
	{
		callback = del;
	}
	
	public override string GetURL ()
	{
		return HDNetwork.NetworkManager.instance.DefaultURL + "sign/sign";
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

		if(!string.IsNullOrEmpty(DataManager.instance.UniqueID))
		{
			writer.WritePropertyName("uuid");
			writer.Write(DataManager.instance.UniqueID);
		}

		writer.WritePropertyName("token");
		// The token property is always written, as an empty string when no token is held.
		if(string.IsNullOrEmpty(DataManager.instance.m_strToken))
			writer.Write(string.Empty);
		else
			writer.Write(DataManager.instance.m_strToken);

		// A stored country code wins. Otherwise the enum is mapped, with KR sent as ko, and an
		// enum value not listed adds no country property.
		if(!string.IsNullOrEmpty(DataManager.instance.mCountryCode))
		{
			writer.WritePropertyName("country");
			writer.Write(DataManager.instance.mCountryCode);
		}
		else
		{
			switch(DataManager.instance.m_eCountryCode)
			{
			case DefineEnum.HDCountryCode.KR:
				writer.WritePropertyName("country");
				writer.Write("ko");
				break;
			case DefineEnum.HDCountryCode.CN:
				writer.WritePropertyName("country");
				writer.Write("cn");
				break;
			case DefineEnum.HDCountryCode.ES:
				writer.WritePropertyName("country");
				writer.Write("es");
				break;
			case DefineEnum.HDCountryCode.FR:
				writer.WritePropertyName("country");
				writer.Write("fr");
				break;
			case DefineEnum.HDCountryCode.JP:
				writer.WritePropertyName("country");
				writer.Write("jp");
				break;
			case DefineEnum.HDCountryCode.TW:
				writer.WritePropertyName("country");
				writer.Write("tw");
				break;
			case DefineEnum.HDCountryCode.US:
				writer.WritePropertyName("country");
				writer.Write("us");
				break;
			}
		}

		writer.WriteObjectEnd();
		
		return sb.ToString();
	}
	
	public override void Receive (int nResultCode, string strResult, string strError)
	{
		if(nResultCode == -1 )
		{
			DataManager.instance.bSignFlag = true;
			return;
		}

		JsonData JD = JsonMapper.ToObject(strResult);
		Debug.Log("strResult : " + strResult );
		// result is read without a key check, unlike uuid and purchased.
		int nRet = int.Parse(JD["result"].ToString());
		if(nRet == 1)
		{
			DataManager.instance.marketURL = JD["marketURL"].ToString();
			DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.AppUpdatePopup, DefineEnum.PopupAddType.Overlap);
		}
		else if(nRet == 0)
		{
			DataManager.instance.bSignFlag = true;
			if(JD.Keys.Contains("uuid"))
			{
				if(string.IsNullOrEmpty(DataManager.instance.UniqueID) || !DataManager.instance.UniqueID.Equals(JD["uuid"].ToString()))
				{
					DataManager.instance.UniqueID = JD["uuid"].ToString();

					PlayerPrefs.DeleteKey("UUID");
					PlayerPrefs.SetString("UUID", DataManager.instance.UniqueID);
					// Save writes the new id to disk right away instead of waiting for the app to
					// quit.
					PlayerPrefs.Save();
				}
			}

			if(JD.Keys.Contains("purchased") && int.Parse(JD["purchased"].ToString()) == 1)
				DataManager.instance.PurchaseFlag = true;
		}
		else
		{
			DataManager.instance.bSignFlag = true;
		}
	}
}
