/*
 * Fills a question panel with a question, its answer items and a reward preview, and applies the
 * outcome of a chosen answer. Awake subscribes to selection, pass-change and close events. Start
 * fills the panel from questionList at curCustomsPass and wires the two buttons. A right answer
 * schedules a reward popup after 0.2 s, and the popup's callback advances the pass. Every answer,
 * right or wrong, costs one star. A pass change refills the panel with a random question, not the
 * indexed one.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/* 文  件  名：UIAskPanel.cs
 * 功       能：配置题目的面板类
 */

public class UIAskPanel : MonoSingleton<UIAskPanel> {

    public ItemInfo rewardItem;
    public ItemInfo rewardPreview;

    public Text tx_question;
    public Text tx_title;
    public List<AskItem> askList;

    public Button btn_watchVideo;
    public Button btn_close;

    private void Awake()
    {
        EventManager.OnSelectAsk.AddEventHandler(DisposeSelectedResult);
        EventManager.OnCustomPassChanged.AddEventHandler(OnCustomChangeHandler);
        EventManager.OnCloseQAPanel.AddEventHandler(() =>
        {
            // Hides the panel by scaling it to zero while leaving the object active.
            transform.localScale = Vector3.zero;
        });
    }
    private void OnEnable()
    {
        StartCoroutine(MonoSingleton<Example>.Instance.ShowExpressBannerAd());
    }
    void Start ()
    {
        int index = RegeditDataCenter.Instance.asset.curCustomsPass;
        QuestionItem qa = JsonDataCenter.Instance.questionList[index];
        FillAllAboutQA(qa);
        btn_watchVideo.onClick.AddListener(PlayVideo);
        btn_close.onClick.AddListener(Back);
    }
    public void Back() {
        this.gameObject.SetActive(false);
        MonoSingleton<Example>.Instance.DisposeBannerAd();
    }

    /// <summary>
    /// 填充
    /// </summary>
    /// <param name="qa"></param> 题目类
    private void FillAllAboutQA(QuestionItem qa)
    {
        FillQA(qa);
        FillReward(qa);
    }
    /// <summary>
    /// 填充问答数据
    /// </summary>
    /// <param name="qa"></param>
    private void FillQA(QuestionItem qa)
    {
        tx_title.text = string.Format("第{0}题",RegeditDataCenter.Instance.asset.CurCustomsPass+1);
        tx_question.text = qa.Content;

        //给AskItem赋值
        for (int i = 0; i < askList.Count; i++)
        {
            // Each AskItem receives the whole question plus its own index i, so the order of
            // askList matters to SetQuestion.
            askList[i].SetQuestion(qa, i);
        }
    }
    /// <summary>
    /// 填写奖励
    /// </summary>
    /// <param name="qa"></param> 题目类
    private void FillReward(QuestionItem qa)
    {
        // Every fifth pass (0, 5, 10, ...) is a reward pass, and the preview is hidden on those
        // passes.
        bool isReward = RegeditDataCenter.Instance.asset.CurCustomsPass % 5 == 0;
        //判断当前奖励图标显示的奖励item
        rewardPreview.SetVisiable(!isReward);
        // The question of the next reward pass (the next multiple of five above the pass), counted
        // from 1 as the title is: pass 7 gives question 11.
        int rewardQuestion = (RegeditDataCenter.Instance.asset.CurCustomsPass / 5+1) * 5 + 1;
        rewardPreview.SetDesc(string.Format("第{0}题", rewardQuestion));

        // sprites[1] marks a reward pass and sprites[0] a normal one, so rewardItem needs at least
        // two sprites.
        var sprite = isReward ? rewardItem.sprites[1] : rewardItem.sprites[0];
        rewardItem.SetSprite(sprite);

        if (isReward)
        {
            // The random pack amount is stored now so that DisposeSelectedResult can pay this same
            // value after a right answer.
            float r = UnityEngine.Random.Range(0.1f, 0.9f);
            RegeditDataCenter.Instance.asset.RandomPackReward = r;
            rewardItem.SetDesc("???");
        }
        else
            rewardItem.SetDesc("X2");
    }
    
    private void PlayVideo()
    {
        OnClearErrorHandler();
        SDKLogManager.Instance.SendEvent("EliminateAsk");
    }
    /// <summary>
    /// 消除最多两个未显示结果的错误选项
    /// </summary>
    public void OnClearErrorHandler()
    {
        List<AskItem> wrongItems = askList.FindAll(a => a.CheckAnwserResult() == false && a.isDisplayResult == false);
        for (int i = 0; i < wrongItems.Count; i++)
        {
            // Only the first two matching items are disabled, so with three wrong options left,
            // one stays clickable.
            if (i <= 1)
            {
                wrongItems[i].btn_confirm.interactable = false;
                wrongItems[i].img_error.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 能否确认当前选择
    /// </summary>
    public static bool CanClickConfirm()
    {
        return RegeditDataCenter.Instance.asset.star >= 1;
    }

    public void OnCustomChangeHandler(int value)
    {
        // Range excludes Count, so the index is valid whenever the list is not empty.
        int index = Random.Range(0, JsonDataCenter.Instance.questionList.Count);
        QuestionItem qa = JsonDataCenter.Instance.questionList[index];
        FillAllAboutQA(qa);
    }
    /// <summary>
    /// 处理选择结果
    /// </summary>
    public void DisposeSelectedResult(bool result)
    {
        PopAssetType assetType = PopAssetType.Star;
        float rewardAmount = 0;
        if (result)
        {
            int index = RegeditDataCenter.Instance.asset.curCustomsPass;
            // Reward passes pay the stored RandomPackReward as gold, and other passes pay 2 stars.
            // For example, pass 10 pays gold and pass 11 pays 2 stars.
            assetType = index % 5 == 0 ? PopAssetType.Gold : PopAssetType.Star;
            rewardAmount = index % 5==0 ? RegeditDataCenter.Instance.asset.RandomPackReward : 2;

            GlobalTimer.Instance.AddTimer(0.2f, () =>
            {
                EventManager.OpenPopView.BroadCastEvent(assetType, rewardAmount, () =>
                 {
                     // The pass advances only when the popup's callback runs, after the reward has
                     // been shown.
                     RegeditDataCenter.Instance.asset.CurCustomsPass++;
                 });
            }, false);
        }
        // The star is deducted for both right and wrong answers.
        RegeditDataCenter.Instance.asset.Star--;
    }
}
