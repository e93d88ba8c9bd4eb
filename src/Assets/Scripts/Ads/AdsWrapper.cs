/*
 * Contract for one ad source, which AdsManager initializes, queries for availability per product,
 * shows, and notifies of pause and resume; subclasses update the exposed play counter.
 */
using UnityEngine;

public abstract class AdsWrapper
{
    protected int m_playCount = 0;

    public int PlayCount
    {
        get { return m_playCount; }
    }

    public abstract void InitAds(string Version);
    public abstract bool IsAvailable(AdsManager.ADProducts product);
    public abstract bool TryShow(AdsManager.ADProducts product);
    public abstract void onPause();
    public abstract void onResume();
    public abstract string getName();
}
