/*
 * Debug panel for ads and WeChat sharing. Every frame it reads the ad objects held by the
 * MonoSingleton<Example> instance and writes a four-line load status into the Text found through
 * mTextAdState. Its button handlers pass load, show and dispose requests to that same instance. On
 * Start it asks ImageTool to copy the share and th images at fixed sizes. The share handlers later
 * read share.png and th.png from persistentDataPath and hand their bytes to WeChatComponent.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ADStateTest : UIBase
{
    /// <summary>
    /// Key that Update passes to _Get to look up the status Text.
    /// </summary>
    public readonly string mTextAdState = "mTextAdState";

    string info = "";

    void OnEnable()
    {
        Debug.LogError("OnEnable ADStateTest---------------------");
    }

    // Start is called before the first frame update
    void Start()
    {
        FixedPic();
    }

    private void FixedPic()
    {
        ImageTool.Copy2SDpath("share", new Vector2(500, 500));
        ImageTool.Copy2SDpath("th", new Vector2(50, 50));
    }

    // Update is called once per frame
    void Update()
    {
        // The singleton may not exist yet, and Unity's null conversion skips the refresh until it
        // does. Each line shows Null when the matching field is null and a loaded label otherwise.
        if (MonoSingleton<Example>.Instance)
        {
            info = "";
            info += "激励视频广告状态:" + (MonoSingleton<Example>.Instance.rewardAd == null ? "Null" : "已加载");
            info += "\nBanner广告状态:" + (MonoSingleton<Example>.Instance.mExpressBannerAd == null ? "Null" : "已加载");
            info += "\n插屏广告状态:" + (MonoSingleton<Example>.Instance.mExpressInterstitialAd == null ? "Null" : "已加载");
            info += "\n信息流广告状态:" + (MonoSingleton<Example>.Instance.mExpressFeedad == null ? "Null" : "已加载");
            _Get<Text>(mTextAdState).text = info;

        }

    }

    public void OnClickLoadChaPing()
    {
        Debug.Log("OnClickLoadChaPing");
        MonoSingleton<Example>.Instance.LoadExpressInterstitialAd();
    }
    public void OnClickShowChaPing()
    {
        Debug.Log("OnClickShowChaPing");
        // The coroutine runs on this component, so Unity stops it if this panel's GameObject is
        // deactivated or destroyed before it finishes.
        StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressInterstitialAd());
    }
    public void OnClickCloseChaPing()
    {
        Debug.Log("OnClickCloseChaPing");
        MonoSingleton<Example>.Instance.DisposeInterstitialAd();
    }

    public void OnClickLoadBannerAd()
    {
        Debug.Log("OnClickLoadBannerAd");
    }
    public void OnClickShowBannerAd()
    {
        Debug.Log("OnClickShowBannerAd");
        StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressBannerAd());
    }

    public void OnClickCloseBannerAd()
    {
        Debug.Log("OnClickCloseBannerAd");
        MonoSingleton<Example>.Instance.DisposeBannerAd();
    }



    public void OnClickLoadFadeAd()
    {
        Debug.Log("OnClickLoadFadeAd");
        MonoSingleton<Example>.Instance.LoadExpressFeedAd();
    }
    public void OnClickShowFadeAd()
    {
        Debug.Log("OnClickShowFadeAd");
        StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressFeedAd());
    }

    public void OnClickShareImg()
    {

        Debug.Log("OnClickShareImg");
        // These file names match the base names passed to Copy2SDpath in Start.
        var imgByte = ImageTool.Image2Byte(Path.Combine(Application.persistentDataPath, "share.png"));
        var thImgBtye = ImageTool.Image2Byte(Path.Combine(Application.persistentDataPath, "th.png"));
        WeChatComponent.Instance.WeChatShare_Image(0, imgByte, thImgBtye);
    }

    public void OnClickShareWeb()
    {
        Debug.Log("OnClickShareWeb");
        var thImgBtye = ImageTool.Image2Byte(Path.Combine(Application.persistentDataPath, "th.png"));
        WeChatComponent.Instance.WeChatShare_WebPage(0, "http://www.baidu.com/", "这个参数是标题", "这个参数是身体部分", thImgBtye);
    }

    public void OnClickShareText()
    {
        Debug.Log("OnClickShareText");
        WeChatComponent.Instance.WeChatShare_Label(0, "这个参数是标题");
    }

}
