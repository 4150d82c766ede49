/*
 * Sends analytics events through the Umeng SDK, which is started once during singleton setup with
 * the configured app key. Outside the editor each event goes to Umeng; in the editor it is only
 * logged. UMengEventKey holds the event names that callers pass to SendEvent.
 */
using UnityEngine;

public class SDKLogManager : MonoSingleton<SDKLogManager>
{
    /// <summary>
    /// 初始化阶段
    /// </summary>
    protected override void Init()
    {
        base.Init();
        // The SDK is not started in the editor, and SendEvent skips the call there as well.
        if (!Application.isEditor)
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId(SDKConfig.UMKey, "umeng");
        }

    }
    /// <summary>
    /// 发送key值方法。
    /// </summary>
    /// <param name="key"></param>
    public void SendEvent(string key)
    {
        // Logged in every case, including the editor where nothing is sent.
        Debug.Log("UMengEvent : " + key);
        if (!Application.isEditor)
        {
            Umeng.Analytics.Event(key);
        } 
    }

}
public class UMengEventKey
{
    #region 连续签到事件上传
    public const string SignIn = "SignIn";
    #endregion
    #region 双倍收益的上传
    public const string DoubleRedPack = "DoubleRedPack";
    #endregion
    #region 获取消消乐体力事件上传
    public const string EliminateAsk = "EliminateAsk";
    #endregion
    #region 赚钱获取5星星事件上传
    public const string GainStar = "GainStar";
    #endregion
    #region 看视频奖励5星星
    public const string RegainStar = "RegainStar";
    #endregion
    #region 礼包事件上传
    public const string GiftBag = "GiftBag";
    #endregion
    #region 悬浮事件上传
    public const string FloatItem = "FloatItem";
    #endregion
    #region 赚钱
    public const string GainMoney = "GainMoney";
    #endregion
}
