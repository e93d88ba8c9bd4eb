using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsWrapper : AdsWrapper {
    ShowOptions _ShowOpt = new ShowOptions();

    public override void InitAds(string Version) {
    #if UNITY_ANDROID
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    #endif
    }

    public override bool IsAvailable(AdsManager.ADProducts product) {
        bool isReady = Advertisement.IsReady();
        return isReady;
    }

    public override void  onPause(){}
    public override void  onResume(){}

    private void OnResultCallBack(ShowResult result)
    {
        AdsManager.Instance.Finished(result == ShowResult.Finished);
    }

    public override bool TryShow(AdsManager.ADProducts product) {
        if (IsAvailable(product))
        {
            ++m_playCount;
            _ShowOpt.resultCallback = OnResultCallBack;
            Advertisement.Show(null, _ShowOpt);
            return true;
        }
        return false;
    }

    public override string getName() {
        return "UnityAds Wrapper";
    }
}
