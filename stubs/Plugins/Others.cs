// Stand-ins for the Crittercism crash reporter's Android plug-in and Naver's GLink (cafe) SDK: logged.
using UnityEngine;

public class CrittercismConfig
{
    public string CustomVersionName;
    public void SetCustomVersionName(string name) { CustomVersionName = name; }
}

public static class CrittercismAndroid
{
    /// <summary>
    /// Only logs the app id and version; the real plug-in starts crash reporting here, and this
    /// starts nothing.
    /// </summary>
    public static void Init(string appId, CrittercismConfig config)
    {
        Debug.Log("[Crittercism] Init " + appId + " version " + (config == null ? "" : config.CustomVersionName));
    }
}

public class GLink
{
    static GLink shared;

    public static GLink sharedInstance()
    {
        if (shared == null) shared = new GLink();
        return shared;
    }

    public void executeHome() { Debug.Log("[GLink] Naver cafe home opened"); }
    public void setShowWidgetWhenUnloadSDK(bool show) { Debug.Log("[GLink] show widget when unloaded: " + show); }
}
