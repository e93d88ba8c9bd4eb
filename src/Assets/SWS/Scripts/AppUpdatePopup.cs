/*
 * Shows a localized update prompt with two buttons, built on the shared popup base. Setup caches
 * the tweens, the panel and the background child, picks the Scale2 appear animation and fills the
 * three labels from the text manager. The OK handler opens the store address held by the data
 * manager and then quits the app. The cancel handler only closes the popup, and both handlers set
 * the same data manager flag first.
 */
using UnityEngine;

public class AppUpdatePopup : DormeBex.PopupBase
{
	public UILabel MainText;
	public UILabel OkLabel;
	public UILabel CancelLabel;
	
	protected override void InitializePopup()
	{
		m_MeObject = this.gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
		
		m_Panel = GetComponent<UIPanel>();
		
		// FindChild must find a child named BackgroundPanel, because .gameObject is read straight
		// from its result and a missing child would throw here.
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;
		
		SetAppearAnimationType( DefineEnum.PopupAnimationType.Scale2 );

		
		MainText.text = HDTextLanguage.TextManager.instance.GetText("Popup_NewUpdateText");
		HDTextLanguage.TextManager.instance.SetFont( MainText );

		OkLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		HDTextLanguage.TextManager.instance.SetFont( OkLabel );
		
		CancelLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");
		HDTextLanguage.TextManager.instance.SetFont( CancelLabel );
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

	public void UpdateGoGo()
	{
		Application.OpenURL( DataManager.instance.marketURL );
		// Both handlers set this flag, so it ends up true whichever button the player presses.
		DataManager.instance.bSignFlag = true;
		Application.Quit();
	}

	public void Cancel()
	{
		DataManager.instance.bSignFlag = true;
		ClosePopup();

	}
}
