/*
 * A popup that announces a diamond gain, reachable through a static Instance that points at the
 * last panel to run Awake. ShowPanel activates the content, starts the banner-ad coroutine,
 * refreshes the withdraw-progress text and shows the gained count. The progress text is also
 * refreshed whenever OnNextDiamondNeedChange fires. Close stops the coroutine, disposes the banner
 * and hides the content.
 */
using UnityEngine;
using UnityEngine.UI;

public class GainDiamondPanel : UIBase
{
    public static GainDiamondPanel Instance { get; set; }
    void Awake()
    {
        // A later panel waking up replaces this reference.
        Instance = this;
        base.Awake();
        EventManager.OnNextDiamondNeedChange.AddEventHandler(UpdateInfo);
    }

    private Coroutine bannerCoroutine;
    readonly string mTextNextDiamond = "mTextNextDiamond";
    readonly string mGOContent = "mGOContent";
    readonly string mTextDiamondGet = "mTextDiamondGet";

    /// <summary>
    /// 显示弹窗
    /// </summary>
    public void ShowPanel(int getDiamondCount = 100)
    {
        _Get<GameObject>(mGOContent).SetActive(true);
        OnShow();
        UpdateInfo();
        // With the default argument the count shows as 100.
        _Get<Text>(mTextDiamondGet).text = $"{getDiamondCount}颗";

    }

    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfo()
    {
        // A missing OpenID takes priority over the count; otherwise zero or less shows as
        // withdrawable.
        if (string.IsNullOrEmpty(RegeditDataCenter.Instance.weChat.OpenID))
        {
            _Get<Text>(mTextNextDiamond).text = $"登录微信，可获得钻石";
            return;
        }

        if (GlobalData.NextDiamondNeed <= 0)
        {
            _Get<Text>(mTextNextDiamond).text = $"可提现";
            return;
        }
        _Get<Text>(mTextNextDiamond).text = $"再拥有{GlobalData.NextDiamondNeed}颗就能提现";
    }

    /// <summary>
    /// 展示
    /// </summary>
    private void OnShow()
    {
        // The handle is kept so Close can stop this coroutine.
        bannerCoroutine = StartCoroutine(Example.Instance.ShowExpressBannerAd());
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
        _Get<GameObject>(mGOContent).SetActive(false);
    }
}
