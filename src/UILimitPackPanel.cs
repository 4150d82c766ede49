using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UILimitPackPanel : MonoBehaviour
{
    private const string UI_LIMIT = "UI_LIMIT";
    int _residueTime = 1000;
    bool _timeInited;
    public Button btn_close;
    public List<UIPackItem> packs;
    public Text tx_time;
    public GameObject tip;
    public Text tx_tipTime;
    public Button btn_open;

    /// <summary>
    /// The open event handler and the close button are registered even when the panel hides
    /// itself, so it can still be reopened and closed later.
    /// </summary>
    void Awake()
    {
        EventManager.OnOpenLimitPack.AddEventHandler(OpenView);
        btn_close.onClick.AddListener(CloseView);
        if(!CanDisplay())
        {
            tip.gameObject.SetActive(false);
            gameObject.SetActive(false);
            return;
        }
        btn_open.onClick.AddListener(OpenView);
        MonoSingleton<TimerCenter>.Instance.AddActionToSecondUpdate(UI_LIMIT, RigestTimeUpdate);
        InitPackInfo();
    }

    void OnDestroy()
    {
        EventManager.OnOpenLimitPack.RemoveEventHandler(OpenView);
    }
    /// <summary>
    /// Returns false on an empty list, so the panel shows only while at least one pack is
    /// unclaimed.
    /// </summary>
    public bool CanDisplay()
    {
        for(int i = 0;i < MonoSingleton<RegeditDataCenter>.Instance.limitState.jsonList.Count; i++)
        {
            if (MonoSingleton<RegeditDataCenter>.Instance.limitState.jsonList[i].isGained == false)
                return true;
        }
        return false;
    }
    void InitTime()
    {
        // Elapsed milliseconds are treated as a Unix time, so Hour, Minute and Second give the
        // time of day of the elapsed span; whether two hours have passed is read from the whole span.
        DateTimeOffset? CalculateSecond()
        {
            try
            {
                var lastTime = long.Parse(MonoSingleton<RegeditDataCenter>.Instance.limitState.lastDate);
                var totalTime = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(TimerCenter.Time) - lastTime);
                return totalTime;
            }
            catch(Exception e)
            { 
                Debug.LogError("UILimitPackPanel Line:79-80  ->" + e.Message); 
            }
            return null;
        }
        // HasFour grants a single four-hour window and restarts the timing from now.
        if (MonoSingleton<RegeditDataCenter>.Instance.limitState.HasFour)
        {
            MonoSingleton<RegeditDataCenter>.Instance.limitState.HasFour = false;
            _residueTime = 4 * 3600;
            MonoSingleton<RegeditDataCenter>.Instance.limitState.LastDate = TimerCenter.Time;
            return;
        }
        var limitTime = CalculateSecond(); if (limitTime == null) return;
        // Once two or more hours have passed, a fresh two-hour window begins. Example: 30 minutes
        // elapsed leaves 5400 seconds.
        if (limitTime.Value.ToUnixTimeSeconds() >= 2 * 3600)
        {
            _residueTime = 2 * 3600;
            MonoSingleton<RegeditDataCenter>.Instance.limitState.LastDate = TimerCenter.Time;
            return;
        }
        _residueTime = 2 * 3600 - (limitTime.Value.Hour * 3600 + limitTime.Value.Minute * 60 + limitTime.Value.Second);
    }

    void InitPackInfo()
    {
        // Expects packs to hold at least as many items as limitPackDatas.
        for (int i = 0; i < LimitPackTable.limitPackDatas.Count; i++)
        {
            packs[i].OnSetData(LimitPackTable.limitPackDatas[i]);
        }
    }

    void RigestTimeUpdate(string time)
    {
        // The first tick that brings the server's time sets the window, once per start.
        if (!_timeInited && !string.IsNullOrEmpty(TimerCenter.Time))
        {
            _timeInited = true;
            InitTime();
        }
        // The countdown shows the value before it is decremented, so reaching zero leaves
        // "00:00:00" on screen as it hides.
        var residueTime = new TimeSpan(0, 0, _residueTime--);
        string timeString = residueTime.ToString(@"hh\:mm\:ss");
        tx_time.text = $"倒计时  {timeString}";
        tx_tipTime.text = timeString;
        // The hide is queued on every tick while the count is at or below zero, until the panel is
        // disabled.
        if (_residueTime <= 0)
        {
            GlobalTimer.Instance.AddTimer(0.5f, () => { tip.gameObject.SetActive(false); gameObject.SetActive(false); });
        }
    }
    public void OpenView()
    {
        gameObject.SetActive(true);
        InitPackInfo();
    }

    public void CloseView()
    {
        gameObject.SetActive(false);
    }
}
