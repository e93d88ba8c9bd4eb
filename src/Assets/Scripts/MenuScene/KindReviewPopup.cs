/*
 * A two-step rating prompt. The first Yes swaps in a second question. A second Yes opens the store
 * page, records that on DataManager and closes. No shows a follow-up text popup and closes. All
 * three labels get their font and localized text once, during initialization.
 */
using UnityEngine;

public class KindReviewPopup : DormeBex.PopupBase {

	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel CancelLabel;

	/// <summary>
	/// Starts false. The first Yes sets it, so the next Yes takes the store branch instead of
	/// showing the question again.
	/// </summary>
	bool bEnjoyfulFlag;

	protected override void InitializePopup ()
	{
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
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);

		TextLabel.text = HDTextLanguage.TextManager.instance.GetText("Review_q1");
		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Review_a1");
		CancelLabel.text = HDTextLanguage.TextManager.instance.GetText("Review_a2");

	}
	
	protected override void StartPopup ()
	{
		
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

		if(!bEnjoyfulFlag){
			bEnjoyfulFlag = true;
			TextLabel.text = HDTextLanguage.TextManager.instance.GetText("Review_q2");
		}else{
			// The store page is opened and m_bMarketGoFlag is set before the popup closes.
			Application.OpenURL("market://details?id=com.example.heroassassin");
			DataManager.instance.m_bMarketGoFlag = true;
			ClosePopup();
		}
	}

	public void ClickNoButton(){
		// The follow-up popup is created as an overlap while this popup still exists, and only
		// then does this one close.
		DormeBex.PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("Review_q3"), DefineEnum.PopupAddType.Overlap);
		ClosePopup();
	}
}
