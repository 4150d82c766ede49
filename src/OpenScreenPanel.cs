/*
 * Launch screen that handles the splash ad and restores a saved WeChat OpenID. It then preloads a
 * banner and a reward ad after 3 seconds and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenScreenPanel : MonoBehaviour
{
    public RawImage openImg;

    bool showSplashAd = true;
    void Awake()
    {
        if (!Application.isEditor)
        {
            // The first launch only sets the flag and skips the splash ad; every later launch
            // outside the editor loads it.
            if (PlayerPrefs.GetInt("FirstLunchShowSplashAd", 0) == 0)
            {
                showSplashAd= false;
                PlayerPrefs.SetInt("FirstLunchShowSplashAd", 1);

            }
            if (showSplashAd)
                Example.Instance.LoadSplashAd();
        }
    }
    // Start is called before the first frame update
    IEnumerator Start()
    {
      
        // A stored OpenID is copied into RegeditDataCenter before the user info refresh is called.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("OpenID", "")))
        {
            MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID = PlayerPrefs.GetString("OpenID", "");
            Debug.LogError("本地加载用户微信id:" + MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID);
            WeChatComponent.UpdateUserInfoMes();
        }
        yield return new WaitForSeconds(3);
        Example.Instance.LoadExpressBannerAd();
        Example.Instance.LoadRewardAd((int)RewardAdType.Normal);
        // Deactivating the object ends this coroutine as well, so the panel runs once per
        // activation.
        gameObject.SetActive(false);
    }
}
