/*
 * Routes ad requests through a list of ad source wrappers and passes each outcome back to the
 * caller. On Start the component publishes itself as the static instance and builds the source
 * list, which holds one Unity Ads wrapper. It then starts a coroutine that retries initialization
 * every 30 seconds until a source reports it is available. ShowAd hands the request to the first
 * available source and remembers that source and the caller's callback. Finished later runs that
 * callback and clears it, and application pause and resume are forwarded to the remembered source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
    private string Version = "0.1";

    public enum ADProducts
    {
        AutoSkill = 0,
        AutoHeal,
        AutoAttack,
        Speed2X,
        Gold2X,
        DontCare
    }

    public delegate void AdsResultCallback(bool succeed);

    private List<AdsWrapper> m_adsSources;
    private AdsWrapper m_currentPlayingAds = null;
    private AdsResultCallback m_currentCallback = null;

    /// <summary>
    /// Assigned only in Start, so Instance returns null to anyone who asks before this component
    /// has started.
    /// </summary>
    private static AdsManager m_instance = null;
    public static AdsManager Instance
    {
        get { return m_instance; }
    }

    void Start()
    {
        m_instance = this;
        initSources();
    }

    private void initSources()
    {
        m_adsSources = new List<AdsWrapper>();

        List<AdsWrapper> sources = new List<AdsWrapper>();
        sources.Add(new UnityAdsWrapper());
        m_adsSources = sources;

        StartCoroutine(this.InitAds());
    }

    /// <summary>
    /// Each pass tries to initialize every source that is not yet available and stops for good as
    /// soon as any source is available. An exception from InitAds is logged and the availability
    /// check still runs. If no source is ready after a pass, it waits 30 seconds and tries again.
    /// </summary>
    IEnumerator InitAds()
    {
        while (true)
        {
            for (int i = 0; i < m_adsSources.Count; ++i)
            {
                AdsWrapper source = m_adsSources[i];
                try
                {
                    if (!source.IsAvailable(AdsManager.ADProducts.DontCare))
                    {
                        source.InitAds(Version);
                    }
                }
                catch (Exception e)
                {
                    HDLogger.Instance.Event(LogEventCategory.ERROR_REPORT, LogEventItem.NONE, e.StackTrace);
                }

                if (source.IsAvailable(AdsManager.ADProducts.DontCare))
                {
                    yield break;
                }
            }
            yield return new WaitForSeconds(30);
        }
    }

    private string getUUID()
    {
        return Util.instance.GetUniqueID();
    }

    /// <summary>
    /// Yields until the request completes; the response body and any error are not read.
    /// </summary>
    IEnumerator WaitForLogRequest(WWW www)
    {
        while (!www.isDone)
        {
            yield return www;
        }
    }

    /// <summary>
    /// The message is URL-escaped so it travels intact as a single query parameter of a GET request
    /// that no caller waits on.
    /// </summary>
    public void log(string message)
    {
        string encoded = WWW.EscapeURL(message);
        string url = "http://192.168.0.120:8000/log?message=" + encoded;

        WWW www = new WWW(url);
        StartCoroutine(WaitForLogRequest(www));
    }

    /// <summary>
    /// Returns TryShow's result from the first source available for the product. The callback is
    /// stored before TryShow so that Finished can reach it. An exception from a source is logged
    /// and returns false without trying later sources. If no source is available, NO_ADS is logged
    /// and the callback is not stored.
    /// </summary>
    public bool ShowAd(ADProducts product = ADProducts.DontCare, AdsResultCallback callback = null)
    {
        for (int i = 0; i < m_adsSources.Count; ++i)
        {
            AdsWrapper source = m_adsSources[i];
            try
            {
                if (source.IsAvailable(product))
                {
                    m_currentPlayingAds = source;
                    m_currentCallback = callback;
                    return source.TryShow(product);
                }
            }
            catch (Exception e)
            {
                HDLogger.Instance.Event(LogEventCategory.ERROR_REPORT, LogEventItem.NONE, e.StackTrace);
                return false;
            }
        }
        
        HDLogger.Instance.Event(LogEventCategory.NO_ADS, LogEventItem.NONE, LogEventDetail.NONE);
        return false;
    }

    public void Finished(bool succeed)
    {
        try
        {
            if (m_currentCallback != null)
            {
                m_currentCallback(succeed);
            }
        }
        catch (Exception e)
        {
            HDLogger.Instance.Event(LogEventCategory.ERROR_REPORT, LogEventItem.NONE, e.StackTrace);
        }
        // Cleared even when the callback throws, so each stored callback runs at most once per
        // ShowAd.
        m_currentCallback = null;
    }

    public void ShowButton()
    {
        ShowAd(AdsManager.ADProducts.DontCare, (bool succeed) =>
        {
            log(String.Format("result = {0}", succeed));
        });
    }

    /// <summary>
    /// m_currentPlayingAds is not cleared after an ad, so pause and resume go to the last source
    /// that was shown.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (m_currentPlayingAds != null)
        {
            if (pauseStatus)
            {
                m_currentPlayingAds.onPause();
            }
            else
            {
                m_currentPlayingAds.onResume();
            }
        }
    }
}
