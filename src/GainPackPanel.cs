/*
 * Shows the reward popup. Awake subscribes to the pop and close events, and Start wires the close
 * buttons. Each pop request activates the panel and opens the sub-panel that the state selects;
 * the two direct-gain states also start the feed ad coroutine. Closing deactivates the panel and
 * broadcasts the mask-close event, and OnDisable then disposes the banner ad.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 要红包面板
/// </summary>
public class GainPackPanel : MonoSingleton<GainPackPanel>
{
    #region OBJ
    public GainBeanSunPanel bean;
    public GainCashSubPanel cash;
    public Button btn_close;
    #endregion

    #region Data
    private QAPopState _state; 
    #endregion

    void Awake ()
    {
        EventManager.OnPopQAPanel.AddEventHandler(OpenSubPanel);
        EventManager.OnCloseGainPackPanel.AddEventHandler(Close);
    }

    public void Start ()
    {
        btn_close.onClick.AddListener(Close);
        bean.btn_directGain.onClick.AddListener(Close);
    }

    private void OpenSubPanel(QAPopState state,int money =0)
    {
        // Both sub-panels are shrunk to zero scale first, so one left from an earlier pop cannot
        // show; a state that matches no branch leaves the panel active with neither visible.
        cash.transform.localScale = Vector3.zero;
        bean.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        _state = state;
        if (_state == QAPopState.PopSinglePack)
            cash.OpenView(money);
        else if (_state == QAPopState.PopDoublePack)
            bean.OpenView(money);
        else if (_state == QAPopState.PopDirectGain)
        {
            bean.DirectOpenView(money);
            StartCoroutine(Example.Instance.ShowExpressFeedAd());

        }
        else if (_state == QAPopState.PopDirectGain_2)
        {
            bean.DirectOpenView_pack(money);
            StartCoroutine(Example.Instance.ShowExpressFeedAd());
        }
    }
    private void Close()
    {
        gameObject.SetActive(false);
        EventManager.OnClosePopMask.BroadCastEvent();
    }
    public void OnDisable()
    {
        Example.Instance.DisposeBannerAd();
    }
}
