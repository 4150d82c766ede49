/*
 * Red-pack progress popup that shows current gold against a fixed cash-out threshold of 100. Its
 * gain button opens the asset gain panel only once that threshold is met.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewRedPackPanel : MonoBehaviour
{
    public Text tx_curMoney;
    public Text tx_nedMoney;
    public Button btn_close;
    public Button btn_gain;

	void Awake()
	{
        btn_close.onClick.AddListener(Invisiable);
        btn_gain.onClick.AddListener(GainTip);
	}

    void GainTip()
    {
        // Players under 100 gold stay on this panel and only get a tip message.
        if(MonoSingleton<RegeditDataCenter>.Instance.asset.Golds >= 100)
        {
            Invisiable();
            MonoSingleton<UIAssetPanel>.Instance.EnterGainPanel();
        }
        else
        {
            EventManager.OnTipMessage.BroadCastEvent("未完成可提现条件");
        }
    }

	public void Visiable()
    {
        this.gameObject.SetActive(true);
        var curMoney = MonoSingleton<RegeditDataCenter>.Instance.asset.Golds;
        // Clamped at zero, so a player with 37.5 sees 62.50 left and a player with 120 sees 0.00.
        var needMoney = 100 - curMoney < 0 ? 0 : 100 - curMoney;
        tx_curMoney.text = $"{curMoney.ToString("F2")}元";
        tx_nedMoney.text = $"再赚{needMoney.ToString("F2")}元即可提现";
        StartCoroutine(Example.Instance.ShowExpressBannerAd());
    }

    void Invisiable()
    {
        this.gameObject.SetActive(false);
        // Closing here also disposes of the banner started in Visiable.
        Example.Instance.DisposeBannerAd();
    }
}
