/*
 * Renders one limited gift pack whose unlock, progress and claim state live in RegeditDataCenter.
 * OnSetData binds the data and puts the button in one of three states: claim, already claimed, or
 * watch a video. Watching a video raises the stored count through PlayVideo, after which
 * OnDataChangeHandler redraws the state; claiming pays out through GainAsset. Entries in
 * limitState.jsonList are looked up at _data.id - 1, so pack ids start at 1.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPackItem : MonoBehaviour
{
    LimitPackData _data;
    public bool isLocked
    {
        get
        {
            // Locked while the current pass is below openCondition; for example, pass 4 with
            // openCondition 5 is locked.
            return RegeditDataCenter.Instance.asset.CurCustomsPass < _data.openCondition;
        }
    }

    public bool canGain
    {
        get
        {
            // For example, limitConditon 3 needs three watched videos; with watchCount 2 the item
            // still shows the video state.
            return watchCount >= _data.limitConditon;
        }
    }
    public bool isGeined
    {
        get
        {
            return RegeditDataCenter.Instance.limitState.jsonList[_data.id - 1].isGained;
        }
    }
    public int watchCount
    {
        get
        {
            return RegeditDataCenter.Instance.limitState.jsonList[_data.id - 1].watchVideoCount;
        }
    }
    public List<ItemInfo> items;
    public Button btn_click;
    public GameObject unlockConditino;
    public Text tx_btnLockDesc;
    public Text tx_conditionState;
    public Text tx_btnState;

    void PlayVideo()
    {
        // Cleared before adding, so only this item's callback runs when the ad finishes, even if
        // other items set one earlier.
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete += () =>
        {
            RegeditDataCenter.Instance.limitState.jsonList[_data.id - 1].SetValueAdd();
            OnDataChangeHandler();
            SDKLogManager.Instance.SendEvent("GiftBag");
        };
        // In the editor, the reward is granted at once without showing an ad.
        if (UnityEngine.Application.isEditor)
        {
            Example.Instance.onRewardVideoComplete?.Invoke();
        }
        else
        {
            Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
        }
    }

    /// <summary>
    /// 单个礼包item初始化逻辑
    /// </summary>
    /// <param name="data"></param>
    public void OnSetData(LimitPackData data)
    {
        _data = data;

        unlockConditino.gameObject.SetActive(isLocked);
        tx_btnState.gameObject.SetActive(!isLocked);
        // Disabled first so a locked item stays unclickable; unlocked items turn it back on below.
        btn_click.enabled = false;
        //锁
        if (!isLocked)
        {
            btn_click.enabled = true;
            if (canGain && !isGeined)
            {
                //领取
                tx_btnState.text = "领取";
            }
            else if (canGain && isGeined)
            {
                //已领取
                tx_btnState.text = "已领取";
                btn_click.enabled = false;
            }
            else
            {
                //看视频
                tx_btnState.text = "观看视频";
            }
        }
        else
        {
            tx_btnLockDesc.text = "答题" + _data.openCondition + "解锁";
        }

        tx_conditionState.text = watchCount + "/" + _data.limitConditon;


        FillItem();
        //Button事件
        btn_click.onClick.RemoveAllListeners();
        // Listeners were removed just above, so rebinding the same item does not stack handlers.
        // When the pack is both gainable and gained, a click does nothing.
        btn_click.onClick.AddListener(() =>
        {
            if (canGain && !isGeined)
            {
                //领取并奖励
                tx_btnState.text = "已领取";
                GainAsset();
                btn_click.enabled = false;
            }
            else if (!canGain && !isGeined)
            {
                //看视频并刷新数值状态
                PlayVideo();
            }
        });
    }

    public void OnDataChangeHandler()
    {
        tx_conditionState.text = watchCount + "/" + _data.limitConditon;
        btn_click.enabled = true;
        if (canGain && !isGeined)
        {
            //领取
            tx_btnState.text = "领取";
        }
        else if (canGain && isGeined)
        {
            //已领取
            tx_btnState.text = "已领取";
            btn_click.enabled = false;
        }
        else
        {
            //看视频
            tx_btnState.text = "观看视频";
        }
    }

    /// <summary>
    /// 填充item
    /// </summary>
    public void FillItem()
    {

        // Turns on the first N slots, where N is the reward count. items must hold at least that
        // many entries, and extra slots keep their previous state.
        for (int i = 0; i < _data.items.Count; i++)
        {
            items[i].gameObject.SetActive(true);
            items[i].SetDesc(_data.items[i].Item2.ToString());
        }
    }

    /// <summary>
    /// 发送奖励
    /// </summary>
    public void GainAsset()
    {
        for (int i = 0; i < _data.items.Count; i++)
        {
            Tuple<AssetType, float> tuple = _data.items[i];

            switch (tuple.Item1)
            {
                case AssetType.Energy:
                    // Float amounts are cut to int, so 2.7 adds 2. Types other than Energy and
                    // Star add nothing.
                    RegeditDataCenter.Instance.asset.Enengy += (int)tuple.Item2;
                    break;
                case AssetType.Star:
                    RegeditDataCenter.Instance.asset.Star += (int)tuple.Item2;
                    break;
                default:
                    break;
            }

            // The gain flag is set for every reward entry; the tip shows once, after the loop.
            RegeditDataCenter.Instance.limitState.jsonList[_data.id - 1].SetGainState(true);
        }
        EventManager.OnTipMessage.BroadCastEvent("领取成功");
    }

}
