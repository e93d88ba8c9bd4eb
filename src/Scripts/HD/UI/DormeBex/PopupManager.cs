/*
 * Opens, stacks and closes modal popups and lighter toast messages, all parented under one scene
 * object. A modal popup is loaded from Resources by type, instantiated and, directly or after the
 * current top popup finishes hiding or closing, handed to AddPopupObject. AddPopupObject gives it
 * the next render queue and panel depth and pushes it onto PopupList, whose last element is the
 * topmost popup. A dim background fades in for the first popup, and a touch-blocking object stays
 * active while popups are open. DeletePopup is called from outside when a popup closes: it removes
 * and destroys the popup and steps the depth counters back down. Toasts use their own depth
 * counters, which wrap around.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using DormeBex;

namespace DormeBex
{
/// <summary>
/// Singleton component reached through instance. PopupSetting must run before any popup is created,
/// because creation uses PopupParent, Bakcground and TouchBlockingObject.
/// </summary>
public class PopupManager : MonoBehaviour {


	/// <summary>
	/// Parent for every popup and toast. When it is not assigned in the inspector, PopupSetting
	/// finds it by name.
	/// </summary>
	public GameObject	PopupParent;
	/// <summary>
	/// Dimming sprite behind popups; BackgroundAction fades its alpha between 0 and 0.7.
	/// </summary>
	public UISprite		Bakcground;
	/// <summary>
	/// Incremented once per added modal popup and stamped onto PopupBase.PopupCreateNumber; toasts
	/// get the current value without incrementing it. Only PopupReset sets it back to 0.
	/// </summary>
	public int			PopupCreateTotalNumber		= 0 ;
	/// <summary>
	/// Render queue for the next modal popup: +50 per add, -50 per DeletePopup, never below 3501.
	/// Three popups get 3501, 3551 and 3601, leaving 3651; one delete brings it back to 3601.
	/// </summary>
	public int			PanelDepth					= 3501; 
	/// <summary>
	/// Panel depth for the next modal popup: +3 per add, -3 per DeletePopup, never below 15.
	/// </summary>
	public int			PopupCreateTotalPanelDepthNumber  = 15; 

	/// <summary>
	/// Render queue for the next toast, +2 per toast. Once it reaches 4050 both toast counters
	/// restart at 4001 and 55. Starting from 4001, the 25th toast uses 4049 and leaves 4051, so the
	/// 26th restarts at 4001 with depth 55.
	/// </summary>
	public int			ToastPanelDepth				= 4001; 
	public int			ToastCreateTotalPanelDepthNumber  = 55; 

	public GameObject	TouchBlockingObject;

	static PopupManager _instance;
	/// <summary>
	/// Open modal popups in creation order; only AddPopupObject adds to it. Popups hidden by a Push
	/// stay in it.
	/// </summary>
	List<GameObject>	PopupList;
	/// <summary>
	/// Holds only toasts from CreateToast. Mission and boss toasts are not added, so
	/// DeletePrevToast leaves them alone.
	/// </summary>
	List<GameObject>	ToastPopupList;

	/// <summary>
	/// Set at the start of CreatePopup and CreateTextPopup, and cleared by AddPopupObject and
	/// DeletePopup. While it is set, further creation requests are ignored. With Push or PrevDelete
	/// it stays set until the previous popup finishes its animation.
	/// </summary>
	public bool			PopupUseTouchImpossible;

	/// <summary>
	/// A field rather than a local, so a type with no case in the switch loads whatever path the
	/// previous call left here.
	/// </summary>
	string				PopupPath;


	/// <summary>
	/// Cleared to None by PopupReset; nothing else in this class reads it.
	/// </summary>
	public DefineEnum.EquipmentBuyPaymentType eEquipmentBuymethod;	 // 무기 구매 방식  현재 무기

	//Singletone
	public static PopupManager instance {
		// Returns the component already in the scene if there is one. Otherwise it creates a bare,
		// persistent one; that one has no scene references until PopupSetting finds them.
		// AddComponent runs Awake at once, so the lists exist before it is returned.
		get {
			if( _instance == null ) {
				_instance = FindObjectOfType<PopupManager>();
				if( _instance == null ) {
					GameObject go = new GameObject( "PopupManager" );
					DontDestroyOnLoad( go );
					_instance = go.AddComponent<PopupManager>();
				}
			}
			return _instance;
		}
	}


	/// <summary>
	/// Lists are created before PopupReset, because PopupReset clears PopupList.
	/// </summary>
	void Awake() {
		PopupList= new List<GameObject>();
		ToastPopupList = new List<GameObject>();
		PopupReset();
	}
	void Start () {
	}
	/// <summary>
	/// Restores the modal popup counters and forgets the list without destroying its objects. Toast
	/// counters and ToastPopupList are left untouched.
	/// </summary>
	public void PopupReset()
	{
		PopupCreateTotalNumber				= 0 ;
		PopupCreateTotalPanelDepthNumber	= 15; 
		PanelDepth							= 3501; 
		eEquipmentBuymethod = DefineEnum.EquipmentBuyPaymentType.None;
		PopupList.Clear ();
	}

	/// <summary>
	/// Looks up unassigned scene references by object name, then hides the background and disables
	/// touch blocking so the scene starts with no popup overlay.
	/// </summary>
	public void PopupSetting()
	{
		if( PopupParent == null)
		{
			PopupParent= GameObject.Find( "PopupParent");
		}
		if( TouchBlockingObject == null)
		{
			TouchBlockingObject = GameObject.Find("TouchBlocking");
		}
		if( Bakcground == null)
		{
			Bakcground= GameObject.Find( "PopupBackground" ).GetComponent<UISprite>() ;
		}

		Bakcground.alpha = 0f;
		TouchBlockingObject.SetActive( false );
	}

	/// <summary>
	/// Returns null without doing anything while another creation is pending. Otherwise it returns
	/// the new popup, which may not be on PopupList yet under Push or PrevDelete.
	/// </summary>
	public GameObject CreatePopup( DefineEnum.PopupType type , DefineEnum.PopupAddType AddType = DefineEnum.PopupAddType.Overlap )
	{
		if( PopupUseTouchImpossible )
		{
			return null;
		}

		PopupUseTouchImpossible = true;

		// Checked before the new popup is added, so the fade-in starts only when nothing is open
		// yet.
		if (PopupList.Count == 0)
		{
			StartCoroutine(BackgroundAction( true ) );
		}

		if (DataManager.instance.GM != null) DataManager.instance.GM.AutoNextOff ();

		// 팝업 불러오기
		switch( type )
		{
		case DefineEnum.PopupType.ExitPopup:				PopupPath = "Prefab/Popup/ExitPopup"; break;
		case DefineEnum.PopupType.TreasurePopup:			PopupPath = "Prefab/Popup/TreasurePopup"; break;
		case DefineEnum.PopupType.PreferencesPopup:			PopupPath = "Prefab/Popup/PreferencesPopup"; break;
		case DefineEnum.PopupType.PreferencesPopup2:		PopupPath = "Prefab/Popup/PreferencesPopup2"; break;
		case DefineEnum.PopupType.BuffAdPopup:				PopupPath = "Prefab/Popup/BuffAdPopup"; break;
		case DefineEnum.PopupType.FairyChangePopup:			PopupPath = "Prefab/Popup/FairyChangePopup"; break;
		case DefineEnum.PopupType.StoryPopup:				PopupPath = "Prefab/Popup/StoryPopup"; break;
		case DefineEnum.PopupType.ReviewPopup:				PopupPath = "Prefab/Popup/KindReviewPopup"; break;
		case DefineEnum.PopupType.EmailSendPopup:			PopupPath = "Prefab/Popup/EmailSendPopup"; break;
		case DefineEnum.PopupType.PlayRewardPopup:			PopupPath = "Prefab/Popup/PlayRewardPopup"; break;
		case DefineEnum.PopupType.GotoStorePopup:			PopupPath = "Prefab/Popup/GotoStorePopup"; break;
		case DefineEnum.PopupType.EquipAdPopup:				PopupPath = "Prefab/Popup/EquipAdPopup"; break;
		case DefineEnum.PopupType.CouponPopup:				PopupPath = "Prefab/Popup/CouponPopup"; break;
		case DefineEnum.PopupType.CheetPopup:				PopupPath = "Prefab/Popup/CheetPopup"; break;
		case DefineEnum.PopupType.EquipmentMaterialPopup:	PopupPath = "Prefab/Popup/EquipmentMaterialPopup"; break;
		case DefineEnum.PopupType.HudleRewardPopup:			PopupPath = "Prefab/Popup/HudleRewardPopup"; break;
		case DefineEnum.PopupType.PackagePopup:				PopupPath = "Prefab/Popup/PackagePopup"; break;
		case DefineEnum.PopupType.GoldBuyPopup:				PopupPath = "Prefab/Popup/GoldBuyPopup"; break;
		case DefineEnum.PopupType.SaveDataPopup:			PopupPath = "Prefab/Popup/SaveDataPopup"; break;
		case DefineEnum.PopupType.AppUpdatePopup:			PopupPath = "Prefab/Popup/AppUpdatePopup"; break;
		case DefineEnum.PopupType.ContinuePopup:			PopupPath = "Prefab/Popup/ContinuePopup"; break;
		case DefineEnum.PopupType.CouponTextPopup:			PopupPath = "Prefab/Popup/CouponTextPopup"; break;
		case DefineEnum.PopupType.BackupLoadPopup:			PopupPath = "Prefab/Popup/BackupLoadPopup"; break;
		case DefineEnum.PopupType.LanguagePopup:			PopupPath = "Prefab/Popup/LanguagePopup"; break;
		case DefineEnum.PopupType.RunePopup:				PopupPath = "Prefab/Popup/RunePopup"; break;
		case DefineEnum.PopupType.RuneBuyPopup:				PopupPath = "Prefab/Popup/RuneBuyPopup"; break;
		case DefineEnum.PopupType.ComebackMoneyPopup:		PopupPath = "Prefab/Popup/OfflineMoneyPopup"; break;
		case DefineEnum.PopupType.FairyUpgradePopup:		PopupPath = "Prefab/Popup/FairyUpgradePopup"; break;
		case DefineEnum.PopupType.BossStagePopup:			PopupPath = "Prefab/Popup/BossStagePopup"; break;
		case DefineEnum.PopupType.BossResultPopup:			PopupPath = "Prefab/Popup/BossResultPopup"; break;
		case DefineEnum.PopupType.BannerPopup:				PopupPath = "Prefab/Popup/BannerPopup"; break;
		case DefineEnum.PopupType.BossStageOpenPopup:		PopupPath = "Prefab/Popup/BossStageOpenPopup"; break;
		case DefineEnum.PopupType.InfinitePopup:			PopupPath = "Prefab/Popup/InfinitePopup"; break;
		case DefineEnum.PopupType.InfiniteStageOpenPopup:	PopupPath = "Prefab/Popup/InfiniteStageOpenPopup"; break;
		case DefineEnum.PopupType.MissionPopup:				PopupPath = "Prefab/Popup/MissionPopup"; break;
		case DefineEnum.PopupType.EvolutionPopup:			PopupPath = "Prefab/Popup/EvolutionPopup"; break;
		case DefineEnum.PopupType.RebornPopup:				PopupPath = "Prefab/Popup/RebornPopup"; break;
		case DefineEnum.PopupType.EvolutionPackagePopup:	PopupPath = "Prefab/Popup/EvolutionPackagePopup"; break;
		case DefineEnum.PopupType.VocPopup:					PopupPath = "Prefab/Popup/VOCPopup"; break;
		case DefineEnum.PopupType.StoryCompletePopup:		PopupPath = "Prefab/Popup/StoryCompletePopup"; break;
		case DefineEnum.PopupType.ArtifactPopup:			PopupPath = "Prefab/Popup/ArtifactPopup"; break;
		case DefineEnum.PopupType.ArtifactInfoPopup:		PopupPath = "Prefab/Popup/ArtifactInfoPopup"; break;
		case DefineEnum.PopupType.ArtifactGamblePopup:		PopupPath = "Prefab/Popup/ArtifactGamblePopup"; break;
		case DefineEnum.PopupType.ArtifactGamblePackagePopup:		PopupPath = "Prefab/Popup/ArtifactGamblePackagePopup"; break;
		case DefineEnum.PopupType.ArtifactPackagePopup:		PopupPath = "Prefab/Popup/ArtifactPackagePopup"; break;
		case DefineEnum.PopupType.QuestionPopup:			PopupPath = "Prefab/Popup/QuestionPopup"; break;
		}

		// The prefab must carry PopupBase and UIPanel components, because AddPopupObject and the
		// other methods read both.
		GameObject PopupObject = Instantiate(Resources.Load( PopupPath ) , new Vector3( 0, 0, 800) , transform.rotation) as GameObject;
		PopupObject.GetComponent<PopupBase>().ePopupType = type;

		// Overlap adds at once. PrevDelete waits for the top popup to finish closing, destroys it,
		// then adds. Push waits for the top popup to finish hiding and keeps it underneath. With
		// an empty list, all three add at once.
		switch( AddType )
		{
		case DefineEnum.PopupAddType.Overlap:			// 겹치기
			AddPopupObject( PopupObject );
			break;
		case DefineEnum.PopupAddType.PrevDelete:		// 종료하고 생성
			if( PopupList.Count != 0 )
			{
				StartCoroutine( DeleteAfterCreatePopup( PopupList[PopupList.Count-1] , PopupObject ) );
			}
			else
			{
				AddPopupObject( PopupObject );
			}
			break;
		case DefineEnum.PopupAddType.Push:				// 유지하고 생성
			if( PopupList.Count != 0 )
			{
				StartCoroutine( KeepAfterCreatePopup( PopupList[PopupList.Count-1]  , PopupObject )  );
			}
			else
			{
				AddPopupObject( PopupObject );
			}
			break;
		}


		// Enabled immediately, even when the add is deferred to a coroutine.
		TouchBlockingObject.SetActive( true );

		return PopupObject;
	}

	/// <summary>
	/// Fades over 0.25 s of real time, so Time.timeScale does not slow it. At 0.1 s a fade-in gives
	/// 0.7 × 0.4 = 0.28. The final assignment snaps to the exact end value, since the last frame
	/// stops short of 0.25 s. The sprite is activated in both directions and never deactivated
	/// here.
	/// </summary>
	IEnumerator BackgroundAction( bool isActive )
	{
		float lerptime = Time.realtimeSinceStartup;

		Bakcground.gameObject.SetActive( true );


		while( Time.realtimeSinceStartup-lerptime < 0.25f )
		{
			if( isActive )
			{
				Bakcground.alpha = 0.7f * ( (Time.realtimeSinceStartup - lerptime ) / 0.25f );	
			}
			else
			{
				Bakcground.alpha = 0.7f - ( 0.7f * ( (Time.realtimeSinceStartup - lerptime ) / 0.25f ) );	
			}
			yield return null;
		}

		if( isActive )
		{
			Bakcground.alpha = 0.7f;
		}
		else
		{
			Bakcground.alpha = 0f;
		}

	}
		
	/// <summary>
	/// Same flow as CreatePopup with a fixed prefab and a label. It does not set ePopupType, does
	/// not call AutoNextOff and returns nothing.
	/// </summary>
	public void CreateTextPopup( string Text, DefineEnum.PopupAddType AddType = DefineEnum.PopupAddType.Overlap)
	{
		if( PopupUseTouchImpossible )
		{
			return;
		}

		PopupUseTouchImpossible = true;

		if (PopupList.Count == 0)
		{
			StartCoroutine(BackgroundAction( true ) );
		}

		GameObject PopupObject = Instantiate(Resources.Load( "Prefab/Popup/TextPopup" ) , new Vector3( 0, 0, 800) , transform.rotation) as GameObject;
		PopupObject.GetComponent<TextPopup>().TextLabel.text = Text;


		switch( AddType)
		{
		case DefineEnum.PopupAddType.Overlap:			// 겹치기
			AddPopupObject( PopupObject );
			break;
		case DefineEnum.PopupAddType.PrevDelete:		// 종료하고 생성
			if( PopupList.Count != 0 )
			{
				StartCoroutine( DeleteAfterCreatePopup( PopupList[PopupList.Count-1] , PopupObject ) );
			}
			else
			{
				AddPopupObject( PopupObject );
			}
			break;
		case DefineEnum.PopupAddType.Push:				// 유지하고 생성
			if( PopupList.Count != 0 )
			{
				StartCoroutine( KeepAfterCreatePopup( PopupList[PopupList.Count-1]  , PopupObject )  );
			}
			else
			{
				AddPopupObject( PopupObject );
			}
			break;
		}

		TouchBlockingObject.SetActive( true );
	}

	/// <summary>
	/// Toasts skip the creation flag, the background fade and touch blocking, so any number can be
	/// shown at once.
	/// </summary>
	public void CreateToast( string msg)
	{
		GameObject PopupObject = Instantiate(Resources.Load( "Prefab/Popup/ToastPopup" ) , new Vector3( 0, 0, 800) , transform.rotation) as GameObject;
		PopupObject.GetComponent<ToastPopup>().TextLabel.text = msg;
		AddToastObject( PopupObject);
	}

	/// <summary>
	/// Destroys only toasts tracked in ToastPopupList. It does not reset the toast depth counters.
	/// </summary>
	public void DeletePrevToast()
	{
		for (int i = 0; i < ToastPopupList.Count; i++)
		{
			Destroy (ToastPopupList [i].gameObject);
		}
		ToastPopupList.Clear ();
	}

	public void CreateMissionRewardToast( DefineStruct.SpecialMissionInfo SMI)
	{
		GameObject PopupObject = Instantiate(Resources.Load( "Prefab/Popup/MissionRewardPopup" ) , new Vector3( 0, 0, 800) , transform.rotation) as GameObject;
		PopupObject.GetComponent<MissionRewardPopup>().RewardSetting( SMI );
		AddMissionObject( PopupObject);
	}

	public void CreateBossToast( string msg1 , string msg2)
	{
		GameObject PopupObject = Instantiate(Resources.Load( "Prefab/Popup/BossToastPopup" ) , new Vector3( 0, 0, 800) , transform.rotation) as GameObject;
		PopupObject.GetComponent<BossToastPopup>().TextLabel1.text = msg1;
		PopupObject.GetComponent<BossToastPopup>().TextLabel2.text = msg2;
		AddBossToastObject( PopupObject);
	}

	/// <summary>
	/// Asks the previous popup to hide, then polls each frame until it reports m_bKeepCompleteFlag.
	/// The previous popup stays on PopupList under the new one. Until the flag appears, the new
	/// popup is not added and creation stays blocked.
	/// </summary>
	IEnumerator KeepAfterCreatePopup( GameObject PrevObject , GameObject createObject )
	{
		PrevObject.GetComponent<PopupBase>().KeepAndDeletePopup( false );

		while( true )
		{
			if( PrevObject.GetComponent<PopupBase>().m_bKeepCompleteFlag )
			{
				break;
			}
			yield return null;

		}
		AddPopupObject( createObject);
	}

	/// <summary>
	/// Waits for m_bDeletePossibleFlag, then removes and destroys the previous popup directly
	/// rather than through DeletePopup. Its depth slot is therefore not given back, and the new
	/// popup takes the next one.
	/// </summary>
	IEnumerator DeleteAfterCreatePopup( GameObject PrevObject , GameObject createObject  )
	{
		PrevObject.GetComponent<PopupBase>().KeepAndDeletePopup( true );

		while( true )
		{
			if( PrevObject.GetComponent<PopupBase>().m_bDeletePossibleFlag )
			{
				break;
			}
			yield return null;

		}

		PopupList.Remove( PrevObject );
		Destroy( PrevObject );
		AddPopupObject( createObject);

	}

	/// <summary>
	/// Asks every open popup to close. The fade-out starts only if exactly one popup is listed when
	/// this runs.
	/// </summary>
	public void CloseAllPopup()
	{
		for (int i = 0; i < PopupList.Count; i++)
		{
			PopupList [i].GetComponent<PopupBase> ().ClosePopup ();
		}
			
		DeleteBackgroundAnimation ();
		Bakcground.alpha = 0f;
	}

	// 외부에서 팝업 닫힘시 호출
	public void DeletePopup( GameObject gameObject)
	{
		// The list is shrunk before checks on the count; Destroy itself takes effect at the end of
		// the frame.
		PopupList.Remove( gameObject );
		Destroy ( gameObject );

		if( PopupList.Count == 0 )
		{
			// Only touch blocking is switched off here. The background fade-out comes from
			// DeleteBackgroundAnimation, which must be called while the closing popup is still
			// listed.
			TouchBlockingObject.SetActive( false );
		}
		else // 이전팝업 숨김관련
		{
			// The popup now on top is checked for the flag that KeepAfterCreatePopup waits on.
			// When that flag is set, its m_bShowInit flag is cleared.
			if( PopupList[PopupList.Count-1].GetComponent<PopupBase>().m_bKeepCompleteFlag )
			{
				PopupList[PopupList.Count-1].GetComponent<PopupBase>().m_bShowInit = false;
			}
		}

		// From 3551, 3551 - 50 = 3501 is at the floor, so the value is pinned to 3501. Extra
		// deletes therefore cannot push depths below the base.
		if( PanelDepth- 50 <= 3501 )
		{
			PanelDepth = 3501;
		}
		else
		{
			PanelDepth -= 50;
		}
		if( PopupCreateTotalPanelDepthNumber -(3) <= 15 )
		{
			PopupCreateTotalPanelDepthNumber = 15;
		}
		else
		{
			PopupCreateTotalPanelDepthNumber -= (3);
		}

		// Re-allows creation, even if a Push or PrevDelete coroutine is still waiting.
		PopupUseTouchImpossible = false;
	}
	/// <summary>
	/// Closes every listed popup of the given type, not just the first.
	/// </summary>
	public void DeleteSelectPopup( DefineEnum.PopupType ePopupType)
	{
		for (int i = 0; i < PopupList.Count; i++)
		{
			if (PopupList [i].GetComponent<PopupBase> ().ePopupType == ePopupType) {
				PopupList [i].GetComponent<PopupBase> ().ClosePopup ();
			}
		}
	}
	/// <summary>
	/// Looks only at modal popups on PopupList. Text popups carry whatever ePopupType their prefab
	/// holds.
	/// </summary>
	public bool IsActivePopup(DefineEnum.PopupType ePopupType )
	{
		for (int i = 0; i < PopupList.Count; i++)
		{
			if (PopupList [i].GetComponent<PopupBase> ().ePopupType == ePopupType) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Fades out only when exactly one popup remains, which means the caller runs this before that
	/// last popup is removed.
	/// </summary>
	public void DeleteBackgroundAnimation()
	{
		if( PopupList.Count == 1 )
		{
			StartCoroutine(BackgroundAction( false) );
		}
	}
	// 팝업 추가
	void AddPopupObject( GameObject popupObject)
	{
		// Reparenting keeps the world scale, so localScale is reset to one to match the parent's
		// space.
		popupObject.SetActive (true);
		PopupBase popupBase = popupObject.GetComponent<PopupBase>();

		popupObject.transform.parent = PopupParent.transform;
		popupObject.transform.localScale = Vector3.one;

		popupBase.PopupAnimationTypeSetting();


		// Counters are read before they are incremented, so this popup gets the current values and
		// the next popup gets the higher ones.
		popupBase.PopupCreateNumber = PopupCreateTotalNumber;

		// 팝업 패널 z 값 상승setting

		popupObject.GetComponent<UIPanel>().startingRenderQueue = PanelDepth;
		popupObject.GetComponent<UIPanel>().depth = PopupCreateTotalPanelDepthNumber;
		// Sorting order is fixed at 1 for every modal popup; stacking comes from the render queue
		// and depth set above.
		popupObject.GetComponent<UIPanel>().sortingOrder = 1;

	
		PopupCreateTotalNumber++;
		
		PanelDepth += 50;
		PopupCreateTotalPanelDepthNumber += 3;

		PopupList.Add( popupObject );
		// 팝업 추가 완료
		popupBase.m_bSettingComplete = true;
		PopupUseTouchImpossible = false;

		popupBase.CreateInitialize();

		// The popup's own background, if it has one, is shown only after setup is complete.
		if( popupBase.BackgroundObject != null )
		{
			popupBase.BackgroundObject.SetActive( true );
		}
	}



	// 팝업 추가
	void AddToastObject( GameObject toastObject)
	{
		// Like AddPopupObject but with the toast counters, which wrap and are never decremented.
		// It neither touches the creation flag nor increments PopupCreateTotalNumber.
		toastObject.SetActive (true);


		PopupBase toastBase = toastObject.GetComponent<PopupBase>();

		toastObject.transform.parent = PopupParent.transform;
		toastObject.transform.localScale = Vector3.one;

		toastBase.PopupAnimationTypeSetting();


		toastBase.PopupCreateNumber = PopupCreateTotalNumber;

		// 팝업 패널 z 값 상승setting

		if( ToastPanelDepth >= 4050 )
		{
			ToastPanelDepth = 4001;
			ToastCreateTotalPanelDepthNumber = 55;
		}

		// The wrap check above runs before these values are used, so a toast never gets a render
		// queue of 4050 or higher.
		toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
		toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;

		ToastCreateTotalPanelDepthNumber++;

		ToastPopupList.Add( toastObject );
		// 팝업 추가 완료
		ToastPanelDepth +=2;
		toastBase.CreateInitialize();
		toastBase.m_bSettingComplete = true;
	}

	void AddMissionObject( GameObject toastObject)
	{
		// Same as AddToastObject except the toast is not added to ToastPopupList, so
		// DeletePrevToast cannot remove it.
		toastObject.SetActive (true);


		PopupBase toastBase = toastObject.GetComponent<PopupBase>();

		toastObject.transform.parent = PopupParent.transform;
		toastObject.transform.localScale = Vector3.one;

		toastBase.PopupAnimationTypeSetting();


		toastBase.PopupCreateNumber = PopupCreateTotalNumber;

		// 팝업 패널 z 값 상승setting

		if( ToastPanelDepth >= 4050 )
		{
			ToastPanelDepth = 4001;
			ToastCreateTotalPanelDepthNumber = 55;
		}

		toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
		toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;

		ToastCreateTotalPanelDepthNumber++;

		ToastPanelDepth +=2;
		toastBase.CreateInitialize();
		toastBase.m_bSettingComplete = true;
	}

	void AddBossToastObject( GameObject toastObject)
	{
		// Same as AddMissionObject: boss toasts share the toast counters but are not tracked in a
		// list.
		toastObject.SetActive (true);


		PopupBase toastBase = toastObject.GetComponent<PopupBase>();

		toastObject.transform.parent = PopupParent.transform;
		toastObject.transform.localScale = Vector3.one;

		toastBase.PopupAnimationTypeSetting();


		toastBase.PopupCreateNumber = PopupCreateTotalNumber;

		// 팝업 패널 z 값 상승setting

		if( ToastPanelDepth >= 4050 )
		{
			ToastPanelDepth = 4001;
			ToastCreateTotalPanelDepthNumber = 55;
		}

		toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
		toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;

		ToastCreateTotalPanelDepthNumber++;

		ToastPanelDepth +=2;
		toastBase.CreateInitialize();
		toastBase.m_bSettingComplete = true;
	}

	/// <summary>
	/// Forwards the back key to the topmost popup. It returns true when a popup took it and false
	/// when none is open, so the caller can handle the key itself.
	/// </summary>
	public bool AndroidBackKeyPopupCheck()
	{
		if( PopupList.Count != 0 )
		{
			PopupList[PopupList.Count-1].GetComponent<PopupBase>().AndroidBackKeyPopup();
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 생성된 팝업 갯수 반환
	/// </summary>
	public int PopupOpenCount()
	{
		// Includes popups hidden under a Push, not just the visible one.
		return PopupList.Count;
	}
}
}
