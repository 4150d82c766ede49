/*
 * Drives the seven-day diamond withdrawal panel. ShowUI selects the toggle for the player's
 * current login day. Day-toggle changes load that day's entry from GlobalData.dayDiamondInfos into
 * the tier toggles, and tier changes update the diamond cost and the claim button. The fields
 * nowDayDiamondInfo, nowSelectDay and toggleValue carry the selection between these handlers. A
 * claim goes through OnClickDiamondSwitch, which checks prefs, WeChat binding, tier order and
 * balances before a GET request, and on success refreshes user info and then the tiers.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.Networking;

public class SevenDayPanel : UIBase
{
    /// <summary>
    /// Shared by every instance and never reset, so the interstitial below fires only on exactly
    /// the second ShowUI call.
    /// </summary>
    private static int count;
    public static SevenDayPanel Intance { get; set; }

    private readonly string mTextNeedCount = "mTextNeedCount";

    private readonly string mTextNowDiamond = "mTextNowDiamond";

    private readonly string mBtnClickGetMoney = "mBtnClickGetMoney";

    public SevenDayPanel() { }
    private void Awake()
    {
        Intance = this;
        base.Awake();
    }

    public UnityEngine.UI.Toggle[] dayToggles;
    public SevenDayToggleItem[] diamondToggles;

    public int toggleValue;

    public DayDiamondInfo nowDayDiamondInfo;

    /// <summary>
    /// 1-based: the day toggle at sibling index 3 gives 4.
    /// </summary>
    public int nowSelectDay;
    /// <summary>
    /// 显示UI
    /// </summary>
    public void ShowUI()
    {
        gameObject.SetActive(true);
        _Get<UnityEngine.UI.Text>(mTextNowDiamond).text = GlobalData.DiamondNumber.ToString();

        toggleValue = GlobalData.passLoginDayFromFirst;
        // Example: with 7 toggles, a login day of 9 clamps to 7 (toggle index 6), and 0 becomes 1
        // below, so the index is always in range.
        toggleValue = UnityEngine.Mathf.Clamp(toggleValue, 0, dayToggles.Length);
        if (toggleValue <= 0)
        {
            toggleValue = 1;
        }
        dayToggles[toggleValue - 1].isOn = true;
        // Invoked by hand because setting isOn to the value it already has raises no event, so the
        // listeners would otherwise not run on reopening.
        dayToggles[toggleValue - 1].onValueChanged?.Invoke(true);
        UpdateNowDayDiamond();
        StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressBannerAd());
        count++;
        if (count == 2)
        {
            UnityEngine.Debug.LogError("count ShowExpressInterstitialAd");
            StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressInterstitialAd());
        }
    }
    private void Close()
    {
        MonoSingleton<Example>.Instance.DisposeBannerAd();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新当前天的钻石兑换数据
    /// </summary>
    private void UpdateNowDayDiamond()
    {
        for (int i = 0; i < dayToggles.Length; i++)
        {
            if (dayToggles[i].isOn)
            {
                // The day-toggle order must match dayDiamondInfos; if no toggle is on, nothing is
                // updated.
                nowDayDiamondInfo = GlobalData.dayDiamondInfos[i];
                SetDiamondToggleInfo(); return;
            }
        }
    }
    public void OnToggleDayValueChange(UnityEngine.GameObject obj)
    {
        var index = obj.transform.GetSiblingIndex();
        nowDayDiamondInfo = GlobalData.dayDiamondInfos[index];
        // This runs before nowSelectDay is updated, so the button visibility it sets is computed
        // again just below.
        SetDiamondToggleInfo();

        nowSelectDay = index + 1;
        // Example: on login day 3, picking the fourth toggle gives nowSelectDay 4, which hides the
        // claim button.
        if (GlobalData.passLoginDayFromFirst < nowSelectDay)
        {
           _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(false);
        }
        else
        {
            _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(true);
        }
    }
    public void OnToggleSwitchChangeNeedCountText(UnityEngine.GameObject obj)
    {
        _Get<UnityEngine.UI.Text>(mTextNeedCount).text = obj.GetComponent<SevenDayToggleItem>().needDiamond.ToString();


        if (GlobalData.passLoginDayFromFirst < nowSelectDay)
        {
            _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(false);
        }
        else
        {
            _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(true);
        }
        // Tiers must be claimed in order: any earlier sibling tier with uses left blocks this one.
        var index = obj.transform.GetSiblingIndex();
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (diamondToggles[i].remainTimes > 0 && i < index)
            {

                // The amount is goldCount × 0.0001, so a goldCount of 3000 shows as 0.3.
                EventManager.OnTipMessage.BroadCastEvent($"请先完成<color=red>{diamondToggles[i].goldCount * 0.0001}</color>元的提现");

                _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(false);
                return;
            }
        }

    }

    private void OnClickDiamondSwitch()
    {
        if (toggleValue <= 0)
        {
            EventManager.OnTipMessage.BroadCastEvent("第二天再来吧");
            return;
        }

        // Blocks every claim until some other code stores a nonzero value under this key.
        if (UnityEngine.PlayerPrefs.GetInt("firstTimeOpenGain",0) ==0)
        {
            EventManager.OnTipMessage.BroadCastEvent("金币不足,答题可获得");
 
            return;

        }


        //打开授权界面  获取用户信息
        if (string.IsNullOrEmpty(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID))
        {
           _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(false);
            // One-shot callback: it refreshes the tiers after the user info update and then clears
            // itself.
            WeChatComponent._updateUserFinishAction = delegate (UserData _)
            {
                UpdateNowDayDiamond();
                WeChatComponent._updateUserFinishAction = default;
            };

            EventManager.OnLoginWeChat.BroadCastEvent();

            return;
        }



        //获取选择的按钮
        var index = 0;
        // Falls back to tier 0 if no tier toggle is on.
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (diamondToggles[i].GetComponent<UnityEngine.UI.Toggle>().isOn)
            {
                index = i; break;
            }

        }
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (diamondToggles[i].remainTimes > 0 && i < index)
            {

                EventManager.OnTipMessage.BroadCastEvent($"请先完成<color=red>{diamondToggles[i].goldCount * 0.0001}</color>元的提现");

                return;
            }

        }

        // Both balances are checked on the client before any request is sent.
        if (MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean < diamondToggles[index].goldCount)
        {
            EventManager.OnTipMessage.BroadCastEvent("金币不足,答题可获得");
            return;
        }

        if (GlobalData.DiamondNumber < diamondToggles[index].needDiamond)
        {
            EventManager.OnTipMessage.BroadCastEvent("钻石不足,看视频可获得");
            return;
        }
        UnityEngine.Debug.LogError($"第:{nowSelectDay + 1}天，前往去提现index:{index}");
        // The selected day's tiers were checked above; day toggle n is the player's day n + 1.
        //提现
        var url = HTTPStr.ClickToGetMoneyWithSevenDayDiamond(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID, nowSelectDay + 1, index);

        // index is captured by the callback, so the deduction uses the tier chosen at click time.
        MonoSingleton<Network>.Instance.Get<PackInfo<GetMoneyWithDiamond>>(url, response =>
        {
            if (response.success)
            {
                // Only gold is deducted locally; the refreshed user info then drives
                // UpdateNowDayDiamond through the callback below.
                MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean -= diamondToggles[index].goldCount;
                EventManager.OnTipMessage.BroadCastEvent("提现成功，马上到账");
                // Set before UpdateUserInfoMes so the refresh callback is in place when the update
                // finishes.
                WeChatComponent._updateUserFinishAction = delegate (UserData info)
                {
                    UpdateNowDayDiamond();
                    WeChatComponent._updateUserFinishAction = default;
                };

                WeChatComponent.UpdateUserInfoMes();
                UnityEngine.Debug.LogError("提现成功 ShowExpressInterstitialAd");

                StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressInterstitialAd());
            }
            else
            {
                UnityEngine.Debug.LogError("提现失败:");
                EventManager.OnTipMessage.BroadCastEvent("服务器开小差了");
            }

        });

    }

    private void ChaneState(int currentDiamondState)
    {
        // Equivalent to turning on toggle currentDiamondState directly; an out-of-range value
        // changes nothing.
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (i == currentDiamondState)
            {
                diamondToggles[i].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
                break;
            }
        }
    }

    public void SetDiamondToggleInfo()
    {
        _Get<UnityEngine.UI.Text>(mTextNowDiamond).text = GlobalData.DiamondNumber.ToString();

        // When called from OnToggleDayValueChange, nowSelectDay still holds the previous day here.
        if (GlobalData.passLoginDayFromFirst < nowSelectDay)
        {
            _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(false);
        }
        else
        {
            _Get<UnityEngine.UI.Button>(mBtnClickGetMoney).gameObject.SetActive(true);
        }

        for (int i = 0; i < diamondToggles.Length; i++)
        {
            diamondToggles[i].gameObject.SetActive(false);
        }
        // Assumes diamondToggles has at least as many entries as take_money_config.
        for (int i = 0; i < nowDayDiamondInfo.take_money_config.Length; i++)
        {
            diamondToggles[i].gameObject.SetActive(true);
            diamondToggles[i].SetDiamondToggleInfo(nowDayDiamondInfo, i);
        }
        // Example: remainTimes 0, 0, 2, 1 makes tiers 0 and 1 non-interactable, then selects tier
        // 2 and stops, leaving tier 3 untouched.
        for (int i = 0; i < nowDayDiamondInfo.take_money_config.Length; i++)
        {
            if (diamondToggles[i].remainTimes <= 0)
            {
                diamondToggles[i].GetComponent<UnityEngine.UI.Toggle>().interactable = false;
            }
            if (diamondToggles[i].remainTimes > 0)
            {
                diamondToggles[i].GetComponent<UnityEngine.UI.Toggle>().onValueChanged?.Invoke(true);
                ChaneState(i); return;
            }
        }
    }
}
