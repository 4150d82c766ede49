/*
 * Loads and shows the SDK's ads: rewarded videos, splash ads and three kinds of template ad (feed,
 * banner and interstitial). Every load goes through the AdNative created in Init, and a show
 * method reads the ad back from its public field. If the field is empty, the show method starts a
 * load and polls the field for up to five seconds of unscaled time. The dispose methods release an
 * ad and null its field, so the next show loads a fresh one.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ByteDance.Union;

/// <summary>
/// 激励视频的类型，数值就是LoadRewardAd/ShowRewardAd的参数
/// </summary>
public enum RewardAdType
{
    Normal,
    ForPack
}

/// <summary>
/// 广告管理：激励视频、开屏、模板Banner/插屏/信息流。加载结果由ExpressAdListener.cs里的监听类存回这里。
/// </summary>
public class Example : MonoSingleton<Example>
{
    /// <summary>
    /// 广告测试面板上的状态文字，所有监听都会写它
    /// </summary>
    public Text information;

    public RewardVideoAd rewardAd;
    public FullScreenVideoAd fullScreenVideoAd;
    public ExpressAd mExpressFeedad;
    public ExpressAd mExpressBannerAd;
    public ExpressAd mExpressInterstitialAd;
    public BUSplashAd splashAd;
    public BUSplashAd expressSplashAd;
    public AndroidJavaObject mBannerAd;
    public AndroidJavaObject mIntersititialAd;
    public bool hasRewardVideo;
    /// <summary>
    /// 激励视频关闭时调用（RewardAdInteractionListener.OnAdClose）
    /// </summary>
    public Action onRewardVideoComplete;

    private AdNative adNative;

    protected override void Init()
    {
        base.Init();
        // Every Load method calls adNative, so it must be set before any load; MonoSingleton runs
        // Init once, when the instance is first registered.
        adNative = AdManager.CreateAdNative();
        // Without the test panel's text in the scene the listeners write to one of our own.
        if (information == null)
        {
            information = gameObject.AddComponent<Text>();
        }
    }

    /// <summary>
    /// 加载激励视频，ForPack用红包群的广告位；用户id是登录的OpenID，广告平台回调服务器时带上它
    /// </summary>
    public void LoadRewardAd(int type)
    {
        // Only ForPack (value 1) picks RewardScreenIDNew; any other int, including values outside
        // the enum, picks RewardScreenID.
        var adSlot = new AdSlot.Builder()
            .SetCodeId(type == (int)RewardAdType.ForPack ? SDKConfig.RewardScreenIDNew : SDKConfig.RewardScreenID)
            .SetUserID(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID)
            .SetRewardName("钻石")
            .SetRewardAmount(1)
            .Build();
        adNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
    }

    public void ShowRewardAd(int type)
    {
        // A stored ad is played without reloading, and the field is not cleared, so later calls
        // show the same object until DisposeAds nulls it.
        if (rewardAd != null)
        {
            rewardAd.ShowRewardVideoAd();
            return;
        }
        LoadRewardAd(type);
        StartCoroutine(ShowRewardAdOnLoad());
    }

    /// <summary>
    /// 没有加载好的激励视频时 等加载完成再播放；5秒内没加载到（无填充）就放弃
    /// </summary>
    private IEnumerator ShowRewardAdOnLoad()
    {
        // WaitLoaded also ends after five seconds with rewardAd still null, and the check below
        // covers that timeout.
        yield return WaitLoaded(() => rewardAd);
        if (rewardAd != null)
        {
            rewardAd.ShowRewardVideoAd();
        }
    }

    public void LoadSplashAd()
    {
        var adSlot = new AdSlot.Builder().SetCodeId(SDKConfig.OpenScreenID).Build();
        adNative.LoadSplashAd(adSlot, new SplashAdListener(this));
    }

    //模板广告 0信息流 1Banner 2插屏
    public void LoadExpressFeedAd()
    {
        adNative.LoadNativeExpressAd(ExpressSlot(SDKConfig.MessageStreamID), new ExpressAdListener(this, 0));
    }

    public void LoadExpressBannerAd()
    {
        adNative.LoadExpressBannerAd(ExpressSlot(SDKConfig.BannerID), new ExpressAdListener(this, 1));
    }

    public void LoadExpressInterstitialAd()
    {
        adNative.LoadExpressInterstitialAd(ExpressSlot(SDKConfig.insertBannerID), new ExpressAdListener(this, 2));
    }

    public IEnumerator ShowExpressFeedAd()
    {
        return ShowExpressAd(0, () => mExpressFeedad, LoadExpressFeedAd);
    }

    public IEnumerator ShowExpressBannerAd()
    {
        return ShowExpressAd(1, () => mExpressBannerAd, LoadExpressBannerAd);
    }

    public IEnumerator ShowExpressInterstitialAd()
    {
        return ShowExpressAd(2, () => mExpressInterstitialAd, LoadExpressInterstitialAd);
    }

    /// <summary>
    /// 没有就先加载，等加载完成后展示；5秒内没加载到（无填充）就放弃
    /// </summary>
    private IEnumerator ShowExpressAd(int type, Func<ExpressAd> ad, Action load)
    {
        // The ad is passed as a getter rather than a value, so each call reads the field as it is
        // now, after a load may have filled it.
        if (ad() == null)
        {
            load();
        }
        yield return WaitLoaded(ad);
        if (ad() == null)
        {
            yield break;
        }
        // Listeners are attached at show time with the same type number that was used for the
        // load, so the show and close messages name the right ad.
        ad().SetExpressInteractionListener(new ExpressAdInteractionListener(this, type));
        ad().SetDownloadListener(new AppDownloadListener(this));
        ad().ShowExpressAd();
    }

    /// <summary>
    /// 等广告加载完成，最多5秒
    /// </summary>
    private IEnumerator WaitLoaded(Func<object> ad)
    {
        // Unscaled time keeps the timeout running even when Time.timeScale is 0. For example, a
        // call at unscaledTime 12.0 gives up once the time passes 17.0.
        float giveUpTime = Time.unscaledTime + 5;
        yield return new WaitUntil(() => ad() != null || Time.unscaledTime > giveUpTime);
    }

    public void DisposeBannerAd()
    {
        if (mExpressBannerAd != null)
        {
            mExpressBannerAd.Dispose();
            mExpressBannerAd = null;
        }
    }

    /// <summary>
    /// 销毁所有广告，之后的展示都会重新加载
    /// </summary>
    public void DisposeAds()
    {
        if (rewardAd != null)
        {
            rewardAd.Dispose();
            rewardAd = null;
        }
        if (mExpressFeedad != null)
        {
            mExpressFeedad.Dispose();
            mExpressFeedad = null;
        }
        // The interstitial and banner go through their own dispose methods, which can also be
        // called on their own.
        DisposeInterstitialAd();
        DisposeBannerAd();
    }

    public void DisposeInterstitialAd()
    {
        if (mExpressInterstitialAd != null)
        {
            mExpressInterstitialAd.Dispose();
            mExpressInterstitialAd = null;
        }
    }

    private AdSlot ExpressSlot(string codeId)
    {
        return new AdSlot.Builder().SetCodeId(codeId).Build();
    }
}
