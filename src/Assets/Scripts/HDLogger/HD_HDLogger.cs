/*
 * Sends gameplay analytics to Google Analytics and, as HTTP GET requests, to a log server. The
 * scene object registers itself as the static instance in Awake. Start turns sending on unless the
 * country code is "CN", then sends one sign request. Every public method returns silently while
 * sending is off, so calls made before Start, or in that region, are dropped. Event and Value turn
 * enum values into strings through LogStringHelper, and sendLog builds the URL and starts a
 * coroutine that waits for the request to finish.
 */
using SA.Analytics.Google;
using UnityEngine;

public class HDLogger : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, and it gates every outgoing call, the Google Analytics ones included.
    /// </summary>
    bool isSendPossibleFlag = false;
    string logserver = "http://log-server.example:8080/logger";

    string appName = "heroproasssasin";
    
    /// <summary>
    /// The last HDLogger to run Awake overwrites this; it stays null until some Awake has run.
    /// </summary>
    private static HDLogger s_instance = null;
    public static HDLogger Instance
    {
        get
        {
            return s_instance;
        }
    }

    public void Awake()
    {
        s_instance = this;
    }

    public void Start()
    {
        // China not used Google Analytics
        if (DataManager.instance.mCountryCode.Equals("CN") == false)
        {
            AndroidGoogleAnalytics.Instance.StartTracking();
            AndroidGoogleAnalytics.Instance.SetTrackerID("UA-XXXXXXXX-X");

            isSendPossibleFlag = true;
        }

        sign();
    }

    void sign()
    {
        if (isSendPossibleFlag == false)
        {
            return;
        }

        // The ID is URL-escaped so its characters cannot break the query string.
        string deviceId = WWW.EscapeURL(Util.instance.GetUniqueID());
        string osType = "and";

        string url = string.Format("{0}/sign?appName={1}&deviceId={2}&osType={3}", logserver, appName, deviceId, osType);
        WWW www = new WWW(url);
        StartCoroutine(WaitForLogRequest(www));
    }

    public void Event(LogEventCategory category, LogEventItem item, LogEventDetail detail, int value = 0)
    {
        if (isSendPossibleFlag == false)
        {
            return;
        }

        string categoryString = LogStringHelper.Get(category);
        string itemString = LogStringHelper.Get(item);
        string detailString = LogStringHelper.Get(detail);

        AndroidGoogleAnalytics.Instance.SendEvent(categoryString, itemString, detailString, value);
       
        // The server label joins the three strings with colons. For example, BUFF, BUFF_GOLD2X and
        // BUFF_PURCHASE_ADS give "buff:buff_gold:buff_purchase_ads", sent under the path
        // event/buff.
        string analytics = string.Format("{0}:{1}:{2}", categoryString, itemString, detailString);

        sendLog("event", categoryString, analytics, value);
    }
     
    public void Event(LogEventCategory category, LogEventItem item, string detail, int value = 0)
    {
        if (isSendPossibleFlag == false)
        {
            return;
        }

        string categoryString = LogStringHelper.Get(category);
        string itemString = LogStringHelper.Get(item);

        AndroidGoogleAnalytics.Instance.SendEvent(categoryString, itemString, detail, value);

        string analytics = string.Format("{0}:{1}:{2}", categoryString, itemString, detail);

        sendLog("event", categoryString, analytics, value);
    }

    public void Screen(string name)
    {
        if (isSendPossibleFlag == false)
        {
            return;
        }
        AndroidGoogleAnalytics.Instance.SendView(name);
    }

    public void Value(LogValues item, int value)
    {
        if (isSendPossibleFlag == false)
        {
            return;
        }

        // For example, SKILL_UPGRADE_GOLD with value 3 requests value/skill with label
        // skil_up_gold and value 3.
        string api = LogStringHelper.GetApi(item);
        string itemString = LogStringHelper.Get(item);
        sendLog("value", api, itemString, value);  
    }

    private void sendLog(string api, string type, string message, int value)
    {
        if (isSendPossibleFlag == false)
        {
            return;
        }
        string string_message = WWW.EscapeURL(message);

        // An enum member with no mapping gives an empty type, which leaves an empty path segment
        // before the query string.
        string url = string.Format("{0}/{1}/{2}?appName={3}&deviceId={4}&osType={5}&label={6}&value={7}", logserver, api, type, "heroassassin", WWW.EscapeURL(Util.instance.GetUniqueID()), "and", WWW.EscapeURL(message), value);
        WWW www = new WWW(url);
        StartCoroutine(WaitForLogRequest(www));
    }
 
    System.Collections.IEnumerator  WaitForLogRequest(WWW www)
    {
        // This only waits for completion; the response body and any error are never read.
        while (!www.isDone)
        {
            yield return www;
        }
    }
}
