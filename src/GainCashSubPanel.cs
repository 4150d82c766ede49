/*
 * A red-packet popup whose every open adds a PackGainConfig cash amount to Golds. For the first
 * ten opens, tracked in the PlayerPrefs key ShowGainRedPackRewardTime, it also adds a fixed
 * gold-bean bonus and shows bean text. After that it shows the cash balance and the amount still
 * needed to reach 100. The button closes the popup and, while PlayerPrefs "first" is 0, triggers
 * the GainMoney guide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GainCashSubPanel : MonoBehaviour
{
    public Text tx_title;//title
    public Text tx_add;//余额提示
    public Text tx_residue;//余额
    public Text tx_condition;//条件
    public Text tx_tip;//提示
    public Button btn_gain;

    private float _reward;

    private void Start()
    {
        btn_gain.onClick.AddListener(GainTip);
    }

    public void SetVisiable(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        int value = isActive ? 1 : 0;
        transform.DOScale(value, 0.3f);
    }

    //红包金额
    public static int[] rewardInfo = new int[] {2500, 500, 3000, 1600 , 50 , 250 , 350 , 500 , 950 , 300};
    public void GainReward()
    {
        _reward = PackGainConfig.GainMoney();
        // Credited before the branch, so during the first ten opens the cash is added but not
        // displayed.
        RegeditDataCenter.Instance.asset.Golds += _reward;

        int rewardIndex = PlayerPrefs.GetInt("ShowGainRedPackRewardTime", 0);

        if (rewardIndex < 10)
        {
            int index = rewardIndex;
            if (rewardIndex >= 10)
            {
                index = 9;
            }
            int value = rewardInfo[index];
            RegeditDataCenter.Instance.asset.GoldenBean += rewardInfo[index]; 

            tx_add.text = string.Format("+{0}金币", value);
            tx_title.text = "金币红包";
            tx_tip.text = "答题就能不断获得金币奖励";
            tx_condition.text = "提现无门槛，天天可提现";
            // Converts beans to yuan at 10000 to 1, for example 2500 beans shows as 0.250.
            tx_residue.text = "当前可提现约￥" + (RegeditDataCenter.Instance.asset.GoldenBean * 1f / 10000f).ToString("F3") + "元";
            EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.BigLongGold, 1);
            rewardIndex++;
            PlayerPrefs.SetInt("ShowGainRedPackRewardTime", rewardIndex);
            return;
        }

        tx_title.text = "现金红包";
        tx_add.text = string.Format("+{0}元", _reward.ToString("F2"));
        float residue = RegeditDataCenter.Instance.asset.Golds;
        // Example: a balance of 37.5 shows 62.50 still needed; a balance of 100 or more shows 0.
        float condition = 100 - residue > 0 ? 100 - residue : 0;
        tx_residue.text = string.Format("余额{0}元", residue.ToString("F2"));
        tx_condition.text = string.Format("再赚{0}元即可提现", condition.ToString("F2"));
        tx_tip.text = "开红包就能不断获得现在奖励";
    }

    public void OpenView(int money = 0)
    {
        GainReward();
        SetVisiable(true);
    }

    public void CloseView()
    {
        SetVisiable(false);
        EventManager.OnCloseGainPackPanel.BroadCastEvent();
    }

    private void GainTip()
    {
        CloseView();
        GuidePass();
    }

    private void GuidePass()
    {
        // The guide triggers only while this flag is still at its default of 0.
        if (PlayerPrefs.GetInt("first", 0) == 0)
        {
            EventManager.OnTriggerGuide.BroadCastEvent(GuideType.GainMoney);
        }
    }
    private void PlayVideo()
    {
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete += () =>
        {
            RegeditDataCenter.Instance.asset.Golds += _reward;
        };

        if (Application.isEditor)
        {
            RegeditDataCenter.Instance.asset.Golds += _reward;
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }
}
