/*
 * A gold-bean reward popup. Each open first fixes the amount, asking PackGainConfig when 0 is
 * passed, and shows it. OpenView grants the amount only after a reward video completes, then
 * closes. The two direct variants credit GoldenBean at once, play BigLongGold and broadcast a
 * shake or pack amount change. Closing broadcasts OnCloseGainPackPanel and plays BigLongGold
 * again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GainBeanSunPanel : MonoBehaviour
{
    public Text tx_desc;
    public Button btn_gain;
    public Button btn_directGain;

    private int _reward;
    private void Start()
    {
        btn_gain.onClick.AddListener(PlayVideo);
    }

    /// <summary>
    /// Activation happens before the grow tween so it is seen. Hiding deactivates the object at
    /// once, so the shrink tween runs unseen.
    /// </summary>
    public void SetVisiable(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        int value = isActive ? 1 : 0;
        transform.DOScale(value, 0.3f);
    }

    public void GainReward(int money)
    {
        // Zero means "let PackGainConfig decide"; any other value, including a negative one, is
        // used as given.
        if (money == 0)
        {
            _reward = PackGainConfig.GainGoldbean();
        }
        else
        {
            _reward = money;
        }

        tx_desc.text = string.Format("金币{0}", _reward.ToString());
    }

    public void OpenView(int money = 0)
    {
        GainReward(money);
        SetVisiable(true);

        btn_gain.gameObject.SetActive(true);
        btn_directGain.gameObject.SetActive(false);
    }

    public void DirectOpenView(int money = 0)
    {
        GainReward(money);
        SetVisiable(true);

        // Credited immediately, before any button is pressed; the only difference from
        // DirectOpenView_pack is which amount-change event is broadcast.
        RegeditDataCenter.Instance.asset.GoldenBean += _reward;
        EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.BigLongGold, 0);
        EventManager.OnShakeAmountChange.BroadCastEvent();

        btn_gain.gameObject.SetActive(false);
        btn_directGain.gameObject.SetActive(true);
    }

    public void DirectOpenView_pack(int money = 0)
    {
        GainReward(money);
        SetVisiable(true);

        RegeditDataCenter.Instance.asset.GoldenBean += _reward;
        EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.BigLongGold, 0);
        EventManager.OnPackAmountChange.BroadCastEvent();

        btn_gain.gameObject.SetActive(false);
        btn_directGain.gameObject.SetActive(true);
    }

    public void CloseView()
    {
        SetVisiable(false);
        EventManager.OnCloseGainPackPanel.BroadCastEvent();
        EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.BigLongGold, 0);
    }

    private void PlayVideo()
    {
        // Assigning null first drops any handler left by another panel on the shared Example
        // instance, so the reward is credited once, by this panel.
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete += () =>
        {
            RegeditDataCenter.Instance.asset.GoldenBean += _reward;
            CloseView();
        };

        if (Application.isEditor)
        {
            // The editor has no ads, so the video's completion steps are repeated here directly.
            RegeditDataCenter.Instance.asset.GoldenBean += _reward;
            CloseView();
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }
}
