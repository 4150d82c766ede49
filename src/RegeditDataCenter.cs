/*
 * Loads each saved game record from PlayerPrefs at start-up, or builds defaults when none is
 * stored, and keeps them for the rest of the program. Every record holds its storage key and
 * rewrites its whole JSON under that key whenever one of its properties is set. Regedit does this
 * for the single-object records and TemplateList for the list-based pack-limit record. Items in
 * that list save through a back-reference to their container, which is set again on every load.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 本地数据中心 所有数据中心管理类 挂在mono上
/// 如果要获取数据需要实例化
/// </summary>
public class RegeditDataCenter : MonoSingleton<RegeditDataCenter>
{
    //monosingleton 一开始就启动始终存在
    //资源管理类
    public Regedit_Asset asset;
    //收益状态类
    public Regedit_GainState gainState;
    //本地时间相关信息
    public Regedit_AboutTime localTime;
    //次数限制信息 红包限制
    public Regedit_LimitState<LimitData_Pack> limitState;
    //微信登录信息
    public Regedit_WeChatInfo weChat;


    /// <summary>
    /// Each loader reads its record, falls back to defaults when nothing is stored, and restores
    /// the storage key that the JSON does not carry.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        InitAssetInfo();
        InitMoneyInfo();
        InitAboutTime();
        InitLimitData();
        InitWeChatInfo();

    }

    /// <summary>
    /// 判断网络是否通畅
    /// </summary>
    /// <returns></returns>
    public static bool NetWorkIsNormal()
    {
        // Any reachability other than NotReachable, whether carrier data or a local network,
        // counts as normal.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //快捷访问  经过的关卡
    public int CurCustomPass
    {
        // Reads and writes go through asset.CurCustomsPass, so setting this saves the asset record
        // and raises OnCustomPassChanged.
        get
        {
            return asset.CurCustomsPass;
        }
        set
        {
            //此处的value必须是过关
            asset.CurCustomsPass = value;
        }
    }

    /// <summary>
    /// 初始化资源信息
    /// </summary>
    void InitAssetInfo()
    {
        // A null result means nothing is stored under the key yet, which ReadObjectByKey reports
        // by returning the default.
        asset = RegeditTools.ReadObjectByKey<Regedit_Asset>(RegeditString.ASSET_INFO);
        if (asset == null)
        {
            // The initializer sets fields directly, so they neither save nor raise events.
            // SelectRate is the exception: its setter runs once, saving the new record and raising
            // OnSelectRateChange with 1.
            asset = new Regedit_Asset(RegeditString.ASSET_INFO)
            {
                golds = 0,
                curCustomsPass = 0,
                enengy = 20,
                star = 10,
                slotRate = 1.0f,
                goldenBean = 0,
                SelectRate=1
            };
        }
        // _localKey is NonSerialized, so a record read back from storage gets its key here before
        // any setter saves it.
        asset.SetLocalKey(RegeditString.ASSET_INFO);
    }
    /// <summary>
    /// 初始化收益相关信息
    /// </summary>
    void InitMoneyInfo()
    {
        gainState = RegeditTools.ReadObjectByKey<Regedit_GainState>(RegeditString.GAIN_MONEY);
        if (gainState == null)
        {
            // Only fields are set here, so the defaults reach storage at the first later property
            // set.
            gainState = new Regedit_GainState(RegeditString.GAIN_MONEY)
            {
                signInAmount = 0,
                watchVideoAmount = 0,
                gainProgress = 0

            };
        }
        gainState.SetLocalKey(RegeditString.GAIN_MONEY);
    }
    /// <summary>
    /// 初始化本地时间相关信息
    /// </summary>
    void InitAboutTime()
    {
        localTime = RegeditTools.ReadObjectByKey<Regedit_AboutTime>(RegeditString.LOCAL_TIME);
        if (localTime == null)
        {
            // TodayFreeAmount goes through its setter, so a fresh record is saved at once;
            // loginTime is a plain field.
            localTime = new Regedit_AboutTime(RegeditString.LOCAL_TIME)
            {
                loginTime = "",
                //当日可领 次数 默认-1 代表未设定
                TodayFreeAmount = -1
            };
        }
        localTime.SetLocalKey(RegeditString.LOCAL_TIME);
    }
    /// <summary>
    /// 初始化红包限制相关信息
    /// </summary>
    void InitLimitData()
    {
        limitState = RegeditTools.ReadObjectByKey<Regedit_LimitState<LimitData_Pack>>(RegeditString.LOCAL_LIMIT);
        if (limitState == null)
        {
            // The initializer sets fields, not properties; the first save happens at HasFour
            // below, after packs with ids 1, 2 and 3 are added.
            limitState = new Regedit_LimitState<LimitData_Pack>(RegeditString.LOCAL_LIMIT)
            {
                lastDate = "1602825761739",
                lastGainDate = "1602825761739",
                isLoop = false,
                hasFour = true

            };
            //初始3个数据包
            for (int i = 0; i < 3; i++)
            {
                limitState.jsonList.Add(new LimitData_Pack()
                {
                    id = i + 1,
                    watchVideoCount = 0,
                    isGained = false
                });
            }
            // Setting the property writes the new record, packs included, under the key the
            // constructor stored.
            limitState.HasFour = true;
        }

        // JsonKey is NonSerialized, so a record read from storage needs it restored here.
        limitState.JsonKey = RegeditString.LOCAL_LIMIT;
        // sd is set on every start, so SetValueAdd and SetGainState on any pack can save the whole
        // container.
        limitState.jsonList.ForEach(a => a.sd = limitState);
    }
    void InitWeChatInfo()
    {
        // A fresh WeChat record holds only its key; nickname and the other fields keep their
        // defaults until set.
        weChat = RegeditTools.ReadObjectByKey<Regedit_WeChatInfo>(RegeditString.LOCAL_WECHAT);
        if (weChat == null)
        {
            weChat = new Regedit_WeChatInfo(RegeditString.LOCAL_WECHAT);
        }
        weChat.SetLocalKey(RegeditString.LOCAL_WECHAT);
    }


    /// <summary>
    /// Asks the server for the video count tied to the WeChat OpenID and turns it into the diamond
    /// total; the result arrives later, through the callback.
    /// </summary>
    public void GetSeeVideoCount()
    {
        if (Application.isEditor)
        {
            // The OpenID setter also writes the id to its own PlayerPrefs key and saves the WeChat
            // record.
            RegeditDataCenter.Instance.weChat.OpenID = "YOUR_TEST_OPENID";
        }
        // Without an OpenID no request is sent and DiamondNumber keeps its value.
        if (!string.IsNullOrEmpty(RegeditDataCenter.Instance.weChat.OpenID))
        {
            string url = HTTPStr.GetSeeVideoCout(RegeditDataCenter.Instance.weChat.OpenID);


            Network.Instance.Get<PackInfo<VideoCount>>(url, (res) =>
            {
                Debug.LogError("查看钻石数量时使用的微信id:" + RegeditDataCenter.Instance.weChat.OpenID);
                if (res.success)
                {
                    // Diamonds are the server count minus those already spent, times 100; ads2 of
                    // 12 with 2 spent gives 1000.
                    GlobalData.DiamondNumber = (res.data.ads2 - GlobalData.cost_DiamondCount) * 100;
                    Debug.LogError("当前钻石数量:" + GlobalData.DiamondNumber);
                }
                else
                {
                    Debug.LogError("钻石数量获取失败");
                }
            });


        }
    }

}







/// <summary>
/// 专门保存  修改  AboutTime里 RegeditString 本地key 下的相关信息
/// </summary>
[System.Serializable]
public class Regedit_AboutTime : Regedit
{
    //上一次保存的时间
    public string loginTime;
    //剩余的可领取次数
    public int todayFreeAmount;
    //当日最大游戏时长
    public int todayHoursRecord;

    public Regedit_AboutTime(string key) : base(key)
    {
    }

    //进入游戏的时间
    public string LoginTime { get => loginTime; set { loginTime = value; SaveLocalData(); } }
    /// <summary>
    /// 当日剩余可领取次数
    /// </summary>
    public int TodayFreeAmount { get => todayFreeAmount; set { todayFreeAmount = value; SaveLocalData(); } }

    /// <summary>
    /// 游戏时间记录
    /// </summary>
    public int TodayHoursRecord { get => todayHoursRecord; set { todayHoursRecord = value; SaveLocalData(); } }
}



/// <summary>
/// 专门保存  修改 
/// </summary>
[System.Serializable]
public class Regedit_Asset : Regedit
{
    /// <summary>
    /// 收益表示
    /// </summary>
    public float golds;
    /// <summary>
    /// 过关表示
    /// </summary>
    public int curCustomsPass;
    /// <summary>
    /// 星星
    /// </summary>
    public int star;
    /// <summary>
    /// 体力
    /// </summary>
    public int enengy = 20;
    /// <summary>
    /// 随机红包划分表示
    /// </summary>
    public float randomPackReward = 0.3f;
    /// <summary>
    /// 转盘倍率
    /// </summary>
    public float slotRate;

    public float selectRate;
    /// <summary>
    /// 金豆
    /// </summary>
    public int goldenBean;
    //升级次数
    public int buildLevelUpTimes;

    public Regedit_Asset(string key) : base(key) { }
    /// <summary>
    /// 金豆
    /// </summary>
    public int GoldenBean
    {
        get => goldenBean;
        set
        {
            // The event is raised before the save, the reverse of Star, so handlers run while
            // storage still holds the old value.
            goldenBean = value;
            EventManager.OnGoldenBeanChange.BroadCastEvent(goldenBean);
            SaveLocalData();
        }
    }
    /// <summary>
    /// 转盘倍率
    /// </summary>
    public float SlotRate
    {
        get => slotRate;
        set
        {
            slotRate = value;
            EventManager.OnSlotRateChange.BroadCastEvent(slotRate);
            SaveLocalData();
        }
    }

    public float SelectRate
    {
        get => selectRate;
        set
        {
            selectRate = value;

            // For non-negative input this folds the value into the range above 0 up to 3.
            // Multiples of 3, including 0, become 3 and others keep their remainder, so 4 becomes
            // 1, 6 becomes 3 and 2.5 stays 2.5.
            if (value % 3 == 0)
            {
                selectRate = 3;
            }
            else
            {
                selectRate = selectRate % 3;
            }
            EventManager.OnSelectRateChange.BroadCastEvent(selectRate);
            SaveLocalData();
        }
    }

    /// <summary>
    /// 收益的随机划分表示(0~1)
    /// </summary>
    public float RandomPackReward
    {
        get => randomPackReward;
        set
        {
            randomPackReward = value;
            SaveLocalData();
        }
    }
    /// <summary>
    /// 快捷星星属性访问
    /// </summary>
    public int Star
    {
        get => star;
        set
        {
            // Saved before the event, so handlers that read storage already see the new count.
            star = value;
            SaveLocalData();
            EventManager.OnStarChanged.BroadCastEvent(star);
        }
    }

    /// <summary>
    /// 快捷体力属性访问
    /// </summary>
    public int Enengy {
        get => enengy;
        set
        {
            // Reaching 50 raises OnEnengyFill; larger values are capped at 50 and raise it too.
            if (value>=UISlotPanel.ENENGY_MAX)
            {
                EventManager.OnEnengyFill.BroadCastEvent(true);
            }
            // OnEnengyFill is raised before the field changes, so its handlers still read the old
            // enengy; OnEnengyChanged follows the save with the capped value.
            enengy = value >= UISlotPanel.ENENGY_MAX ? UISlotPanel.ENENGY_MAX : value;
            SaveLocalData();
            EventManager.OnEnengyChanged.BroadCastEvent(enengy);
        }
    }
    /// <summary>
    /// 快捷收益属性访问
    /// </summary>
    public float Golds {
        get => golds;
        set
        {
            golds = value;
            SaveLocalData();
            EventManager.OnGoldsChanged.BroadCastEvent(golds);
        }
    }
    /// <summary>
    /// 快捷过关属性访问
    /// </summary>
    public int CurCustomsPass {
        get => curCustomsPass;
        set
        {
            curCustomsPass = value;
            SaveLocalData();
            EventManager.OnCustomPassChanged.BroadCastEvent(curCustomsPass);
        }
    }
}




/// <summary>
/// 专门保存  修改 收益相关信息  GetString GetInt
/// </summary>
[System.Serializable]
public class Regedit_GainState : Regedit
{
    /// <summary>
    /// 轻松赚钱任务的收益进度
    /// </summary>
    public int gainProgress;
    /// <summary>
    /// 观看广告的收益次数
    /// </summary>
    public int watchVideoAmount;
    /// <summary>
    /// 签到获得的收益次数
    /// </summary>
    public int signInAmount;


    public Regedit_GainState(string key) : base(key) { }

    public int GainProgress
    {
        get => gainProgress;
        set
        {
            gainProgress = value;
            SaveLocalData();


        }
    }
    public int WatchVideoAmount
    {
        get => watchVideoAmount;
        set
        {
            watchVideoAmount = value;
            SaveLocalData();
        }
    }
    public int SignInAmount
    {
        get => signInAmount;
        set
        {
            signInAmount = value;
            // The event is raised before the save.
            EventManager.OnChangeSignInStateHandler.BroadCastEvent();
            SaveLocalData();
        }
    }


}




/// <summary>
/// 红包值获取数据结构
/// </summary>
[System.Serializable]
public class LimitData_Pack
{
    //id
    public int id;
    //看视频次数
    public int watchVideoCount;
    //红包是否已领取
    public bool isGained;

    /// <summary>
    /// Container that saves this pack; InitLimitData assigns it, and both methods below need it
    /// set.
    /// </summary>
    public ISaveLocalData sd;

    public void SetValueAdd()
    {
        // Only the container knows the storage key, so a change to one pack rewrites the whole
        // list.
        watchVideoCount++;
        sd.SaveLocalData();
    }

    public void SetGainState(bool isGained)
    {
        this.isGained = isGained;
        sd.SaveLocalData();
    }
}
[System.Serializable]
public class Regedit_LimitState<T> : TemplateList<T>
{
    /// <summary>
    /// 将key保存起来
    /// </summary>
    /// <param name="key"></param>
    public Regedit_LimitState(string key) : base(key) { }

    /// <summary>
    /// 记录最后一次进入游戏的时间 可得
    /// </summary>
    public string lastDate;
    /// <summary>
    /// 记录最后一次领取红包的时间 领取
    /// </summary>
    public string lastGainDate;
    /// <summary>
    /// 是否是循环红包
    /// </summary>
    public bool isLoop;
    /// <summary>
    /// 是否有第4个红包
    /// </summary>
    public bool hasFour;

    /// <summary>
    /// 快捷访问  最后一次进入游戏的时间
    /// </summary>
    public string LastDate { get => lastDate; set { lastDate = value; SaveLocalData(); } }
    /// <summary>
    /// 快捷访问  最后一次领取红包的时间
    /// </summary>
    public string LastGainDate { get => lastGainDate; set { lastGainDate = value; SaveLocalData(); } }
    /// <summary>
    /// 快捷访问  是否是循环红包
    /// </summary>
    public bool IsLoop { get => isLoop; set { isLoop = value; SaveLocalData(); } }
    /// <summary>
    /// 快捷访问  是否有第4个红包
    /// </summary>
    public bool HasFour { get => hasFour; set { hasFour = value; SaveLocalData(); } }
}

/// <summary>
/// 保存微信的信息
/// </summary>
[System.Serializable]
public class Regedit_WeChatInfo : Regedit
{
    public string nickname;

    public string headimgurl;

    public float curMoney;

    public float totalMoney;

    string openid = "";

    public Regedit_WeChatInfo(string key) : base(key)
    {
    }

    public string OpenID
    {
        get => openid; set
        {
            openid = value;
            // Besides the record, the id is stored on its own under the OpenID key.
            PlayerPrefs.SetString("OpenID", OpenID);
            SaveLocalData();
        }
    }
    public string Name
    {
        get => nickname; set
        {
            nickname = value;
            SaveLocalData();

        }
    }
    public string ImageUrl
    {
        get => headimgurl; set
        {
            headimgurl = value;
            SaveLocalData();
        }
    }
}




/// <summary>
/// Local data 本地数据结构
/// </summary>
public abstract class Regedit : ISaveLocalData
{
    //读写的key
    [NonSerialized]
    protected string _localKey;
    //保存至基类
    public Regedit(string key)
    {
        // Every record gets its key at construction; the loaders set it again after reading from
        // storage.
        SetLocalKey(key);
    }
    /// <summary>
    /// 保存key
    /// </summary>
    /// <param name="key"></param>
    public void SetLocalKey(string key)
    {
        _localKey = key;

    }
    /// <summary>
    /// 不止transmit模板 此处抽象挂载的接口有待更新
    /// </summary>
    public virtual void SaveLocalData()
    {
        // Writes the whole record as JSON under _localKey, so one property change rewrites every
        // field of that record.
        RegeditTools.WriteObjectByKey<Regedit>(_localKey, this);
    }
}

[System.Serializable]
//将ilist转换为list 解决ilist无法序列化的问题
public class TemplateList<T> : ISaveLocalData
{
    public TemplateList()
    {
        // The parameterless constructor leaves the key empty, so a list made this way needs
        // JsonKey set before it saves.
        JsonKey = string.Empty;
    }
    public TemplateList(string jsonKey)
    {
        this.JsonKey = jsonKey;
    }
    [NonSerialized]
    public string JsonKey;
    public List<T> jsonList = new List<T>();


    public void SaveLocalData()
    {
        // Writes the list and any subclass fields under JsonKey, so the key must be set first.
        RegeditTools.WriteObjectByKey(JsonKey, this);

    }

    public string GetJson()
    {
        // Gives the same JSON that SaveLocalData stores, without writing it.
        return JsonTools.WriteObject(this);
    }
}
