/*
 * A popup with a localized continue button. ContinueButton only lifts the game pause through
 * DataManager and has no ClosePopup call.
 */
using UnityEngine;

public class ContinuePopup : DormeBex.PopupBase 
{
	public UILabel	ContinueLabel;

	protected override void InitializePopup()
	{
		m_MeObject				= this.gameObject;
		
		m_TweenPosition			= this.GetComponentInChildren<TweenPosition>();
		m_TweenRotation			= this.GetComponentInChildren<TweenRotation>();
		m_TweenScale			= this.GetComponentInChildren<TweenScale>();
		m_TweenAlpha			= this.GetComponentInChildren<TweenAlpha>();
		
		m_Panel					= this.GetComponent<UIPanel>();
		
		// This requires a child named BackgroundPanel: FindChild returns null when none exists,
		// and reading .gameObject from null then throws.
		BackgroundObject		= transform.FindChild("BackgroundPanel").gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		
		ContinueLabel.text		= HDTextLanguage.TextManager.instance.GetText("Common_Continue");

		HDTextLanguage.TextManager.instance.SetFont(ContinueLabel);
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

	public void ContinueButton()
	{
		// This resumes the game but leaves the popup open, because no ClosePopup call follows.
		DataManager.instance.GamePause(false);
	}
}
