/*
 * Drives a diamond-spending upgrade panel where each successful spend adds 10 to a progress value,
 * and reaching 100 advances the level and resets progress. Level and progress are persisted
 * through PlayerPrefs by their setters and loaded once by InitUI when ShowUI first opens the
 * panel. Outside the editor, a server request confirms the spend and the GlobalData diamond totals
 * are adjusted by the cost the server returns; in the editor the change applies locally for free.
 * At level 5 with progress of 40 or more, each attempt must first pass a random roll.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GlodPigPanel : UIBase
{
    readonly string mTextLeftDiamond = "mTextLeftDiamond";
    readonly string mTextNowLevel = "mTextNowLevel";
    readonly string mTextNeedDiamond = "mTextNeedDiamond";
    readonly string mGOInfo = "mGOInfo";
    readonly string mGOContent = "mGOContent";
    readonly string mGOMask = "mGOMask";
    readonly string mTextPossiable = "mTextPossiable";
    /// <summary>
    /// Holds the cost for each level, indexed by NowLevel, with six entries covering levels 0 to 5.
    /// </summary>
    int[] diamondSpend = new[] { 100, 300, 500, 1000, 5000, 10000 };

    //5级时的真实升级概率
    int[] level5TruePossible = new[] { 50, 40, 30, 20, 10, 0 };
    //5级时 展示给玩家的升级概率
    int[] level5ShowPossible = new[] { 80, 70, 60, 50, 50, 50 };

    public Slider slider_Process;
    /// <summary>
    /// 当前概率等级
    /// </summary>
    int nowLevel5Possible;
    public int NowLevel
    {
        get
        {
            return m_nowLevel;
        }

        set
        {
            m_nowLevel = value;
            PlayerPrefs.SetInt("GlodPigNowLevel", m_nowLevel);
        }
    }
    public int CurrentProcess
    {
        get
        {
            return m_currentProcess;
        }

        set
        {
            m_currentProcess = value;
            PlayerPrefs.SetInt("GlodPigCurrentProcess", m_currentProcess);
        }
    }

    int m_nowLevel;
    public int m_currentProcess;
    bool isInitPig;
    public static GlodPigPanel Instance { get; set; }
    /// <summary>
    /// Instance points to whichever panel ran Awake most recently.
    /// </summary>
    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void InitUI()
    {
        if (isInitPig == false)
        {
            // Goes through the setters, which write the loaded values straight back to
            // PlayerPrefs.
            NowLevel = PlayerPrefs.GetInt("GlodPigNowLevel", 0);
            CurrentProcess = PlayerPrefs.GetInt("GlodPigCurrentProcess", 0);
            isInitPig = true;
        }
    }

    #region 界面管理
    public void ShowUI()
    {
        InitUI();
        UITool.SetVisiable(_Get<GameObject>(mGOContent), true);
        _Get<GameObject>(mGOMask).gameObject.SetActive(true);
        UpdateUI();
    }

    void HideUI()
    {
        _Get<GameObject>(mGOContent).gameObject.SetActive(false);
        _Get<GameObject>(mGOMask).gameObject.SetActive(false);
    }
    #endregion

    void UpdateUI()
    {
        _Get<Text>(mTextNowLevel).text = NowLevel.ToString();
        // Maps progress from 0–100 to a 0–1 slider value, so 70 becomes 0.7.
        slider_Process.value = CurrentProcess * 0.01f;
        _Get<Text>(mTextLeftDiamond).text = $"当前剩余:{GlobalData.DiamondNumber})";
        _Get<Text>(mTextNeedDiamond).text = diamondSpend[NowLevel].ToString();

        if (NowLevel == 5 && CurrentProcess >= 40)
        {
            _Get<Text>(mTextPossiable).gameObject.SetActive(true);

            // Example: progress 60 gives (60 - 40) / 10 % 10 = 2, so the shown chance is
            // level5ShowPossible[2] = 60 while the real one is level5TruePossible[2] = 30.
            nowLevel5Possible = (CurrentProcess - 40) / 10 % 10;
            if (nowLevel5Possible <= 0)
            {
                nowLevel5Possible = 0;
            }

            _Get<Text>(mTextPossiable).text = $"当前成功概率：{level5ShowPossible[nowLevel5Possible]}%";
        }
        else
        {
            _Get<Text>(mTextPossiable).gameObject.SetActive(false);
        }
    }

    #region 按钮点击事件
    void OnClickShowInfo()
    {
        _Get<GameObject>(mGOInfo).gameObject.SetActive(true);
    }

    void OnClickFadePig()
    {
        // In the editor the diamond check is skipped, so testing works without funds.
        if (Application.isEditor == false && GlobalData.DiamondNumber < diamondSpend[NowLevel])
        {
            EventManager.OnTipMessage.BroadCastEvent("钻石不足,看视频可获得");
            return;
        }
        //如果是5级
        if (NowLevel == 5 && CurrentProcess >= 40)
        {
            // nowLevel5Possible comes from the last UpdateUI call, so the roll uses the tier that
            // was last displayed.
            int possible = level5TruePossible[nowLevel5Possible];
            int randomValue = Random.Range(0, 100);
            // Integer Random.Range excludes 100, so values run from 0 to 99; a possible of 30
            // succeeds on 0–29, which is 30 percent of rolls.
            if (randomValue >= possible)
            {
                EventManager.OnTipMessage.BroadCastEvent("升级没成功，再接再厉!");
                return;
            }
            else
            {
                Debug.Log("Level5 升级成功：" + possible + "||随机值:" + randomValue);
            }
        }



        // Costs are sent in hundreds, so level 2 spends 500 and sends 5; the cost in the reply is
        // multiplied back by 100.
        int spendCount = diamondSpend[NowLevel] / 100;
        //编辑器下直接执行
        if (Application.isEditor)
        {
            spendCount = 0;
            GlobalData.DiamondNumber -= spendCount;
            GlobalData.NextDiamondNeed += spendCount;
            CurrentProcess += 10;
            if (CurrentProcess >= 100)
            {
                NowLevel += 1;
                CurrentProcess = 0;
            }
            EventManager.OnTipMessage.BroadCastEvent("进度提升成功");
            UpdateUI();
            return;
        }
        //否则正常流程
        string url = HTTPStr.FadePigDiamondCost(MonoSingleton<RegeditDataCenter>.Instance.weChat.OpenID, spendCount);
        MonoSingleton<Network>.Instance.Get<PackUpdateInfo<SpeedData>>(url, (res) =>
        {
            if (res.success)
            {
                // Deducts the cost reported by the server rather than the value from the local
                // table.
                GlobalData.DiamondNumber -= res.data.cost * 100;
                GlobalData.NextDiamondNeed += res.data.cost * 100;
                CurrentProcess += 10;
                if (CurrentProcess >= 100)
                {
                    NowLevel += 1;
                    CurrentProcess = 0;
                }
                EventManager.OnTipMessage.BroadCastEvent("进度提升成功");
                UpdateUI();
            }
            else
            {
                // On failure nothing changes locally and no tip message is shown to the player.
                Debug.LogError("金猪失败:" + res.msg);
            }
        });
    }


    void CloseInfo()
    {
        _Get<GameObject>(mGOInfo).gameObject.SetActive(false);
    }

    #endregion
}
