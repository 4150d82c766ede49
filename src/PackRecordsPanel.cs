/*
 * Shows the users recorded for one red pack, and the local player's own share, when
 * OnCheckPackRecord is raised with the pack's data. Each call fills one row per entry from the
 * parallel gains, money and times lists. The header and self row are then filled from the WeChat
 * record and the current time. Closing hides every row, so rows from a longer earlier record do
 * not stay on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackRecordsPanel : MonoBehaviour
{
    public List<PackGainRecordItem> records;
    public PackGainRecordItem selfRecord;
    public Button btn_close;
    PackItemData _data;
    public Image img_selfHead;
    public Text tx_selfName;
    public Text tx_money;
    private void Awake()
    {
        EventManager.OnCheckPackRecord.AddEventHandler(OnCheckPackRecord);
        btn_close.onClick.AddListener(CloseView);
    }


    void OnCheckPackRecord(PackItemData data) {
        gameObject.SetActive(true);
        _data = data;
        // data.times sets the row count, so gains, money and records need at least as many
        // entries.
        for (int i = 0; i < data.times.Count; i++)
        {
            int tempUserId = data.gains[i];//记录了几个用户使用过
            float gainMoney = data.money[i];
            string getTime = data.times[i];
            records[i].SetUserInfo(tempUserId);
            // Keeps the text after the first space, the clock part of a date-and-time string; a
            // time with no space has no second part.
            records[i].tx_desc.text = getTime.Split(' ')[1];
            // Three decimals, so 1.5 shows as 1.500元.
            records[i].tx_money.text = gainMoney.ToString("F3") + "元";
            records[i].SetVisiable(true);
        }
        SetPackInfo();
    }
    /// <summary>
    /// 填充个人信息
    /// </summary>
    void FillSelfInfo() {
        if (_data.isGain)
        {
            selfRecord.gameObject.SetActive(true);
            selfRecord.tx_desc.text = TimerCenter.StandardTime.Split(' ')[1];
            selfRecord.tx_money.text = _data.selfMoney.ToString("F3") + "元";
            selfRecord.tx_name.text = RegeditDataCenter.Instance.weChat.nickname;
            selfRecord.img_head.sprite = Network.Instance.weChat;
        }
        else {
            selfRecord.gameObject.SetActive(false);
        }
    }
    void CloseView() {
        records.ForEach(a=>a.SetVisiable(false));
        gameObject.SetActive(false);
    }


    //设置整体信息
    void SetPackInfo() {
        FillSelfInfo();//设置个人信息
        if (_data.isGain)
        {
            tx_money.text = _data.selfMoney.ToString("F3") + "元";
        }
        else {
            tx_money.text = "未领取";
        }
        tx_selfName.text = RegeditDataCenter.Instance.weChat.nickname;
        img_selfHead.sprite = Network.Instance.weChat;
    }



}
