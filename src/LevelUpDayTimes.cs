/*
 * Runs a daily ladder of timed rewards and adds each step's points to GlobalData.buildLevelUpTimes
 * when its countdown ends. Start waits one second, restores the remaining seconds and step index
 * from PlayerPrefs, then registers a per-second callback with TimerCenter. After the last step the
 * index stays on the final entry, so that entry repeats. A day-passed event sends the ladder back
 * to the first step.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpDayTimes : MonoBehaviour
{
    /// <summary>
    /// One ladder step: the minutes to wait and the number of level-up points it grants.
    /// </summary>
    public struct LevelUpDayStruct
    {
        public int needMintues;
        public int givePoint;
    }
    //每日 增加的时间表 分钟=次数
    public LevelUpDayStruct[] levelUpDayStructs =
     {
      new LevelUpDayStruct{ needMintues =1,givePoint=1},
       new LevelUpDayStruct{ needMintues =3,givePoint=2},
       new LevelUpDayStruct{ needMintues =5,givePoint=2},
        new LevelUpDayStruct{ needMintues =10,givePoint=3},
         new LevelUpDayStruct{ needMintues =20,givePoint=3},
          new LevelUpDayStruct{ needMintues =30,givePoint=4},
           new LevelUpDayStruct{ needMintues =60,givePoint=5},
            new LevelUpDayStruct{ needMintues =90,givePoint=8},
             new LevelUpDayStruct{ needMintues =60,givePoint=4},
 
 };
    public Text tx_timeRemain; //剩余次数

    public int nowRewardIndex; //当前奖励栏



    /// <summary>
    /// Seconds left in the current step.
    /// </summary>
    private int _residueTime;

    private void Awake()
    {
        // Subscribed in Awake so a day change can reset the ladder even before LateStart runs, and
        // LateStart then reads the zeros that the reset wrote.
        EventManager.OnPassAtLastOneDay.AddEventHandler(ResertOneDay);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LateStart());
    }
    private System.Collections.IEnumerator LateStart()
    {
        yield return new WaitForSeconds(1);

        _residueTime = PlayerPrefs.GetInt("LevelUpTimes_RemainTime");
        nowRewardIndex = PlayerPrefs.GetInt("NowRewardIndex");
        // A stored 0 means no saved time, so the step's full duration is used; for example step 0
        // gives 1 * 60 = 60 seconds.
        if (_residueTime == 0)
        {
            _residueTime = levelUpDayStructs[nowRewardIndex].needMintues * 60;
        }

        TimerCenter.Instance.AddActionToSecondUpdate("UI_MAIN_TIMER", RigestTimeUpdate);


    }

    void RigestTimeUpdate(string value)
    {
        // This shows the value before the decrement, in whole minutes and seconds, so 90 minutes
        // (5400 seconds) first shows 90:00.
        var ts = new System.TimeSpan(0, 0, _residueTime--);
        var result = ((int)ts.TotalMinutes).ToString("D2") + ts.ToString("\\:ss");
        tx_timeRemain.text = result + "后增加" + levelUpDayStructs[nowRewardIndex].givePoint + "次升级次数";
        if (_residueTime <= 0)
        {
            GlobalData.buildLevelUpTimes += levelUpDayStructs[nowRewardIndex].givePoint;
            nowRewardIndex++;
            // When the last step finishes, the index is held on it, so the final entry (60
            // minutes, 4 points) repeats for the rest of the day.
            if (nowRewardIndex >= levelUpDayStructs.Length)
            {
                nowRewardIndex = levelUpDayStructs.Length - 1;
            }
            // Only the index is saved here; the remaining seconds are saved when the application
            // quits.
            PlayerPrefs.SetInt("NowRewardIndex", nowRewardIndex);
            _residueTime = levelUpDayStructs[nowRewardIndex].needMintues * 60;
        }

    }

    void ResertOneDay()
    {
        // Step 0 starts again with its full duration.
        _residueTime = levelUpDayStructs[0].needMintues * 60;
        nowRewardIndex = 0;
        PlayerPrefs.SetInt("LevelUpTimes_RemainTime", 0);
        PlayerPrefs.SetInt("NowRewardIndex", 0);
    }
    private void OnApplicationQuit()
    {
        // Saves the seconds left so the countdown resumes on the next start; a saved 0 would make
        // the next start use the step's full time instead.
        PlayerPrefs.SetInt("LevelUpTimes_RemainTime", _residueTime);

    }

}
