/*
 * Celebration popup that pops in with a scale tween and a ribbon effect. Its gain button leads to
 * a single-pack Q&A popup. On stage 8 or earlier, and in the editor, the Q&A opens at once;
 * otherwise it opens only after a reward video completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PackPanel : MonoBehaviour
{
    public Button btn_close;
    public Button btn_gain;

    public Text tx_money;

    public void Open()
    {
        gameObject.SetActive(true);
        // Starts from zero scale so each open grows to 1.5 over 0.3 seconds.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.DOScale(1.5f, 0.3f);
        //开启礼花
        EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.ColouredRibbon,3f);
    }

    public void Close()
    {
        // Close only shrinks to zero and leaves the object active, so the next Open rescales it.
        gameObject.transform.DOScale(0f, 0.3f);
        EventManager.OnClosePopMask.BroadCastEvent();
    }

    void Start()
    {
        btn_gain.onClick.AddListener(PlayVideo);
        btn_close.onClick.AddListener(() =>
        {
            Close();
        });
    }

    void PlayVideo()
    {
        // Through stage 8 the ad is skipped and the Q&A opens directly.
        if (MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass <= 8)
        {
            EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopSinglePack, 0);
            Close();
            return;
        }

        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete = delegate ()
        {
            EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopSinglePack, 0);
            Close();

        };
        // In the editor the callback is set but the Q&A runs directly here instead of through the
        // ad.
        if (Application.isEditor)
        {
            EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopSinglePack, 0);
            Close();
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }
}
