/*
 * Shows and spends the main-panel gain-pack allowance kept in LimitRecordsCenter. Each
 * OnPackAmountChange event lowers it by one, limit-change events refresh the label, and a click
 * opens the special pack only while some remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMain_Pack : MonoBehaviour
{

    public ItemInfo item;

    public int ShakeResidue
    {
        get 
        {
            // Read fresh on every access and never cached here.
            return MonoSingleton<LimitRecordsCenter>.Instance.GetLimitStateByType(LimitType.MainPanel_GainPack);
        }

    }
    private void Awake()
    {
        EventManager.OnPackAmountChange.AddEventHandler(() => {
            
          
            int valueTmp = ShakeResidue;
            MonoSingleton<LimitRecordsCenter>.Instance.SetLimitState(LimitType.MainPanel_GainPack, --valueTmp);
        });


        EventManager.OnLimitConditionChange.AddEventHandler(SetLimitChangeHandle);
    }

    void Start()
    {
        // After a GlobalTimer delay of 3, the count is shown only if the network check passes;
        // otherwise the label waits for a limit-change event.
        GlobalTimer.Instance.AddTimer(3, () => 
        {
            if (RegeditDataCenter.NetWorkIsNormal())
            {
                item.tx_desc.text = string.Format("剩余{0}次", ShakeResidue);

            }
        });
        item.btn_click.onClick.AddListener(ClickEvent);
    }

    void ClickEvent()
    {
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
        if (type == LimitType.MainPanel_GainPack)
        {
            item.tx_desc.text = string.Format("剩余{0}次", value);
        }
    }
}
