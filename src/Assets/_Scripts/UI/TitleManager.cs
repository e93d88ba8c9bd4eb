/*
 * Runs the title screen. Start localizes the labels, picks and scales the title artwork by country
 * code, lines up the loading indicator and starts the title music. Update polls the shared
 * DataManager state: on Complete or Error, or after five seconds with no result, it signs in to
 * Google Play, registers a push token and schedules a local notification, then starts the button
 * coroutine. That coroutine waits for bSignFlag before showing the button. A touch calls
 * TouchNextScene, which shows the loading sprite and loads the "Main" scene after a three-second
 * wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using DefineEnum;
using HDTextLanguage;
using System;
using HDNetwork;
using SA.Common.Pattern;
using DormeBex;

public class TitleManager : MonoBehaviour
{
	/// <summary>
	/// Guards TouchNextScene so that repeated taps start the scene load only once.
	/// </summary>
	bool NextSceneFlag			= false;
	public GameObject	ButtonSprite;
	public GameObject	ButtonCollider;
	public UI2DSprite	TitleSprite;
	public UI2DSprite	TouchSprite;
	public UILabel		WarningMessageLabel;
	public UILabel		BackupStartButtonLabel;
	/// <summary>
	/// Seconds since Start, compared against the five-second fallback in Update.
	/// </summary>
	float delayTime;
	/// <summary>
	/// Set by every path that runs the post-login steps, so the timeout fallback fires at most
	/// once.
	/// </summary>
	bool pathComplete;
	public GameObject	LoadinSprite;
	public UISprite		LoadingCharSprite;
	public TweenPosition LoadingSpriteTweenPos;

	void Start()
	{
		TextManager.instance.SetFont(WarningMessageLabel);
		TextManager.instance.SetFont(BackupStartButtonLabel);
		BackupStartButtonLabel.text 	= TextManager.instance.GetText("BackUpFileLoadButtonText");

		if(WarningMessageLabel != null)
		{
			WarningMessageLabel.text = TextManager.instance.GetText("Popup_ExitTitle");
		}

		// Japan is matched by either the enum or the string code set through GetCountryCode. Other
		// non-KR regions get the English artwork. KR keeps the sprites assigned in the scene and
		// is only rescaled.
		if(DataManager.instance.m_eCountryCode == HDCountryCode.JP || DataManager.instance.mCountryCode.Equals("JP"))
		{
			TitleSprite.sprite2D = Resources.Load("Sprite/title_jp",typeof(Sprite)) as Sprite;
			// MakePixelPerfect resets the widget to the sprite's native size, so the multipliers
			// below apply to that size. For example, a 400-wide title with FixedRatio 1 becomes
			// 520 here, or 560 in the KR branch, with the int cast truncating.
			TitleSprite.MakePixelPerfect();
			TouchSprite.sprite2D = Resources.Load("Sprite/ui_title_3_en",typeof(Sprite)) as Sprite;
			TouchSprite.MakePixelPerfect();
			TitleSprite.transform.localPosition = 	Util.instance.UserToNguiPosition(new Vector3(360.0f,1030.0f,0.0f));
			TitleSprite.width					=	(int) (TitleSprite.width * 1.3f * Util.instance.FixedRatio);
			TitleSprite.height					=	(int) (TitleSprite.height * 1.3f * Util.instance.FixedRatio);
			TouchSprite.transform.localPosition = 	Util.instance.UserToNguiPosition(new Vector3(360.0f,250.0f,0.0f));
			TouchSprite.width					=	(int) (TouchSprite.width * 1.2f * Util.instance.FixedRatio);
			TouchSprite.height					=	(int) (TouchSprite.height * 1.2f * Util.instance.FixedRatio);

		}
		else if(DataManager.instance.m_eCountryCode != HDCountryCode.KR)
		{
			TitleSprite.sprite2D = Resources.Load("Sprite/ui_title_2_en",typeof(Sprite)) as Sprite;
			TitleSprite.MakePixelPerfect();
			TouchSprite.sprite2D = Resources.Load("Sprite/ui_title_3_en",typeof(Sprite)) as Sprite;
			TouchSprite.MakePixelPerfect();
			TitleSprite.transform.localPosition = 	Util.instance.UserToNguiPosition(new Vector3(360.0f,1030.0f,0.0f));
			TitleSprite.width					=	(int) (TitleSprite.width * 1.3f * Util.instance.FixedRatio);
			TitleSprite.height					=	(int) (TitleSprite.height * 1.3f * Util.instance.FixedRatio);
			TouchSprite.transform.localPosition = 	Util.instance.UserToNguiPosition(new Vector3(360.0f,250.0f,0.0f));
			TouchSprite.width					=	(int) (TouchSprite.width * 1.2f * Util.instance.FixedRatio);
			TouchSprite.height					=	(int) (TouchSprite.height * 1.2f * Util.instance.FixedRatio);
		}
		else
		{
			TitleSprite.MakePixelPerfect();
			TouchSprite.MakePixelPerfect();
			TitleSprite.transform.localPosition = 	Util.instance.UserToNguiPosition(new Vector3(360.0f,1000.0f,0.0f));
			TitleSprite.width					=	(int) (TitleSprite.width * 1.4f * Util.instance.FixedRatio);
			TitleSprite.height					=	(int) (TitleSprite.height * 1.4f * Util.instance.FixedRatio);
			TouchSprite.transform.localPosition = 	Util.instance.UserToNguiPosition(new Vector3(360.0f,250.0f,0.0f));
			TouchSprite.width					=	(int) (TouchSprite.width * 1.0f * Util.instance.FixedRatio);
			TouchSprite.height					=	(int) (TouchSprite.height * 1.0f * Util.instance.FixedRatio);
		}

		HDNative.NativeManager.instance.CountryCodeInit();
		HDNative.NativeManager.instance.GetPackageInstalled();

		delayTime = 0;
		// Puts the character at the bar's left edge: x = -(bar width / 2) - (char width / 2). A
		// 200-wide bar and a 40-wide character give -120. The tween starts from the same point.
		LoadingCharSprite.transform.localPosition = new Vector3(-LoadinSprite.GetComponent<UISprite>().width * 0.5f - LoadingCharSprite.width * 0.5f,0f,0f);
		LoadingSpriteTweenPos.from = new Vector3(-LoadinSprite.GetComponent<UISprite>().width * 0.5f - LoadingCharSprite.width * 0.5f,0f,0f);
		PopupManager.instance.PopupSetting();
		HDSound.SoundManager.instance.Initialize();
		HDSound.SoundManager.instance.PlayBGM(HDSound.eSound.TitleBGM);

	}

	/// <summary>
	/// Polls every frame until UniqueID is non-empty, then sets eNextState to Complete for Update
	/// to act on.
	/// </summary>
	IEnumerator TokenWaitProcess()
	{
		while(string.IsNullOrEmpty(DataManager.instance.UniqueID))
		{
			yield return null;
		}
		DataManager.instance.eNextState = NextEnum.Complete;
	}

	/// <summary>
	/// A null or empty code is ignored, so the previously stored string stays.
	/// </summary>
	public void GetCountryCode(string CC)
	{
		if(!string.IsNullOrEmpty(CC))
		{
			DataManager.instance.mCountryCode = CC;
		}
	}

	/// <summary>
	/// Callers clear bSignFlag first, so the button stays hidden and untouchable until something
	/// sets the flag again. It then pulses without end.
	/// </summary>
	IEnumerator TouchSpriteAnimationStart()
	{
		float lateTime = 0;
		bool isActiveFlag = true;
		ButtonSprite.SetActive(false);
		ButtonCollider.SetActive(false);
		float percent = 0.0f;
		while(!DataManager.instance.bSignFlag)
		{
			yield return null;
		}
		ButtonSprite.SetActive(true);
		ButtonCollider.SetActive(true);
		while(true)
		{
			lateTime += Time.fixedDeltaTime;
			if(isActiveFlag)
			{

				percent = lateTime / 1.5f;
				// Phase one stretches x from 1.0 to 1.1 while y shrinks from 1.1 to 1.0. At
				// lateTime 0.75, percent is 0.5 and the scale is (1.05, 1.05).
				ButtonSprite.transform.localScale = new Vector3(1.0f + (percent * 0.1f),1.1f - (0.1f * percent),0);
				if(lateTime >= 1.5f)
				{
					isActiveFlag = false;
					lateTime = 0f;
					// Snaps to the exact end scale, because lateTime can pass 1.5 by part of a
					// step.
					ButtonSprite.transform.localScale = new Vector3(1.1f,1.0f,0);
				}
			}
			else
			{
				percent = lateTime / 1.5f;
				ButtonSprite.transform.localScale = new Vector3(1.1f - (percent * 0.1f),1.0f + (0.1f * percent),0);
				if(lateTime >= 1.5f)
				{
					isActiveFlag = true;
					lateTime = 0f;
					ButtonSprite.transform.localScale = new Vector3(1.0f,1.1f,0);
				}
			}
			yield return null;

		}
	}

	void Update()
	{	
		// Back key: ignored while the indicator is up. Otherwise the exit popup opens only if no
		// open popup handled the key.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				if(Indicator.instance.m_bIndicatorFlag)
				{
					return;
				}
				else
				{
					bool backKeyCheck = DormeBex.PopupManager.instance.AndroidBackKeyPopupCheck();
					if(!backKeyCheck)
					{
						DormeBex.PopupManager.instance.CreatePopup(PopupType.ExitPopup,PopupAddType.Overlap);
					}
				}
			}
		}

		// The state is reset to None at the end of this branch so it runs once rather than every
		// frame.
		if(DataManager.instance.eNextState == NextEnum.Complete)
		{
			pathComplete = true;
			HDSocial.SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
			DataManager.instance.bSignFlag = false;
			StartCoroutine(TouchSpriteAnimationStart());
			DataManager.instance.UniqueID = PlayerPrefs.GetString("UUID", string.Empty);
			HDNetwork.NetworkManager.instance.Web_Request(new Web_RegistPushToken(null), false);

			// The integer Random.Range excludes 3, so the key is LocalNotification_0, _1 or _2.
			string langString = "LocalNotification_" + UnityEngine.Random.Range(0,3);

				SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();

				// Cancelling first leaves a single pending reminder, due 86400 seconds (one day)
				// from now.
				SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(TextManager.instance.GetText("TitleText"), TextManager.instance.GetText(langString),86400);
			DataManager.instance.eNextState = DefineEnum.NextEnum.None;
		}
		else if(DataManager.instance.eNextState == NextEnum.Error)
		{
			PathErrorNextProcess();
				DataManager.instance.eNextState = NextEnum.None;
		}
		delayTime += Time.deltaTime;
		// Fallback when neither Complete nor Error arrived within five seconds.
		if(pathComplete == false && delayTime >= 5f)
		{
			PathErrorNextProcess();
		}
	}

	/// <summary>
	/// Runs the same steps as the Complete branch of Update, without resetting eNextState.
	/// </summary>
	private void PathErrorNextProcess()
	{
			pathComplete = true;
			HDSocial.SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
			DataManager.instance.bSignFlag = false;
			StartCoroutine(TouchSpriteAnimationStart());
			DataManager.instance.UniqueID = PlayerPrefs.GetString("UUID", string.Empty);
			HDNetwork.NetworkManager.instance.Web_Request(new Web_RegistPushToken(null), false);
			string langString = "LocalNotification_" + UnityEngine.Random.Range(0,3);
			SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();

			SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(TextManager.instance.GetText("TitleText"), TextManager.instance.GetText(langString),86400);
	}

	public void TouchNextScene()
	{
		if(NextSceneFlag == false)
		{		
            LoadinSprite.SetActive(true);
            StartCoroutine("LoadGameScene");
			NextSceneFlag=true;
		}
	}
	
	/// <summary>
	/// Counts three seconds of frame time, then loads "Main" asynchronously, yielding each frame
	/// until it finishes.
	/// </summary>
	IEnumerator LoadGameScene()
	{
        float WaitTime = 0;
	    while (true)
        {
            WaitTime += Time.deltaTime;

            if (WaitTime >= 3)
            {
                break;
            }

            yield return null;
        }
		AsyncOperation sync = SceneManager.LoadSceneAsync ("Main");
		
		while (!sync.isDone) 
		{
			yield return true ;
		}
	}

	/// <summary>
	/// Opens the backup-load popup on top of any popup already shown.
	/// </summary>
	public void BackupFileStart()
	{
		PopupManager.instance.CreatePopup(PopupType.BackupLoadPopup, PopupAddType.Overlap);
	}
}
