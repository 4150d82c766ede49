/*
 * Runs a withdrawal panel that turns the golden-bean balance in RegeditDataCenter into money
 * tiers. Tier buttons in toggles go through OnToogleHandler, which checks that tier's unlock
 * conditions, fills unLockCondition and decides whether btn_gain is interactable. btn_gain's
 * listener switches between opening a dialog and GainMoney as server checks come back. A diamond
 * section lists server-configured withdrawal options in diamondToggles and sends a request for the
 * chosen one once its order, bean and diamond rules pass. The parts share state through
 * curSelected, btn_gain's listener and PlayerPrefs flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIGainPanel : UIBase
{
    /// <summary>
    /// Keys passed to _Get to look up named UI children; OnStart writes mTextNormalDes through the
    /// same string as a literal.
    /// </summary>
    private readonly string mBtnNewPlayer = "mBtnNewPlayer";
    private readonly string mBtnNormal = "mBtnNormal";
    private readonly string mGONormal = "mGONormal";
    private readonly string mGONewPlayer = "mGONewPlayer";
    private readonly string mGONowSelect = "mGONowSelect";
    private readonly string mGONormalSelect = "mGONormalSelect";
    private readonly string mTextNeedCount = "mTextNeedCount";
    private readonly string mTextNowDiamond = "mTextNowDiamond";
    private readonly string mBtnClickGetMoney = "mBtnClickGetMoney";
    private readonly string mTextNormalDes = "mTextNormalDes";

    public Text tx_curMoney;
    public Text tx_tip;
    public Button btn_gain;
    public Button btn_back;
    public Button btn_back2;
    /// <summary>
    /// Index of the tier last chosen through OnToogleHandler; OnChangeSignInStateHandler does
    /// nothing unless it is 1.
    /// </summary>
    public int curSelected;
    /// <summary>
    /// Tier buttons; the first child of each is the selection mark that ClearSelectedState hides
    /// and OnToogleHandler shows.
    /// </summary>
    public List<Button>toggles;
    public GainMoney_UnLockCondition unLockCondition;
    public Button btn_wechatTip;
    public static UIGainPanel Instance { get; set; }
    /// <summary>
    /// Diamond withdrawal entries, filled by index from take_money_config; their array order is the
    /// order in which remaining withdrawals must be finished.
    /// </summary>
    public DiamondToggleItem[] diamondToggles;
    /// <summary>
    /// Balance in money units, beans divided by 10000, so 3000 beans give 0.3.
    /// </summary>
    private float CurMoney { get => MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean * 1f / 10000f; }
    private void Awake()
    {
        base.Awake();
        Instance = this;
        EventManager.OnChangeSignInStateHandler.AddEventHandler(OnChangeSignInStateHandler);
        EventManager.OnShowSecondDayAttribute.AddEventHandler(ShowSecondDayAttributeHandler);
        // The diamond label is refreshed from GlobalData whenever the diamond count changes.
        EventManager.OnDiamondNumberChange.AddEventHandler(() =>
        {
            _Get<Text>(mTextNowDiamond).text = GlobalData.DiamondNumber.ToString();
        });
        btn_back.onClick.AddListener(Back);
        btn_back2.onClick.AddListener(Back);
    }
    void Start()
    {
        unLockCondition.gameObject.SetActive(false);
        for (int i = 0; i < toggles.Count; i++)
        {
            // Copies i so each listener keeps its own index; a lambda capturing the for-loop
            // variable itself would see its final value, toggles.Count.
            int index = i;
            toggles[i].onClick.AddListener(() =>
            {
                OnToogleHandler(index);
            });
        }

        OnStart();
    }
    public void OnStart()
    {
        // btn_gain starts disabled until a tier handler or a server check enables it.
        btn_gain.interactable = false;
        OnGoldChangeHandler(0);
        EventManager.OnGoldenBeanChange.AddEventHandler(OnGoldChangeHandler);

        // The normal-tier label reads "normal withdrawal" once passLoginDayFromFirst is above 0,
        // and "next-day withdrawal" otherwise.
        if (GlobalData.passLoginDayFromFirst>0)
        {
            _Get<Text>("mTextNormalDes").text = "正常提现";
        }
        else
        {
            _Get<Text>("mTextNormalDes").text = "次日提现";
        }
        _Get<GameObject>(mGONormal).gameObject.SetActive(false);
    }
    void OnGoldChangeHandler(int value)
    {
        // Both handlers ignore their argument and read the balance from RegeditDataCenter, so the
        // 0 passed on start and on enable gives the same labels as a real change.
        OnGoldChangeHandler1(value);
    }
     
    void OnGoldChangeHandler1(float value)
    {
        tx_curMoney.text = MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean.ToString();
        // Shows beans divided by 10000 with three decimals, e.g. 25000 beans give "约2.500元".
        tx_tip.text = "约" + (MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean * 1f / 10000f).ToString("F3")+ "元";
    }

    private void OnEnable()
    {
        OnGoldChangeHandler(0);
        // Listeners are cleared first so enabling again does not stack them; after each enable the
        // button opens the dialog view until CheckReward3 binds GainMoney.
        btn_gain.onClick.RemoveAllListeners();
        btn_gain.onClick.AddListener(() => { EventManager.OnOpenDialView.BroadCastEvent(); });
    }
    void Back()
    {

        // On the first close, while firstTimeOpenGain is unset, the sub and ask panels are also
        // backed out and the flag is set to 1; the diamond handlers refuse to act until this flag
        // is 1.
        if (PlayerPrefs.GetInt("firstTimeOpenGain",0)==0)
        {
            MonoSingleton<UISubPanel>.Instance.Back();
            MonoSingleton<UIAskPanel>.Instance.Back();
            PlayerPrefs.SetInt("firstTimeOpenGain", 1);
        }

        // Every close, first or not, broadcasts "gainClose".
        EventManager.OnChangeGainPanelMotionHandler.BroadCastEvent("gainClose");
    }
    void ShowSecondDayAttributeHandler()
    {
        // Selects tier 0; the action runs before tier 0's own branch, which also disables
        // btn_gain.
        OnToogleHandler(0, () =>
        {
            btn_gain.interactable = false;
        });
    }
    public void CheckReward3()
    {
        // Asks the server, keyed by the WeChat OpenID, which day the two-day reward is on; only a
        // successful response changes the button.
        var url = HTTPStr.GetTwoDayCheck(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID);
        MonoSingleton<Network>.Instance.Get<PackInfo<ClientInt_2>>(url, (res) =>
        {
            if (res.success)
            {
                // Day 2 enables btn_gain and binds it to GainMoney; any other day restores the
                // dialog listener, disables the button and shows a second-day login tip.
                if (res.data.day == 2)
                {
                    btn_gain.onClick.RemoveAllListeners();
                    btn_gain.onClick.AddListener(GainMoney);
                    btn_gain.interactable = true;
                }
                else
                {
                    btn_gain.onClick.RemoveAllListeners();
                    btn_gain.onClick.AddListener(()=> {EventManager.OnOpenDialView.BroadCastEvent();});
                    btn_gain.interactable = false;
                    EventManager.OnTipMessage.BroadCastEvent("第二天登陆可领取");
                }
            }
        });
    }
    public void GainMoney()
    {
        var url = HTTPStr.GetTwoDayReward(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID);
        MonoSingleton<Network>.Instance.Get<PackInfo<ClientInt_1>>(url, (res) =>
        {
            if (res.success)
            {

                // A local flag set after the first success blocks a second local deduction even if
                // the server reports success again.
                if (PlayerPrefs.GetInt("________________________222222222", 0) == 1)
                {
                    EventManager.OnTipMessage.BroadCastEvent("领取异常");
                    return;
                }
               
                PlayerPrefs.SetInt("________________________222222222", 1);
                btn_gain.onClick.RemoveAllListeners();
                btn_gain.onClick.AddListener(() => { EventManager.OnOpenDialView.BroadCastEvent(); });
                btn_gain.interactable = false;

                // Deducts the 3000 beans of the 0.3 tier locally, after the button has been
                // disabled again.
                MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean -= 3000;
                EventManager.OnTipMessage.BroadCastEvent("领取成功");
            }
            else
            {
                // Any unsuccessful response is reported to the player as already claimed.
                EventManager.OnTipMessage.BroadCastEvent("已经领取过");
            }
        });
    }

    public void ClearSelectedState()
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            toggles[i].transform.GetChild(0).transform.gameObject.SetActive(false);
        }
    }

    public void OnToogleHandler(int index, System.Action action = null)
    {
        // Resets shared state before the tier branch: condition box hidden, button enabled,
        // caller's action run, marks cleared and curSelected set, so every branch starts from the
        // same state.
        unLockCondition.gameObject.SetActive(false);
        btn_gain.interactable = true;
        action?.Invoke();
        ClearSelectedState();
        curSelected = index;
        toggles[index].transform.GetChild(0).gameObject.SetActive(true);
        // Tier 0 stays disabled until CheckReward3 enables it. The check is scheduled one second
        // later only with a non-empty OpenID and at least 3000 beans; 2999 beans schedule nothing.
        if (index == 0)
        {
            On3GainStateHandler();
            btn_gain.interactable = false;
            if(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID!=null && MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID!="")
            {
                if (MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean >= 3000)
                {
                    GlobalTimer.Instance.AddTimer(1, CheckReward3);
                }
            }
        }
        else if (index == 1)
        {
            // Tiers 1 and 2 hand off to their condition checkers, which disable the button and
            // enable it only when every condition passes.
            EventManager.OnTipMessage.BroadCastEvent("提取0.3元后可提取");
            OnChangeSignInStateHandler();
        }
        else if (index == 2)
        {
            EventManager.OnTipMessage.BroadCastEvent("提取20后可提取");
            OnCheck100State();
        }
        else if (index == 3)
        {
            EventManager.OnTipMessage.BroadCastEvent("提取100后可提取");
            // Tiers 3 to 5 only compare the balance, against 2000000, 3000000 and 5000000 beans,
            // which is 200, 300 and 500 at 10000 beans per unit.
            btn_gain.interactable = MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean >= 2000000;
        }
        else if (index == 4)
        {
            EventManager.OnTipMessage.BroadCastEvent("提取100后可提取");
            btn_gain.interactable = MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean >= 3000000;
        }
        else if (index == 5)
        {
            EventManager.OnTipMessage.BroadCastEvent("提取100后可提取");
            btn_gain.interactable = MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean >= 5000000;
        }
    }

    private void On3GainStateHandler()
    {
        // The second argument matches the tier index, as in the tier 1 and tier 2 calls.
        unLockCondition.SetInfo("<color=red>第二天</color>登陆可提取", 0,false,"");
    }

    /// <summary>
    /// Conditions are checked in order: 7 sign-ins, then 800 passes, then 500 ads, then 200000
    /// beans (20 yuan); only the first unmet one is shown. The sign-in event changes them only
    /// while tier 1 is selected.
    /// </summary>
    void OnChangeSignInStateHandler()
    {
        // The sign-in event can fire while another tier is selected; returning keeps it from
        // overwriting that tier's condition text and button state.
        if (curSelected != 1)
        {
            return;
        }
        btn_gain.interactable = false;
        if (MonoSingleton<RegeditDataCenter>.Instance.gainState.SignInAmount < 7)
        {
            string challengeCountStr = "";
            if (MonoSingleton<RegeditDataCenter>.Instance.gainState.SignInAmount >= 7)
            {
                challengeCountStr = "   当前进度<color=green>" + MonoSingleton<RegeditDataCenter>.Instance.gainState.SignInAmount + "/7</color>";
            }
            else
                challengeCountStr = "   当前进度<color=red>" + MonoSingleton<RegeditDataCenter>.Instance.gainState.SignInAmount + "/7</color>";
            unLockCondition.SetInfo("连续<color=red>签到7天</color>" + challengeCountStr, 1,true, "签到");
        }
        else
        {
            if (MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass < 800)
            {
                string challengeCountStr =
                    "   当前进度" + MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + "/800";
                unLockCondition.SetInfo("答题通关800题" + challengeCountStr, 1, false,"");
            }
            else
            {
                if (MonoSingleton<RegeditDataCenter>.Instance.gainState.WatchVideoAmount < 500)
                {
                    string watchCountStr =
                        "  当前进度" + MonoSingleton<RegeditDataCenter>.Instance.gainState.WatchVideoAmount + "/500";
                    unLockCondition.SetInfo("观看广告500次" + watchCountStr, 1,false,"");
                }
                else
                {
                    if (MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean >= 200000)
                    {
                        unLockCondition.SetInfo("等待替换", 1, false, "");
                        btn_gain.interactable = true;
                    }
                    else
                    {
                        unLockCondition.SetInfo("当前可供提现金额不足", 1,false,"");
                    }
                }
            }
        }
    }

    void OnCheck100State()
    {
        btn_gain.interactable = false;
        // Tier 2 needs, in order, a GainProgress other than 0, then 1500 passes, 1000 ads and
        // 1000000 beans, and shows only the first unmet one; e.g. progress 1, 1600 passes and 900
        // ads show "900/1000" for ads.
        if(MonoSingleton<RegeditDataCenter>.Instance.gainState.GainProgress==0)
        {
            unLockCondition.SetInfo("请先<color=red>完成20额度</color>提现之后进行此提现", 2, false, "");

        }
        else
        {
            if (MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass < 1500)
            {
                string challengeCountStr =
                    "   当前进度" + MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + "/1500";
                unLockCondition.SetInfo("答题通关1500题" + challengeCountStr, 2, false, "");
            }
            else
            {
                if (MonoSingleton<RegeditDataCenter>.Instance.gainState.WatchVideoAmount < 1000)
                {
                    string watchCountStr =
                        "  当前进度" + MonoSingleton<RegeditDataCenter>.Instance.gainState.WatchVideoAmount + "/1000";
                    unLockCondition.SetInfo("观看广告1000次" + watchCountStr, 2, false, "");
                }
                else
                {
                    if (MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean >= 1000000)
                    {
                        unLockCondition.SetInfo("等待替换", 2, false, "");
                        btn_gain.interactable = true;
                    }
                    else
                    {
                        unLockCondition.SetInfo("当前可供提现金额不足", 2, false, "");
                    }

                }
            }
        }
    }
    /// <summary>
    /// Switches to the new-player section: its object and selection mark on, the normal ones off,
    /// and the label colours swapped so the selected side's text is white.
    /// </summary>
    void OnClickNewPlayer()
    {
        _Get<GameObject>(mGONewPlayer).SetActive(true);
        _Get<GameObject>(mGONormal).SetActive(false);
        _Get<GameObject>(mGONowSelect).SetActive(true);
        _Get<GameObject>(mGONormalSelect).SetActive(false);
        _Get<GameObject>(mGONowSelect).transform.parent.Find("tx_desc").GetComponent<Text>().color = Color.white;
        _Get<Text>(mTextNormalDes).color = Color.black;
    }
    void OnClickNormal()
    {
        _Get<GameObject>(mGONewPlayer).SetActive(false);
        _Get<GameObject>(mGONormal).SetActive(true);
        _Get<GameObject>(mGONowSelect).SetActive(false);
        _Get<GameObject>(mGONormalSelect).SetActive(true);
        _Get<Text>(mTextNormalDes).color = Color.white;
        _Get<GameObject>(mGONowSelect).transform.parent.Find("tx_desc").GetComponent<Text>().color = Color.black;
    }
    void OnClickDiamondSwitch()
    {
        // Rejected until Back has set firstTimeOpenGain on a first close.
        if (PlayerPrefs.GetInt("firstTimeOpenGain", 0) == 0)
        {
            EventManager.OnTipMessage.BroadCastEvent("金币不足,答题可获得");
            return;
        }
        // Without an OpenID the confirm button is disabled, a one-shot callback is stored so the
        // next user-info update refills the toggles and re-enables it, and WeChat login is
        // requested.
        if (string.IsNullOrEmpty(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID))
        {
            _Get<Button>(mBtnClickGetMoney).interactable = false;
            WeChatComponent._updateUserFinishAction = (UserData info) => { SetDiamondToggleInfo(info);WeChatComponent._updateUserFinishAction = null; };
            EventManager.OnLoginWeChat.BroadCastEvent();
            return;
        }
        // curIndex is the first toggle that is on, or 0 if none is.
        int curIndex = 0;
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (diamondToggles[i].GetComponent<Toggle>().isOn)
            {
                curIndex = i;
                break;
            }
        }
        // Any earlier option with remaining times blocks the choice; with options 0 and 1 left and
        // option 2 chosen, option 0's amount (goldCount × 0.0001) is shown and nothing is sent.
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (diamondToggles[i].remainTimes > 0 && i < curIndex)
            {
                EventManager.OnTipMessage.BroadCastEvent("请先完成<color=red>" + diamondToggles[i].goldCount * 0.0001 + "</color>元的提现");
                return;
            }
        }
        // Beans are checked before diamonds, so a player short of both sees only the bean tip.
        if (MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean < diamondToggles[curIndex].goldCount)
        {
            EventManager.OnTipMessage.BroadCastEvent("金币不足,答题可获得");
            return;
        }
        if (GlobalData.DiamondNumber < diamondToggles[curIndex].needDiamond)
        {
            EventManager.OnTipMessage.BroadCastEvent("钻石不足,看视频可获得");
            return;
        }
        Debug.LogError("id:" + MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID+" 前往去提现index:" + curIndex);
        var url = HTTPStr.ClickToGetMoneyWithDiamond(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID, curIndex);
        MonoSingleton<Network>.Instance.Get<PackInfo<GetMoneyWithDiamond>>(url, (res) =>
        {
            if (res.success)
            {
                // Beans are deducted locally only on success, then user info is refreshed so the
                // one-shot callback updates the remaining times.
                MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean -= diamondToggles[curIndex].goldCount;
                EventManager.OnTipMessage.BroadCastEvent("提现成功，马上到账");
                WeChatComponent._updateUserFinishAction = (UserData info) => { SetDiamondToggleInfo(info);WeChatComponent._updateUserFinishAction = null; };
                WeChatComponent.UpdateUserInfoMes();
            }
            else
            {
                Debug.LogError("提现失败:");
                EventManager.OnTipMessage.BroadCastEvent("服务器开小差了");
            }
        });
    }
    /// <summary>
    /// Turns on the toggle at the given index; an index outside the array changes nothing.
    /// </summary>
    void ChaneState(int currentDiamondState)
    {
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (i == currentDiamondState)
            {
                diamondToggles[i].GetComponent<Toggle>().isOn = true;
                break;
            }
        }
    }
    public void SetDiamondToggleInfo(UserData info)
    {
        _Get<Button>(mBtnClickGetMoney).interactable = true;
        // Hides every toggle, then shows and fills one per config entry, so entries the server
        // omits stay hidden.
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            diamondToggles[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < info.take_money_config.Length; i++)
        {
            diamondToggles[i].gameObject.SetActive(true);
            diamondToggles[i].SetDiamondToggleInfo(info, i);
        }
        // Walks the shown entries in order, disabling used-up ones until the first with remaining
        // times, which is selected by firing its value-changed handler and turning it on; entries
        // after it are left unchanged.
        for (int i = 0; i < info.take_money_config.Length; i++)
        {
            if (diamondToggles[i].remainTimes <= 0)
            {
                diamondToggles[i].GetComponent<Toggle>().interactable = false;
            }
            if (diamondToggles[i].remainTimes > 0)
            {
                diamondToggles[i].GetComponent<Toggle>().onValueChanged?.Invoke(true);
                ChaneState(i);
                break;
            }
        }
    }
    /// <summary>
    /// Runs when a diamond option is chosen: shows its diamond cost and enables confirm, then
    /// disables it again and tips the amount if an earlier option still has remaining times.
    /// </summary>
    public void OnToggleSwitchChangeNeedCountText(GameObject obj)
    {
        if (PlayerPrefs.GetInt("firstTimeOpenGain", 0) == 0)
        {
            EventManager.OnTipMessage.BroadCastEvent("请先完成<color=red>0.3</color>元的提现");
            return;
        }
        _Get<Text>(mTextNeedCount).text = obj.GetComponent<DiamondToggleItem>().needDiamond.ToString();
        _Get<Button>(mBtnClickGetMoney).interactable = true;
        // The sibling index is compared with positions in diamondToggles, so this relies on the
        // scene order matching the array order.
        int curIndex = obj.transform.GetSiblingIndex();
        for (int i = 0; i < diamondToggles.Length; i++)
        {
            if (diamondToggles[i].remainTimes > 0 && i < curIndex)
            {
                EventManager.OnTipMessage.BroadCastEvent("请先完成<color=red>" + diamondToggles[i].goldCount * 0.0001 + "</color>元的提现");
                _Get<Button>(mBtnClickGetMoney).interactable = false;
                break;
            }
        }
    }
}
