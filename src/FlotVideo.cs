/*
 * Button that clears any pending reward-video callback, then shows a normal reward ad with no
 * completion handler attached.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class FlotVideo : MonoBehaviour
{
    public Button btn_watch;

    void Start()
    {
        btn_watch.onClick.AddListener(() =>
        {
            Example.Instance.onRewardVideoComplete = null;
            Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
        });
    }
}
