/*
 * A popup that offers a reward video in exchange for diamonds. ShowPanel starts the feed ad (and,
 * about half the time, an interstitial), records which counter the reward will spend from,
 * refreshes the progress text and shows the mask and content. The text is refreshed on show and
 * again whenever OnNextDiamondNeedChange fires. When the reward video completes, FinishAd
 * decrements the recorded counter, opens gainDiamondPanel with 100 diamonds and hides this panel.
 * In the editor, FinishAd runs at once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DiamondVideoPanel : UIBase
{
    private readonly string mGOContent = "mGOContent";
    private readonly string mTextNextDiamond = "mTextNextDiamond";

    private Coroutine bannerCoroutine;

    public GainDiamondPanel gainDiamondPanel;

    /// <summary>
    /// Selects the counter FinishAd decrements: 0 is the DiamondCountMag count, 1 and 2 are the
    /// GlobalData counters, and any other value decrements nothing.
    /// </summary>
    private int _fromType;

    private void Awake()
    {
        base.Awake();
        // Paired with the removal in OnDestroy, so the shared event never calls back into a
        // destroyed panel.
        EventManager.OnNextDiamondNeedChange.AddEventHandler(UpdateInfo);
    }

    private void OnDestroy()
    {
        EventManager.OnNextDiamondNeedChange.RemoveEventHandler(UpdateInfo);
    }

    /// <summary>
    /// 显示弹窗
    /// </summary>
    public void ShowPanel(int fromType = 0)
    {
        OnShow();
        // Stored here and read later by FinishAd, which runs only after the video completes.
        _fromType = fromType;
        UpdateInfo();
        _Get<GameObject>("mGOMask").gameObject.SetActive(true);
        UITool.SetVisiable(_Get<GameObject>(mGOContent), true);
    }

    private void ShowThis()
    {
    }

    private int index;

    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfo()
    {
        // The checks run in priority order: a missing WeChat OpenID overrides any count, then zero
        // or less reads as withdrawable, and otherwise a NextDiamondNeed of 30 reads as thirty
        // more needed.
        if (string.IsNullOrEmpty(RegeditDataCenter.Instance.weChat.OpenID))
        {
            _Get<Text>(mTextNextDiamond).text = string.Format("登录微信，可获得钻石");
            return;
        }

        if (GlobalData.NextDiamondNeed <= 0)
        {
            _Get<Text>(mTextNextDiamond).text = string.Format("可提现");
            return;
        }
        _Get<Text>(mTextNextDiamond).text = string.Format("再拥有{0}颗就能提现", GlobalData.NextDiamondNeed);
    }

    /// <summary>
    /// 展示
    /// </summary>
    private void OnShow()
    {
        StartCoroutine(Example.Instance.ShowExpressFeedAd());
        float value = UnityEngine.Random.Range(0f, 2f);
        // The float Random.Range includes both ends, so values in 0–1 are about half of 0–2.
        if (value <= 1f)//一半概率
        {
            Debug.LogError("OnShow：ShowExpressInterstitialAd");
            StartCoroutine(Example.Instance.ShowExpressInterstitialAd());
        }
    }

    /// <summary>
    /// 点击看视频
    /// </summary>
    private void OnClickSeeVideo()
    {
        // Assigning null first drops any handler another panel left on the shared Example
        // instance, so completing the video runs only this panel's FinishAd.
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete += () =>
        {
            FinishAd();
        };

        if (Application.isEditor)
        {
            FinishAd();
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }


    private void FinishAd()
    {
        if (_fromType == 0)
        {
            DiamondCountMag.Instance.NowVideoDiamondCount--;
        }
        else if (_fromType == 1)
        {
            GlobalData.ClickVideoDiamondcount_1--;
        }
        else if (_fromType == 2)
        {
            GlobalData.ClickVideoDiamondcount_2--;
        }
        // Reset so that a FinishAd without a fresh ShowPanel falls back to the DiamondCountMag
        // counter.
        _fromType = 0;
        RegeditDataCenter.Instance.GetSeeVideoCount();
        gainDiamondPanel.ShowPanel(100);

        if (bannerCoroutine != null)
        {
            StopCoroutine(bannerCoroutine);
        }
        _Get<GameObject>(mGOContent).SetActive(false);
        _Get<GameObject>("mGOMask").gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void Close()
    {
        if (bannerCoroutine != null)
        {
            StopCoroutine(bannerCoroutine);
        }
        // 清理banner
        Example.Instance.DisposeBannerAd();
        // Unlike FinishAd, closing also disposes the banner ad.
        _Get<GameObject>(mGOContent).SetActive(false);
        _Get<GameObject>("mGOMask").gameObject.SetActive(false);
        
    }
}
