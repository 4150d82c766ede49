/*
 * Singleton that, once a second while the network is reachable, fetches a timestamp from a web
 * endpoint and passes the formatted time to every callback registered under a string key.
 * Callbacks under the same key are combined into one delegate. A new callback is called at once
 * with TimeTool's current time, and later with each fetched value. The raw digits and the
 * formatted time are also kept in static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class TimerCenter : MonoSingleton<TimerCenter>
{
    public static string Time = "";
    public static string StandardTime = "";

    /// <summary>
    /// Each key holds one combined delegate; adding under an existing key appends rather than
    /// replaces.
    /// </summary>
    private Dictionary<string, Action<string>> actDic = new Dictionary<string, Action<string>>();

    protected override void Init()
    {
        base.Init();
    }
    private string _time = string.Empty;
    public string monthAndDay = "";

    private void Start()
    {
        StartUp();
    }

    public void AddActionToSecondUpdate(string key, Action<string> value)
    {
        if (actDic.ContainsKey(key))
        {
            actDic[key] += value;
        }
        else
        {
            actDic.Add(key, value);
        }
        _time = TimeTool.GetNowTime().ToString();
        // Only the newly added callback receives this immediate value; others under the key wait
        // for the next tick.
        value(_time);
    }

    public void DelActionForSecondUpdate(string key, Action<string> value = null)
    {
        if (actDic.ContainsKey(key))
        {
            if (value == null)
            {
                // A null value removes every callback under the key.
                actDic[key] = null;
                actDic.Remove(key);
            }
            else
            {
                actDic[key] -= value;
                // Removing the last delegate leaves null, and the key is then dropped.
                if (actDic[key] == null)
                {
                    actDic.Remove(key);
                }
            }
        }
    }

    private void StartUp()
    {
        StartCoroutine(TimerIEnumrator());
    }


    private IEnumerator TimerIEnumrator()
    {
        // The same WaitForSeconds object is reused on every tick.
        WaitForSeconds oneSecond = new WaitForSeconds(1f);
        while (true)
        {
            yield return oneSecond;
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Each tick starts its own request without waiting for it, so several can be in
                // flight at once.
                StartCoroutine(GetTime((time) =>
                {
                    _time = time;
                    OnActionUpdate();
                }));
            }
        }
    }

    private void OnActionUpdate()
    {
        // Callbacks must not add or remove keys while this loop runs, since changing a Dictionary
        // during foreach throws.
        foreach (var item in actDic)
        {
            item.Value?.Invoke(_time);
        }
    }

    private IEnumerator GetTime(Action<string> resEndEvent)
    {
        // The TIME_SERVER_URL environment variable overrides the default endpoint.
        string url = Environment.GetEnvironmentVariable("TIME_SERVER_URL") ?? "http://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp";   
        WWW www = new WWW(url);
        yield return www;
        // Time is set to the digits after the last ':' in the response. It is read as Unix
        // milliseconds and shifted +8 h; for example 0 ms becomes 1970-01-01 08:00. A failed
        // request or an answer without those digits gives no update this second.
        string[] parts = www.text.Split(':');
        www.Dispose();
        if (!long.TryParse(Time = Regex.Replace(parts[parts.Length - 1], @"[^\d]*", ""), out long milliseconds))
        {
            yield break;
        }
        DateTimeOffset st = DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).AddHours(8);
        // Uses the current culture's default date and time format.
        string timeText = st.DateTime.ToString();
        StandardTime = timeText;
        resEndEvent(timeText);
    }
}
