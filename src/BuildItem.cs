/*
 * Accrues coins in a building through a callback registered with TimerCenter, lets a click move
 * them into the player's GoldenBean, and saves both the pending coins and the remaining allowance
 * in PlayerPrefs under keys suffixed with the id parsed from the GameObject name. Accrual is
 * capped by both GlobalData.nowMaxMoney and buildMoneyLeft. The building is shown at scale one
 * once pending coins reach half the smaller cap, and hidden at scale zero after a collection or
 * when the allowance is used up. Saved values load after a one-second delay, and the click
 * listener is attached only then.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildItem : MonoBehaviour
{
    public Transform begin;
    public Transform end;
    public Transform pop;
    public Image img_icon;
    public Button btn_click;
    public Sprite picture;

    public int buildMoneyLeft = 0;//当前剩余能容纳的可以领取的金币
    public float nowMoney = 0;//每个建筑中当前的金币
    public int _buildId;
    /// <summary>
    /// Daily cap recorded at load or at the last upgrade; UpdateMaxMoneyCanGet adds the change from
    /// this value to buildMoneyLeft.
    /// </summary>
    public int _orginMaxCanGet;
    private Tween _popTween;

    private void Awake()
    {
        // int.Parse throws if the object name is not an integer, so every building object must be
        // named by its numeric id.
        _buildId = int.Parse(gameObject.name);
        // Until LateStart loads saved values, buildMoneyLeft is 0, so this callback takes its hide
        // branch and accrues nothing.
        MonoSingleton<TimerCenter>.Instance.AddActionToSecondUpdate("Pop" + gameObject.name, OnUpdateAction);
    }

    private void Start()
    {
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        yield return new WaitForSeconds(1f);
        btn_click.onClick.AddListener(OnClick);

        // -1 means nothing was saved and is replaced by the global daily cap below; a saved 0
        // stays 0, so a used-up building remains used up after reload.
        buildMoneyLeft = PlayerPrefs.GetInt("Build_Now_Left_Money" + _buildId, -1);

        // Pending coins are saved truncated to int, so fractional accrual is lost across reloads.
        nowMoney = PlayerPrefs.GetInt("Build_Now_Money" + _buildId, 0);

        if (buildMoneyLeft == -1)
        {
            
            buildMoneyLeft = GlobalData.buildMaxCanGet;
            
        }
        _orginMaxCanGet = GlobalData.buildMaxCanGet;
    }

    private void OnEnable()
    {
        // Resetting to begin before tweening makes every enable bob from the same start point.
        pop.transform.localPosition = begin.localPosition;
        
        _popTween = pop.DOLocalMove(end.localPosition, 1f).
            SetLoops(-1, LoopType.Yoyo);
    }

    // The bob restarts with the next OnEnable.
    private void OnDisable()
    {
        _popTween.Kill();
    }

    public void OnClick()
    {
        if (buildMoneyLeft <= 0)
        {
            Debug.Log($"房子{_buildId}里没有钱了");
        }
        else
        {
            // Truncates pending coins and then clamps them to the allowance; for example, nowMoney
            // 45.7 with buildMoneyLeft 30 pays 30 and leaves 0.
            int gainMoney = (int)nowMoney;

            if (buildMoneyLeft <= gainMoney)
            {
                gainMoney = buildMoneyLeft;
                
            }

            buildMoneyLeft -= gainMoney;
            MonoSingleton<RegeditDataCenter>.Instance.asset.GoldenBean += gainMoney;

            EventManager.OnTipMessageFlutter.BroadCastEvent($"+{gainMoney}", transform);

            GlobalData.all_buildings_get_money += gainMoney;

            // Any fractional remainder is discarded with this reset.
            nowMoney = 0;
            PlayerPrefs.SetInt("Build_Now_Money" + _buildId, 0);
            PlayerPrefs.SetInt("Build_Now_Left_Money" + _buildId, buildMoneyLeft);
            transform.localScale = Vector3.zero;
        }
    }

    void OnUpdateAction(string value)
    {
        if (buildMoneyLeft > 0)
        {
            // Example: with cap 100, allowance 60, speed 25 and nowMoney 50, the sum 75 is clamped
            // to 60, and further calls skip accrual.
            if (nowMoney < GlobalData.nowMaxMoney && nowMoney < buildMoneyLeft)
            {
                nowMoney += GlobalData.nowAddMoneySpeed;
                if (nowMoney > GlobalData.nowMaxMoney)
                {
                    nowMoney = GlobalData.nowMaxMoney;
                }
                if (nowMoney > buildMoneyLeft)
                {
                    nowMoney = buildMoneyLeft;
                }

                PlayerPrefs.SetInt("Build_Now_Money" + _buildId, (int)(nowMoney));
                
            }

            int smallerLimit = (GlobalData.nowMaxMoney < buildMoneyLeft ? GlobalData.nowMaxMoney : buildMoneyLeft);

            // In that example the smaller limit is 60, so the building is shown once nowMoney
            // reaches 30.
            if (nowMoney >= (smallerLimit * 0.5))
            {
                transform.localScale = Vector3.one;
            }
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }


    /// <summary>
    /// 当 升级第二天时 store 中金币，目前最多可领取金币的变化
    /// </summary>
    public void UpdateMaxMoneyCanGet()
    {
        //如果升级之前 建筑的最大可领取金币数量为 60 升级后为120 则 60为原来的可领取总数 120 - 60 = 60 即新的60 
        buildMoneyLeft = buildMoneyLeft + (GlobalData.buildMaxCanGet - _orginMaxCanGet);
        // Recording the new cap makes a repeated call add nothing.
        _orginMaxCanGet = GlobalData.buildMaxCanGet;

        PlayerPrefs.SetInt("Build_Now_Left_Money" + _buildId, buildMoneyLeft);
    }

    /// <summary>
    /// 重置剩余可领取的金币
    /// </summary>
    public void ResetBuildMoneyLeft()
    {
        // _orginMaxCanGet is left unchanged here.
        buildMoneyLeft = GlobalData.buildMaxCanGet;
        PlayerPrefs.SetInt("Build_Now_Left_Money" + _buildId, buildMoneyLeft);
    }
}
