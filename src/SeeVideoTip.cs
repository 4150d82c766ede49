/*
 * Offers a reward video for ten more build upgrades. Close and cancel only hide the panel, while
 * confirm shows the ad, or in the editor grants the reward at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class SeeVideoTip : MonoBehaviour
{
    //关闭按钮
    public Button btn_close;
    //取消按钮
    public Button btn_cancel;
    //确定按钮
    public Button btn_confirm;
    void Awake()
    {
        btn_close.onClick.AddListener(Close);
        btn_cancel.onClick.AddListener(Close);
        btn_confirm.onClick.AddListener(GoToVideo);
    }

    void Close() {
        gameObject.SetActive(false);
    }
    void GoToVideo() {

        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete = () =>
        {
            // Added to the GlobalData counter, not to the asset record's buildLevelUpTimes, and
            // then announced through a tip message.
            GlobalData.buildLevelUpTimes += 10;
            EventManager.OnTipMessage.BroadCastEvent("次数+10");
            gameObject.SetActive(false);
        };

        if (Application.isEditor)
        {
            Example.Instance.onRewardVideoComplete?.Invoke();
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }
    
}
