/*
 * Action button inside the detail panel that either opens or sends a red pack. Open plays a reward
 * ad, asks the server for the claimed value, and rebroadcasts the data with the Detail state. Send
 * plays a reward ad and then broadcasts OnShakeAmountChange. The editor skips each ad with a fixed
 * result. Showing and hiding also toggles the parent object, so this must sit under one.
 */
using UnityEngine;
using UnityEngine.UI;
using static PackDetailPanel;

public class PackOperator : MonoBehaviour
{
    public Button btn_click;
    public Text tx_all;
    public Text tx_amount;
    public Text tx_operatorDesc;
    PackItemData _data;
    PackDetailState _state;
    // Start is called before the first frame update
    void Start()
    {
        btn_click.onClick.AddListener(ClickPackOperator);
    }

    public void SetUserInfo(PackItemData data,PackDetailState state)
    {
        Debug.LogError("state : " + state.ToString());
        SetVisiable(true);
        _data = data;
        tx_all.text = $"最高10元";
        // Only the pack count comes from data; the top-amount text is fixed.
        tx_amount.text = $"共发{_data.maxAmount}个随机红包";
        _state = state;
        if(_state == PackDetailState.Open)
        {
            tx_operatorDesc.text = $"开红包";
        }
        else
        {
            tx_operatorDesc.text = $"发红包";
        }
    }

    public void SetSendPack()
    {
        tx_operatorDesc.text = $"发红包";
        _state = PackDetailState.Send;
        SetVisiable(true);
    }
    public void ClickPackOperator()
    {
        if (_state == PackDetailState.Open)
        {
            if (Application.isEditor)
            {
                // The editor fakes a claim of 0.1 without any ad or request.
                _data.isGain = true;
                _data.selfMoney = 0.1f;
                EventManager.OnOpenDetail.BroadCastEvent(_data, PackDetailState.Detail);
                return;
            }
            PlayVideo();
            // The view hides right away; the stored ad callback still runs later and reopens the
            // detail through the broadcast.
            CloseView(); 
        }
        else if (_state == PackDetailState.Send)
        {
            if (Application.isEditor)
            {
                EventManager.OnShakeAmountChange.BroadCastEvent();
                CloseView();
                return;
            }
            // Clearing first, then assigning, leaves only this send callback on the shared reward
            // hook.
            Example.Instance.onRewardVideoComplete = null;
            Example.Instance.onRewardVideoComplete = delegate ()
            {
                 
                EventManager.OnShakeAmountChange.BroadCastEvent();
                CloseView();
                
            };
            Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
        }
    }

    void  PlayVideo()
    {

        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete = delegate ()
        {
            // The request is made only after the reward video completes.
            string packUrl = HTTPStr.GetPackUpdateURL(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID);
            MonoSingleton<Network>.Instance.Get<PackUpdateInfo<PackData>>(packUrl, (x) =>
            {
                if (x.success)
                {
                    _data.isGain = true;
                    // The server values are divided by 1000, so v = 456 gives 0.456.
                    _data.selfMoney = x.data.v / 1000f;
                    MonoSingleton<RegeditDataCenter>.Instance.weChat.curMoney = x.data.total / 1000f;
                    // The value-change event goes out before the detail view reopens with the
                    // claimed amount.
                    EventManager.OnPackValueChange.BroadCastEvent();
                    EventManager.OnOpenDetail.BroadCastEvent(_data, PackDetailState.Detail);
                }
                else
                {
                    if (!string.IsNullOrEmpty(x.msg))
                    {
                        Debug.LogError(x.msg);   
                    }
                        
                    EventManager.OnTipMessage.BroadCastEvent($"没抢到红包，再试试");
                }
                  
            });
        };
        // Uses the ForPack reward type, unlike the Normal type used for sending.
        Example.Instance.ShowRewardAd((int)RewardAdType.ForPack);
    }

    public void CloseView()
    {
        SetVisiable(false);
    }

    public void SetVisiable(bool isActive)
    {
        gameObject.SetActive(isActive);
        // Hides the parent as well, which closes the surrounding popup.
        transform.parent.gameObject.SetActive(isActive);
    }
}
