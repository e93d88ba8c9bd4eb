/*
 * Sends at most one save and one load at a time to Google Play saved games and reports every
 * outcome, logged, through the static callbacks. A request sets its busy flag and subscribes its
 * handler to the plugin's event; the handler unsubscribes and clears the flag before answering, so
 * a request made meanwhile gets StillWorking and adds no second handler.
 */
using UnityEngine;
using System;

namespace EvriRen
{
	// The save file kept in Google Play saved games: one snapshot per player, its played time in the snapshot's meta.
	// A load older in played time than the game now running is refused (LessPlayTime): the cloud only moves forward.
	public static class CloudSaveManager
	{
		public const string SnapshotName = "HeroAssassinCloudSave";

		/// <summary>
		/// Either callback may be left null: the answers are then only logged.
		/// </summary>
		public static Action<CloudSaveResult> SaveResultCallback;
		public static Action<CloudSaveResult, byte[]> LoadResultCallback;

		private static bool m_bSaving;
		private static bool m_bLoading;

		public static string GetAccessId()
		{
			return Util.instance.GetUniqueID();
		}

		public static void SaveRequest(byte[] data)
		{
			if (m_bSaving)
			{
				Answer(SaveResultCallback, CloudSaveResult.StillWorking);
				return;
			}
			// Empty data is refused before the busy flag is set, so the next save can still go.
			if (data == null || data.Length == 0)
			{
				Answer(SaveResultCallback, CloudSaveResult.SaveFailed);
				return;
			}
			m_bSaving = true;
			// The handler is subscribed before the call, so it is already in place whenever the
			// result is raised.
			GooglePlaySavedGamesManager.ActionGameSaveResult += OnSaveResult;
			// The description is the last wave played and the local time.
			string description = "Wave:" + DataManager.instance.m_nLastPlayWave + " " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
			GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(SnapshotName, description, null, data, DataManager.instance.TotalPlayLongTime);
		}

		private static void OnSaveResult(GP_SpanshotLoadResult result)
		{
			GooglePlaySavedGamesManager.ActionGameSaveResult -= OnSaveResult;
			m_bSaving = false;
			Answer(SaveResultCallback, result.IsSucceeded ? CloudSaveResult.SaveSuccess : CloudSaveResult.SaveFailed);
		}

		public static void LoadRequest()
		{
			if (m_bLoading)
			{
				AnswerLoad(CloudSaveResult.StillWorking, null);
				return;
			}
			m_bLoading = true;
			GooglePlaySavedGamesManager.ActionGameSaveLoaded += OnLoadResult;
			GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Cloud Save Data", 5, false, false);
		}

		private static void OnLoadResult(GP_SpanshotLoadResult result)
		{
			GooglePlaySavedGamesManager.ActionGameSaveLoaded -= OnLoadResult;
			m_bLoading = false;
			// A failed pick, or one that gives no snapshot, is LoadFailed.
			if (!result.IsSucceeded || result.Snapshot == null)
			{
				AnswerLoad(CloudSaveResult.LoadFailed, null);
				return;
			}
			byte[] data = result.Snapshot.bytes;
			// A snapshot without bytes is NotCompatible.
			if (data == null || data.Length == 0)
			{
				AnswerLoad(CloudSaveResult.NotCompatible, null);
				return;
			}
			// A snapshot without meta skips this check, and equal played time passes: cloud 3600
			// against local 4000 gives LessPlayTime, 4000 against 4000 loads.
			if (result.Snapshot.meta != null && result.Snapshot.meta.TotalPlayedTime < DataManager.instance.TotalPlayLongTime)
			{
				AnswerLoad(CloudSaveResult.LessPlayTime, null);
				return;
			}
			AnswerLoad(CloudSaveResult.LoadSuccess, data);
		}

		private static void Answer(Action<CloudSaveResult> callback, CloudSaveResult result)
		{
			Debug.Log("CloudSaveManager : " + result);
			if (callback != null)
				callback(result);
		}

		private static void AnswerLoad(CloudSaveResult result, byte[] data)
		{
			Debug.Log("CloudSaveManager : " + result);
			if (LoadResultCallback != null)
				LoadResultCallback(result, data);
		}
	}
}
