/*
 * Callback classes for the ByteDance.Union ad library. Each holds a reference to an Example
 * component, logs every callback and reports it in example.information.text. On a successful load,
 * each attaches interaction and download listeners before storing the ad object in one of
 * Example's fields, where ADStateTest reads it as loaded. The reward flow runs from a reward-video
 * listener's load to RewardAdInteractionListener's close, which clears the stored ad, updates the
 * watch count and requests the next ad. The splash flow runs from SplashAdListener's load to its
 * nested interaction listener, which tears the native splash view down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ByteDance.Union;
/// <summary>
/// Handles express ad loads for three slots. The type given at construction decides which Example
/// field receives the ad: 0 the feed ad, 1 the banner, 2 the interstitial.
/// </summary>
public sealed class ExpressAdListener : IExpressAdListener
{
    private Example example;

    private int type;
    public ExpressAdListener(Example example, int type)
    {
        this.example = example;
        this.type = type;
        // Constructing the listener already overwrites the status text, before any load result
        // arrives.
        this.example.information.text = "ExpressAdListener";
    }
    //信息流模板广告
    public void OnError(int code, string message)
    {
        Debug.LogError("onExpressAdError: " + message);
        this.example.information.text = "onExpressAdError";
    }
    public void OnExpressAdLoad(List<ExpressAd> ads)
    {
        Debug.LogError("OnExpressAdLoad");
        this.example.information.text = "OnExpressAdLoad";
        // Only the first ad in the list is used; an empty list leaves every field as it was.
        IEnumerator<ExpressAd> enumerator = ads.GetEnumerator();
        if (enumerator.MoveNext())
        {
            switch (type)
            {
                // Only the feed ad gets interaction and download listeners here; banner and
                // interstitial ads are stored as delivered.
                case 0:
                    this.example.mExpressFeedad = enumerator.Current;
                    this.example.mExpressFeedad.SetExpressInteractionListener(new ExpressAdInteractionListener(this.example, 0));
                    this.example.mExpressFeedad.SetDownloadListener(new AppDownloadListener(this.example));
                    break;
                case 1:
                    this.example.mExpressBannerAd = enumerator.Current;
                    break;
                case 2:
                    this.example.mExpressInterstitialAd = enumerator.Current;
                    break;
                // Any other type value drops the loaded ad.
                default:
                    break;
            }
        }
    }
}



/// <summary>
/// Handles loads the same way as FullScreenVideoAdListener, but its cache callback only reports and
/// does not set IsDownloaded on the stored ad.
/// </summary>
public sealed class ExpressFullScreenVideoAdListener : IFullScreenVideoAdListener
{
    private Example example;
    public ExpressFullScreenVideoAdListener(Example example)
    {
        this.example = example;
    }
    public void OnError(int code, string message)
    {
        Debug.LogError("OnFullScreenError: " + message);
        example.information.text = "OnFullScreenError: " + message;
    }
    public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
    {
        Debug.Log("OnFullScreenAdLoad");
        example.information.text = "OnFullScreenAdLoad";
        ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(example));
        ad.SetDownloadListener(new AppDownloadListener(example));
        example.fullScreenVideoAd = ad;
    }
    /// <summary>
    /// Express full-screen ads are not stored, so only the FullScreenVideoAd form reaches
    /// example.fullScreenVideoAd.
    /// </summary>
    public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
    {
    }
    public void OnFullScreenVideoCached()
    {
        Debug.Log("OnFullScreenVideoCached");
        example.information.text = "OnFullScreenVideoCached";
    }
}
/// <summary>
/// Differs from RewardVideoAdListener in three ways: it logs the error code, sets
/// example.hasRewardVideo on load and leaves IsDownloaded untouched when the video is cached.
/// </summary>
public sealed class ExpressRewardVideoAdListener : IRewardVideoAdListener
{
    private Example example;
    public ExpressRewardVideoAdListener(Example example)
    {
        this.example = example;
    }
    public void OnError(int code, string message)
    {
        Debug.LogError("OnRewardError: " + message + "||code:" + code);
        example.information.text = "OnRewardError: " + message + "||code:" + code;
    }
    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        // No listener in this file sets hasRewardVideo back to false; closing the ad clears only
        // rewardAd.
        example.hasRewardVideo = true;
        Debug.Log("OnRewardVideoAdLoad----------------------------------------");
        example.information.text = "OnRewardVideoAdLoad";
        // Listeners are attached before the ad is published to Example, so any code that shows it
        // right away already has callbacks wired.
        ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
        ad.SetDownloadListener(new AppDownloadListener(example));
        example.rewardAd = ad;
    }
    public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
    {
    }
    public void OnRewardVideoCached()
    {
        Debug.Log("OnExpressRewardVideoCached");
        example.information.text = "OnExpressRewardVideoCached";
    }
}

/// <summary>
/// Reports splash interactions for the express splash. Only OnAdClose changes state, by clearing
/// example.expressSplashAd.
/// </summary>
public sealed class ExpressSplashAdInteractionListener : ISplashAdInteractionListener
{
    private Example example;


    public ExpressSplashAdInteractionListener(Example example)
    {
        this.example = example;
    }
    public void OnAdClicked(int type)
    {
        Debug.Log("expressSplash Ad OnAdClicked");
        example.information.text = "OnAdClicked";
    }
    public void OnAdShow(int type)
    {
        Debug.Log("expressSplash Ad OnAdShow");
        example.information.text = "OnAdShow";
    }
    public void OnAdSkip()
    {
        Debug.Log("expressSplash Ad OnAdSkip");
        example.information.text = "OnAdSkip";
    }

    public void OnAdTimeOver()
    {
        Debug.Log("expressSplash Ad OnAdTimeOver");
        example.information.text = "OnAdTimeOver";
    }
    public void OnAdClose()
    {
        Debug.Log("expressSplash Ad OnAdClose");
        example.information.text = "OnAdClose";
        example.expressSplashAd = null;
    }

}
public sealed class ExpressSplashAdListener : ISplashAdListener
{
    private Example example;
    public ExpressSplashAdListener(Example example)
    {
        this.example = example;
    }
    public void OnError(int code, String message)
    {
        Debug.Log("expressSplash load Onerror:" + code + ":" + message);
        example.information.text = "Onerror:" + code + ":" + message;
    }
    /// <summary>
    /// The loaded splash is neither stored nor shown by this listener.
    /// </summary>
    public void OnSplashAdLoad(BUSplashAd ad)
    {
    }

}
public sealed class FullScreenVideoAdListener : IFullScreenVideoAdListener
{
    private Example example;
    public FullScreenVideoAdListener(Example example)
    {
        this.example = example;
    }
    public void OnError(int code, string message)
    {
        Debug.LogError("OnFullScreenError: " + message);
        example.information.text = "OnFullScreenError: " + message;
    }
    public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
    {
        Debug.Log("OnFullScreenAdLoad");
        example.information.text = "OnFullScreenAdLoad";
        ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(example));
        ad.SetDownloadListener(new AppDownloadListener(example));
        example.fullScreenVideoAd = ad;
    }
    public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
    {
    }
    public void OnFullScreenVideoCached()
    {
        Debug.Log("OnFullScreenVideoCached");
        example.information.text = "OnFullScreenVideoCached";
        // When no ad is stored at the time of this callback, nothing is marked downloaded.
        if (example.fullScreenVideoAd != null)
        {
            example.fullScreenVideoAd.IsDownloaded = true;
        }
    }
}
/// <summary>
/// Handles native ads delivered as a Java list through AndroidJavaObject, so these calls work only
/// on Android.
/// </summary>
public sealed class NativeAdListener : INativeAdListener
{
    private Example example;
    public NativeAdListener(Example example)
    {
        this.example = example;
    }
    public void OnError(int code, string message)
    {
        Debug.LogError("OnNativeAdError: " + message);
        example.information.text = "OnNativeAdError: " + message;
    }
    public void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad)
    {
        // The list length is read through JNI; when the list is empty the two fields keep their
        // earlier values. Both fields receive element 0, the same Java object.
        if (list.Call<int>("size") > 0)
        {
            example.mBannerAd = list.Call<AndroidJavaObject>("get", new object[] {
        0
               });
            example.mIntersititialAd = list.Call<AndroidJavaObject>("get", new object[] {
        0
               });
        }
        Debug.Log("OnNativeAdLoad");
        example.information.text = "OnNativeAdLoad";
    }
}
/// <summary>
/// Reacts to a reward video's playback. OnAdClose drives the after-watch sequence, while the other
/// callbacks only report.
/// </summary>
public sealed class RewardAdInteractionListener : IRewardAdInteractionListener
{
    private Example example;
    public RewardAdInteractionListener(Example example)
    {
        this.example = example;
    }
    public void OnAdShow()
    {
        Debug.Log("rewardVideoAd show");
        example.information.text = "rewardVideoAd show";
    }
    public void OnAdVideoBarClick()
    {
        Debug.Log("rewardVideoAd bar click");
        example.information.text = "rewardVideoAd bar click";
    }
    public void OnAdClose()
    {
        Debug.Log("rewardVideoAd close");
        example.information.text = "rewardVideoAd close";
        // Clearing rewardAd first makes ADStateTest show the reward slot as Null until the next
        // load stores a new ad.
        example.rewardAd = null;
        // The completion callback runs on every close, whatever OnRewardVerify reported;
        // OnVideoComplete and OnRewardVerify only log.
        example.onRewardVideoComplete?.Invoke();


        // Each close adds exactly one to the watch count before GetSeeVideoCount is called.
        MonoSingleton<RegeditDataCenter>.Instance.gainState.WatchVideoAmount += 1;

        // The reload that follows waits 0.1 seconds on GlobalTimer and passes RewardAdType.Normal,
        // cast to int, to LoadRewardAd.
        MonoSingleton<RegeditDataCenter>.Instance.GetSeeVideoCount();

        //预加载视频广告
        GlobalTimer.Instance.AddTimer(0.1f, () => example.LoadRewardAd((int)RewardAdType.Normal));
    }
    public void OnVideoComplete()
    {
        Debug.Log("rewardVideoAd complete");
        example.information.text = "rewardVideoAd complete";

        
    }
    public void OnVideoError()
    {
        Debug.LogError("rewardVideoAd error");
        example.information.text = "rewardVideoAd error";
    }
    public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount +
                  " name:" + rewardName);
        example.information.text = "verify:" + rewardVerify + " amount:" + rewardAmount +
                  " name:" + rewardName;
    }
}
/// <summary>
/// Stores the loaded reward ad with its listeners attached. Unlike ExpressRewardVideoAdListener, it
/// marks the stored ad downloaded when caching finishes.
/// </summary>
public sealed class RewardVideoAdListener : IRewardVideoAdListener
{
    private Example example;
    public RewardVideoAdListener(Example example)
    {
        this.example = example;
    }
    public void OnError(int code, string message)
    {
        Debug.LogError("OnRewardError: " + message);
        example.information.text = "OnRewardError: " + message;
    }
    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        Debug.Log("OnRewardVideoAdLoad--------------------------------");
        example.information.text = "OnRewardVideoAdLoad";
        ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
        ad.SetDownloadListener(new AppDownloadListener(example));
        example.rewardAd = ad;
    }
    public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
    {
    }
    public void OnRewardVideoCached()
    {
        Debug.Log("OnRewardVideoCached");
        example.information.text = "OnRewardVideoCached";
        // Guarded because the cache callback may find no stored ad, for example after OnAdClose
        // has cleared it.
        if (example.rewardAd != null)
        {
            example.rewardAd.IsDownloaded = true;
        }
    }
}
/// <summary>
/// Loads a splash ad and, when built with an activity and a Java splash manager, shows it through
/// that manager. The single-argument constructor leaves both null, so a load is only stored and
/// listened to.
/// </summary>
public sealed class SplashAdListener : ISplashAdListener
{
    private Example example;
    private AndroidJavaObject activity;
    private AndroidJavaObject splashAdManager;
    /// <summary>
    /// Compared with GetInteractionType here and with the click type in the nested listener.
    /// </summary>
    private const int INTERACTION_TYPE_DOWNLOAD = 4;
    public SplashAdListener(Example example)
    {
        this.example = example;
    }
    public SplashAdListener(Example example, AndroidJavaObject activity
        , AndroidJavaObject splashAdManager)
    {
        this.example = example;
        this.activity = activity;
        this.splashAdManager = splashAdManager;
    }
    public void OnError(int code, string message)
    {
        Debug.Log("splash load Onerror:" + code + ":" + message);
        example.information.text = "Onerror:" + code + ":" + message;
    }

    public void OnSplashAdLoad(BUSplashAd ad)
    {
        if (ad != null)
        {
            example.splashAd = ad;
            Debug.Log("splash load Onsucc:");
            example.information.text = "OnLoad";
            ad.SetSplashInteractionListener(new SplashAdInteractionListener(example, activity, splashAdManager));
            if (ad.GetInteractionType() == INTERACTION_TYPE_DOWNLOAD)//当广告为下载类广告时，除了直接注册广告交互回调以外，还需要注册广告下载事件回调
            {
                Debug.Log("splash is download type ");
                ad.SetDownloadListener(new AppDownloadListener(example));
            }
        }
        // Showing needs the ad, manager and activity together; with the manager or activity
        // missing, the ad stays in example.splashAd but is not displayed.
        if (ad != null && splashAdManager != null && activity != null)
        {
            example.information.text = "Splash OnLoad";
            splashAdManager.Call("showSplashAd", activity, ad.getCurrentSplshAd());
        }
    }

    /// <summary>
    /// Closes the native splash view on skip, time-over and close. It also closes it on a click,
    /// unless the ad is a download ad, in which case the view stays.
    /// </summary>
    private sealed class SplashAdInteractionListener : ISplashAdInteractionListener
    {
        private Example example;
        private AndroidJavaObject activity;
        private AndroidJavaObject splashAdManager;
        public SplashAdInteractionListener(Example example)
        {
            this.example = example;
        }
        public SplashAdInteractionListener(Example example, AndroidJavaObject activity
        , AndroidJavaObject splashAdManager)
        {
            this.example = example;
            this.activity = activity;
            this.splashAdManager = splashAdManager;
        }
        /// <summary>
        /// Without a manager and activity, as with the single-argument constructor, this does
        /// nothing.
        /// </summary>
        private void DestorySplash()
        {
            if (splashAdManager != null && activity != null)
            {
                example.information.text = "Splash destorySplashView";
                splashAdManager.Call("destorySplashView", activity);
            }
        }

        public void OnAdClicked(int type)
        {
            Debug.Log("splash Ad OnAdClicked type " + type);
            example.information.text = "Splash OnAdClicked";
            if (type != INTERACTION_TYPE_DOWNLOAD)
            {
                DestorySplash();
            }
        }

        public void OnAdShow(int type)
        {
            Debug.Log("splash Ad OnAdShow");
            example.information.text = "Splash OnAdShow";
        }

        public void OnAdSkip()
        {
            Debug.Log("splash Ad OnAdSkip");
            example.information.text = "Splash OnAdSkip";
            DestorySplash();
        }

        public void OnAdTimeOver()
        {
            Debug.Log("splash Ad OnAdTimeOver");
            example.information.text = "Splash OnAdTimeOver";
            DestorySplash();
        }
        public void OnAdClose()
        {
            example.information.text = "OnAdClose";
            DestorySplash();
        }
    }
}
