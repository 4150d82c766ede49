/*
 * Decides at start-up whether a day boundary has passed since the last check, and how many days
 * lie since the first login, keeping both markers in PlayerPrefs. The first run stores the coming
 * midnight as the day marker and the current time as the first login. Later runs measure against
 * that marker. When it has passed, they raise OnPassAtLastOneDay and move the marker to the next
 * midnight.
 */
using SysDateTime = System.DateTime;
using UnityEngine;

public class RecordTimeManager : MonoBehaviour
{

    public string _firstDataTime = "";
    public string nextData = "";

    public int passDay;
    public int passSeconds;

    public string firstLoginDate = "";
    void Awake()
    {
       
    }

    void Start()
    {
        OnStart();
        
    }

    void Update()
    {

    }

    void OnStart() {
        _firstDataTime = PlayerPrefs.GetString("IS_SET_FIRST_Day", "");
        firstLoginDate = PlayerPrefs.GetString("FirstLoginDate", "");

        //明天开始的0点
        if (_firstDataTime=="")
        {
            _firstDataTime = TimeTool.GetTomorrowBegin().ToString();

            firstLoginDate = TimeTool.GetNowTime().ToString();
            PlayerPrefs.SetString("IS_SET_FIRST_Day", _firstDataTime);
            PlayerPrefs.SetString("FirstLoginDate", firstLoginDate);

            passSeconds = 0;


            Debug.Log("第一次设置时间");

        }
        else
        {
            // A positive count is taken to mean the stored midnight has gone by; both markers are
            // kept as DateTime text and parsed back here.
            passSeconds = TimeTool.GetLeadTimeSecond(TimeTool.GetNowTime(),SysDateTime.Parse(_firstDataTime));
           passDay = TimeTool.GetLeadTimeDay(TimeTool.GetTomorrowBegin(), SysDateTime.Parse(firstLoginDate));

            // The previous start's count is stored, so the day check only runs when the new count
            // differs from it.
            int beforePassSecond = PlayerPrefs.GetInt("beforePassSecond", 0);
            if (beforePassSecond != passSeconds)
            {
                if (passSeconds>0)
                {
                    Debug.Log("检测到已经经过了一天时间");
                    EventManager.OnPassAtLastOneDay.BroadCastEvent();

                    _firstDataTime = TimeTool.GetTomorrowBegin().ToString();

                    PlayerPrefs.SetString("IS_SET_FIRST_Day",_firstDataTime);
                }
                else
                {
                    Debug.Log("没有经过了一天时间");
                }
                PlayerPrefs.SetInt("beforePassSecond", passSeconds);

            }
            // passDay is measured between the coming midnight and the first login; only a positive
            // value reaches GlobalData.
            if (passDay>0)
            {
                GlobalData.passLoginDayFromFirst = passDay;
            }

        }
    }

}
