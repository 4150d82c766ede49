/*
 * A pop-up opened through EventManager.OpenPopView that shows quiz progress: the current question,
 * how many remain until the next building, previews of the next two building unlocks, a progress
 * bar and an amount computed from the question number. The close callback passed with the open
 * event is stored and invoked when the panel closes through btn_next, btn_closeView or Back. Awake
 * registers the handlers and then deactivates the object, so the panel appears only when the event
 * arrives. OnEnable and OnDisable show the close button after a one-second delay and hide it
 * again.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISubPanel : MonoSingleton<UISubPanel>
{
    public   Image img_bar;
    public  Text tx_condition;
    public   Text tx_conditionDesc;
    public   Text tx_curLv;

    public    GameObject mask;
    public    Button btn_next;
    public    Button btn_closeView;
    public    Button btn_back;
    public    UnlockTipSubPanel tipBuildPanel;
    public    PackPanel packSubPanel;
    private float _rewardBase;
    private PopAssetType _type;
    private Action _closeEvent;
    public  ItemInfo prevItem;
    public  ItemInfo secondItem;
    private GlobalTimer.TimerData _closeTimer;
    void Awake()
    {
        EventManager.OpenPopView.AddEventHandler(OpenPopViewHandler);
        EventManager.OnClosePopMask.AddEventHandler(CloseMask);
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // The close button appears only one second after opening; OnDisable hides it again and
        // cancels a timer that has not run yet.
        _closeTimer = GlobalTimer.Instance.AddTimer(1, () => 
        {
            btn_closeView.gameObject.SetActive(true);
        });
    }

    void Start()
    {
        btn_closeView.onClick.AddListener(ClosePanel);
        btn_next.onClick.AddListener(ClosePanel);
        btn_back.onClick.AddListener(Back);
    }

    public void Back()
    {
        ClosePanel();

        EventManager.OnCloseQAPanel.BroadCastEvent();
    }

    private void FillInfo()
    {
        // The index is the question about to be answered, one past CurCustomsPass.
        int index = MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + 1;
        // Past question 252 the pop-up keeps its previous text, and both previews hide.
        if(index > 252)
        {
            FillInfo2(index);
            return;
        }
        tx_curLv.text = string.Format("第{0}题", index);
        var itemInfo = ConstructionManager.Instance.GetNearestBuildInfo(index);
        // Item1 is the question number of the nearest building, e.g. index 40 with a building at
        // 45 gives 5 questions left.
        int diff = itemInfo.Item1 - index;
        tx_condition.text = string.Format("还差{0}题解锁新建筑", diff);
        prevItem.img_content.sprite = itemInfo.Item3;
        prevItem.tx_desc.text = string.Format("第{0}题", itemInfo.Item1);
        // The second preview searches from the question after the first building's.
        FillInfo2(itemInfo.Item1+1);
    }
    private void FillInfo2(int index)
    {
        int curIndex = MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + 1;
        if (curIndex>252)
        {
            prevItem.SetVisiable(false);
            secondItem.SetVisiable(false);
            return;
        }

        // From question 217 up to 252 only the first preview stays visible.
        if(curIndex > 216)
        {
            secondItem.SetVisiable(false);
            return;
        }

        var itemInfo = ConstructionManager.Instance.GetNearestBuildInfo(index);
        secondItem.img_content.sprite=itemInfo.Item3;
        secondItem.tx_desc.text=string.Format("第{0}题",itemInfo.Item1);

    }

    private void ClosePanel()
    {
        EventManager.PlayAudio.BroadCastEvent(AudioPlayType.ClosePanel);
        gameObject.SetActive(false);
       
        // Called after deactivation; _closeEvent is not cleared here, so it stays in place until
        // the next open replaces it.
        _closeEvent?.Invoke();
    }

    void CloseMask()
    {
        mask.SetActive(false);
    }


    private void OpenPopViewHandler(PopAssetType type, float amount, Action closeEvent)
    {

        EventManager.OnUpdateUnlockTip.BroadCastEvent();
        EventManager.PlayAudio.BroadCastEvent(AudioPlayType.OpenPanel);
        gameObject.SetActive(true);
        // The panel starts at zero scale and grows to full size over 0.3 seconds.
        transform.localScale = Vector3.zero;
        var itemInfo = ConstructionManager.Instance.GetNearestBuildInfo(false);
        FillInfo();
        transform.DOScale(1,0.3f).OnComplete(() => 
        {
        });
        _closeEvent = closeEvent;
        // Multiplying by 1f forces float division, e.g. 30 passed out of an Item2 of 60 fills the
        // bar to 0.5.
        var ratio = (1f * MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass) / (itemInfo.Item2);
        img_bar.fillAmount = ratio;

        CalculateText();
    }

    private float Calculate()
    {
        var index = MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + 1;
        var begin = 6.52f;
        // index / 10 is integer division, so the amount drops by 0.03 per ten questions: index 25
        // gives 2 × 0.03, and 6.52 − 0.06 = 6.46, shown with two decimals.
        var mutiple = index / 10 * 0.03f;


        return begin - mutiple;
    }

    private void CalculateText()
    {
        tx_conditionDesc.text = string.Format("距离8元提现额度还差{0}元", Calculate().ToString("F2"));

    }

    private void OnDisable()
    {
        btn_closeView.gameObject.SetActive(false);
        // Cancels the delayed reveal if the panel closes within the first second.
        _closeTimer?.Clear();
        MonoSingleton<Example>.Instance.DisposeBannerAd();
    }
}
