/*
 * Grants free energy per elapsed hour and shows a countdown to the next full hour. It is driven by
 * a per-second TimerCenter callback registered under FREE_TIME_RECORED. Each tick parses the time
 * string, and up to hour 12 each hour past the stored TodayHoursRecord adds 5 energy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeTimeSlot : MonoBehaviour
{
    public Text tx_desc;

    public const string FREE_TIME_RECORED = "FREE_TIME_RECORED";
    private int ratioNum = 5;

    private void Awake()
    {
        TimerCenter.Instance.AddActionToSecondUpdate(FREE_TIME_RECORED, CalculateTime);
    }

    void Start()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            tx_desc.text = "当前网络未连接无法获取奖励";
        }
    }

    private void CalculateTime(string time)
    {
        if (time == null || time == "")
        {
            return;
        }

        // Expects a date and a time separated by a space, with the time in hours:minutes:seconds
        // order.
        string hourTime = time.Split(' ')[1];

        string[] timeParts = hourTime.Split(':');

        int todayHour = RegeditDataCenter.Instance.localTime.TodayHoursRecord;

        int currentHour = int.Parse(timeParts[0]);
        // A record of -1, or a current hour below the recorded one, resets the record to 0 before
        // the hour difference is taken.
        if (todayHour == -1 || currentHour - todayHour < 0)
        {
            RegeditDataCenter.Instance.localTime.TodayHoursRecord = todayHour = 0;
        }
        //现在时间的时间戳跟已经记录的时间戳做差值，看下相差几个小时 然后挨个计算改
        if (todayHour != currentHour && currentHour <= 12)
        {
            // Example: a record of 3 at hour 5 adds 10 energy and stores 5. After hour 12, no
            // energy is added and the record stays as it is.
            int value = currentHour - todayHour;
            RegeditDataCenter.Instance.localTime.TodayHoursRecord = currentHour;
            RegeditDataCenter.Instance.asset.Enengy += value * ratioNum;
        }

        int minutes = int.Parse(timeParts[1]);
        int second = int.Parse(timeParts[2]);
        // Countdown to the next full hour: 10:45:20 shows 14:40, and 10:00:00 shows 60:00.
        TimeSpan time_back = new TimeSpan(1, 0, 0) - new TimeSpan(0, minutes, second);
        tx_desc.text = $"免费次数+5 {((int)time_back.TotalMinutes).ToString("D2")}:{time_back.Seconds.ToString("D2")} ";

    }

}
