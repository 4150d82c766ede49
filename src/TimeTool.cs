using System;

/// <summary>
/// Local clock helpers.
/// </summary>
public class TimeTool
{
    public static DateTime GetNowTime()
    {
        return DateTime.Now;
    }

    //明天开始的0点
    public static DateTime GetTomorrowBegin()
    {
        return GetNowTime().Date.AddDays(1);
    }

    /// <summary>
    /// Whole seconds from b to a (negative when a is earlier).
    /// </summary>
    public static int GetLeadTimeSecond(DateTime a, DateTime b)
    {
        return (int)(a - b).TotalSeconds;
    }

    /// <summary>
    /// Whole days from b to a.
    /// </summary>
    public static int GetLeadTimeDay(DateTime a, DateTime b)
    {
        return (a - b).Days;
    }
}
