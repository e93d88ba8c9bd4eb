// Stand-in for Stan's Assets' Android native plug-in (preloader, local notifications, AdMob, native message box,
// status bar, Google Analytics): everything is logged through Debug.Log; ads "show" at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public static class AndroidNativeUtility
{
    // Stand-in only: whether the native "please wait" overlay is up.
    public static bool PreloaderShown { get; private set; }

    static AndroidNativeUtility() { EngineHost.Resetting += delegate { PreloaderShown = false; }; }

    public static void ShowPreloader(string title, string message)
    {
        PreloaderShown = true;
        Debug.Log("[Native] Preloader shown: " + title + ": " + message);
    }

    public static void HidePreloader()
    {
        PreloaderShown = false;
        Debug.Log("[Native] Preloader hidden");
    }
}

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    int lastId;
    readonly List<int> scheduled = new List<int>();

    // Returns the notification's id; it would be shown delaySeconds from now.
    public int ScheduleLocalNotification(string title, string message, int delaySeconds)
    {
        int id = ++lastId;
        scheduled.Add(id);
        Debug.Log("[Notification] #" + id + " at " + DateTime.Now.AddSeconds(delaySeconds).ToString("yyyy-MM-dd HH:mm:ss") + " (in " + delaySeconds + " s): " + title + ": " + message);
        return id;
    }

    public void CancelAllLocalNotifications()
    {
        Debug.Log("[Notification] cancelled all (" + scheduled.Count + ")");
        scheduled.Clear();
    }
}

// Interstitials: LoadInterstitialAd loads one at once; ShowInterstitialAd shows the loaded one (opened, then closed) and
// it must be loaded again before the next show.
public class AndroidAdMobController : Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialLoaded;
    public event Action OnInterstitialFailedLoading;
    public event Action OnInterstitialOpened;
    public event Action OnInterstitialClosed;
    public event Action OnInterstitialLeftApplication;

    bool interstitialLoaded;

    public void Init(string adUnitId) { Debug.Log("[AdMob] Init " + adUnitId); }

    public void LoadInterstitialAd()
    {
        interstitialLoaded = true;
        Debug.Log("[AdMob] Interstitial loaded");
        if (OnInterstitialLoaded != null) OnInterstitialLoaded();
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded) { Debug.Log("[AdMob] ShowInterstitialAd: none loaded"); return; }
        interstitialLoaded = false;
        Debug.Log("[AdMob] Interstitial shown and closed");
        if (OnInterstitialOpened != null) OnInterstitialOpened();
        if (OnInterstitialClosed != null) OnInterstitialClosed();
    }
}

// Stand-in only: the button that the next native dialog answers (0 = the first), set by the host's `answer N`;
// a dialog takes it and it goes back to 0.
public static class NativeDialogAnswer
{
    public static int Next;

    static NativeDialogAnswer() { EngineHost.Resetting += delegate { Next = 0; }; }

    internal static int Take(int buttons)
    {
        int n = Next;
        Next = 0;
        return n >= 0 && n < buttons ? n : 0;
    }
}

// A native message box with one OK button: logged and answered at once.
public class AndroidMessage
{
    public string title;
    public string message;

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage m = new AndroidMessage();
        m.title = title;
        m.message = message;
        NativeDialogAnswer.Take(1);
        Debug.Log("[Native] Message \"" + title + "\": " + message + " -> OK");
        return m;
    }
}

public static class SA_StatusBar
{
    static string current = "";

    public static string text
    {
        get { return current; }
        set { current = value; Debug.Log("[StatusBar] " + value); }
    }
}

namespace SA.Analytics.Google
{
    public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
    {
        public void StartTracking() { Debug.Log("[Analytics] StartTracking"); }
        public void SetTrackerID(string trackingId) { Debug.Log("[Analytics] Tracker " + trackingId); }
        public void SendView(string screenName) { Debug.Log("[Analytics] View " + screenName); }

        public void SendEvent(string category, string action, string label, long value)
        {
            Debug.Log("[Analytics] Event " + category + " / " + action + " / " + label + " = " + value);
        }
    }
}
