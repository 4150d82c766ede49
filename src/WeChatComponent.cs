/*
 * Drives the WeChat account side of the game: login, the server's user record, sharing and the
 * one-time inviter report. Init hooks LoginWeChat to the OnLoginWeChat event. Login obtains an
 * OpenID when none is stored, then calls UpdateUserInfoMes. That method copies the server record
 * into RegeditDataCenter's weChat data and into GlobalData, broadcasts OnPackOpenByServer and
 * calls _updateUserFinishAction. GetApkInstallID reads weChat.OpenID, so it can report only after
 * a login has stored one.
 */
using System;
using UnityEngine;
using WeChat;
using Attribution;

/// <summary>
/// 微信登录、用户信息、分享和安装来源（邀请人）
/// </summary>
public class WeChatComponent : MonoSingleton<WeChatComponent>
{
    /// <summary>
    /// 用户信息更新完成后调用一次，调用方自己置空
    /// </summary>
    public static Action<UserData> _updateUserFinishAction;

    //邀请奖励已经领取过
    const string INSTALL_CHECKED = "InstallInviterChecked";

    protected override void Init()
    {
        base.Init();
        EventManager.OnLoginWeChat.AddEventHandler(LoginWeChat);
    }

    /// <summary>
    /// 没有OpenID时先用微信授权码向服务器换取uid，然后拉取用户信息
    /// </summary>
    void LoginWeChat()
    {
        // When an OpenID is already stored, the WeChat authorization is skipped and only the user
        // record is fetched again.
        if (!string.IsNullOrEmpty(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID))
        {
            UpdateUserInfoMes();
            return;
        }
        WXApi.Login(code =>
        {
            Network.Instance.Get<WeChatLogin>(HTTPStr.GetFirstLoginURL(code), res =>
            {
                // On failure OpenID stays empty, so the next OnLoginWeChat broadcast runs the
                // whole authorization again.
                if (!res.success)
                {
                    EventManager.OnTipMessage.BroadCastEvent("微信登录失败，请稍后再试");
                    return;
                }
                // The OpenID is stored before UpdateUserInfoMes runs, because that method builds
                // its request URL from weChat.OpenID.
                MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID = res.data.uid;
                //预加载的激励视频还带着登录前的空用户id，用这个OpenID重新加载
                MonoSingleton<Example>.Instance.LoadRewardAd((int)RewardAdType.Normal);
                UpdateUserInfoMes();
            });
        });
    }

    /// <summary>
    /// 从服务器拉取用户信息：昵称头像、钻石、七天提现档位，完成后调用_updateUserFinishAction
    /// </summary>
    public static void UpdateUserInfoMes()
    {
        var weChat = MonoSingleton<RegeditDataCenter>.Instance.weChat;
        Network.Instance.Get<WeChatUserInfo>(HTTPStr.GetUserInfo(weChat.OpenID), res =>
        {
            if (!res.success)
            {
                Debug.LogError("用户信息获取失败");
                return;
            }
            var data = res.data;
            if (data.ext != null)
            {
                weChat.Name = data.ext.nickname;
                weChat.ImageUrl = data.ext.headimgurl;
                // The avatar is downloaded only when the server gives a URL, but the name and URL
                // are copied even when empty.
                if (!string.IsNullOrEmpty(data.ext.headimgurl))
                {
                    Network.Instance.DownloadImg(data.ext.headimgurl);
                }
            }
            GlobalData.cost_DiamondCount = data.cost_ads;
            //与RegeditDataCenter.GetSeeVideoCount相同
            GlobalData.DiamondNumber = (data.ads2 - GlobalData.cost_DiamondCount) * 100;
            // Seven tiers, built from the numbered fields 2 to 8 in that order.
            GlobalData.dayDiamondInfos = new DayDiamondInfo[]
            {
                new DayDiamondInfo(data.take_money_config2, data.take_num_config2, data.take_ads_config2, data.taked2),
                new DayDiamondInfo(data.take_money_config3, data.take_num_config3, data.take_ads_config3, data.taked3),
                new DayDiamondInfo(data.take_money_config4, data.take_num_config4, data.take_ads_config4, data.taked4),
                new DayDiamondInfo(data.take_money_config5, data.take_num_config5, data.take_ads_config5, data.taked5),
                new DayDiamondInfo(data.take_money_config6, data.take_num_config6, data.take_ads_config6, data.taked6),
                new DayDiamondInfo(data.take_money_config7, data.take_num_config7, data.take_ads_config7, data.taked7),
                new DayDiamondInfo(data.take_money_config8, data.take_num_config8, data.take_ads_config8, data.taked8),
            };
            // This must follow the DiamondNumber update above, since NextDiamondNeed subtracts the
            // current count.
            GlobalData.NextDiamondNeed = NextDiamondNeed(data);
            EventManager.OnPackOpenByServer.BroadCastEvent(data.red == 1);
            // Called only on success, after every GlobalData value is set, so the action sees the
            // new figures.
            _updateUserFinishAction?.Invoke(data);
        });
    }

    /// <summary>
    /// 第一个还有次数的提现档位还差多少钻石（钻石价格的算法同DiamondToggleItem）
    /// </summary>
    static int NextDiamondNeed(UserData data)
    {
        // Takes the first tier, in array order, that still has withdrawals left. take_num_config
        // and taked must be at least as long as take_money_config.
        for (int i = 0; i < data.take_money_config.Length; i++)
        {
            if (data.take_num_config[i] - data.taked[i] > 0)
            {
                // The price table is indexed by withdrawals already taken minus one, clamped at 0:
                // taked 0 or 1 uses entry 0, and taked 3 uses entry 2. A price of 20 gives 2000,
                // and with 700 diamonds the result is 1300. The result is negative when the player
                // already has enough.
                int need = data.take_ads_config[i][Mathf.Max(0, data.taked[i] - 1)] * 100;
                return need - GlobalData.DiamondNumber;
            }
        }
        // The result is 0 when every tier is used up.
        return 0;
    }

    public void WeChatShare_Image(int scene, byte[] image, byte[] thumb)
    {
        WXApi.ShareImage(scene, image, thumb);
    }

    public void WeChatShare_WebPage(int scene, string url, string title, string description, byte[] thumb)
    {
        WXApi.ShareWebPage(scene, url, title, description, thumb);
    }

    public void WeChatShare_Label(int scene, string text)
    {
        WXApi.ShareText(scene, text);
    }

    /// <summary>
    /// 安装来源：邀请二维码链接"…app.html?"后面是邀请人的OpenID。已登录时向服务器报一次，邀请人得钻石
    /// </summary>
    public void GetApkInstallID()
    {
        // Once the server has answered a report, the check never runs again on this device.
        if (PlayerPrefs.GetInt(INSTALL_CHECKED, 0) == 1)
        {
            return;
        }
        InstallAgent.GetInstall(inviter =>
        {
            string openId = MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID;
            // Returning here leaves the flag unset, so a later call checks the install source
            // again.
            if (string.IsNullOrEmpty(inviter) || string.IsNullOrEmpty(openId))
            {
                return;
            }
            Network.Instance.Get<PackInfo<object>>(HTTPStr.CheckIntallApkUserIDToGetDiamond(inviter, openId), res =>
            {
                Debug.Log("邀请人:" + inviter + " 上报结果:" + res.success);
                // The flag is set on any answer, success or not, so a failed report is not
                // retried.
                PlayerPrefs.SetInt(INSTALL_CHECKED, 1);
            });
        });
    }
}

