/*
 * Shows the popup for a timed play reward: the reward that can be claimed now, icons for up to
 * three later rewards, and a countdown until the current one can be claimed. All reward data and
 * timing come from DataManager, which this class reads but never advances itself. During setup the
 * game is paused and the popup either marks the reward as claimable or starts a per-frame
 * countdown coroutine that switches to the claimable state when time runs out. A claim hands the
 * reward to DataManager, then redraws for the next reward or shows the completed state. Exit
 * resumes the game and closes the popup through the base class.
 */
using HDTextLanguage;
using DormeBex;
using UnityEngine;
using System.Collections;
using System;

public class PlayRewardPopup : DormeBex.PopupBase {
	/// <summary>
	/// Two-digit, zero-padded minutes and seconds; for example, 2 and 5 format as "02:05".
	/// </summary>
	private string TimeFormat = "{0:d2}:{1:d2}";

	public UILabel NowRewardTextTimeLabel;
	public UILabel NowRewardTimeLabel;
	public UILabel NowRewardGetLabel;
	public UILabel NowRewardLabel;

	public UILabel NextRewardTextLabel;

	public UILabel PlayRewardTimeLabel;
	public UILabel PlayRewardTimeTextLabel;
	public UISprite NowRewardSprite;
	/// <summary>
	/// Icons for the upcoming rewards, indexed by upcoming slot minus one. NextSetting writes
	/// indexes 0 to 2, so at least three entries are needed.
	/// </summary>
	public UISprite[] NextRewardSprite;
	public UILabel NextRewardTitleTextLabel;
	/// <summary>
	/// Backgrounds for the three upcoming slots. Only the all-complete branch of GetButtonClick
	/// uses them, and it hides indexes 0, 1 and 2.
	/// </summary>
	public UISprite[] NextRewardBackgroundSprite;

	public GameObject CompleteButton;
	public GameObject GetButton;

	/// <summary>
	/// Cached in InitializePopup. The PlayReward coroutine reads through this field, so it must be
	/// assigned before that coroutine starts.
	/// </summary>
	private DataManager DM;
	/// <summary>
	/// Gates GetButtonClick. It is true only once the current reward's play time has been passed,
	/// and a claim clears it before anything else runs.
	/// </summary>
	private bool bRewardPossibleFlag;
	private bool bRewardGetWaitFlag;
	//Banner
	public GameObject Banner;
	/// <summary>
	/// Runs from the base Awake, which sets the animation type to UpDown just before calling this.
	/// Calling SetAppearAnimationType here is therefore what makes the popup use Scale2.
	/// </summary>
	protected override void InitializePopup() {
		DM = DataManager.instance;
    	Banner.SetActive (true);
		// The base DeletePossible passes m_MeObject to PopupManager.DeletePopup, so without this
		// line, closing would not remove this object.
		m_MeObject = gameObject;
		SetAppearAnimationType (DefineEnum.PopupAnimationType.Scale2);
		bRewardPossibleFlag = false;
		HDLogger.Instance.Event (LogEventCategory.PLAY_REWARD, LogEventItem.NONE, LogEventDetail.NONE, 0);
		NextRewardTitleTextLabel.text = TextManager.instance.GetText ("Popup_PlayReward_NextText");
		NowRewardGetLabel.text = TextManager.instance.GetText ("Popup_PlayReward_GetText");
		PlayRewardTimeTextLabel.text = TextManager.instance.GetText ("Popup_PlayReward_WaitTimeText");
		// The comparison is strict. When PlayRewardTime equals nPlayTime, the else branch runs,
		// and the coroutine's loop fails its first check, so the popup reaches the same claimable
		// state one step later.
		if (DataManager.instance.PlayRewardTime > DataManager.instance.NowPlayRewardData (0).nPlayTime) {
			TextInit ();
			NowRewardGetLabel.gameObject.SetActive (true);
			PlayRewardTimeTextLabel.gameObject.SetActive (false);
			NowRewardTextTimeLabel.gameObject.SetActive (false);
			NowRewardTimeLabel.gameObject.SetActive (false);
			bRewardPossibleFlag = true;
		} else {
			TextInit ();
			NowRewardGetLabel.gameObject.SetActive (false);
			PlayRewardTimeTextLabel.gameObject.SetActive (true);
			NowRewardTextTimeLabel.gameObject.SetActive (true);
			NowRewardTimeLabel.gameObject.SetActive (true);
			NowRewardTextTimeLabel.text = TextManager.instance.GetText ("Popup_PlayReward_Text");
			// The coroutine is found by its name string, so renaming the PlayReward method also
			// requires changing this string.
			StartCoroutine ("PlayReward");
		}
		// Paused for as long as the popup is open; Exit makes the matching GamePause(false) call.
		DataManager.instance.GamePause (true);
		TextManager.instance.SetFont (NowRewardTextTimeLabel);
		TextManager.instance.SetFont (NowRewardTimeLabel);
		TextManager.instance.SetFont (NowRewardGetLabel);
		TextManager.instance.SetFont (NowRewardLabel);
		TextManager.instance.SetFont (NextRewardTextLabel);
		TextManager.instance.SetFont (PlayRewardTimeLabel);
		TextManager.instance.SetFont (PlayRewardTimeTextLabel);
		TextManager.instance.SetFont (NextRewardTitleTextLabel);
	}
	
