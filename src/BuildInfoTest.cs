/*
 * Every physics step, rewrites four labels from the shared GlobalData accumulation cap, per-second
 * output and daily cap, plus the assigned BuildItem's remaining buildMoneyLeft.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildInfoTest : MonoBehaviour
{
    public Text tx_everyGet;
    public Text tx_speed;
    public Text tx_max;
    public Text oneBuildRemain;


    public BuildItem item;

    private void FixedUpdate()
    {
        tx_everyGet.text = "当前建筑最多积累:" + GlobalData.nowMaxMoney + "个金币";
        tx_speed.text = "当前建筑每秒产出:" + GlobalData.nowAddMoneySpeed + "个金币";
        tx_max.text = "当前建筑每日领取上限:" + GlobalData.buildMaxCanGet + "个金币";
        oneBuildRemain.text = "第一个建筑剩余:" + item.buildMoneyLeft+"个金币";
    }
}
