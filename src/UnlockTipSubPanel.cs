/*
 * Shows the next building's name and image from GetNearestBuildInfo(false) and offers 150 gold
 * beans for watching a rewarded video. Closing shrinks the panel and deactivates it, and
 * broadcasts OnClosePopMask, which UISubPanel uses to hide its mask.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnlockTipSubPanel : MonoBehaviour
{
    public Text tx_name;
    public Image img_build;
    public Button btn_gain;
    public Button btn_close;

   

    void Start()
    {
        btn_gain.onClick.AddListener(PlayVideo);
        btn_close.onClick.AddListener(Close);
    }

    public void PlayVideo()
    {
        // Replaces any earlier callback, so completing the video grants only this reward and then
        // closes.
        MonoSingleton<Example>.Instance.onRewardVideoComplete = null;
        MonoSingleton<Example>.Instance.onRewardVideoComplete = () =>
        {
            MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean += 150;
            Close();

        };
        // In the editor the reward is granted at once and no ad is shown.
        if (Application.isEditor)
        {
            MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean += 150;
            Close();
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }

    public void Open()
    { 
        gameObject.SetActive(true);
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.DOScale(1, 0.3f);
        var itemInfo = ConstructionManager.Instance.GetNearestBuildInfo(false);
        // This overload returns the name in Item3 and the sprite in Item4.
        tx_name.text = itemInfo.Item3;
        img_build.sprite = itemInfo.Item4;
    }

    public void Close()
    {
        gameObject.transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        // The mask event fires when the close starts, before the 0.2-second shrink ends.
        EventManager.OnClosePopMask.BroadCastEvent();
    }
}
