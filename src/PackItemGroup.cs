/*
 * Builds one red-pack card in a list from random data or from the player's own WeChat data. While
 * enabled, it adds claim-record rows under itself with random delays. OnInit must run first,
 * because SetPackPlayer and SetData read _data and the bg, head and name fields that SetPackPlayer
 * picks. The open button broadcasts the data with the Open state to the detail panel. PackItemData
 * carries the pack's totals, its claimers and the player's own claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PackItemGroup : MonoBehaviour
{
    public VerticalLayoutGroup layoutCmp;

    public PackGainRecordItem item_records;

    public Button btn_open;
    [HideInInspector]
    public Text tx_name;

    public Text tx_packTitle;

    public Text tx_packState;

    public Text tx_packName;

    public Text tx_myName;

    public Text tx_otherName;

    public Sprite sp_unGainPack;

    public Sprite sp_gainPack;

    public Sprite sp_unGainBg;

    public Sprite sp_gainBg;
    [HideInInspector]
    public Image img_bg;
    [HideInInspector]
    public Image img_head;

    public Image img_red;

    public Image img_myHead;

    public Image img_otherHead;

    public Image img_myBg;
    public Image img_otherBg;
    PackItemData _data;

    public void SetPackPlayer()
    {
        var isSelf = _data.isSelf;
        img_myBg.gameObject.SetActive(isSelf);
        img_otherBg.gameObject.SetActive(!isSelf);
        // Picks the self or other label, background and head layout. SetData writes into whichever
        // set is chosen here.
        tx_name = isSelf ? tx_myName : tx_otherName;
        img_bg = isSelf ? img_myBg : img_otherBg;
        img_head = isSelf ? img_myHead : img_otherHead;
    }
    void Start()
    {
        btn_open.onClick.AddListener(OpenPackPanel);
    }

    public void OnInit(bool isSelf)
    {
        InitData(isSelf);
        SetPackPlayer();
        SetData(isSelf);
    }

    public void OnEnable()
    {
        // A card enabled before OnInit has no data, so no records are started.
        if(_data != null)
        StartCoroutine(TimeRedPack());
    }
    void SetData(bool isSelf = false)
    {
        tx_packState.gameObject.SetActive(_data.isGain);
        // Only the claimed state swaps sprites; unclaimed cards keep the sprites already on the
        // images.
        if (_data.isGain)
        {
            img_red.sprite = sp_gainPack;
            img_bg.sprite = sp_gainBg;
        }
        img_head.sprite = _data.head;
        tx_name.text = _data.name;
        tx_packName.text = $"看视频抢红包";
        tx_packTitle.text = $"{_data.name}的红包";
    }

    public void InitData(bool isSelf)
    {
        _data = new ();
        
        
        //获取头像 姓名
        var info = MonoSingleton<PlayerInfoCenter>.Instance.GetInfoGroup(Random.Range(1,50));
        //最高金额
        _data.allMoney = Random.Range(0.1f, 1.0f);
        //最高次数
        _data.maxAmount = Random.Range(9, 13);

        _data.curGainAmount = _data.gains.Count;
        //生成领过红包的玩家
        if (!isSelf)
        {
            //基础几个红包
            var baseCount = Random.Range(1, 7);
            
            for (int i = 0; i < baseCount; i++)
            {
                var playerIndex = Random.Range(1, 50);
                if (_data.gains.Contains(playerIndex))
                    continue;
                _data.gains.Add(playerIndex);
            }
            _data.index = info.Item1;
            _data.name = info.Item2;
            _data.head = info.Item3;
            _data.isGain = false;
        }
        else
        {
            _data.name = MonoSingleton<RegeditDataCenter>.Instance.weChat.nickname;
            _data.head = Network.Instance.weChat;
            _data.isSelf = true;
        }
    }

    IEnumerator TimeRedPack()
    {
        // Adds one row per claimer, each after a random wait of 0.1 to 7 seconds.
        for (int i = 0; i < _data.gains.Count; i++)
        {
            yield return new WaitForSeconds(Random.Range(0.1f, 7f));
            //需要记录红包 已被领取记录
            if(transform.childCount <= _data.gains.Count)
            {
                //时间
                _data.times.Add(TimerCenter.StandardTime);
                _data.money.Add(CalculateMoneyAmount());
                var item = Instantiate(item_records);
                item.transform.SetParent(transform, false);
                item.gameObject.SetActive(true);
                var info = MonoSingleton<PlayerInfoCenter>.Instance.GetInfoGroup(_data.gains[i]);
                item.GetComponent<PackGainRecordItem>().tx_desc.text = $"{info.Item2}领取了{_data.name}的红包";

                // Rebuilds the parent layout at once so the list grows in the same frame the row
                // appears.
                LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent as RectTransform);
            }
        }
    }

    float CalculateMoneyAmount()
    {
        // The average share is shifted by 10 percent either way. With allMoney 0.5 and maxAmount
        // 10, the average is 0.05 and the result is 0.045 or 0.055.
        var average = _data.allMoney / _data.maxAmount;
        //增减
        var sign = Random.Range(0, 10) >= 5 ? -1 : 1;
        //百分之十误差
        var errorRate = 0.1f;

        float amount = average + sign * average * errorRate;
        return amount;
    }
    void OpenPackPanel()
    {
        EventManager.OnOpenDetail.BroadCastEvent(_data, PackDetailPanel.PackDetailState.Open);
    }

}
public class PackItemData
{

    /// <summary>
    /// Total pack value that CalculateMoneyAmount splits.
    /// </summary>
    public float allMoney;

    /// <summary>
    /// Player id passed to PlayerInfoCenter.GetInfoGroup for name and head.
    /// </summary>
    public int index;
    //红包总数
    public int maxAmount;
    //当前红包数
    public int curGainAmount;

    public string name;

    public Sprite head;

    /// <summary>
    /// Set once the local player has claimed this pack.
    /// </summary>
    public bool isGain;

    public bool isSelf;

    public bool isGet;

    //被我领取的红包数据
    public string selfTime;
    /// <summary>
    /// Player's own claimed amount in yuan, shown to three decimals on the detail panel.
    /// </summary>
    public float selfMoney;

    //领取过的 人
    public List<int> gains = new();
    //领取过的 时间
    public List<string> times = new();
    //领取过的 红包具体值
    public List<float> money = new();
}
