/*
 * Pays a comeback gold reward for time spent away. StartPopup computes the amount from the minutes
 * between the NTP time and DataManager.ServerRealTime, caps it and shows it. Yes grants the gold,
 * hides the comeback button, clears the reward flag and closes. The banner button sends a web
 * request and opens a store page.
 */
using UnityEngine;

public class OfflineMoneyPopup : DormeBex.PopupBase {

	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel MoneyLabel;

	long nMoney;

	bool bEnjoyfulFlag;

	private string GoldFormat = "{0:#,##0}";

	public GameObject Banner;

	protected override void InitializePopup ()
	{
		Banner.SetActive (true);

		m_MeObject					= this.gameObject;
		m_TweenPosition				= GetComponentInChildren<TweenPosition>();
		m_TweenRotation				= GetComponentInChildren<TweenRotation>();
		m_TweenScale				= GetComponentInChildren<TweenScale>();
		m_TweenAlpha				= GetComponentInChildren<TweenAlpha>();
		m_Panel						= GetComponent<UIPanel>();
		BackgroundObject			= this.transform.FindChild("BackgroundPanel").gameObject;		
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);
		HDTextLanguage.TextManager.instance.SetFont(MoneyLabel);
		
	}
	
	protected override void StartPopup ()
	{
		// Elapsed time in minutes; it goes negative if ServerRealTime is later than the NTP time.
		float t = (float)(EvriRen.NTPClient.CurrentTime() - DataManager.instance.ServerRealTime).TotalMinutes;
		// The rate is 10% of m_nWaveInMaxGoldCount per minute. For example, 1000 and 30 minutes
		// give 3000.
		nMoney = (long)(DataManager.instance.m_nWaveInMaxGoldCount * 0.1f * t);
		// Capped at 600 minutes (10 × 60) of earnings, so with 1000 the cap is 60000.
		if(nMoney > DataManager.instance.m_nWaveInMaxGoldCount * 0.1f * 10 * 60) {
			nMoney = (long)(DataManager.instance.m_nWaveInMaxGoldCount * 0.1f * 10 *60);
		}
		TextLabel.text = HDTextLanguage.TextManager.instance.GetText("ComebackRewardText");
		// The format inserts thousands separators, so 60000 shows as 60,000.
		MoneyLabel.text = string.Format(GoldFormat, nMoney);
	}
	
	protected override void EnablePopup ()
	{
	}	
	
	protected override void DisablePopup ()
	{
	}	
	
	protected override	void	UpdatePopup()
	{
	}
	
	protected override void LateUpdatePopup ()
	{
	}
	
	
	public void ClickYesButton(){
		
		// Grants the amount computed in StartPopup, so StartPopup must have run before Yes.
		DataManager.instance.StoreAndAchievAddGold(nMoney);
		DataManager.instance.GM.ComebackGoldButton.SetActive(false);
		DataManager.instance.ComebackRewardFlag = false;
		ClosePopup();
	}

	public void ClickBannerButton() {
		string URL = "http://logger.example:8080/logger/event?appName=assassin&deviceId={";
		URL += DataManager.instance.UniqueID + "}&osType={and}&label=banner_herostores";
		HDNetwork.NetworkManager.instance.Web_DirectRequest(URL);
		Application.OpenURL("market://details?id=com.example.herostores");
	}
}
