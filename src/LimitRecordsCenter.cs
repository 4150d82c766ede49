/*
 * Keeps per-type daily allowances and one-time flags in PlayerPrefs, under keys made from a prefix
 * plus the LimitType name. Reading an allowance compares the stored date with the day part of
 * TimerCenter.StandardTime. On a new day it stores the day and resets the count to the default
 * from _limitCount; otherwise it returns the stored count, floored at 0. SetLimitState writes a
 * new count and broadcasts it, while one-time flags are set once and never cleared here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//仅用于储存本地 限购 记录.
public class LimitRecordsCenter : MonoSingleton<LimitRecordsCenter>
{
    #region Key
    const string LIMIT_DATE = "LIMIT_DATE"; //本地记录的时间key 用这个时间来判断重置时间
    const string LIMIT_STATE = "LIMIT_STATE"; //同日的不同购买记录，用状态来保存
    const  string LIMIT_SINGLE= "LIMIT_SINGLE"; //LimitType的记录，只能用一次
    #endregion
    Dictionary<LimitType, int> _limitCount; //记录当日的条件总数,小于1时仅单次使用

    protected override void Init()
    {
        InitLimit();

    }

    private void InitLimit()
    {
        // Default daily counts; looking up a type missing from this dictionary throws
        // KeyNotFoundException.
        _limitCount = new Dictionary<LimitType, int>()
        {
            {LimitType.MainPanel_Build,0}, //**建筑产出数量是否已到达顶峰
            {LimitType.MainPanel_GainPack,3}, //包裹免费领取  3次
            {LimitType.MainPanel_ShakePack,5}, 
            {LimitType.SlotPanel_AddEnegy,10}, //机台加体力

            //buildingPos的数量
            {LimitType.MainPanel_Build_1,600},
            {LimitType.MainPanel_Build_2,600},
            {LimitType.MainPanel_Build_3,600},
            {LimitType.MainPanel_Build_4,600},
            {LimitType.MainPanel_Build_5,600},
            {LimitType.MainPanel_Build_6,600},
            {LimitType.MainPanel_Build_7,600},
            {LimitType.MainPanel_Build_8,600},
            {LimitType.MainPanel_Build_9,600},
            {LimitType.MainPanel_Build_10,600},
            {LimitType.MainPanel_Build_11,600},
            {LimitType.MainPanel_Build_12,600},
            {LimitType.MainPanel_Build_13,600},
            {LimitType.MainPanel_Build_14,600},
            {LimitType.MainPanel_Build_15,600},
            {LimitType.MainPanel_Build_16,600},

        };
    }
    //重复判读索引
    string GetDateKey(LimitType type)
    {
        // Keys join prefix and enum name, such as LIMIT_DATEMainPanel_GainPack, so each type keeps
        // its own date, count and flag.
        return LIMIT_DATE + type.ToString();
    }
    //获取记录 类型
    string GetStateKey(LimitType type)
    {
        return LIMIT_STATE + type.ToString();
    }
    //获取是否为单次使用记录
    string GetSingleKey(LimitType type)
    {
        return LIMIT_SINGLE + type.ToString();
    }

    #region  获取内容
    /// <summary>
    /// 获取当前限购状态
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetLimitStateByType(LimitType type)
    { 
        var dateKey = GetDateKey(type);
        var stateKey = GetStateKey(type);
        
        // The NULL default differs from a real day string, so the first read for a type takes the
        // reset branch.
        var oldTime = PlayerPrefs.GetString(dateKey, "NULL");
            var result = PlayerPrefs.GetInt(stateKey, 0);

        // Only the text before the first space counts as the day, so any two times on the same day
        // compare equal.
        var currentTime = TimerCenter.StandardTime.Split(' ')[0]; //只取yearMomeyDay 部分
        //判断日期是否 符合条件
        if (currentTime != null && currentTime == oldTime)
        {
            //未过期
            if (result <= 0)
            {
                return 0;//如果已经超过时间限制，返回0
            }
            else
            {
                return result; //未过期 返回结果
            }
        }
        else
        {
            //超时 并重置时间和记录
            PlayerPrefs.SetString(dateKey, currentTime);
            // For example, MainPanel_GainPack on a new day stores the day and a count of 3 and
            // returns 3; later reads that day return whatever SetLimitState last wrote.
            var value = _limitCount[type];
            PlayerPrefs.SetInt(stateKey, value);
            return value;
        }

    }
    /// <summary>
    /// 获取条件满以及更新后的当前记录
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Tuple<bool,int> GetLimitStateTuple(LimitType type)
    {
        var result = GetLimitStateByType(type);
        // The bool is true only when at least one use is left, so a stored 0 gives (false, 0).
        return new Tuple<bool, int>(result > 0, result);
    }
    #endregion
    /// <summary>
    /// 设置当前值并广播
    /// </summary>
    public void SetLimitState(LimitType type, int value)
    {
        var key = GetStateKey(type);
        // The date key is left unchanged, so a value written before the day's first read is
        // replaced by the default at that read.
        PlayerPrefs.SetInt(key, value);
        //广播更新值
        EventManager.OnLimitConditionChange.BroadCastEvent(type, value);
    } 


    #region 单类型内容设置

    /// <summary>
    /// 单次使用 判定能否使用
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool GetSinglCanUse(LimitType type)
    {
        var key = GetSingleKey(type);
        var result = PlayerPrefs.GetInt(key, 0);
        // Any stored value other than 0 means the type has been used; only SetSinglRecord writes
        // it and nothing here clears it, so it does not reset daily.
        return result == 0;
    }

    /// <summary>
    /// 单次使用 记录
    /// </summary>
    /// <param name="type"></param> 
    public void SetSinglRecord(LimitType type)
    {
        var key = GetSingleKey(type);
        //设置记录
        PlayerPrefs.SetInt(key, 1);
    }

    #endregion

    public int GetLimitCount(LimitType type)
    {
        // Returns the configured default, not the count remaining today.
        return _limitCount[type];
    }
}