	IEnumerator PlayReward(){
		float SpareTime = 0.0f;
		// The condition is re-read every frame. Since this class never changes PlayRewardTime, the
		// loop ends only when DataManager's value reaches nPlayTime.
		while (DM.PlayRewardTime < DM.NowPlayRewardData (0).nPlayTime) {
			SpareTime = DM.NowPlayRewardData (0).nPlayTime - DM.PlayRewardTime;
			// Only the Minutes and Seconds components are displayed. For example, 125.4 remaining
			// seconds gives 2 and 5, which shows as "02:05".
			TimeSpan time = TimeSpan.FromSeconds (SpareTime);
			NowRewardTimeLabel.text = string.Format (TimeFormat, time.Minutes, time.Seconds);
			yield return null;
		}
		// Switches to the same label layout and flag as InitializePopup's claimable branch.
		NowRewardGetLabel.gameObject.SetActive (true);
		PlayRewardTimeTextLabel.gameObject.SetActive (false);
		NowRewardTextTimeLabel.gameObject.SetActive (false);
		NowRewardTimeLabel.gameObject.SetActive (false);
		bRewardPossibleFlag = true;
	}
	/// <summary>
	/// Sets the current reward's text from a localized format with nRewardCount inserted and picks
	/// its icon by reward type; Gold and BuffGameGold share one sprite. For a type with no case,
	/// the previous text and icon stay as they were. Afterwards it fills upcoming slots 1 to 3.
	/// </summary>
	public void TextInit(){
		switch (DataManager.instance.NowPlayRewardData (0).eRewardType) {
		case DefineEnum.PlayRewardType.Gold:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText1"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_7";
			break;
		case DefineEnum.PlayRewardType.MagicStone:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText2"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_8";
			break;
		case DefineEnum.PlayRewardType.EquipWeaponMaterial:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText3"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "equipment_ui_11";
			break;
		case DefineEnum.PlayRewardType.EquipArmorMaterial:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText4"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "equipment_ui_12";
			break;
		case DefineEnum.PlayRewardType.EquipShieldMaterial:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText5"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "equipment_ui_13";
			break;
		case DefineEnum.PlayRewardType.EquipHelmet:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText6"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "equipment_ui_14";
			break;
		case DefineEnum.PlayRewardType.BuffAutoSkill:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText7"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_3";
			break;
		case DefineEnum.PlayRewardType.BuffAutoSword:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText8"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_4";
			break;
		case DefineEnum.PlayRewardType.BuffAutoHeal:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText9"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_5";
			break;
		case DefineEnum.PlayRewardType.BuffGameSpeed:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText10"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_6";
			break;
		case DefineEnum.PlayRewardType.BuffGameGold:
			NowRewardLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NowText11"), DataManager.instance.NowPlayRewardData (0).nRewardCount);
			NowRewardSprite.spriteName = "ui_store_7";
			break;
		}
		// Slot 0 is the current reward, so the upcoming slots start at 1.
		for(int i = 1 ; i < 4; i++){
			NextSetting (i);
		}
	}
	/// <summary>
	/// Only slot 1 writes NextRewardTextLabel; slots 2 and 3 set just an icon. Slot n uses
	/// NextRewardSprite[n - 1]. When NextPlayRewardBeFlag reports that there is no reward for a
	/// slot, its icon object is deactivated, and nothing in this class activates it again.
	/// </summary>
	private void NextSetting(int index){
		if (index == 1) {
			if (DataManager.instance.NextPlayRewardBeFlag (index)) {
				switch (DataManager.instance.NowPlayRewardData (index).eRewardType) {
				case DefineEnum.PlayRewardType.Gold:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText1"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_7";
					break;
				case DefineEnum.PlayRewardType.MagicStone:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText2"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_8";
					break;
				case DefineEnum.PlayRewardType.EquipWeaponMaterial:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText3"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "equipment_ui_11";
					break;
				case DefineEnum.PlayRewardType.EquipArmorMaterial:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText4"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "equipment_ui_12";
					break;
				case DefineEnum.PlayRewardType.EquipShieldMaterial:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText5"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "equipment_ui_13";
					break;
				case DefineEnum.PlayRewardType.EquipHelmet:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText6"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "equipment_ui_14";
					break;
				case DefineEnum.PlayRewardType.BuffAutoSkill:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText7"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_3";
					break;
				case DefineEnum.PlayRewardType.BuffAutoSword:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText8"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_4";
					break;
				case DefineEnum.PlayRewardType.BuffAutoHeal:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText9"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_5";
					break;
				case DefineEnum.PlayRewardType.BuffGameSpeed:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText10"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_6";
					break;
				case DefineEnum.PlayRewardType.BuffGameGold:
					NextRewardTextLabel.text = string.Format (TextManager.instance.GetText ("Popup_PlayReward_NextText11"), DataManager.instance.NowPlayRewardData (index).nRewardCount);
					NextRewardSprite [index -1].spriteName = "ui_store_7";
					break;
				}
			} else {
				// This slot has no reward, so its icon is hidden rather than left showing an older
				// sprite.
				NextRewardSprite [index - 1].gameObject.SetActive (false);
			}
		} else if (index == 2) {
			if (DataManager.instance.NextPlayRewardBeFlag (index)) {
				switch (DataManager.instance.NowPlayRewardData (index).eRewardType) {
				case DefineEnum.PlayRewardType.Gold:
					NextRewardSprite [index -1].spriteName = "ui_store_7";
					break;
				case DefineEnum.PlayRewardType.MagicStone:
					NextRewardSprite [index -1].spriteName = "ui_store_8";
					break;
				case DefineEnum.PlayRewardType.EquipWeaponMaterial:
					NextRewardSprite [index -1].spriteName = "equipment_ui_11";
					break;
				case DefineEnum.PlayRewardType.EquipArmorMaterial:
					NextRewardSprite [index -1].spriteName = "equipment_ui_12";
					break;
				case DefineEnum.PlayRewardType.EquipShieldMaterial:
					NextRewardSprite [index -1].spriteName = "equipment_ui_13";
					break;
				case DefineEnum.PlayRewardType.EquipHelmet:
					NextRewardSprite [index -1].spriteName = "equipment_ui_14";
					break;
				case DefineEnum.PlayRewardType.BuffAutoSkill:
					NextRewardSprite [index -1].spriteName = "ui_store_3";
					break;
				case DefineEnum.PlayRewardType.BuffAutoSword:
					NextRewardSprite [index -1].spriteName = "ui_store_4";
					break;
				case DefineEnum.PlayRewardType.BuffAutoHeal:
					NextRewardSprite [index -1].spriteName = "ui_store_5";
					break;
				case DefineEnum.PlayRewardType.BuffGameSpeed:
					NextRewardSprite [index -1].spriteName = "ui_store_6";
					break;
				case DefineEnum.PlayRewardType.BuffGameGold:
					NextRewardSprite [index -1].spriteName = "ui_store_7";
					break;
				}
			} else {
				NextRewardSprite [index - 1].gameObject.SetActive (false);
			}
		} else if (index == 3) {
			if (DataManager.instance.NextPlayRewardBeFlag (index)) {
				switch (DataManager.instance.NowPlayRewardData (index).eRewardType) {
				case DefineEnum.PlayRewardType.Gold:
					NextRewardSprite [index -1].spriteName = "ui_store_7";
					break;
				case DefineEnum.PlayRewardType.MagicStone:
					NextRewardSprite [index -1].spriteName = "ui_store_8";
					break;
				case DefineEnum.PlayRewardType.EquipWeaponMaterial:
					NextRewardSprite [index -1].spriteName = "equipment_ui_11";
					break;
				case DefineEnum.PlayRewardType.EquipArmorMaterial:
					NextRewardSprite [index -1].spriteName = "equipment_ui_12";
					break;
				case DefineEnum.PlayRewardType.EquipShieldMaterial:
					NextRewardSprite [index -1].spriteName = "equipment_ui_13";
					break;
				case DefineEnum.PlayRewardType.EquipHelmet:
					NextRewardSprite [index -1].spriteName = "equipment_ui_14";
					break;
				case DefineEnum.PlayRewardType.BuffAutoSkill:
					NextRewardSprite [index -1].spriteName = "ui_store_3";
					break;
				case DefineEnum.PlayRewardType.BuffAutoSword:
					NextRewardSprite [index -1].spriteName = "ui_store_4";
					break;
				case DefineEnum.PlayRewardType.BuffAutoHeal:
					NextRewardSprite [index -1].spriteName = "ui_store_5";
					break;
				case DefineEnum.PlayRewardType.BuffGameSpeed:
					NextRewardSprite [index -1].spriteName = "ui_store_6";
					break;
				case DefineEnum.PlayRewardType.BuffGameGold:
					NextRewardSprite [index -1].spriteName = "ui_store_7";
					break;
				}
			} else {
				NextRewardSprite [index - 1].gameObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// These hooks are left empty. The base class still calls them from Start, OnEnable, OnDisable,
	/// Update and LateUpdate.
	/// </summary>
	protected override void StartPopup(){

	}
	
	protected override void EnablePopup(){
	}
	
	protected override void DisablePopup(){

	}
	
	protected override void UpdatePopup(){
		
	}
	protected override void LateUpdatePopup(){

	}
	/// <summary>
	/// While DataManager's waiting flag is set, Exit returns at once, leaving the game paused and
	/// the popup open. Otherwise it resumes the game and then starts the base close animation.
	/// </summary>
	public void Exit(){
		if (DataManager.instance.m_bPlayRewardWaitingFlag)
			return;
		DataManager.instance.GamePause (false);
		ClosePopup ();
	}
	/// <summary>
	/// Claims the current reward and redraws. The button does nothing unless bRewardPossibleFlag is
	/// set.
	/// </summary>
	public void GetButtonClick(){
		if (bRewardPossibleFlag) {
			// Cleared first so that a second tap before the redraw below cannot claim twice.
			bRewardPossibleFlag = false;
			DataManager.instance.PlayRewardGetFlag = true;
			// For Gold, nRewardCount and GetButton are passed to PlayRewardCrateCoin before
			// GetPlayRewardGold, and PlayRewardGetFlag is left true. Every other type clears
			// PlayRewardGetFlag right after GetPlayReward.
			if (DataManager.instance.NowPlayRewardData (0).eRewardType == DefineEnum.PlayRewardType.Gold) {
				DataManager.instance.PlayRewardCrateCoin (DataManager.instance.NowPlayRewardData (0).nRewardCount, GetButton, DefineEnum.CoinGetType.Store);
		        DM.GetPlayRewardGold ();
			} else {
				DM.GetPlayReward ();
				DataManager.instance.PlayRewardGetFlag = false;
			}
			HDSound.SoundManager.instance.PlaySound(HDSound.eSound.reward_get , false , 0.6f);
			// Repeats InitializePopup's branch against whatever NowPlayRewardData(0) returns after
			// the claim. A new countdown started here cannot overlap an earlier one, because the
			// flag that allows a claim becomes true only after that coroutine ends.
			if (!DataManager.instance.PlayRewardAllCompleteFlag) {
				if (DataManager.instance.PlayRewardTime > DataManager.instance.NowPlayRewardData (0).nPlayTime) {
					TextInit ();
					NowRewardGetLabel.gameObject.SetActive (true);
					PlayRewardTimeTextLabel.gameObject.SetActive (false);
					NowRewardTextTimeLabel.gameObject.SetActive (false);
					NowRewardTimeLabel.gameObject.SetActive (false);
					bRewardPossibleFlag = true;
				} else {
					TextInit ();
					NowRewardGetLabel.gameObject.SetActive (false);
					PlayRewardTimeTextLabel.gameObject.SetActive (true);
					NowRewardTextTimeLabel.gameObject.SetActive (true);
					NowRewardTimeLabel.gameObject.SetActive (true);
					NowRewardTextTimeLabel.text = TextManager.instance.GetText ("Popup_PlayReward_Text");
					StartCoroutine ("PlayReward");
				}
			} else {
            	// All rewards are claimed. bRewardPossibleFlag stays false, so the get button does
            	// nothing from here on; the upcoming-reward labels and backgrounds are hidden, and
            	// CompleteButton is shown.
            	NowRewardLabel.text = TextManager.instance.GetText ("Popup_PlayReward_NextUpdateText"); 
                NowRewardGetLabel.text = TextManager.instance.GetText ("Common_Complete"); 
                NextRewardTextLabel.gameObject.SetActive (false);
            	NextRewardTitleTextLabel.gameObject.SetActive (false);
				CompleteButton.SetActive (true);
            	NextRewardBackgroundSprite[0].gameObject.SetActive (false);
            	NextRewardBackgroundSprite[1].gameObject.SetActive (false);
            	NextRewardBackgroundSprite[2].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Sends a web request whose query includes DataManager.UniqueID, then opens a store page
	/// through Application.OpenURL.
	/// </summary>
	public void ClickBannerButton()
	{
	    string url =
	        "http://logger.example:8080/logger/event?appName=assassin&deviceId={"
	        + DataManager.instance.UniqueID + "}&osType={and}&label=banner_herostores";
        HDNetwork.NetworkManager.instance.Web_DirectRequest(url);

	    Application.OpenURL("market://details?id=com.example.herostores");
	}
}
