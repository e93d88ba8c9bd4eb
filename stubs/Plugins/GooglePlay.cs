// Stand-in for Stan's Assets' Google Play plug-in: sign-in succeeds locally, achievements and leaderboards are logged
// (their load callbacks fire with success), saved games are files under Application.persistentDataPath + "/cloud/",
// answered on the next frame as the plug-in answers later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SA.Common.Pattern;

public class GooglePlayResult : SA.Common.Models.Result
{
    public GooglePlayResult(bool succeeded, string message) : base(succeeded, message) { }
}

public class GooglePlayConnectionResult
{
    public GooglePlayConnectionResult(bool success) { IsSuccess = success; }
    public bool IsSuccess { get; private set; }
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public static bool IsConnected { get; private set; }

    static GooglePlayConnection() { EngineHost.Resetting += delegate { ActionConnectionResultReceived = null; IsConnected = false; }; }

    // Signs in at once; a call while signed in does nothing, as the plug-in does.
    public void Connect()
    {
        if (IsConnected) { Debug.Log("[GooglePlay] Connect: already connected"); return; }
        IsConnected = true;
        Debug.Log("[GooglePlay] Connect: signed in (local)");
        // The result is raised synchronously inside Connect here, while the plug-in reports it
        // later, once Google's sign-in flow has finished.
        if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(true));
    }

    internal static void SignOut() { IsConnected = false; }
}

public class GooglePlusAPI : Singleton<GooglePlusAPI>
{
    public void ClearDefaultAccount()
    {
        Debug.Log("[GooglePlay] ClearDefaultAccount: signed out");
        GooglePlayConnection.SignOut();
    }
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public static event Action<GooglePlayResult> ActionAchievementsLoaded;
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

    static GooglePlayManager() { EngineHost.Resetting += delegate { ActionAchievementsLoaded = null; ActionLeaderboardsLoaded = null; }; }

    /// <summary>
    /// Succeeds at once and synchronously with nothing fetched, whereas the plug-in's load
    /// callbacks follow a request to Google Play services.
    /// </summary>
    public void LoadAchievements()
    {
        Debug.Log("[GooglePlay] LoadAchievements");
        if (ActionAchievementsLoaded != null) ActionAchievementsLoaded(new GooglePlayResult(true, "Achievements loaded"));
    }

    public void LoadLeaderBoards()
    {
        Debug.Log("[GooglePlay] LoadLeaderBoards");
        if (ActionLeaderboardsLoaded != null) ActionLeaderboardsLoaded(new GooglePlayResult(true, "Leaderboards loaded"));
    }

    /// <summary>
    /// These only log: no Google Play screen opens and no unlock or score is sent, so none of them
    /// can fail here.
    /// </summary>
    public void ShowAchievementsUI() { Debug.Log("[GooglePlay] ShowAchievementsUI"); }
    public void ShowLeaderBoardsUI() { Debug.Log("[GooglePlay] ShowLeaderBoardsUI"); }
    public void UnlockAchievementById(string achievementId) { Debug.Log("[GooglePlay] UnlockAchievement " + achievementId); }
    public void SubmitScoreById(string leaderboardId, long score) { Debug.Log("[GooglePlay] SubmitScore " + leaderboardId + " " + score); }
}

public class GP_SnapshotMeta
{
    public string Title;
    public string Description;
    public long LastModifiedTimestamp;
    public long TotalPlayedTime;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta;
    public byte[] bytes;
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot) : base(succeeded, message) { Snapshot = snapshot; }
    public GP_Snapshot Snapshot { get; private set; }
}

// Each snapshot is NAME.bytes (its data) and NAME.meta (description line, played-time line) in the cloud folder.
public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

    static GooglePlaySavedGamesManager()
    {
        EngineHost.Resetting += delegate { ActionGameSaveLoaded = null; ActionGameSaveResult = null; ActionAvailableGameSavesLoaded = null; };
    }

    static string Folder { get { return Path.Combine(Application.persistentDataPath, "cloud"); } }

    static string FileName(string name)
    {
        foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
        return Path.Combine(Folder, name);
    }

    static GP_SnapshotMeta ReadMeta(string dataFile)
    {
        string metaFile = Path.ChangeExtension(dataFile, ".meta");
        string[] lines = File.Exists(metaFile) ? File.ReadAllLines(metaFile) : new string[0];
        GP_SnapshotMeta meta = new GP_SnapshotMeta();
        meta.Title = Path.GetFileNameWithoutExtension(dataFile);
        meta.Description = lines.Length > 0 ? lines[0] : "";
        long played = 0;
        if (lines.Length > 1) long.TryParse(lines[1], out played);
        meta.TotalPlayedTime = played;
        meta.LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(dataFile)).ToUnixTimeMilliseconds();
        return meta;
    }

    // The snapshots in the cloud folder, newest first.
    public List<GP_SnapshotMeta> AvailableGameSaves
    {
        get
        {
            List<GP_SnapshotMeta> list = new List<GP_SnapshotMeta>();
            if (Directory.Exists(Folder))
                foreach (string f in Directory.GetFiles(Folder, "*.bytes")) list.Add(ReadMeta(f));
            list.Sort(delegate (GP_SnapshotMeta a, GP_SnapshotMeta b) { return b.LastModifiedTimestamp.CompareTo(a.LastModifiedTimestamp); });
            return list;
        }
    }

    /// <summary>
    /// The cover image is ignored and not stored in this stub, while a Play Games snapshot keeps
    /// its cover image with its metadata.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
    {
        GP_SpanshotLoadResult result;
        try
        {
            Directory.CreateDirectory(Folder);
            string file = FileName(name);
            File.WriteAllBytes(file + ".bytes", data);
            File.WriteAllLines(file + ".meta", new string[] { description, playedTime.ToString() });
            GP_Snapshot snap = new GP_Snapshot();
            snap.meta = ReadMeta(file + ".bytes");
            snap.bytes = data;
            result = new GP_SpanshotLoadResult(true, "Snapshot saved", snap);
            Debug.Log("[GooglePlay] Snapshot saved: " + name + " (" + data.Length + " bytes) " + description);
        }
        catch (Exception e)
        {
            result = new GP_SpanshotLoadResult(false, e.Message, null);
            Debug.Log("[GooglePlay] Snapshot save failed: " + name + ": " + e.Message);
        }
        StartCoroutine(Later(delegate { if (ActionGameSaveResult != null) ActionGameSaveResult(result); }));
    }

    // The plug-in's saved-games picker: the player picks the newest snapshot, which is loaded (fails when there is none).
    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
    {
        // maxNumberOfSavedGamesToShow, allowAddButton and allowDelete are ignored here, while the
        // Play Games picker uses them to limit the list and offer adding and deleting.
        List<GP_SnapshotMeta> saves = AvailableGameSaves;
        Debug.Log("[GooglePlay] ShowSavedGamesUI \"" + title + "\": " + saves.Count + " snapshot(s)");
        GP_SpanshotLoadResult result;
        if (saves.Count == 0) result = new GP_SpanshotLoadResult(false, "No snapshot", null);
        else
        {
            GP_Snapshot snap = new GP_Snapshot();
            snap.meta = saves[0];
            snap.bytes = File.ReadAllBytes(FileName(saves[0].Title) + ".bytes");
            result = new GP_SpanshotLoadResult(true, "Snapshot loaded", snap);
            Debug.Log("[GooglePlay] Snapshot loaded: " + snap.meta.Title);
        }
        StartCoroutine(Later(delegate { if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result); }));
    }

    static IEnumerator Later(Action answer) { yield return null; answer(); }
}
