/*
 * Opens a reward popup whenever OnAgainnStarFill is raised and draws a star bonus for it. The
 * bonus is granted when the player finishes a reward video. Opening shows the amount and keeps it
 * in _randomValue, which the video callback reads later. In the editor the callback runs at once
 * instead of showing an ad.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopSurprisePanel : MonoBehaviour
{
    public Transform go_clone;
    public Transform targetPos;
    int curCount = 0;
    public Transform starParent;
    public Button btn_close;
    public Button btn_WatchVideo;
    public Text tx_starCount;
    public Text tx_starDesc;
    int _randomValue;
    private void Awake()
    {
        EventManager.OnAgainnStarFill.AddEventHandler(OpenView);
    }

    private void OnDestroy()
    {
        EventManager.OnAgainnStarFill.RemoveEventHandler(OpenView);
    }

    private void Start()
    {
        btn_close.onClick.AddListener(()=> { transform.gameObject.SetActive(false); });
        btn_WatchVideo.onClick.AddListener(()=> { PlayVideo(); });
    }

    void PlayVideo() {
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete = () => {
            // Going through the Star setter saves the asset record and raises OnStarChanged.
            RegeditDataCenter.Instance.asset.Star += _randomValue;
            transform.gameObject.SetActive(false);

            SDKLogManager.Instance.SendEvent(UMengEventKey.RegainStar);
                

        };
        if (Application.isEditor)
        {
            Example.Instance.onRewardVideoComplete?.Invoke();
            return;
        }

        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
           
    }
    //开启界面
    void OpenView()
    {
        EventManager.PlayAudio.BroadCastEvent(AudioPlayType.OpenPanel);
        gameObject.SetActive(true);
        curCount = 0;
        tx_starCount.text = "";
        CalculateReward();
    }

    void CalculateReward() {
        // Integer Range excludes the upper bound, so the bonus is 3 to 8.
        _randomValue = UnityEngine.Random.Range(3,9);
        tx_starCount.text = _randomValue.ToString();
        tx_starDesc.text = "看完视频可再+" + _randomValue.ToString();
    }


}
