/*
 * Builds the game server's request URLs and declares the serializable reply shapes that
 * Network.Get fills through JsonTools.ReadObject. Each builder formats a path template with the
 * caller's values and appends the result to the base address. Nothing is sent here.
 */
using System;
using UnityEngine;
/// <summary>
/// 专门存储字符串的类 主要用于网络通信
/// </summary>
public class HTTPStr
{
    /// <summary>
    /// As an expression-bodied property, this reads GAME_SERVER_URL on every access, so a change
    /// takes effect on the next URL built; the fallback is used only when the variable is unset.
    /// The base must end with "/" because the templates begin without one.
    /// </summary>
    private static string baseURL => Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:8303/";//测试专用服务器
    //...................................微信登录服务器接口...........................
    //微信code码登录Url
    private const string WeChatFirstLogin = "Role/codeLogin/pf/weixin/code/{0}/";
    //微信登录获取信息（json返回值）
    private const string WeChatGainInfo = "Role/login/pf/weixin/uid/{0}/";
    //...................................红包专属接口...........................
    //进行一次加速
    private const string packUpdate = "red/video/uid/{0}/";
    //尝试领取口令红包
    private const string getMoney = "red/take/uid/{0}/";
    //检测是否超过两天
    private const string checkTwoDay = "red/visit/uid/{0}/";
    //探测观看总视频数目
    private const string seeVideoCout = "red/video2/uid/{0}/";
    //购买加速成功 根据状态转换人民币红包数目
    //diamondState 表示加速几次
    private const string clickToGetMoney = "red/take2/uid/{0}/index/{1}/";
    //第一天红包奖励的接口
    private const string gainFirstRewarad = "red/takeNextDay/uid/{0}/";
    //第七天
    private const string clickToGetMoneyWithDay = "red/take2Day/uid/{0}/day/{1}/index/{2}";
    /////安装之后 USER1 安装USER2 USER1 用金猪烧金币和 USER2获取钞票 欢迎登录
    private const string installCheckGetDiamond = "role/share/uid/{0}/myUid/{1}/";
    ///燃烧金猪获取金币数目
    private const string spendGlodPigDiamond = "red/takeAdsNum/uid/{0}/num/{1}/";

    //获取微信登录的url
    public static string GetFirstLoginURL(string uid)
    {
        // string.Format puts uid into {0}; a null uid formats as empty, which gives
        // "Role/codeLogin/pf/weixin/code//".
        return baseURL + string.Format(WeChatFirstLogin, uid);
    }
    //把uid发送到服务器端 
    public static string GetUserInfo(string uid)
    {
        return baseURL + string.Format(WeChatGainInfo, uid);
    }
    //进行加速
    public static string GetPackUpdateURL(string uid)
    {
        return baseURL + string.Format(packUpdate, uid);
    }
    //获取钞票url
    public static string GetMoneyURL(string uid)
    {
        return baseURL + string.Format(getMoney, uid);
    }

    //检查两日奖励
    public static string GetTwoDayCheck(string uid)
    {
        return baseURL + string.Format(checkTwoDay, uid);
    }
    //第一天奖励接口
    public static string GetTwoDayReward(string uid)
    {
        return baseURL + string.Format(gainFirstRewarad, uid);
    }
    //视频总数接口
    public static string GetSeeVideoCout(string uid)
    {
        return baseURL + string.Format(seeVideoCout, uid);
    }
    //金钻摁键层级
    public static string ClickToGetMoneyWithDiamond(string uid, int diamondState)
    {
        // diamondState fills {1}, so uid "u1" with 2 gives "red/take2/uid/u1/index/2/" after the
        // base.
        return baseURL + string.Format(clickToGetMoney, uid, diamondState);
    }


    public static string ClickToGetMoneyWithSevenDayDiamond(string uid, int day, int diamondState)
    {
        // The arguments fill the template in the order uid, day, index. This template has no
        // trailing slash, so the URL ends at the index value.
        return baseURL + string.Format(clickToGetMoneyWithDay, uid, day, diamondState);
    }
    //安装使用
    public static string CheckIntallApkUserIDToGetDiamond(string oldUid, string myUid)
    {
        // oldUid fills the uid/ slot and myUid the myUid/ slot, so swapping the arguments swaps
        // the two users in the request.
        return baseURL + string.Format(installCheckGetDiamond, oldUid, myUid);
    }
    //金猪换钻数目
    public static string FadePigDiamondCost(string uid,int num)
    {
        return baseURL + string.Format(spendGlodPigDiamond, uid,num);
    }

