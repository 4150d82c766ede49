/*
 * Pops up a star-refill panel with a scale tween when OnStarFill fires. After a reward video
 * completes it closes, adds 3 stars, usually raises OnAgainnStarFill and sends a "GainStar" log
 * event.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StarFillPanel : MonoBehaviour {
    public Button btn_close;
    public Button btn_watchVideo;

    public Transform panelRoot;

    private void Awake()
    {
        EventManager.OnStarFill.AddEventHandler(OnFillStartHandler);
    }

    private void Start()
    {
        btn_close.onClick.AddListener(() => 
        {
            gameObject.SetActive(false);
        });

        btn_watchVideo.onClick.AddListener(PlayVideo);

    }

    private void PlayVideo()
    {
        // Clearing the shared callback first drops any handler left by another caller, so
        // completing the video runs only this reward.
        Example.Instance.onRewardVideoComplete = null;

        Example.Instance.onRewardVideoComplete += delegate ()
        {
            gameObject.SetActive(false);

            RegeditDataCenter.Instance.asset.Star += 3;

            // Integer Random.Range(1, 10) gives 1 to 9, so the refill event fires 8 times in 9.
            if (Random.Range(1, 10) != 1)
            {
                EventManager.OnAgainnStarFill.BroadCastEvent();
            }
            SDKLogManager.Instance.SendEvent("GainStar");
        };

        // In the editor the reward runs at once, with no ad shown.
        if (Application.isEditor)
        {
            Example.Instance.onRewardVideoComplete?.Invoke();
        }
        else
        {
            Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
        }
    }

    private void OnFillStartHandler()
    {
        // Starts from zero scale so the panel grows to full size over 0.3 s.
        panelRoot.localScale = Vector3.zero;
        gameObject.SetActive(true);
        panelRoot.DOScale(1, 0.3f);
    }

    private void WatchVideoSucceed()
    {
        gameObject.SetActive(false);

        RegeditDataCenter.Instance.asset.Star += 3;

        if(Random.Range(1,10) != 1)
        {
            EventManager.OnAgainnStarFill.BroadCastEvent();
        }      
    }
}
