/*
 * Drives a red-packet panel that opens and closes on event and button calls, shows a scrolling
 * ticker and a money line, and lets the player send chat entries and withdraw money. Opening loads
 * a pack reward ad, starts a coroutine that adds a group item every 7 to 14 seconds, and refreshes
 * the money text. Closing loads the normal reward ad and stops that coroutine. Withdrawal calls a
 * web endpoint and writes the returned total back into RegeditDataCenter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SendPackPanel : MonoBehaviour
{
    private string moneyStr = "剩余奖金: {0} 元 我的奖金 : {1} 元";
    public VerticalLayoutGroup layoutCmp;
    public Text tx_run;
    public Text tx_moneyState;

    public LogItem item_log;

    public GameObject item_group;
    public Transform itemRoot;
    public InputField inputField;
    public Button btn_sendLog;
    public Button btn_back;
    public Button btn_extract;

    private List<GameObject> packPools = new List<GameObject>();

    private void Awake()
    {
        // Registered in Awake, which Unity calls once per component, so each handler is added
        // once.
        EventManager.OnPackOpen.AddEventHandler(OpenView);
        EventManager.OnPackValueChange.AddEventHandler(OnInitPackData);

        EventManager.OnAddGroupItem.AddEventHandler(AddGroupItem);
    }

    /// <summary>
    /// Static, so it counts opens across all instances and is never reset here; only the second
    /// open can pass the interstitial check.
    /// </summary>
    static int count;   //广告次数

    private void Start()
    {
        btn_sendLog.onClick.AddListener(SendLog);
        btn_back.onClick.AddListener(CloseView);


        // The tween moves the ticker to x = -500 over 5 s and restarts forever; OnStepComplete
        // fires at the end of each pass, so the text changes only after the first 5 s. Each
        // refresh picks two entries from GetInfoGroup with ids 1 to 49 and amounts from 0.1 to 100
        // formatted with two decimals.
        tx_run.transform.DOLocalMoveX(-500f, 5f).OnStepComplete(delegate {
            
            Tuple<int, string, Sprite> infoTip = PlayerInfoCenter.Instance.GetInfoGroup(UnityEngine.Random.Range(1, 50));
            string infoStr = string.Format("{0}刚刚提取了{1}元", infoTip.Item2, UnityEngine.Random.Range(0.1f, 100).ToString("F2"));

            Tuple<int, string, Sprite> infoTip2 = PlayerInfoCenter.Instance.GetInfoGroup(UnityEngine.Random.Range(1, 50));
            string infoStr2 = string.Format("{0}刚刚提取了{1}元", infoTip2.Item2, UnityEngine.Random.Range(0.1f, 100).ToString("F2"));

            tx_run.text = infoStr2 + "                        " + infoStr;
        }).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);


        btn_extract.onClick.AddListener(ExtractMoney);

    }

    private void ExtractMoney()
    {
        // The threshold is inclusive: 0.3 sends the request, 0.29 only shows the tip.
        if(RegeditDataCenter.Instance.weChat.curMoney >= 0.3f)
        {
            string url = HTTPStr.GetMoneyURL(RegeditDataCenter.Instance.weChat.OpenID);
            Network.Instance.Get<PackUpdateInfo<PackData>>(url, (res) =>
            {
                if (res.success)
                {
                    RegeditDataCenter.Instance.weChat.curMoney = res.data.total;
                    // The remaining amount is the fixed "10000"; the total is shown with three
                    // decimals, so 1.5 becomes "1.500".
                    tx_moneyState.text = string.Format(moneyStr, "10000", res.data.total.ToString("F3"));
                }
                else
                {
                    EventManager.OnTipMessage.BroadCastEvent("微信需实名认证后可提现");
                }
            });
        }
        else
        {
            EventManager.OnTipMessage.BroadCastEvent("红包最低提现额度为0.3元");
        }
    }

    private Coroutine _corout;

    /// <summary>
    /// 打开红包随时间变换内容
    /// </summary>
    private void OpenPackRandom()
    {
        _corout = StartCoroutine(PackRuning());
    }

    private IEnumerator PackRuning()
    {
        //第一条for other
        AddGroupItem(false);

        while (true)
        {
            // Integer Random.Range excludes the upper bound, so the wait is 7 to 14 seconds.
            int delay = UnityEngine.Random.Range(7, 15);
            yield return new WaitForSeconds(delay);

            if (packPools.Count >= 12)
            {
                packPools.RemoveAt(0);
            }
            AddGroupItem(false);
        }
    }

    private void StopPackRandom()
    {
        StopCoroutine(_corout);
    }

    private void OpenView()
    {
        Example.Instance.DisposeAds();
        Example.Instance.LoadRewardAd((int)RewardAdType.ForPack);
        gameObject.SetActive(true);
        count++;
        //二次插屏   展现模版广告1-模版插屏
        if (count == 2 && UnityEngine.Random.Range(0f, 2f) <= 1)
        {
            Debug.LogError("OpenView：ShowExpressInterstitialAd");
            StartCoroutine(Example.Instance.ShowExpressInterstitialAd());
        }
        OpenPackRandom();
        OnInitPackData();
    }

    private void OnInitPackData()
    {
        // Unlike the withdrawal result, curMoney is formatted here without "F3", so it shows its
        // default float text.
        tx_moneyState.text = string.Format(moneyStr, "10000", RegeditDataCenter.Instance.weChat.curMoney);
    }

    private void SendLog()
    {

        // Empty input adds no entry.
        if (inputField.text != null && inputField.text != "")
        {
            var item = Instantiate(item_log);
            item.transform.SetParent(itemRoot, false);


            LogItem logItem = item.GetComponent<LogItem>();

            logItem.tx_log.text = inputField.text;
            logItem.tx_name.text = RegeditDataCenter.Instance.weChat.nickname;
            logItem.img_head.sprite = Network.Instance.weChat;

            // Forces the layout under itemRoot to recompute now, so the new entry is placed this
            // frame instead of the next.
            LayoutRebuilder.ForceRebuildLayoutImmediate(itemRoot as RectTransform);
        }
    }

    private void AddGroupItem(bool isSelf)
    {
        var item = Instantiate(item_group);   //实例化红包队列
        // Passing false keeps the prefab's local position and scale under itemRoot.
        item.transform.SetParent(itemRoot, false);
        item.transform.GetComponent<PackItemGroup>().OnInit(isSelf);
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing A adds a group item with isSelf set to true.
        if (Input.GetKeyDown(KeyCode.A))
        {
            AddGroupItem(true);

        }
    }

    private void CloseView()
    {
        //销毁广告

        Example.Instance.DisposeAds();
        Example.Instance.LoadRewardAd((int)RewardAdType.Normal);
        StopPackRandom();
        gameObject.SetActive(false);
    }
}
