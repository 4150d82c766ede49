/*
 * Runs a slot-machine panel. Each spin takes energy from the shared asset record and is handed to
 * SlotMachine. The machine's result callback then pays out gold, energy or stars, or doubles the
 * multiplier, and may start another spin. Labels and the progress bar are set by handlers
 * registered on EventManager events, and again by InitInfo each time the panel is enabled. Once
 * the start button's IsUsed flag is set, the button runs an auto mode: every result calls
 * ContinuousSlot, which spins again while energy covers SelectRate and otherwise stops the button
 * controller. A rewarded video grants extra energy, and its button is shown only while the limit
 * record allows it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UISlotPanel : MonoBehaviour
{
    /// <summary>
    /// Denominator for the energy label and the bar, e.g. 25 energy shows "25/50" and a fill of
    /// 0.5; nothing here caps Enengy at this value.
    /// </summary>
    public const int ENENGY_MAX = 50;
    public Text tx_rewardDesc;
    public Text tx_slotRate;
    public Text tx_selectRate;
    public Text tx_enengyProgress;
    public Text tx_tipDesc;
    public CanvasGroup cg_tip;
    public Image img_progress;
    public Button btn_ratioChange;
    public Button btn_close;
    public Button btn_addSlot;
    public SuperBtn btn_startSlot;
    public SuperButtonMotion btnController;
    public SlotMachine slot;

    private void Awake()
    {
        // Handlers and slot.resultEvent are hooked up in Awake, so they are in place before any
        // spin or broadcast reaches this panel.
        OnRegisterEvent();
        EventManager.OnLimitConditionChange.AddEventHandler(OnLimitConditionChangeHandler);
    }

    private void Start()
    {
        btn_close.onClick.AddListener(() =>
        {
            MonoSingleton<Example>.Instance.DisposeBannerAd();
            // Closing only scales the panel to zero, so the GameObject stays active and OnEnable
            // does not run because of this button.
            gameObject.transform.localScale = Vector3.zero;
        });
        btn_addSlot.onClick.AddListener(PlayVideo_AddEnegy);
        btn_ratioChange.onClick.AddListener(OnRateChange);
        btn_startSlot.onClick.AddListener(OnSlotMachineClick);
        // Turns on auto mode only when energy covers SelectRate and the controller is not in
        // PutUp; it sets IsUsed, which ContinuousSlot reads after each result, and swaps the
        // button's two images.
        btn_startSlot.OnUsedAction += () =>
        {
            //能量不足
            if (
            MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy < MonoSingleton<RegeditDataCenter>.Instance.asset.SelectRate
               
                )
            {
                return;
            }
            if (btnController.btnState == SlotButtonState.PutUp)
            {
                Debug.LogError("退出");
                return;
            }
            btn_startSlot.IsUsed = true;
            btn_startSlot.imgs[0].enabled = false;
            btn_startSlot.imgs[1].enabled = true;
        };
        // After three seconds the add-energy button is matched to the limit record; the handler
        // ignores the value argument.
        GlobalTimer.Instance.AddTimer(3f, () =>
        {
            OnLimitConditionChangeHandler(LimitType.SlotPanel_AddEnegy, 1);
        });
    }

    private void OnSlotMachineClick()
    {
        if (!CanUseSlot())
        {
            return;
        }

        // The cost is SelectRate cut to an int, e.g. 3 takes 3 energy; CanUseSlot has already
        // checked that Enengy is at least SelectRate.
        MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy -= (int)MonoSingleton<RegeditDataCenter>.Instance.asset.SelectRate;
        CheckEnengyIsEnough();
        slot.DoSpin();
    }

    private void PlayVideo_AddEnegy()
    {
        // Item1 decides whether a grant is allowed, and Item2 is written back minus one after the
        // grant, e.g. 3 becomes 2; both values are read when the button is clicked.
        var state = MonoSingleton<LimitRecordsCenter>.Instance.GetLimitStateTuple(LimitType.SlotPanel_AddEnegy);
        if (!state.Item1)
        {
            return;
        }
        // Clearing and then assigning replaces any callback another panel left behind, so only
        // this grant runs when the video completes.
        MonoSingleton<Example>.Instance.onRewardVideoComplete=null;
        MonoSingleton<Example>.Instance.onRewardVideoComplete = () =>
        {
            MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy += 3;
            MonoSingleton<LimitRecordsCenter>.Instance.SetLimitState(LimitType.SlotPanel_AddEnegy, state.Item2 - 1);
        };
        // In the editor the grant is applied at once and no ad is shown.
        if (Application.isEditor)
        {
            MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy += 3;
            MonoSingleton<LimitRecordsCenter>.Instance.SetLimitState(LimitType.SlotPanel_AddEnegy, state.Item2 - 1);
            return;
        }

        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }

    private void OnLimitConditionChangeHandler(LimitType type, int value)
    {
        if (type == LimitType.SlotPanel_AddEnegy)
        {
            var state = MonoSingleton<LimitRecordsCenter>.Instance.GetLimitStateTuple(type);
            btn_addSlot.gameObject.SetActive(state.Item1);
        }
    }

    private void CheckEnengyIsEnough()
    {
        // Only exactly zero triggers the lack tip; energy above zero but below SelectRate is
        // handled by CanUseSlot's pulse instead, and this red text overwrites the progress label.
        if (MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy==0)
        {
            EventManager.OnAssetLackTip.BroadCastEvent(true);
            tx_enengyProgress.text = "<color=red>能量用尽</color>";
        }
    }

    private bool CanUseSlot()
    {
        if (MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy < MonoSingleton<RegeditDataCenter>.Instance.asset.SelectRate)
        {
            // Pulses the energy label from 1x to 1.5x over 0.7 seconds as a sign that the spin was
            // refused.
            QuickTween.QuickScale(tx_enengyProgress.transform, Vector3.one, Vector3.one * 1.5f, 0.7f);
            return false;
        }

        // Even with enough energy, the spin still needs SlotMachine.CanTouch to allow it.
        return SlotMachine.CanTouch;
    }

    private void OnRegisterEvent()
    {
        EventManager.OnEnengyChanged.AddEventHandler(OnEnengyChangeHandler);
        EventManager.OnSelectRateChange.AddEventHandler(OnRateChangeHandler);
        EventManager.OnSlotRateChange.AddEventHandler(OnSlotRateChangeHandler);
        // The guide event takes the same path as a click, so the energy and touch checks still
        // apply.
        EventManager.OnSlotForGuide.AddEventHandler(OnSlotMachineClick);
        // Assigned rather than added, so this panel is the only receiver of spin results.
        slot.resultEvent = ExecuteSlotResult;
    }

    /// <summary>
    /// The tip grows from 0.7 to full scale while fading in over one second; a timer then hides it
    /// one second later by setting alpha straight to zero.
    /// </summary>
    void DisplayRatioChange(int ratio)
    {
        cg_tip.transform.localScale = Vector3.one * 0.7f;
        cg_tip.transform.DOScale(Vector3.one, 1f);
        tx_tipDesc.text = "所有奖励x" + ratio;
        cg_tip.DOFade(1, 1f).OnComplete(() =>
        {
            GlobalTimer.Instance.AddTimer(1f, () =>
            {
                cg_tip.alpha = 0;
            });
        });

    }

    private void OnRateChange()
    {
        var asset = MonoSingleton<RegeditDataCenter>.Instance.asset;

        // Each click raises the multiplier by one, e.g. from 2 to 3, after which every spin costs
        // 3 energy and payouts use 3 in their ratio.
        asset.SelectRate += 1;
    }

    private void OnRateChangeHandler(float value)
    {
        tx_selectRate.text = "倍数x" + value.ToString();
        // A multiplier of 1 updates the label but shows no tip.
        if ((int)value != 1)
        {
            DisplayRatioChange((int)value);
        }
    }

    private void OnSlotRateChangeHandler(float value)
    {
        // A slot rate of 1 clears the label, so only a boosted rate is shown.
        if (value == 1)
        {
            tx_slotRate.text = "";

        }
        else
        {
            tx_slotRate.text = "倍数X" + value.ToString();

        }
    }

    private void ExecuteSlotResult(Tuple<AssetType, float> rewardData, TileType type)
    {
        // A null reward means no win; either way the label is shown and a timer hides it three
        // seconds later.
        tx_rewardDesc.gameObject.SetActive(true);
        if (rewardData != null)
        {
            string ret = ExecuteReward(rewardData, type);
            OnGainItemFxPass(type);
            tx_rewardDesc.text = ret;
        }
        else
        {
            tx_rewardDesc.text = "未中奖";
        }

        GlobalTimer.Instance.AddTimer(3, () =>
        {
            tx_rewardDesc.gameObject.SetActive(false);
        });

        // Runs after every result, won or not, so auto mode keeps going after a losing spin.
        ContinuousSlot();
    }

    private void OnGainItemFxPass(TileType type)
    {
        if (type == TileType.BigRedPack)
        {
            return;
        }
    }

    void ContinuousSlot()
    {

        // Chains spins only in auto mode; when the next spin can't be paid for, the button
        // controller is force-ended.
        if (btn_startSlot.IsUsed)
        {
            if (!CanUseSlot())
            {
                btnController.ForceEnd();
            }
            else
            {
                OnSlotMachineClick();
            }
        }

    }

    private string ExecuteReward(Tuple<AssetType, float> rewardInfo, TileType type)
    {
        string desc = "";
        // The ratio is SlotRate times SelectRate cut to an int, e.g. 2 × 3 = 6, so a reward of 10
        // gold pays 60.
        int ratio = (int)CalculateRewardRate();
        var needResetSlotRate = false;
        switch (rewardInfo.Item1)
        {

            case AssetType.Gold:
                desc = "金币+" + (int)(rewardInfo.Item2 * ratio);
                // For BigRedPack the combined effect plays first and the gold is added two seconds
                // later.
                if (type == TileType.BigRedPack)
                {
                    EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.CombineFx_Gold, 0);
                    GlobalTimer.Instance.AddTimer(2, () =>
                    {
                        MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean += (int)(rewardInfo.Item2 * ratio);
                    });
                }
                else
                {
                    // Gold rewards above 2 use the random effect layout, and smaller ones use the
                    // normal gold layout.
                    var layoutType = rewardInfo.Item2 > 2 ? FxLayoutType.Random : FxLayoutType.Normal_Gold;
                    EventManager.OnPlayerFxLayout.BroadCastEvent(layoutType, 2);
                    MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean+=(int)(rewardInfo.Item2 * ratio);
                }
                needResetSlotRate = true;
                break;
            case AssetType.DoubleBuff:
                // DoubleBuff doubles SlotRate instead of paying out, e.g. 1 × 2 = 2, and keeps
                // SlotRate so the next paying result uses it.
                MonoSingleton<RegeditDataCenter>.Instance.asset.SlotRate *= 2;
                desc = "下一奖励基数*2";
                break;
            case AssetType.Energy:
                MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy += 2 * ratio;
                desc = (rewardInfo.Item2 * ratio) + "颗能量";
                needResetSlotRate = true;
                break;
            case AssetType.FreeTicket:
                MonoSingleton<RegeditDataCenter>.Instance.asset.Star += ratio;
                desc = (rewardInfo.Item2 * ratio) + "张答题券";
                needResetSlotRate = true;
                break;
            case AssetType.Star:
                MonoSingleton<RegeditDataCenter>.Instance.asset.Star += ratio;
                desc = (rewardInfo.Item2 * ratio) + "张答题券";
                needResetSlotRate = true;
                break;
        }
        // Every paying case puts SlotRate back to 1, so doubling lasts for one payout; DoubleBuffs
        // in a row stack, e.g. 1 × 2 × 2 = 4. An AssetType not listed returns an empty text and
        // leaves SlotRate alone.
        if (needResetSlotRate)
        {
            MonoSingleton<RegeditDataCenter>.Instance.asset.SlotRate = 1;
        }
        return desc;
    }

    private float CalculateRewardRate()
    {
        return MonoSingleton<RegeditDataCenter>.Instance.asset.SlotRate * MonoSingleton<RegeditDataCenter>.Instance.asset.SelectRate;
    }

    private void InitInfo()
    {
        tx_rewardDesc.text = "";
        var value = MonoSingleton<RegeditDataCenter>.Instance.asset.SlotRate;
        // The slot rate is cut to an int for display, e.g. 2.0 shows as "2".
        var strSlotRate =value == 1 ? "" : ((int)value).ToString();
        tx_slotRate.text = value == 1 ? "" : "倍数x" + strSlotRate;
        OnEnengyChangeHandler(MonoSingleton<RegeditDataCenter>.Instance.asset.Enengy);
        OnRateChangeHandler(MonoSingleton<RegeditDataCenter>.Instance.asset.SelectRate);
    }

    private void OnEnengyChangeHandler(int value)
    {

        tx_enengyProgress.text = value + "/" + ENENGY_MAX;
        // The float cast avoids integer division, which would give 0 for any value below 50.
        img_progress.fillAmount = (float)value / ENENGY_MAX;
        CheckEnengyIsEnough();
    }

    private void OnEnable()
    {
        // Reads every label from the asset record each time the panel is enabled.
        InitInfo();
        CheckEnengyIsEnough();
    }

}
