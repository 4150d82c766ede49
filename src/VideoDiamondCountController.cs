/*
 * Shows how many views are left for two video diamond offers. The counts are loaded from
 * PlayerPrefs one second after Start, with defaults of 5 and 3. They refresh on
 * OnVideoDiamondCountChange and go back to the defaults on OnPassAtLastOneDay. Each click handler
 * checks its own count before opening diamondVideoPanel with type 1 or 2, and both handlers are
 * removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoDiamondCountController : UIBase
{
    /// <summary>
    /// Keys passed to _Get to find the two count labels.
    /// </summary>
    readonly string mTextCount1 = "mTextCount1";
    readonly string mTextCount2 = "mTextCount2";
    private void Awake()
    {
        base.Awake();
        EventManager.OnVideoDiamondCountChange.AddEventHandler(UpdateInfo);
        EventManager.OnPassAtLastOneDay.AddEventHandler(ResetInfo);
    }

    void Start()
    {
        StartCoroutine(LateStart());
        
    }

    private IEnumerator LateStart()
    {
        // Reading the saved counts waits one second after Start.
        yield return new WaitForSeconds(1f);
        GlobalData.ClickVideoDiamondcount_1 = PlayerPrefs.GetInt("remainClickCountDiamond1", 5);
        GlobalData.ClickVideoDiamondcount_2 = PlayerPrefs.GetInt("remainClickCountDiamond2", 3);
        UpdateInfo();
    }

    private void OnClickDiamond1()
    {
        // With no views left, a tip message is shown and the video panel is not opened.
        if (GlobalData.ClickVideoDiamondcount_1 <= 0)
        {
            EventManager.OnTipMessage.BroadCastEvent("次数不足，明天再来吧");
            return;
        }
        OnClickCountDiamond(1);
    }

    private void OnClickDiamond2()
    {
        if (GlobalData.ClickVideoDiamondcount_2 <= 0)
        {
            EventManager.OnTipMessage.BroadCastEvent("次数不足，明天再来吧");
            return;
        }
        OnClickCountDiamond(2);
    }

    private void OnClickCountDiamond( int type)
    {
        // The type picks which of the two offers the panel shows.
        UIMainPanel.Instance.diamondVideoPanel.ShowPanel(type);
    }


    private void UpdateInfo()
    {
        _Get<Text>(mTextCount1).text = "剩余" + GlobalData.ClickVideoDiamondcount_1 + "次";
        _Get<Text>(mTextCount2).text = "剩余" + GlobalData.ClickVideoDiamondcount_2 + "次";
        
    }
    /// <summary>
    /// Resets the counts to the defaults; the setters store them and refresh the labels.
    /// </summary>
    private void ResetInfo()
    {
        GlobalData.ClickVideoDiamondcount_1 = 5;
        GlobalData.ClickVideoDiamondcount_2 = 3;
    }

    void OnDestroy()
    {
        EventManager.OnVideoDiamondCountChange.RemoveEventHandler(UpdateInfo);
        EventManager.OnPassAtLastOneDay.RemoveEventHandler(ResetInfo);
    }
  


}
