using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIRookieGuide : MonoBehaviour
{
    public RookieGuideCtrl mCtrl;
    GuideType _type;


    private void Awake()
    {
        EventManager.OnTriggerGuide.AddEventHandler(OnTriggerGuideHandler);
    }

    void Start()
    {
        mCtrl.btn_enterSlot.onClick.AddListener(RecordGuideSteps);
        mCtrl.btn_slot.onClick.AddListener(RecordGuideSteps);

    }

    void OnTriggerGuideHandler(GuideType type)
    {
        // Keeps the step for RecordGuideSteps and shows it; the guide hides after each step.
        _type = type;
        gameObject.SetActive(true);
        switch (type)
        {
            case GuideType.FirstLogin:
                OnFirstAskHandler();
                break;
            case GuideType.GainMoney:
                OnSlotHandler();
                break;
        }
    }
    /// <summary>
    /// 首界面按钮事件：显示加速按钮并开始计时 
    /// 还有一个功能为判断是否能加速
    /// </summary>
    void Slot()
    {
        EventManager.OnChangeGainPanelMotionHandler.BroadCastEvent("gainOpen");
        EventManager.OnShowSecondDayAttribute.BroadCastEvent();
    }
    public void CloneFunctionHandler()
    {
        EventManager.OnChangePageForGuide.BroadCastEvent();
    }
    public void RecordGuideSteps()
    {
        // _type is the step last triggered through OnTriggerGuide.
        switch (_type)
        {
            case GuideType.FirstLogin:
                CloneFunctionHandler();
                break;
            case GuideType.GainMoney:
                Slot();
                // Marks the guide as done under the "first" key after the GainMoney step.
                PlayerPrefs.SetInt("first", 1);
                break;
            default:
                break;
        }
        // The guide hides after any step, including an unmatched type.
        gameObject.SetActive(false);
    }



    void SwitchHole(GuideType tp)
    {
        // Shows only the overlay for the given step. Both go off when the type matches neither.
        mCtrl.firstAsk.gameObject.SetActive(tp == GuideType.FirstLogin);
        mCtrl.slot.gameObject.SetActive(tp == GuideType.GainMoney);

    }

    void OnFirstAskHandler()
    {
        SwitchHole(GuideType.FirstLogin);
        EventManager.OnDigHoleOnMask.BroadCastEvent(mCtrl.hole_changePage);
        HandMoveing(mCtrl.img_guideIcon_first.transform, mCtrl.trans_first_start.transform, mCtrl.trans_first_end);
    }

    void OnSlotHandler()
    {
        SwitchHole(GuideType.GainMoney);
        EventManager.OnDigHoleOnMask.BroadCastEvent(mCtrl.hole_slotPage);
        HandMoveing(mCtrl.img_guideIcon_slot.transform, mCtrl.trans_sloat_start.transform, mCtrl.trans_slot_end);
    }


    public static void HandMoveing(Transform hand, Transform origin, Transform target)
    {
        // Moves to the target and back 100 times, about 200 seconds in all. The origin parameter
        // is not read. A tween still running on the hand is completed first, which puts the hand
        // back where it began, so a second call does not start a rival tween.
        hand.DOKill(true);
        hand.DOLocalMove(target.localPosition, 1.0f).SetLoops(100, LoopType.Yoyo).SetEase(Ease.Linear);

    }
    void HandScale(Transform hand, float scale = 2f)
    {
        // 100 restarts of 0.7 seconds each, about 70 seconds.
        hand.DOScale(scale, 0.7f).SetLoops(100, LoopType.Restart).SetEase(Ease.Linear);

    }


}
