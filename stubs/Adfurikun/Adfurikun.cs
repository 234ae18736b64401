// Stand-in for the Adfurikun ad SDK's Unity utilities (an ad service, not rebuilt): each prints what
// it shows and calls the game's callbacks as a finished ad would. A reward video closes a moment of
// real frames after it starts (the game stops scaled time while it plays).
using System;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public Action<string> onPrepareSuccess;
    public Action<string, string> onCloseAd;
    public Action<string, string> onFailedPlaying;

    bool prepared;
    int framesToClose;

    public void playMovieReward()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("[ad] reward video failed: offline");
            onFailedPlaying?.Invoke(name, "offline");
            return;
        }
        Debug.Log("[ad] reward video plays");
        framesToClose = 15;
    }

    void Update()
    {
        if (!prepared && onPrepareSuccess != null)
        {
            prepared = true;
            onPrepareSuccess(name);
        }
        if (framesToClose > 0 && --framesToClose == 0)
        {
            Debug.Log("[ad] reward video closed");
            onCloseAd?.Invoke(name, "stand-in");
        }
    }
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
    public void playMovieInterstitial() => Debug.Log("[ad] interstitial video plays");
}

public class AdfurikunMovieNativeAdViewUtility : MonoBehaviour
{
    public Action<string> onLoadFinish;
    public Action<string, string> onLoadError;
    public Action<string> onPlayStart;
    public Action<string, bool> onPlayFinish;
    public Action<string, string> onPlayError;

    public void loadMovieNativeAdView()
    {
        Debug.Log("[ad] native ad loaded");
        onLoadFinish?.Invoke(name);
    }

    public void setMovieNativeAdView(float x, float y, float width, float height)
        => Debug.Log("[ad] native ad at " + x + "," + y + " size " + width + "x" + height);

    public void setMovieNativeAdViewFrame(float x, float y, float width, float height) { }

    public void playMovieNativeAdView()
    {
        Debug.Log("[ad] native ad plays");
        onPlayStart?.Invoke(name);
    }

    public void hideMovieNativeAdView() => Debug.Log("[ad] native ad hidden");
}

public class AdfurikunUtility : MonoBehaviour
{
    public void showIntersAd(GameObject adInst, int index) => Debug.Log("[ad] interstitial shown in " + adInst.name + " #" + index);
}
