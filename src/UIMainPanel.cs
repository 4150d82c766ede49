/*
 * Drives the main screen: it wires buttons and global events to panel switches, WeChat-gated
 * popups, an interstitial ad, an in-app web view and a withdrawal countdown. Awake registers the
 * handlers and, while a stored flag is still 0, hooks RigestTimeUpdate onto the TimerCenter
 * per-second tick and loads the deadline through InitTime. Start then launches DelThisAction,
 * which unhooks that tick two seconds after the countdown reaches zero. Popups that need a WeChat
 * identity share one pattern: they park a self-clearing callback in
 * WeChatComponent._updateUserFinishAction and broadcast the login event. EnterRandomWeb stores in
 * act the callback that the next CloseWebView runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class UIMainPanel : UIBase
{
    /// <summary>
    /// Set to the most recent instance in Awake; any later UIMainPanel replaces it.
    /// </summary>
    public static UIMainPanel Instance { get; set; }

    public Text tx_wait;
    public Button btn_packChat;
    public Button btn_enterQA;
    public Button btn_enterSlot;
    public Button btn_enterWeb;

    public Button btn_closeWebView;

    public Button btn_packChat_1;
    public Button btn_GetMoneyTip;
    public Text tx_timeRemain;

    public GameObject timeTip;

    /// <summary>
    /// The starting value only matters when InitTime never runs. It then stays positive, so the tip
    /// button keeps showing the tomorrow message and DelThisAction keeps waiting.
    /// </summary>
    int _residueTime = 10000;//剩余领取奖励时间

    private void Awake()
    {
        base.Awake();
        Instance = this;

        GlobalData.UpdateBuildOutPutInfo();

        btn_enterQA.onClick.AddListener(() => { SwitchPanel(PanelType.QA); });
        btn_packChat.onClick.AddListener(() => { EnterPackChat(); });
        btn_enterSlot.onClick.AddListener(() => { SwitchPanel(PanelType.Slot); });
        btn_closeWebView.onClick.AddListener(() => { CloseWebView(); });
        btn_packChat_1.onClick.AddListener(() => { EnterPackChat(); });
        btn_GetMoneyTip.onClick.AddListener(() => 
        {
            // A positive count means the countdown is still running, so the tip says withdrawal
            // opens tomorrow. Either way, the gain panel opens after the tip.
            if (_residueTime > 0)
            {
                EventManager.OnTipMessage.BroadCastEvent("明日可提现");
            }
            else
            {
                EventManager.OnTipMessage.BroadCastEvent("立即提现");
            }
            MonoSingleton<UIAssetPanel>.Instance.EnterGainPanel();
        });
        giveMoney.onClick.AddListener(()=> {
            OnClick_GiveMoney();
        });

        EventManager.OnRandomEnterWeb.AddEventHandler(EnterRandomWeb);
        EventManager.OnChangePageForGuide.AddEventHandler(() => { SwitchPanel(PanelType.QA); });
        EventManager.OnPackOpenByServer.AddEventHandler(OnPackOpenByServerHandler);
        btn_enterWeb.onClick.AddListener(()=> {

            Debug.LogError("AddListener ShowExpressInterstitialAd");
            StartCoroutine(Example.Instance.ShowExpressInterstitialAd());
            EnterRandomWeb(null);
        });
        EventManager.OnUpdateUnlockTip.AddEventHandler(OnUodateUnlockHandler);

        // The countdown is set up only while this stored flag is 0. Otherwise no tick is
        // registered and _residueTime keeps its field value.
        if (PlayerPrefs.GetInt("________________________222222222", 0) == 0)
        {
            Debug.Log("没有提现过.");
            // Registered under a fixed key; DelThisAction removes it with the same key and method.
            MonoSingleton<TimerCenter>.Instance.AddActionToSecondUpdate("UI_MAIN_TIMER", RigestTimeUpdate);
            InitTime();
        }
    }

    //初始化剩余时间
    private void InitTime()
    {
        // The deadline is written once and then reused, so restarting the app keeps counting
        // toward the same moment instead of a fresh tomorrow start.
        string time = PlayerPrefs.GetString("CountDownTime", "");
        if (time == "")
        {
            DateTime tomorrowBeginTime = TimeTool.GetTomorrowBegin();
            // Written with DateTime.ToString() and read back with Convert.ToDateTime, so both
            // sides depend on the current culture's date format.
            PlayerPrefs.SetString("CountDownTime", tomorrowBeginTime.ToString());
            _residueTime = TimeTool.GetLeadTimeSecond(tomorrowBeginTime, TimeTool.GetNowTime());
        }
        else
        {
            _residueTime = TimeTool.GetLeadTimeSecond(Convert.ToDateTime(time), TimeTool.GetNowTime());
        }
    }

    public UnityEngine.GameObject packPanel;
    public UnityEngine.GameObject qaPanel;
    public UnityEngine.GameObject slotPanel;
    public UnityEngine.GameObject levelUpPanel;
    GameObject _webView;
    public UnityEngine.GameObject webViewToolBar;
    public UnityEngine.GameObject energy_point;
    public GameObject tophand_Obj;
    public DiamondVideoPanel diamondVideoPanel;
    public SevenDayPanel sevenDayPanel;
    public bool m_needTimer = false;
    public UnityEngine.UI.Button giveMoney;
    public Sprite changeAffter_img;

    public void Start()
    {
        // The slot panel stays active but is shrunk to zero scale; SwitchPanel shows it by
        // restoring scale one.
        slotPanel.gameObject.transform.localScale = Vector3.zero;
        GuidePass();

        OnUodateUnlockHandler();
        StartCoroutine(DelThisAction());
    }

    private void Update()
    {
        // Checked every frame: the energy marker is visible only while energy is above zero.
        if (MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy > 0)
        {
            energy_point.gameObject.SetActive(true);
        }
        else
        {
            energy_point.gameObject.SetActive(false);
        }
    }

    public void OnClickShowSevenDay()
    {
        // Without an OpenID, the panel opens from the login callback, which clears itself so it
        // runs once. The slot is a single static field, so a later request made before login
        // finishes replaces this one.
        if (string.IsNullOrEmpty(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID))
        {

            WeChatComponent._updateUserFinishAction = (UserData _) =>
            {
                sevenDayPanel.ShowUI();
                WeChatComponent._updateUserFinishAction = null;
            };
            EventManager.OnLoginWeChat.BroadCastEvent();
        }
        else
            sevenDayPanel.ShowUI();
    }
    public void OnClickOpenFadePig()
    {
        if (string.IsNullOrEmpty(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID))
        {
            WeChatComponent._updateUserFinishAction = (UserData _) =>
            {
                GlodPigPanel.Instance.ShowUI();
                WeChatComponent._updateUserFinishAction = null;
            };
            EventManager.OnLoginWeChat.BroadCastEvent();
        }
        else
            GlodPigPanel.Instance.ShowUI();
    }
    public void OnClickOpenShare()
    {
        if (string.IsNullOrEmpty(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID))
        {
            WeChatComponent._updateUserFinishAction = (UserData _) =>
            {
                SharePanel.Instance.ShowUI();
                WeChatComponent._updateUserFinishAction = null;
            };
            EventManager.OnLoginWeChat.BroadCastEvent();
        }
        else
            SharePanel.Instance.ShowUI();
    }

    IEnumerator DelThisAction()
    {
        // Waits until the countdown reaches zero, then two more seconds, before removing the
        // per-second action.
        yield return new WaitUntil(() => _residueTime<=0);
        yield return new WaitForSeconds(2);
        MonoSingleton<TimerCenter>.Instance.DelActionForSecondUpdate("UI_MAIN_TIMER", RigestTimeUpdate);
    }

    void RigestTimeUpdate(string time)
    {
        // Uses the value from before the decrement: with 3661 left, this shows 01:01:01 and leaves
        // 3660.
        TimeSpan times = new TimeSpan(0, 0, _residueTime--);
        string str = times.ToString("hh\\:mm\\:ss");

        tx_timeRemain.text = str;

        // Runs on the tick that shows 00:00:01, when the value drops from 1 to 0. It hides the
        // time tip and switches the button's child text and icon, found by name, to the ready
        // state.
        if (_residueTime <=0)
        {
            timeTip.gameObject.SetActive(false);
            btn_GetMoneyTip.transform.Find("tx_tip").GetComponent<Text>().text = "立即提现";
            btn_GetMoneyTip.transform.Find("img_icon").GetComponent<Image>().sprite = changeAffter_img;
            btn_GetMoneyTip.transform.Find("img_icon").GetComponent<Image>().SetNativeSize();
            Debug.Log("计时中..");
        }
    }

    void OnPackOpenByServerHandler(bool isOpen)
    {
        btn_packChat_1.gameObject.SetActive(isOpen);
    }

    public void OnUodateUnlockHandler()
    {
        tx_wait.gameObject.SetActive(true);

        // This is the next pass number, and past 252 the hint is hidden. Example: CurCustomsPass 9
        // gives 10; if the nearest build entry's Item1 is 15, the text says 5 questions remain.
        int passTmp = MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass+1;
        if (passTmp > 252)
        {
            tx_wait.gameObject.SetActive(false);
            return;
        }

        int unlockPass = ConstructionManager.Instance.GetNearestBuildInfo(passTmp).Item1;
        int passesLeft = unlockPass - passTmp;
        tx_wait.text = string.Format("还差{0}题解锁新建筑", passesLeft);
    }
    #region 侧边栏

    public List<UnityEngine.UI.Button> btns_clickWeb;
    public static List<string> webConnects = new List<string>()
    {
        "https://links.example/api/index/sample"
    };

    private void GuidePass()
    {
        // This is the same "first" key that UIRootController.FirstJump checks; a value of 0
        // triggers the first-login guide here.
        if (PlayerPrefs.GetInt("first", 0) == 0)
        {
            EventManager.OnTriggerGuide.BroadCastEvent(GuideType.FirstLogin);
        }
    }
    void EnterRandomWeb(Action action)
    {
        // Random.Range with int arguments excludes the upper bound, so index runs from 0 to
        // Count-1; with one entry it is always 0.
        int index = UnityEngine.Random.Range(0, webConnects.Count);

        string path = webConnects[index];
        // Kept until CloseWebView, which invokes it once and clears it.
        act = action;
        EnterWeb(path);
    }

    void SwitchPanel(PanelType type)
    {
        switch (type)
        {
            case PanelType.Pack:
                packPanel.gameObject.SetActive(true);

                break;
            case PanelType.QA:
                qaPanel.gameObject.SetActive(true);
                qaPanel.gameObject.transform.localScale = Vector3.one;
                break;
            case PanelType.Slot:
                // A banner ad coroutine starts first, then the slot panel is shown by scale rather
                // than activation, matching how Start hid it.
                StartCoroutine(Example.Instance.ShowExpressBannerAd());
                slotPanel.gameObject.transform.localScale = Vector3.one;
                break;
            default:

                break;
        }
    }
    public void OnClickGetMoneyTip()
    {
        MonoSingleton<UIAssetPanel>.Instance.EnterGainPanel();
    }

    public void EnterPackChat()
    {
        tophand_Obj.gameObject.SetActive(false);
        // The tophand hint is hidden even when this network check then stops the call.
        if (!RegeditDataCenter.NetWorkIsNormal())
        {
            EventManager.OnTipMessage.BroadCastEvent("当前网络无法连接红包频道");
            return;
        }

        // The pack opens only from the login callback, even when the player is already logged in;
        // the callback clears itself after one run.
        WeChatComponent._updateUserFinishAction = (UserData _) =>
        {
            EventManager.OnPackOpen.BroadCastEvent();
            WeChatComponent._updateUserFinishAction = null;
        };

        EventManager.OnLoginWeChat.BroadCastEvent();
    }

    /// <summary>
    /// Each call replaces the web view object with a new one. The asset bar is hidden until
    /// CloseWebView shows it again.
    /// </summary>
    private void EnterWeb(string path)
    {
        // The new object is created before the old one is destroyed, and _webView then points at
        // the new one.
        GameObject obj = new GameObject("UniWebView");
        if (_webView != null)
        {
            Destroy(_webView);
        }
        _webView = obj;
        webView = obj.AddComponent<UniWebView>();
        // The page area starts 150 pixels from the top and fills the rest of the screen, leaving
        // that strip above it.
        webView.Frame = new Rect(0, 150, Screen.width, Screen.height - 150);
        webView.Load(path);
        webView.Show(false, UniWebViewTransitionEdge.Top, 0.4f, null);
        webViewToolBar.gameObject.SetActive(true);
        EventManager.OnAssetBarDisplayChange.BroadCastEvent(false);
    }

    void CloseWebView()
    {
        if (_webView != null)
        {
            Destroy(_webView);
        }
        // Runs the callback left by EnterRandomWeb, then clears it so a second close does nothing
        // more.
        act?.Invoke();
        act = null;
        webViewToolBar.gameObject.SetActive(false);
        EventManager.OnAssetBarDisplayChange.BroadCastEvent(true);
        
    }

    UniWebView webView;

    Action act;

    #endregion

    #region Debug
    private void OnClick_GiveMoney()
    {
       // Debug helper wired to giveMoney in Awake: each press adds 3000 GoldenBean.
       MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean += 3000;
    }
    private void OnClick_levelUpButton()
    {
        UITool.SetVisiable(levelUpPanel, true);
    }
    #endregion
}
