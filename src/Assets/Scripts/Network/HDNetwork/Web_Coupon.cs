/*
 * Redeems a coupon code with the server and grants what the server returns. Request sends the app
 * identity, game version, device id and couponText as JSON, so couponText must be set before the
 * request goes out. Receive hides the loading indicator. On result 1 it reads each optional reward
 * field, with absent fields left at 0, grants every positive amount through DataManager and adds
 * one localized line per grant to a message shown in a CouponTextPopup. Result -2 shows the
 * invalid-coupon popup and logs the code; any other result shows nothing.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class Web_Coupon : NetworkBase
{
	HDNetwork.NetworkCallBack callback = null;
	public int nScore = 0;
	/// <summary>
	/// The code to redeem. It is also logged unchanged when the server rejects it.
	/// </summary>
	public string couponText = "";
	/// <summary>
	/// Set only when the coupon moves the player to a wave, and handed to the popup as its
	/// ResetFlag.
	/// </summary>
	bool resetFlag = false;

	public Web_Coupon(HDNetwork.NetworkCallBack del)
	{
		callback = del;
	}

	public override string GetURL ()
	{
		return HDNetwork.NetworkManager.instance.DefaultURL + "sign/coupon";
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

		writer.WritePropertyName("CouponCode");
		writer.Write(couponText);
		
		writer.WriteObjectEnd();
		
		return sb.ToString();
	}
	
	public override void Receive (int nResultCode, string strResult, string strError)
	{
		Indicator.instance.SetIndicator(false);
		// On -1 the response body is not parsed.
		if(nResultCode == -1)
		{
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Common_NetworkError"), DefineEnum.PopupAddType.Overlap);
			return;
		}

		JsonData JD = JsonMapper.ToObject(strResult);
		// int.Parse throws FormatException if result is not an integer string, and the same holds
		// for every field read below.
		int nRet = int.Parse(JD["result"].ToString());
		if(nRet == 1)
		{
			StringBuilder sb = new StringBuilder();
			
			// Gold is parsed as a long, as are CPoint and BlackGold; every other field is an int.
			// For example, a reply with result 1 and Gold 500 leaves every other amount at 0, so
			// only the gold branch runs.
			long nGold = 0;
			if(JD.Keys.Contains("Gold"))
				nGold = long.Parse(JD["Gold"].ToString());
			int nMagicStone = 0;
			if(JD.Keys.Contains("MagicStone"))
				nMagicStone = int.Parse(JD["MagicStone"].ToString());
			int nSwordMaterial = 0;
			if(JD.Keys.Contains("SwordMaterial"))
				nSwordMaterial = int.Parse(JD["SwordMaterial"].ToString());
			int nArmorMaterial = 0;
			if(JD.Keys.Contains("ArmorMaterial"))
				nArmorMaterial = int.Parse(JD["ArmorMaterial"].ToString());
			int nShieldMaterial = 0;
			if(JD.Keys.Contains("ShieldMaterial"))
				nShieldMaterial = int.Parse(JD["ShieldMaterial"].ToString());
			int nHelmetMaterial = 0;
			if(JD.Keys.Contains("HelmetMaterial"))
				nHelmetMaterial = int.Parse(JD["HelmetMaterial"].ToString());
			
			int nAutoSkillBuff = 0;
			if(JD.Keys.Contains("AutoSkillBuff"))
				nAutoSkillBuff = int.Parse(JD["AutoSkillBuff"].ToString());
			int nAutoBlessBuff = 0;
			if(JD.Keys.Contains("AutoBlessBuff"))
				nAutoBlessBuff = int.Parse(JD["AutoBlessBuff"].ToString());
			int nAutoHealBuff = 0;
			if(JD.Keys.Contains("AutoHealBuff"))
				nAutoHealBuff = int.Parse(JD["AutoHealBuff"].ToString());
			int nGameSpeed = 0;
			if(JD.Keys.Contains("GameSpeed"))
				nGameSpeed = int.Parse(JD["GameSpeed"].ToString());
			int nGoldBuff = 0;
			if(JD.Keys.Contains("GoldBuff"))
				nGoldBuff = int.Parse(JD["GoldBuff"].ToString());
			int nWave = 0;
			if(JD.Keys.Contains("Wave"))
				nWave = int.Parse(JD["Wave"].ToString());
			
			int nRuneS = 0;
			if(JD.Keys.Contains("RuneS"))
				nRuneS = int.Parse(JD["RuneS"].ToString());
			int nRuneC = 0;
			if(JD.Keys.Contains("RuneC"))
				nRuneC = int.Parse(JD["RuneC"].ToString());
			int nRuneE = 0;
			if(JD.Keys.Contains("RuneE"))
				nRuneE = int.Parse(JD["RuneE"].ToString());
			int nRuneA = 0;
			if(JD.Keys.Contains("RuneA"))
				nRuneA = int.Parse(JD["RuneA"].ToString());
			int nRuneH = 0;
			if(JD.Keys.Contains("RuneH"))
				nRuneH = int.Parse(JD["RuneH"].ToString());
			
			int nTicket = 0;
			if(JD.Keys.Contains("BossTicket"))
				nTicket = int.Parse(JD["BossTicket"].ToString());

			long nConquerorPoint = 0;
			if(JD.Keys.Contains("CPoint"))
				nConquerorPoint = long.Parse(JD["CPoint"].ToString());
			
			long nBlackGold = 0;
			if(JD.Keys.Contains("BlackGold"))
				nBlackGold = long.Parse(JD["BlackGold"].ToString());

			int nNormalArtifactTicketCount = 0;
			if(JD.Keys.Contains("ArtiTicket"))
				nNormalArtifactTicketCount = int.Parse(JD["ArtiTicket"].ToString());
			int nBestArtifactTicketCount = 0;
			if(JD.Keys.Contains("ArtiBestTicket"))
				nBestArtifactTicketCount = int.Parse(JD["ArtiBestTicket"].ToString());

			// Zero or negative amounts are skipped, so they grant nothing and add no message line.
			// Each line formats the amount into its localized template, followed by a newline.
			if(nGold > 0)
			{
				DataManager.instance.StoreAndAchievAddGold(nGold);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_GoldText"), nGold));
				sb.Append("\n");
			}
			if(nMagicStone > 0)
			{
				DataManager.instance.AddMagicStone(nMagicStone, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_GemText"), nMagicStone));
				sb.Append("\n");
			}
			if(nSwordMaterial > 0)
			{
				// Materials go to drop item indices 0 for sword, 1 for armor, 2 for shield and 3
				// for helmet.
				DataManager.instance.AddDropItem(0, nSwordMaterial);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_WeaponMaterialText"), nSwordMaterial));
				sb.Append("\n");
			}
			if(nArmorMaterial > 0)
			{
				DataManager.instance.AddDropItem(1, nArmorMaterial);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_ArmorMaterialText"), nArmorMaterial));
				sb.Append("\n");
			}
			if(nShieldMaterial > 0)
			{
				DataManager.instance.AddDropItem(2, nShieldMaterial);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_ShieldMaterialText"), nShieldMaterial));
				sb.Append("\n");
			}
			if(nHelmetMaterial > 0)
			{
				DataManager.instance.AddDropItem(3, nHelmetMaterial);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_HelmetMaterialText"), nHelmetMaterial));
				sb.Append("\n");
			}

			if(nAutoSkillBuff > 0)
			{
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSkill, nAutoSkillBuff, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_BuffText1"), nAutoSkillBuff));
				sb.Append("\n");
			}
			if(nAutoBlessBuff > 0)
			{
				// The AutoBlessBuff field grants the AutoSword buff type.
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoSword, nAutoBlessBuff, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_BuffText2"), nAutoBlessBuff));
				sb.Append("\n");
			}
			if(nAutoHealBuff > 0)
			{
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.AutoHeal, nAutoHealBuff, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_BuffText3"), nAutoHealBuff));
				sb.Append("\n");
			}
			if(nGameSpeed > 0)
			{
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.GameSpeed, nGameSpeed, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_BuffText4"), nGameSpeed));
				sb.Append("\n");
			}
			if(nGoldBuff > 0)
			{
				DataManager.instance.UseBuffItem(DefineEnum.StoreBuffType.Gold, nGoldBuff, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_BuffText5"), nGoldBuff));
				sb.Append("\n");
			}

			if(nRuneS > 0)
			{
				DataManager.instance.AddRune(DefineEnum.RuneType.Speed, nRuneS, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_RuneText1"), nRuneS));
				sb.Append("\n");
			}
			if(nRuneC > 0)
			{
				DataManager.instance.AddRune(DefineEnum.RuneType.Critical, nRuneC, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_RuneText2"), nRuneC));
				sb.Append("\n");
			}
			if(nRuneE > 0)
			{
				DataManager.instance.AddRune(DefineEnum.RuneType.Escape, nRuneE, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_RuneText3"), nRuneE));
				sb.Append("\n");
			}
			if(nRuneA > 0)
			{
				DataManager.instance.AddRune(DefineEnum.RuneType.Attack, nRuneA, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_RuneText4"), nRuneA));
				sb.Append("\n");
			}
			if(nRuneH > 0)
			{
				DataManager.instance.AddRune(DefineEnum.RuneType.Heal, nRuneH, false);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_RuneText5"), nRuneH));
				sb.Append("\n");
			}

			if(nTicket > 0)
			{
				// Unlike the other grants here, the ticket call passes true as its second
				// argument.
				DataManager.instance.AddTicket(nTicket, true);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_TicketText"), nTicket));
				sb.Append("\n");
			}

			if(nConquerorPoint > 0)
			{
				DataManager.instance.addConquerorPoint(nConquerorPoint);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("Coupon_ConquerorPointText"), nConquerorPoint));
				sb.Append("\n");
			}

			if(nBlackGold > 0)
			{
				DataManager.instance.AddBlackGold(nBlackGold);
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CouponBlackGoldText"), nBlackGold));
				sb.Append("\n");
			}

			if(nNormalArtifactTicketCount > 0)
			{
				// Artifact tickets raise the free buy counts directly. The artifact button's new
				// mark is then recomputed from ArtifactBuyPossibleCheck so it counts the added
				// tickets.
				DataManager.instance.ArtifactBuyFreeCount += nNormalArtifactTicketCount;
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CouponNormalGambleTicket"), nNormalArtifactTicketCount));
				sb.Append("\n");
				DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.ARTIFACT, DataManager.instance.ArtifactBuyPossibleCheck());
			}
			if(nBestArtifactTicketCount > 0)
			{
				DataManager.instance.ArtifactBestBuyFreeCount += nBestArtifactTicketCount;
				sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText("CouponBestGambleTicket"), nBestArtifactTicketCount));
				sb.Append("\n");
				DataManager.instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.ARTIFACT, DataManager.instance.ArtifactBuyPossibleCheck());
			}

			// A blank line separates the grant list from the closing text, which is added even
			// when nothing was granted.
			sb.Append("\n");
			sb.Append(HDTextLanguage.TextManager.instance.GetText("Coupon_GetText"));
			if(nWave > 0)
			{
				// A wave reward moves play to that wave and makes it both the last played wave and
				// the highest revival wave. It then resets the story, marks the coupon story done,
				// clears NotSaveFlag and saves right away.
				DataManager.instance.GoGameWave(nWave);
				DataManager.instance.m_nLastPlayWave = nWave; 
				DataManager.instance.mHighRevivalWave = DataManager.instance.m_nLastPlayWave;
				DataManager.instance.Storyinitialize();
				DataManager.instance.CouponStoryComplete();
				
				DataManager.instance.NotSaveFlag = false;
				DataManager.instance.SaveDataFile();

				// The popup gets this as ResetFlag, together with the reboot notice added just
				// below.
				resetFlag = true;

				sb.Append("\n\n");
				sb.Append(HDTextLanguage.TextManager.instance.GetText("Coupon_RebootText"));
			}

			// Any successful redemption also turns a pending PrebookNetworkFlag into PrebookFlag
			// and saves again.
			if(DataManager.instance.PrebookNetworkFlag == true)
			{
				DataManager.instance.PrebookNetworkFlag = false;
				DataManager.instance.PrebookFlag = true;

				DataManager.instance.SaveDataFile();
			}
			// This local couponText hides the string field only inside this block; the failure log
			// below still reads the field.
			GameObject couponText = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.CouponTextPopup, DefineEnum.PopupAddType.Overlap);
			couponText.GetComponent<CouponTextPopup>().TextSetting(sb.ToString());
			couponText.GetComponent<CouponTextPopup>().ResetFlag = resetFlag;
		}
		else if(nRet == -2)
		{
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Coupon_NotCouponText"), DefineEnum.PopupAddType.Overlap);
			HDLogger.Instance.Event(LogEventCategory.COUPON, LogEventItem.COUPON_FAILED, couponText, 0);
		}
	}
}
