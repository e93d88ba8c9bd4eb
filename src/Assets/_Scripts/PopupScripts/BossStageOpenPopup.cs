/*
 * A notice that the boss battle is available. It pauses the game while open. DeleteMethod, reached
 * from the OK button, then passes the OK label's object to CreateOpenTicket, resumes the game and
 * closes the popup.
 */
using UnityEngine;

public class BossStageOpenPopup : DormeBex.PopupBase 
{
	public	UILabel			TextLabel;
	public	UILabel			OkLabel;
	
	private bool			bEnjoyfulFlag 	= false;
	
	protected override void InitializePopup()
	{
		m_MeObject			= this.gameObject;
		
		m_TweenPosition		= this.GetComponentInChildren<TweenPosition>();
		m_TweenRotation		= this.GetComponentInChildren<TweenRotation>();
		m_TweenScale		= this.GetComponentInChildren<TweenScale>();
		m_TweenAlpha		= this.GetComponentInChildren<TweenAlpha>();
		
		m_Panel				= this.GetComponent<UIPanel>();

		BackgroundObject	= transform.FindChild("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(OkLabel);		

		TextLabel.text			= HDTextLanguage.TextManager.instance.GetText("BossBattleAvailable");
		OkLabel.text			= HDTextLanguage.TextManager.instance.GetText("Common_Okay");

		// This pause is lifted by GamePause(false) in DeleteMethod.
		DataManager.instance.GamePause(true);

		DeleteDelegate			= DeleteMethod;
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
	
	public void ClickOKButton()
	{
		DeleteMethod();
	}
	
	public void DeleteMethod()
	{
		// The ticket is created before the pause is lifted and before the popup closes.
		DataManager.instance.CreateOpenTicket(OkLabel.gameObject);

		DataManager.instance.GamePause(false);

		ClosePopup();
	}
}
