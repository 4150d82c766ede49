/*
 * Drives the panel where level-up points are spent and accumulated building money is collected.
 * Each second a TimerCenter callback compares the last shown total with ConstructionManager's
 * current total and, when they differ, tweens the label over half a second. Each of the three
 * upgrade buttons spends one point from GlobalData.buildLevelUpTimes to raise one bonus counter,
 * and several EventManager events refresh the labels and highlight. Collecting money zeroes the
 * shown values before asking ConstructionManager to clear its total.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LevelUpPanel : MonoBehaviour
{
    //更新text
    public Text tx_totalCount; //金钱总量
    public Text tx_trueCount; //真实价值
    public Button btn_GetAllMoney; //提取按钮
    public Text tx_GetAllMoneyTip;

    public Button btn_SeeVideo; //转卖数量按钮
    public Text tx_timeRemain; //剩余次数

    //三个升级位置
    public Button btn_UpLevel1;//金币产出
    public Button btn_UpLevel2;//产出速度
    public Button btn_UpLevel3;//全镇产出

    public Text tx_CanLevelUp; //剩余升级次数
    public BuildLevelUpItem[] levelTips; //情报栏数组
    public Material lightMat; //取消高亮材质

    public GameObject full_gameObject;

    public GameObject video_Panel;//获取次数面板  获取升级点数的

    //临时挂
    public Button btn_GoToMakeMoney;//建筑赚钱
    public Button btn_GoToTownMakeMoney;//全城赚钱
    public GameObject makeMoney_Panel;
    public GameObject townMakeMoney_Panel;





    //剩余次数 赛钱分配
    public int _residueTime;

    public int orginAllMoney; //上一次打开时的赛车金钱金额

    public int temp; //过渡变量


    Tween moneyTween;
    private void Awake()
    {
        // The handler ignores the string that TimerCenter passes to it.
        TimerCenter.Instance.AddActionToSecondUpdate("All_Money_Can_Get", RegestTimeUpdateAllGetMoney);

    }
    // Start is called before the first frame update
    void Start()
    {
        //绑定提取按钮
        btn_GetAllMoney.onClick.AddListener(OnClickGetAllMoneyBtn);
        btn_SeeVideo.onClick.AddListener(OnClickSeeVideoGiveTime);
        btn_UpLevel1.onClick.AddListener(OnClickUpBuildingsOutPut);
        btn_UpLevel2.onClick.AddListener(OnClickUpSpeedOutPut);
        btn_UpLevel3.onClick.AddListener(OnClickUpMaxOutPut);
        //临时挂
        btn_GoToMakeMoney.onClick.AddListener(OpenMakeMoneyTip);
        btn_GoToTownMakeMoney.onClick.AddListener(OpenMakeTownMoneyTip);

        EventManager.OnSingle_up_Level.AddEventHandler(UpdateLabelInfo);
        EventManager.OnSingle_up_speed.AddEventHandler(UpdateLabelInfo);
        EventManager.OnSingle_up_max.AddEventHandler(UpdateLabelInfo);
        EventManager.OnBuildGetMoneyChange.AddEventHandler(UpdateLabelInfo);
        EventManager.OnBuildLevelUpChanceChange.AddEventHandler(UpdateLabelInfo);
        InitData();//初始化数据
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitData()
    {
        // Starting from the current total means the first tick finds no change and writes the
        // label directly instead of tweening.
        orginAllMoney = ConstructionManager.Instance.allMoneyCanGet; //原数据等于建筑物的金额
        UpdateLabelInfo();
    }

    //测试
    public void OnClickTestAddChance()
    {
        // Test helper that grants 300 points without any check.
        GlobalData.buildLevelUpTimes += 300;
    }
    #region 老代码


    void ClosePanel()
    {
        Debug.Log("ClosePanel");
        UITool.SetVisiable(this.gameObject, false);
    }

    void RegestTimeUpdateAllGetMoney(string time)
    {
        //每秒钟都来更新数字，如果没变就不管。 过渡画面的文字读取之前数据，过渡完再完成
        if (!ConstructionManager.Instance) { return; }
        // While the totals match, the label is only rewritten and the full marker keeps whatever
        // state the last tween or collect left it in.
        if (orginAllMoney == ConstructionManager.Instance.allMoneyCanGet)
        {
            tx_totalCount.text = ConstructionManager.Instance.allMoneyCanGet.ToString();
        }
        else
        {
            full_gameObject.gameObject.SetActive(false);
            // Tweens a separate value, temp, from the last shown total to the new one;
            // orginAllMoney changes only on completion, and the full marker is shown again only if
            // the total has not moved during the tween.
            moneyTween = DOTween.To(() => orginAllMoney, x => temp = x, ConstructionManager.Instance.allMoneyCanGet, 0.5f)
                .OnUpdate(() => tx_totalCount.text = temp.ToString()) //中途
                .OnComplete(() =>
                {
                    orginAllMoney = temp;
                    // Shows coins at 10000 per unit with three decimals: 12340 coins reads
                    // 约1.234元.
                    tx_trueCount.text = "约" + (orginAllMoney * 1f / 10000f).ToString("F3") + "元";
                    if (orginAllMoney == ConstructionManager.Instance.allMoneyCanGet)
                    {
                        full_gameObject.gameObject.SetActive(true);
                    }
                }); //结束时记录本次                
        }
    }

    #endregion

    //提取转赠按钮
    void OnClickGetAllMoneyBtn()
    {
        EventManager.OnPlayerFxLayout.BroadCastEvent(FxLayoutType.BigLongGold, 1f);
        // Kill(false) stops the running tween without running its OnComplete, so it cannot
        // overwrite the zeroed labels afterwards.
        moneyTween.Kill(false);//直接结束动画
        tx_totalCount.text = "0";
        tx_trueCount.text = "约0.000元";
        orginAllMoney = 0;
        full_gameObject.gameObject.SetActive(false);
        temp = 0;
        
        ConstructionManager.Instance.PutDownGetAllMoney(); //清空数量
    }

    void OnClickSeeVideoGiveTime()
    {
        //暂时挂这了
        video_Panel.gameObject.SetActive(true);
    }

    //***按钮：升级建筑物产出
    void OnClickUpBuildingsOutPut()
    {
        // Each upgrade costs one point; at zero points a tip event is sent and nothing else
        // changes. This handler does not refresh the labels itself.
        if (GlobalData.buildLevelUpTimes > 0)
        {
            GlobalData.single_up_Level++;
            GlobalData.buildLevelUpTimes--;
        }
        else
        {
            EventManager.OnTipMessage.BroadCastEvent("次数不足");
        }
    }

    //***按钮：升级产出速度
    void OnClickUpSpeedOutPut()
    {
        if (GlobalData.buildLevelUpTimes > 0)
        {
            GlobalData.single_up_speed++;
            GlobalData.buildLevelUpTimes--;
        }
        else
        {
            EventManager.OnTipMessage.BroadCastEvent("次数不足");
        }
    }

    //***按钮：升级全镇产出
    void OnClickUpMaxOutPut()
    {
        if (GlobalData.buildLevelUpTimes > 0)
        {
            GlobalData.single_up_max++;
            GlobalData.buildLevelUpTimes--;
            // Only this upgrade also calls ConstructionManager.UpdateBuildMaxInfo after the
            // counters change.
            ConstructionManager.Instance.UpdateBuildMaxInfo();
        }
        else
        {
            EventManager.OnTipMessage.BroadCastEvent("次数不足");
        }
    }

    //有变化时候更新标签
    public void UpdateLabelInfo()
    {
        tx_CanLevelUp.text = "剩余次数" + GlobalData.buildLevelUpTimes + "次";
        // Each bonus counts 10% per level, so a counter of 3 reads +30%.
        levelTips[0].UpdateInfo("建筑金币", "+" + GlobalData.single_up_Level * 10 + "%");
        levelTips[1].UpdateInfo("金币速度", "+" + GlobalData.single_up_speed * 10 + "%");
        levelTips[2].UpdateInfo("全镇金币", "+" + GlobalData.single_up_max * 10 + "%");

        //高亮度文字
        if (GlobalData.buildLevelUpTimes > 0)
        {
            for (int i = 0; i < levelTips.Length; i++)
            {
                levelTips[i].GetComponent<Image>().material = lightMat;
            }
        }
        else
        {
            for (int i = 0; i < levelTips.Length; i++)
            {
                levelTips[i].GetComponent<Image>().material = null;
            }
        }
    }
    #region 临时挂这

    /// <summary>
    /// 游戏赚钱提示
    /// </summary>
    public void OpenMakeMoneyTip()
    {
        makeMoney_Panel.gameObject.SetActive(true);
    }

    void OpenMakeTownMoneyTip()
    {
        townMakeMoney_Panel.gameObject.SetActive(true);


    }
    #endregion

}
