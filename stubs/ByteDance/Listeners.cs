// Stands in for the ad SDK's (ByteDance.Union) listener interfaces: only the callbacks that the stand-in ads make.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnAdClose();
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    /// <summary>The stand-in plays no full-screen video, so it makes none of these callbacks.</summary>
    public interface IFullScreenVideoAdInteractionListener
    {
    }

    public interface IExpressAdListener
    {
        void OnError(int code, string message);
        void OnExpressAdLoad(List<ExpressAd> ads);
    }

    public interface IExpressAdInteractionListener
    {
        void OnAdShow(ExpressAd ad);
        void OnAdClose(ExpressAd ad);
    }

    public interface ISplashAdListener
    {
        void OnError(int code, string message);
        void OnSplashAdLoad(BUSplashAd ad);
    }

    public interface ISplashAdInteractionListener
    {
        void OnAdShow(int type);
        void OnAdTimeOver();
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    /// <summary>No ad here downloads an app: the SDK only reports the idle state when the listener is set.</summary>
    public interface IAppDownloadListener
    {
        void OnIdle();
    }
}
