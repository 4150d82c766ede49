/*
 * Constant names and values used to build HTTP requests. HTTPTokens holds header keys and values
 * for the JSON content type, the app token and the encrypted-data field, and HTTPURLDic groups the
 * request path constants.
 */
using System;

//http请求头token键值对
public class HTTPTokens
{
    //请求头类型
    public const string contentType_Key = "Content-Type";
    /// <summary>
    /// Sent under the Content-Type key to mark request bodies as JSON.
    /// </summary>
    public const string contentType_Value = "application/json";

    public const string AppToken_Key = "AppToken";
    /// <summary>
    /// The key and the value of the app token header are the same literal string.
    /// </summary>
    public const string AppToken_Value = "AppToken";


    //加密字段
    public const string AppData_Key = "AppData";
}
//http请求的url
public class HTTPURLDic
{
    public const string URLBase = "";

    //资金变动增加
    public const string MovementOfFunds = "";

    //土地解锁/允许
    public const string UpdateLandUnlock = "";

    //获取角色等级列表
    public const string AcquireRecord = "";

    //获取最高角色等级
    public const string AcquireRoleLevelMax = "";

    //购买角色
    public const string BuyRole = "";

    //删除角色
    public const string DeleteRoleByLand = "";

    //更换角色坐标
    public const string ChangeRolePosition = "";

    //合并角色
    public const string MergeRole = "";

    //章节变动
    public const string UpdateChapter = "";

    //获取土地信息
    public const string AcquireLandInfo = "";

    //获取所有角色购买记录
    public const string AcquireAllRecord = "";

    //变更当前关卡进度
    public const string CustomPassVariation = "";

    //检查新手引导时所传的表格是否需要更新
    public const string CheckTable = "";

    //获取最新的章节表格进度
    public const string GainChapterTable = "";

    //观看视频获得奖励请求
    public const string WatchRewardVideo = "";
}
