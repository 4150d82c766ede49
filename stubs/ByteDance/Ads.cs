// Stands in for the ad SDK (ByteDance.Union): ad slots, loads that answer "filled" or "no fill" (AD_NO_FILL=1),
// and ads whose shows are logged; a rewarded view reports itself to AD_REWARD_CALLBACK_URL like the network's server callback.
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

namespace ByteDance.Union
{
    public static class AdManager
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        /// <summary>Runs one step per frame, in order, like the SDK's callbacks arriving on the main thread.</summary>
        internal static void Steps(params Action[] steps)
        {
            Step(steps, 0);
        }

        static void Step(Action[] steps, int i)
        {
            if (i < steps.Length)
                Player.Post(() => { steps[i](); Step(steps, i + 1); });
        }
    }

    public sealed class AdSlot
    {
        internal string CodeId = "";
        internal string UserId = "";
        internal string RewardName = "";
        internal int RewardAmount;

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();
            public Builder SetCodeId(string codeId) { slot.CodeId = codeId; return this; }
            public Builder SetUserID(string userId) { slot.UserId = userId ?? ""; return this; }
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public AdSlot Build() { return slot; }
        }
    }

    public sealed class AdNative
    {
        /// <summary>The SDK's "no ad" error code.</summary>
        public const int NoFill = 20001;

        internal AdNative() { }

        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            var ad = new RewardVideoAd(slot);
            Answer(listener.OnError, () => listener.OnRewardVideoAdLoad(ad), listener.OnRewardVideoCached);
        }

        public void LoadExpressBannerAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, "banner", listener); }
        public void LoadExpressInterstitialAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, "interstitial", listener); }
        public void LoadNativeExpressAd(AdSlot slot, IExpressAdListener listener) { LoadExpress(slot, "feed", listener); }

        public void LoadSplashAd(AdSlot slot, ISplashAdListener listener)
        {
            var ad = new BUSplashAd(slot);
            // The SDK puts a loaded splash on screen itself.
            Answer(listener.OnError, () => listener.OnSplashAdLoad(ad), ad.Show);
        }

        void LoadExpress(AdSlot slot, string kind, IExpressAdListener listener)
        {
            Answer(listener.OnError, () => listener.OnExpressAdLoad(new List<ExpressAd> { new ExpressAd(slot, kind) }));
        }

        static void Answer(Action<int, string> onError, params Action[] onFill)
        {
            // In this stub, fill depends only on the AD_NO_FILL environment variable and is
            // answered a frame later. The real SDK asks its ad server, so a load can also fail on
            // network errors with other codes.
            if (Environment.GetEnvironmentVariable("AD_NO_FILL") == "1")
                AdManager.Steps(() => onError(NoFill, "no ad to show (no fill)"));
            else
                AdManager.Steps(onFill);
        }
    }

    public sealed class RewardVideoAd
    {
        static readonly HttpClient http = new HttpClient();
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;
        bool used;

        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }

        public bool IsDownloaded { get; set; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { this.listener = listener; }
        public void SetDownloadListener(IAppDownloadListener listener) { listener.OnIdle(); }

        /// <summary>Plays the whole view over the next frames; an ad plays once, a disposed one not at all.</summary>
        public void ShowRewardVideoAd()
        {
            if (used)
            {
                Debug.LogWarning("[ad] reward video " + slot.CodeId + " was already shown or disposed");
                return;
            }
            used = true;
            Debug.Log("[ad] show reward video " + slot.CodeId + " for user '" + slot.UserId + "'");
            // In this stub, every shown view plays to the end, and OnRewardVerify always passes
            // true with the slot's amount and name. With the real SDK a user can close the ad
            // early, and verification can come back false.
            AdManager.Steps(listener.OnAdShow,
                () => { listener.OnVideoComplete(); ReportReward(); },
                () => listener.OnRewardVerify(true, slot.RewardAmount, slot.RewardName),
                listener.OnAdClose);
        }

        public void Dispose() { used = true; }

        // The ad network's server-side reward callback to the game server; the next frame waits for it.
        void ReportReward()
        {
            string url = Environment.GetEnvironmentVariable("AD_REWARD_CALLBACK_URL");
            if (string.IsNullOrEmpty(url))
                return;
            url += "?user_id=" + Uri.EscapeDataString(slot.UserId);
            Player.Track(http.GetAsync(url).ContinueWith(t => Player.Post(() =>
                Debug.Log("[ad] reward callback " + url + ": " + (t.IsFaulted ? t.Exception.GetBaseException().Message : ((int)t.Result.StatusCode).ToString())))));
        }
    }

    public sealed class ExpressAd
    {
        readonly AdSlot slot;
        readonly string kind;
        IExpressAdInteractionListener listener;
        bool showing;

        internal ExpressAd(AdSlot slot, string kind) { this.slot = slot; this.kind = kind; }

        public void SetExpressInteractionListener(IExpressAdInteractionListener listener) { this.listener = listener; }
        public void SetDownloadListener(IAppDownloadListener listener) { listener.OnIdle(); }

        public void ShowExpressAd()
        {
            showing = true;
            Debug.Log("[ad] show express " + kind + " ad " + slot.CodeId);
            listener?.OnAdShow(this);
        }

        /// <summary>Takes a shown ad off the screen.</summary>
        public void Dispose()
        {
            if (!showing)
                return;
            showing = false;
            Debug.Log("[ad] end express " + kind + " ad " + slot.CodeId);
            listener?.OnAdClose(this);
        }
    }

    public sealed class BUSplashAd
    {
        /// <summary>Interaction type of a landing-page ad (4 would be an app download).</summary>
        const int LandingPage = 3;
        readonly AdSlot slot;
        ISplashAdInteractionListener listener;

        internal BUSplashAd(AdSlot slot) { this.slot = slot; }

        public void SetSplashInteractionListener(ISplashAdInteractionListener listener) { this.listener = listener; }
        public void SetDownloadListener(IAppDownloadListener listener) { listener.OnIdle(); }
        public int GetInteractionType() { return LandingPage; }

        /// <summary>The Java splash view of the Android SDK; there is none here.</summary>
        public AndroidJavaObject getCurrentSplshAd() { return null; }

        internal void Show()
        {
            Debug.Log("[ad] show splash ad " + slot.CodeId);
            listener?.OnAdShow(LandingPage);
            AdManager.Steps(() => listener?.OnAdTimeOver());
        }
    }

    public sealed class FullScreenVideoAd
    {
        public bool IsDownloaded { get; set; }
        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { }
        public void SetDownloadListener(IAppDownloadListener listener) { listener.OnIdle(); }
    }

    public sealed class ExpressFullScreenVideoAd { }
    public sealed class ExpressRewardVideoAd { }
    public sealed class NativeAd { }
}
