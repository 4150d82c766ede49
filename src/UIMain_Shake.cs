/*
 * Follows the same flow as the pack counter, but for the shake allowance. OnShakeAmountChange
 * lowers the MainPanel_ShakePack count by one, limit events update the label, and a click with
 * some left broadcasts the same special-pack event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMain_Shake : MonoBehaviour
{

    private const string SHAKE_DAY = "SHAKE_DAY";
    private const string SHAKE_AMOUNT = "SHAKE_AMOUNT";
    private const int AMOUNT_MAX = 5;
    public ItemInfo item;

    public int ShakeResidue
    {
        get 
        {
            return MonoSingleton<LimitRecordsCenter>.Instance.GetLimitStateByType(LimitType.MainPanel_ShakePack);
        }

    }
    private void Awake()
    {
        EventManager.OnShakeAmountChange.AddEventHandler(() => {
            
          
            int valueTmp = ShakeResidue;
            // There is no floor here: with 0 left, the stored value becomes -1, which the label
            // then clamps to 0.
            MonoSingleton<LimitRecordsCenter>.Instance.SetLimitState(LimitType.MainPanel_ShakePack, --valueTmp);
        });


        EventManager.OnLimitConditionChange.AddEventHandler(SetLimitChangeHandle);
    }

    void Start()
    {
        GlobalTimer.Instance.AddTimer(3, () => 
        { 
            if(RegeditDataCenter.NetWorkIsNormal())
            {
                item.tx_desc.text = string.Format("剩余{0}次", ShakeResidue);
            }
        });
        item.btn_click.onClick.AddListener(ClickEvent);
    }
    void ClickEvent()
    {
        // ShakeResidue is read again on each click, so it reflects the latest stored value.
        if (ShakeResidue > 0)
        {
            EventManager.OnSpecialPackOpen.BroadCastEvent();
        }
        else
        {
            EventManager.OnTipMessage.BroadCastEvent("今日次数已用完");
        }
    }

    void SetLimitChangeHandle(LimitType type, int value)
    {
        if (type == LimitType.MainPanel_ShakePack)
        {
            // Negative counts are displayed as 0; for example, a stored -1 shows zero remaining.
            if(value <=0)
            {
                value = 0;
            }
            item.tx_desc.text = string.Format("剩余{0}次", value);
        }
    }
}
