/*
 * Static settings for the SDKs: screen size read live from Screen, ad slot and app identifiers as
 * static strings, and a WeChat user id kept in PlayerPrefs.
 */
using System.Text;
using UnityEngine;

public class SDKConfig
{
    public static int width
    {
        get { return Screen.width; }
    }
    public static int height
    {
        get { return Screen.height; }
    }
    //广告ID

    public static string ApplicationID = "YOUR_APP_ID";
    public static string MessageStreamID = "YOUR_FEED_AD_SLOT_ID";
    public static string OpenScreenID = "YOUR_SPLASH_AD_SLOT_ID";

    public static string RewardScreenID = "YOUR_REWARD_AD_SLOT_ID";
    public static string RewardScreenIDNew = "YOUR_REWARD_AD_SLOT_ID_NEW";

    public static string BannerID = "YOUR_BANNER_AD_SLOT_ID";
    public static string insertBannerID = "YOUR_INSERT_BANNER_AD_SLOT_ID";

    public static string UMKey = "YOUR_UMENG_APP_KEY";

    static string WECHATUSERKEY = "WeChatUserID";

    public static string WeChatDefuat = "WeChatDefuat";
    /// <summary>
    /// Returns WeChatDefuat until a value has been set. The setter writes through PlayerPrefs,
    /// which Unity saves to disk on PlayerPrefs.Save or a normal quit.
    /// </summary>
    public static string WeChatUserID
    {
        get
        {
            return PlayerPrefs.GetString(WECHATUSERKEY, WeChatDefuat);
        }
        set
        {
            PlayerPrefs.SetString(WECHATUSERKEY, value);
        }
    }
}
