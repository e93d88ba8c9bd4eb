/*
 * A lazily created singleton component that wraps Google Play sign-in, the achievement and
 * leaderboard screens, score submission and cloud saves, with a social type switch whose only
 * wired branch is Google Play. Login hooks the connection result and connects; that result sets
 * m_bLoginFlag, which every show and submit call checks, and starts loading achievements and
 * leaderboards, whose handlers each unhook themselves. A save runs from ActionNewGameSaveRequest
 * into a coroutine that captures the screen and creates a snapshot, and ActionGameSaveResult then
 * reports the outcome and hides the indicator. Reboot closes all popups and reloads the Logo
 * scene.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Models;
using SA.Common.Pattern;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

namespace HDSocial
{
	public class SocialManager : MonoBehaviour {

	private static SocialManager	_instance = null;

	/// <summary>
	/// Returns the cached instance, else the first SocialManager found in loaded scenes, else
	/// builds a new GameObject with the component; only an object built here is marked to survive
	/// scene loads.
	/// </summary>
	public static SocialManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SocialManager)) as SocialManager;

				if (_instance == null)
				{
					GameObject container = new GameObject("SocialManager");
					DontDestroyOnLoad (container);
					_instance = container.AddComponent<SocialManager>();
				}
			}

			return _instance;
		}
	}
		/// <summary>
		/// Set only by the connection result and cleared by Initialize; ShowAchievement,
		/// ShowLeaderboard and SetLeaderBoardScore do nothing while it is false.
		/// </summary>
		public bool m_bLoginFlag;
		/// <summary>
		/// Becomes true after any connection result, success or failure, so callers can tell when
		/// the attempt has finished; nothing in this class resets it.
		/// </summary>
		public bool m_bConnectCompleteFlag;
		/// <summary>
		/// When true, a successful save finishes without the confirmation popup.
		/// </summary>
		public bool ShadowSaveFlag;
		/// <summary>
		/// Only clears the login flag; every social type takes the same path.
		/// </summary>
		public void Initialize(DefineEnum.SocialType eSocialType= DefineEnum.SocialType.GooglePlay) {
			m_bLoginFlag = false;
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				break;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}
		}

		public void InitializeCallback() {
		}

		public void Login(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay) {
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				// The handler is hooked before Connect so that a result raised during the call is
				// still caught.
				GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
				Singleton<GooglePlayConnection>.Instance.Connect();
				break;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}

		}
		public void Logout(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay) {
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				if (	Social.localUser.authenticated) {
				}
				break;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}
		}
		public Texture2D GetProfileImage(DefineEnum.SocialType eSocialType = DefineEnum.SocialType.GooglePlay) {
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				// Null is returned when not signed in, and also for every type other than Google
				// Play.
				if (	Social.localUser.authenticated) {
					return Social.localUser.image;
			}
				return null;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}
			return null;
		}

			public string GetProfileName(DefineEnum.SocialType eSocialType= DefineEnum.SocialType.GooglePlay) {
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				if (	Social.localUser.authenticated) {
					return Social.localUser.userName;
				}
				return null;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}
			return null;
		}

		public void ShowAchievement(DefineEnum.SocialType eSocialType= DefineEnum.SocialType.GooglePlay) {
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				if(m_bLoginFlag)
					Singleton<GooglePlayManager>.Instance.ShowAchievementsUI ();
				break;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}

		}
		public void ShowLeaderboard(DefineEnum.SocialType eSocialType= DefineEnum.SocialType.GooglePlay) {
			switch (eSocialType) {
			case DefineEnum.SocialType.GooglePlay:
				if(m_bLoginFlag)
					Singleton<GooglePlayManager> .Instance.ShowLeaderBoardsUI();
				break;
			case DefineEnum.SocialType.GameCenter:
				break;
			case DefineEnum.SocialType.Facebook:
				break;
			case DefineEnum.SocialType.Kakao:
				break;
			}
		}


		/// <summary>
		/// Takes no social type and always submits to Google Play, with key passed on as the
		/// leaderboard id, and only after a successful login.
		/// </summary>
		public void SetLeaderBoardScore(string key,int score) {
			if (m_bLoginFlag)
				Singleton<GooglePlayManager>.Instance.SubmitScoreById (key, score);		
		}

		/// <summary>
		/// On success, each load handler is hooked before its load starts so the result is not
		/// missed; on failure the login flag is cleared.
		/// </summary>
		private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
			if(result.IsSuccess) {
				m_bLoginFlag = true;

				GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;
				Singleton<GooglePlayManager>.Instance.LoadAchievements();

				GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
				Singleton<GooglePlayManager> .Instance.LoadLeaderBoards();
			} else {
				m_bLoginFlag = false;
			}

			m_bConnectCompleteFlag = true;
		}

		void OnAchivmentsLoaded(GooglePlayResult result) {
			// Unhooking first makes this handler run once per LoadAchievements call.
			GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;

			if(result.IsSucceeded) {
			}
		}

		void OnLeaderBoardsLoaded(GooglePlayResult result) {
			GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;

			if(result.IsSucceeded) {
			} else {
				// A failed leaderboard load is shown to the player in an Android message dialog.
				AndroidMessage.Create("Leader-Boards Loaded error: ", result.Message);
			}
		}
				/// <summary>
				/// Opens the saved-games screen listing at most 5 snapshots; the loaded-save
				/// handler it hooks has an empty body.
				/// </summary>
				public void GooglePlayDataLoad() {
			GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
			int maxSnapshotResultsToShow = 5;
			
				GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Cloud Save Data", maxSnapshotResultsToShow, true, true);
		}
		private void ActionAvailableGameSavesLoaded(GooglePlayResult res) {
			GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
			
			if(res.IsSucceeded) {
				foreach(GP_SnapshotMeta s in GooglePlaySavedGamesManager.Instance.AvailableGameSaves) {
				}

			
			} else {
				AndroidMessage.Create("Fail", "Available Game Saves Load failed");
			}
		}
		/// <summary>
		/// The save is blocked through NotSaveFlag and the indicator is shown before the coroutine
		/// starts; ActionGameSaveResult hides the indicator again.
		/// </summary>
		public void ActionNewGameSaveRequest() {
			DataManager.instance.NotSaveFlag = true;
			Indicator.instance.SetIndicator (true);
			SA_StatusBar.text = "New  Game Save Requested, Creating new save..";
			StartCoroutine (MakeScreenshotAndSaveGameData());
		}
		private IEnumerator MakeScreenshotAndSaveGameData() {
			// ReadPixels needs the finished frame, which is only guaranteed once the end of the
			// frame is reached.
			yield return new WaitForEndOfFrame();
			
			int width = UnityEngine.Screen.width;
			int height = UnityEngine.Screen.height;
			
			UnityEngine.Texture2D Screenshot = new UnityEngine.Texture2D(width,height, UnityEngine.TextureFormat.RGB24, false);
			// Copies the whole screen into the texture at its origin, and Apply uploads the pixels
			// before the texture is handed on.
			Screenshot.ReadPixels(new UnityEngine.Rect(0, 0,width,height), 0, 0);
			Screenshot.Apply();
			
			
			
			// The int overload of Random.Range excludes its maximum, so the suffix runs from 1 to
			// 280, as in "snapshotTemp-137".
			string currentSaveName = "snapshotTemp-"+UnityEngine.Random.Range(1,281).ToString();
			
			// The description carries the last played wave number, then the local time as
			// month/day/year and a 24-hour clock.
			string description = "CSD Wave:"+ DataManager.instance.m_nLastPlayWave + "-"+ System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

			// The result handler is hooked before CreateNewSnapshot so the result is caught.
			GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
			// The snapshot payload is the whole file at this path, read into memory; OpenRead
			// throws if the file is absent, which ends the coroutine.
			string fullPath = UnityEngine.Application.persistentDataPath+"/SuperSaveData.Back";
			using (System.IO.FileStream stream = System.IO.File.OpenRead (fullPath)) {
				byte[] PhotoBytes = new byte[stream.Length];
				stream.Read (PhotoBytes, 0, PhotoBytes.Length);



				GooglePlaySavedGamesManager.Instance.CreateNewSnapshot (currentSaveName, description, Screenshot,  PhotoBytes, DataManager.instance.TotalPlayLongTime);
			}
			// Cleared as soon as the request is issued, before its result arrives; a successful
			// result clears it again.
			DataManager.instance.NotSaveFlag = false;
			
			// The texture is destroyed once CreateNewSnapshot has returned.
			UnityEngine.Object.Destroy(Screenshot);
		}
		private void ActionGameSaveResult(GP_SpanshotLoadResult result) {
			//We'r using a shared event here, we should make sure we'r unsubscribed
			GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
			
			// The popup appears only on success and without ShadowSaveFlag, while the indicator is
			// hidden in every case.
			if(result.IsSucceeded) {
				if(!ShadowSaveFlag)
				{
					DormeBex.PopupManager.instance.CreateTextPopup("안정적으로 저장이\n완료되었습니다.", DefineEnum.PopupAddType.Overlap);
				}
				DataManager.instance.NotSaveFlag = false;
			}
			Indicator.instance.SetIndicator (false);
		}

		public void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {			
		}

		/// <summary>
		/// The counter grows by fixedDeltaTime once per frame, so the wait is counted in frames:
		/// with 0.02 it lasts 50 frames.
		/// </summary>
		public IEnumerator Reboot() {
		float times = 0f;
	while (times < 1f) {
		times += Time.fixedDeltaTime;
		yield return null;
	}
	DormeBex.PopupManager.instance.CloseAllPopup ();
	UnityEngine.SceneManagement.SceneManager.LoadScene ("Logo");
}
	}
}
