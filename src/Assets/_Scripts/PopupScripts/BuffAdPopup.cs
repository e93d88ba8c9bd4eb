/*
 * Offers a rewarded ad in exchange for the buff named by DataManager.instance.m_eNowBuffType.
 * InitializePopup builds the text for that buff, and ViewAd shows the ad, checking the wait time
 * first outside KR. OnAdsShowBuffResultCallback records the view, logs the buff, calls UseBuffItem
 * and closes on success, or shows a failure popup. It clears AdPlayFlag in both cases.
 */
using UnityEngine;
using System;

public class BuffAdPopup : DormeBex.PopupBase 
{
	public	UILabel			TextLabel;
	public	UILabel			CloseLabel;
	public	UILabel			ShowADLabel;
	

	
	protected override void InitializePopup()
	{
		m_MeObject			= this.gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		
		// Each case puts a buff name text into the BuffAddText1 or BuffAddText2 template. A buff
		// type with no case leaves TextLabel as it was.
		switch(DataManager.instance.m_eNowBuffType)
		{
		case DefineEnum.StoreBuffType.AutoSkill:
			TextLabel.text	= string.Format(HDTextLanguage.TextManager.instance.GetText("BuffAddText1"), string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_BuffAd_buffText1")));
			break;
		case DefineEnum.StoreBuffType.AutoSword:
			TextLabel.text	= string.Format(HDTextLanguage.TextManager.instance.GetText("BuffAddText2"), string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_BuffAd_buffText2")));
			break;
		case DefineEnum.StoreBuffType.AutoHeal:
			TextLabel.text	= string.Format(HDTextLanguage.TextManager.instance.GetText("BuffAddText1"), string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_BuffAd_buffText3")));
			break;
		case DefineEnum.StoreBuffType.GameSpeed:
			TextLabel.text	= string.Format(HDTextLanguage.TextManager.instance.GetText("BuffAddText2"), string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_BuffAd_buffText4")));
			break;
		case DefineEnum.StoreBuffType.Gold:
			TextLabel.text	= string.Format(HDTextLanguage.TextManager.instance.GetText("BuffAddText2"), string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_BuffAd_buffText5")));
			break;
		}
		CloseLabel.text		= HDTextLanguage.TextManager.instance.GetText("Common_Close");
		HDTextLanguage.TextManager.instance.SetFont(CloseLabel);
		ShowADLabel.text	= HDTextLanguage.TextManager.instance.GetText("TreasurePopup_ButtonText2");
		HDTextLanguage.TextManager.instance.SetFont(ShowADLabel);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
	}
	
	protected override void StartPopup()
	{
	}
	
	protected override void EnablePopup()
	{
	}
	
	protected override void DisablePopup()
	{
	}
	
	protected override void UpdatePopup()
	{
	}
	
	protected override void LateUpdatePopup()
	{
	}
	
	public void ViewAd()
	{
		// In KR the ad is offered without the wait check. Elsewhere, getAdViewPossibleFlag must be
		// true first.
		if(DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
		{
			AdsManager	adsManager			= AdsManager.Instance;
			
			// When ShowAd returns false the ad did not start and AdPlayFlag stays as it was. On
			// true the flag is set, and the callback clears it.
			bool		showADSuccessFlag	= adsManager.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowBuffResultCallback);
			
			if(showADSuccessFlag == false)
			{
				DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADImpossible"), DefineEnum.PopupAddType.Overlap);
			}
			else
			{
				DataManager.instance.AdPlayFlag	= true;
			}
		}
		else
		{
			if(DataManager.instance.getAdViewPossibleFlag() == true)
			{
				AdsManager	adsManager			= AdsManager.Instance;
				
				bool		showADSuccessFlag	= adsManager.ShowAd(AdsManager.ADProducts.DontCare, OnAdsShowBuffResultCallback);
				
				if(showADSuccessFlag == false)
				{
					DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADImpossible"), DefineEnum.PopupAddType.Overlap);
				}
				else
				{
					DataManager.instance.AdPlayFlag	= true;
				}
			}
			else
			{
				// 광고 시청이 불가능한 경우 토스트 팝업으로 시간 출력				
				TimeSpan	tempSpan		= TimeSpan.FromSeconds(DataManager.instance.getAdWaitMinTime());
				
				// getAdWaitMinTime is read as seconds, and only the Minutes and Seconds parts are
				// shown. For 3725 seconds (1 h 2 min 5 s) the text gets 2 and 5.
				DormeBex.PopupManager.instance.CreateTextPopup(string.Format(HDTextLanguage.TextManager.instance.GetText("Ad_TimeLImitText"), tempSpan.Minutes, tempSpan.Seconds), DefineEnum.PopupAddType.Overlap);
			}
		}

	}
	
	/// <summary>
	/// finished tells whether the ad was watched to the end. setAdLimitTime receives the current
	/// buff type as its int value.
	/// </summary>
	private void OnAdsShowBuffResultCallback(bool finished)
	{
		/* 광고 시청이 완료되었을시 */
		if(finished == true)
		{
			// 광고 시청 시간 기록
			DataManager.instance.setAdLimitTime((int)DataManager.instance.m_eNowBuffType);

			// 광고시청 업적 증가
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.WatchAD);

			// 버프 아이템을 아이템 인터페이스에 부여
			switch(DataManager.instance.m_eNowBuffType)
			{
			case DefineEnum.StoreBuffType.AutoSword:
				// 자동 검 발사
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_AUTOATTACK, LogEventDetail.BUFF_PURCHASE_ADS);
				break;
			case DefineEnum.StoreBuffType.GameSpeed:
				// 가속
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_SPEED2X, LogEventDetail.BUFF_PURCHASE_ADS);
				break;
			case DefineEnum.StoreBuffType.AutoHeal:
				// 자동 치유
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_AUTOHEAL, LogEventDetail.BUFF_PURCHASE_ADS);
				break;
			case DefineEnum.StoreBuffType.Gold:
				// 골드 2배
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_GOLD2X, LogEventDetail.BUFF_PURCHASE_ADS);
				break;
			case DefineEnum.StoreBuffType.AutoSkill:
				// 자동 스킬
				HDLogger.Instance.Event(LogEventCategory.BUFF, LogEventItem.BUFF_AUTOSKILL, LogEventDetail.BUFF_PURCHASE_ADS);
				break;
			}
			
			// UseBuffItem runs for every buff type, including any type that has no logging case
			// above.
			DataManager.instance.UseBuffItem();
			
			// The popup closes only on success, so a failed ad leaves it open for another try.
			ClosePopup();
		}
		else
		{
			DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("ADFail"), DefineEnum.PopupAddType.Overlap);
		}
		
		// 광고 보는 플래그 끄기
		DataManager.instance.AdPlayFlag	= false;
	}
}