    public const string justTestWeiXinId = "TEST_OPENID_PLACEHOLDER";//测试微信账号临时 ID唯一

}
#region 专属于红包用的封装类数据结构

//服务器第一次发送的信息 登录
[Serializable]
public class WeChatLogin
{
    /// <summary>
    /// The login reply holds a success flag and a nested object that carries the uid.
    /// </summary>
    public bool success;
    /// <summary>
    /// uid
    /// </summary>
    public WeChatLogin_ID data;
}
[Serializable]
public class WeChatLogin_ID
{
    public string uid;
}

//向服务器获取 红包信息 其中这个Data的数据结构是必须这样 别轻易改变！
[Serializable]
public class WeChatUserInfo
{
    public bool success;
    public UserData data;
}
[Serializable]
public class UserData
{
    public WeChatDetailInfo ext;
    public string uid;
    public int red;//用户当前开启的红包 0 表示无红包 1 表示有红包
    public int red_sum;//开元的数目 加速奖励的数目
    public int red_takes;//进度条旁边开的数目
    public int open;//金币的数目
    public int ads2;//视频是否看完 最总领取钞票的数目
    //0表示 正常观看非广告视频 -1表示 不处理 只有是广告视频才给领钱金额
    public int[] take_money_config;
    public int[] take_num_config;
    public int[][] take_ads_config;
    public int[] taked;//当前进度 0是3块 1是12块 0是打开红包 2是通知状态 
    public int cost_ads;//通过两个钻石购买成广告视频是否看完 0表示结束

    /// <summary>
    /// Groups 2 to 8 repeat the first group's four arrays, each with a numeric suffix.
    /// </summary>
    public int[] take_money_config2;
    public int[] take_num_config2;
    public int[][] take_ads_config2;
    public int[] taked2;

    public int[] take_money_config3;
    public int[] take_num_config3;
    public int[][] take_ads_config3;
    public int[] taked3;

    public int[] take_money_config4;
    public int[] take_num_config4;
    public int[][] take_ads_config4;
    public int[] taked4;

    public int[] take_money_config5;
    public int[] take_num_config5;
    public int[][] take_ads_config5;
    public int[] taked5;

    public int[] take_money_config6;
    public int[] take_num_config6;
    public int[][] take_ads_config6;
    public int[] taked6;

    public int[] take_money_config7;
    public int[] take_num_config7;
    public int[][] take_ads_config7;
    public int[] taked7;

    public int[] take_money_config8;
    public int[] take_num_config8;
    public int[][] take_ads_config8;
    public int[] taked8;

    public int regDay;//第七天红包用 
}

[Serializable]
public class WeChatDetailInfo//微信头像 昵称 服务器上面得到
{
    public string openid;//用户的原始OpenID
    public string nickname;
    public int sex;
    public string province;
    public string country;
    public string headimgurl;
    public string unionid;
}
/// <summary>
/// A generic reply wrapper: the caller picks T as the payload class, and msg carries the server's
/// text.
/// </summary>
[Serializable]
public class PackUpdateInfo<T>
{
    public bool success;
    public T data;
    public string msg; //可以随便修改 根据自己喜欢 （一天只能领取一个红包）
}
/// <summary>
/// The same as PackUpdateInfo but without msg.
/// </summary>
[Serializable]
public class PackInfo<T>
{
    public bool success;
    public T data;
}
[Serializable]
public class PackData
{
    //v:小数，进度 total 总数
    //[0,3,6,9,12]
    public int v;
    public int total;
}
//一个int类型的数据结构
[Serializable]
public class ClientInt_1
{
    public int v;
}

//一个int类型的数据结构
[Serializable]
public class ClientInt_2
{
    public int day;
}
//视频总数
[Serializable]
public class VideoCount
{
    public int ads2;
}
//获取奖励的钻石结构
[Serializable]
public class GetMoneyWithDiamond
{
    //index 发送的时候是索引 
    //输入金额 消耗钻石金额 和需要的类别
    public int cost;//消耗的钻石
    public int money;  //立刻能得到的钱数
    public int index;
}
//加速钻石值
[Serializable]
public class SpeedData
{
    public int cost;
}
#endregion
