/*
 * Holds the game's shared economy state in static fields: building upgrade levels, stored building
 * money, diamonds and video-reward counters. Property setters store the new value and broadcast a
 * matching EventManager event so listeners can refresh, and most of them also persist the value
 * through PlayerPrefs. UpdateBuildOutPutInfo reloads the persisted upgrade values and recomputes
 * the derived caps and speed. The three single_up setters call it, so changing one upgrade level
 * refreshes every derived figure. DiamondNumber, NextDiamondNeed and activeBuildngs are kept only
 * in memory.
 */
using UnityEngine;

public class GlobalData
{

    /// <summary>
    /// 建筑存储钱的最大上限
    /// </summary>
    public const int orginMaxCanGet = 400;

    #region 字段

    static int m_diamondNumber = 0;
    static int m_single_up_Level = 0;
    static int m_single_up_speed = 0;
    static int m_single_up_max = 0;
    static int m_buildLevelUpTimes = 0;
    static int m_all_buildings_get_money = 0;
    static int m_finish_Double_State = 0;
    static int m_activeBuildngs = 0;

    static int m_clickVideoDiamondcount_1 = 0;
    static int m_clickVideoDiamondcount_2 = 0;

    static int m_nextDiamondNeed = 0;
    #endregion

    #region 属性

    /// <summary>
    /// 读取本地保存的数据并刷新建筑产出信息
    /// </summary>
    public static void UpdateBuildOutPutInfo()
    {
        // Loads into the backing fields directly, so no setter events fire while reading saved
        // values.
        m_single_up_Level = PlayerPrefs.GetInt("single_up_Level", 0);
        m_single_up_speed = PlayerPrefs.GetInt("single_up_speed", 0);
        m_single_up_max = PlayerPrefs.GetInt("single_up_max", 00);
        // Unlike the other keys, a missing buildLevelUpTimes entry defaults to 10.
        m_buildLevelUpTimes = PlayerPrefs.GetInt("buildLevelUpTimes", 10);
        m_all_buildings_get_money = PlayerPrefs.GetInt("all_buildings_get_money", 0);
        m_finish_Double_State = PlayerPrefs.GetInt("finish_Double_State", 0);

        // Writes the field rather than the property, so OnActiveBuildingsChange is not raised by
        // this reset.
        m_activeBuildngs = 0;
        // Each upgrade level adds 10 percent; for example, single_up_Level 5 gives (int)(100 *
        // 1.5) = 150.
        nowMaxMoney = (int)(100 * (1 + single_up_Level * 0.1));
        // For example, single_up_speed 5 gives 2 * 1.5 = 3.
        nowAddMoneySpeed = 2 * (1 + single_up_speed * 0.1f);
        // For example, single_up_max 5 gives (int)(400 * 1.5) = 600.
        buildMaxCanGet = (int)(orginMaxCanGet * (1 + single_up_max * 0.1));
    }

    public static int single_up_Level
    {
        get { return m_single_up_Level; }
        set
        {
            m_single_up_Level = value;
            // The event fires before the value is saved and before the derived values are
            // recomputed, so listeners reading nowMaxMoney at that moment still see the old cap.
            EventManager.OnSingle_up_Level.BroadCastEvent();
            PlayerPrefs.SetInt("single_up_Level", m_single_up_Level);
            UpdateBuildOutPutInfo();
        }
    }

    public static int single_up_speed
    {
        get { return m_single_up_speed; }
        set
        {
            m_single_up_speed = value;
            EventManager.OnSingle_up_speed.BroadCastEvent();
            PlayerPrefs.SetInt("single_up_speed", m_single_up_speed);
            UpdateBuildOutPutInfo();
        }
    }

    public static int single_up_max
    {
        get { return m_single_up_max; }
        set
        {
            m_single_up_max = value;
            EventManager.OnSingle_up_max.BroadCastEvent();
            PlayerPrefs.SetInt("single_up_max", m_single_up_max);
            UpdateBuildOutPutInfo();
        }
    }

    public static int activeBuildngs
    {
        get { return m_activeBuildngs; }
        set
        {
            m_activeBuildngs = value;
            EventManager.OnActiveBuildingsChange.BroadCastEvent();
        }
    }

    public static int finish_Double_State
    {
        get { return m_finish_Double_State; }
        set
        {
            m_finish_Double_State = value;
            PlayerPrefs.SetInt("finish_Double_State", m_finish_Double_State);
        }
    }

    public static int buildLevelUpTimes
    {
        get { return m_buildLevelUpTimes; }
        set { m_buildLevelUpTimes = value; EventManager.OnBuildLevelUpChanceChange.BroadCastEvent(); PlayerPrefs.SetInt("buildLevelUpTimes", m_buildLevelUpTimes); }
    }

    /// <summary>
    /// 建筑存储钱
    /// </summary>
    public static int all_buildings_get_money
    {
        get { return m_all_buildings_get_money; }
        set
        {
            // Broadcasts the previous amount before overwriting it, so a tween listener can
            // animate from the old value.
            EventManager.OnBuildMoneyAddDoTween.BroadCastEvent(m_all_buildings_get_money);
            m_all_buildings_get_money = value;
            EventManager.OnBuildGetMoneyChange.BroadCastEvent();
            PlayerPrefs.SetInt("all_buildings_get_money", m_all_buildings_get_money);
        }
    }

    /// <summary>
    /// 领取钻石事件，右上角钻石数量 1
    /// </summary>
    public static int ClickVideoDiamondcount_1
    {
        get { return m_clickVideoDiamondcount_1; }
        set
        {
            m_clickVideoDiamondcount_1 = value;
            // Saved under the remainClickCountDiamond1 key, but this setter does not update the
            // static field of that name below.
            PlayerPrefs.SetInt("remainClickCountDiamond1", m_clickVideoDiamondcount_1);
            EventManager.OnVideoDiamondCountChange.BroadCastEvent();
        }
    }

    public static int ClickVideoDiamondcount_2
    {
        get { return m_clickVideoDiamondcount_2; }
        set
        {
            m_clickVideoDiamondcount_2 = value;
            PlayerPrefs.SetInt("remainClickCountDiamond2", m_clickVideoDiamondcount_2);
            EventManager.OnVideoDiamondCountChange.BroadCastEvent();
        }
    }

    /// <summary>
    /// 存储的真正钻石数量事件
    /// </summary>
    public static int DiamondNumber
    {
        get { return m_diamondNumber; }
        set
        {
            // Not written to PlayerPrefs by this setter.
            m_diamondNumber = value;
            EventManager.OnDiamondNumberChange.BroadCastEvent();
        }
    }

    /// <summary>
    /// 下一个建筑的花费
    /// </summary>
    public static int NextDiamondNeed
    {
        get { return m_nextDiamondNeed; }
        set { m_nextDiamondNeed = value; EventManager.OnNextDiamondNeedChange.BroadCastEvent(); }
    }
    #endregion


    /// <summary>
    /// Remains zero until UpdateBuildOutPutInfo first runs.
    /// </summary>
    public static int nowMaxMoney = 0;
    public static float nowAddMoneySpeed = 2;
    public static int buildMaxCanGet = orginMaxCanGet;

    public static bool isBuildHasMoney = false;


    public static int remainClickCountDiamond1 = 0;
    public static int remainClickCountDiamond2 = 0;

    public static int passLoginDayFromFirst = 0;
    public static int cost_DiamondCount = 0;
    public static DayDiamondInfo[] dayDiamondInfos;

    public static string shareImageName = "share";
    public static string shareImageThName = "th";

}
