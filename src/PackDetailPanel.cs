/*
 * Red-pack detail view that listens on OnOpenDetail and switches on PackDetailState. Open hands
 * the data to PackOperator. Detail fills the claimer's name and amount and shows an interstitial.
 * Send asks PackOperator for the send layout. Each call also makes the panel visible and starts a
 * banner, which OnDisable stops and disposes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PackDetailPanel : UIBase
{
    public Text tx_name;
    public Text tx_money;
    public Image img_head;
    public Button btn_detail;
    public GameObject detailState;
    public PackOperator pack;
    PackItemData _data;

    Coroutine bannerCoroutine;
    private void Awake()
    {
        base.Awake();
        EventManager.OnOpenDetail.AddEventHandler(OpenPackView);
        // Keeps the device screen from dimming while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void Start()
    {
        btn_detail.onClick.AddListener(PlayVideo);
    }



    public enum PackDetailState
    {
        Open,
        Send,
        Detail
    }
    void OnShow()
    {
        gameObject.SetActive(true);

        bannerCoroutine = StartCoroutine(Example.Instance.ShowExpressBannerAd());
    }

    public void OpenPackView(PackItemData data, PackDetailState state)
    {
        // Null data stands for the player's own pack, built from their WeChat nickname and head
        // sprite.
        if (data != null)
        {
            _data = data;
        }
        else
        {
            _data = new PackItemData();
            _data.name = MonoSingleton<RegeditDataCenter>.Instance.weChat.nickname;
            _data.head = MonoSingleton<Network>.Instance.weChat;
            _data.isSelf = true;
        }
        // OnShow activates the panel at once, and this delayed call sets it active again 0.3
        // seconds later.
        Invoke("Show", 0.3f);
        // The detail block is visible only in the Detail state.
        detailState.SetActive(state == PackDetailState.Detail);
        if (state == PackDetailState.Open)
        {
            pack.SetUserInfo(_data, state);
        }
        else if (state == PackDetailState.Detail)
        {
            SetUserInfo(_data);
            Debug.LogError("PackDetailState.Detail ShowExpressInterstitialAd");
            StartCoroutine(Example.Instance.ShowExpressInterstitialAd());
            
      
        }
        else
        {
            pack.SetSendPack();
        }
        OnShow();
    }

    void Show()
    {
        gameObject.SetActive(true);
    }

    void OnClickCloseView()
    {
        gameObject.SetActive(false);
    }

    void PlayVideo()
    {
        // Passes the current pack data to whatever handles OnCheckPackRecord.
        EventManager.OnCheckPackRecord.BroadCastEvent(_data);
    }

    public void SetVisiable(bool isTrue)
    {
        gameObject.SetActive(isTrue);
    }

    public void SetUserInfo(int userId)
    {
        var tuple = MonoSingleton<PlayerInfoCenter>.Instance.GetInfoGroup(userId);
        img_head.sprite = tuple.Item3;
        tx_name.text = tuple.Item2;
    }

    public void SetSelfInfo ()
    {
        img_head.sprite = Network.Instance.weChat;
        tx_name.text = MonoSingleton<RegeditDataCenter>.Instance.weChat.nickname;
    }
    public void SetUserInfo(PackItemData data)
    {
        // For the player's own pack, only the name and head are set and the money text is left as
        // it was.
        if (data.isSelf)
        {
            SetSelfInfo();
            return;
        }
        SetUserInfo(data.index);

        if (data.isGain)
        {
            // Shown to three decimals, so 0.0456 becomes "0.046元".
            tx_money.text = data.selfMoney.ToString("F3") + $"元";
            
        }
        else
        {
            tx_money.text = "来晚了,领完了~";
        }
    }

    void OnDestroy()
    {
        EventManager.OnOpenDetail.RemoveEventHandler(OpenPackView);
    }

    void OnDisable()
    {
        // The handle is stored so that a banner coroutine still running can be stopped before the
        // ad is disposed.
        if (bannerCoroutine != null)
        {
            StopCoroutine(bannerCoroutine);
        }
        
        Example.Instance.DisposeBannerAd();

    }

    
}
