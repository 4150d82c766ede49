using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-shot delayed callbacks, run in Update once their delay has passed.
/// </summary>
public class GlobalTimer : MonoSingleton<GlobalTimer>
{
    public class TimerData
    {
        public float endTime;
        public bool ignoreTimeScale;
        public Action callback;
        public bool isDone;

        /// <summary>
        /// Cancels the timer; nothing happens to one that has already run.
        /// </summary>
        public void Clear()
        {
            isDone = true;
        }
    }

    private List<TimerData> _timers = new List<TimerData>();

    /// <summary>
    /// ignoreTimeScale true counts real time (Time.unscaledTime), false game time under
    /// Time.timeScale.
    /// </summary>
    public TimerData AddTimer(float seconds, Action callback, bool ignoreTimeScale = true)
    {
        var data = new TimerData
        {
            endTime = Now(ignoreTimeScale) + seconds,
            ignoreTimeScale = ignoreTimeScale,
            callback = callback,
        };
        _timers.Add(data);
        return data;
    }

    private static float Now(bool ignoreTimeScale)
    {
        return ignoreTimeScale ? Time.unscaledTime : Time.time;
    }

    private void Update()
    {
        // A callback may add timers, so walk a copy
        foreach (var data in _timers.ToArray())
        {
            if (data.isDone || Now(data.ignoreTimeScale) < data.endTime)
                continue;
            data.isDone = true;
            data.callback();
        }
        _timers.RemoveAll(k => k.isDone);
    }
}
