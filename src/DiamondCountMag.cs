/*
 * Keeps a count of video diamonds saved in PlayerPrefs, defaulting to 3, and shows that many of
 * diamondBtns. While the count is below 3, CountTime, registered with TimerCenter, counts
 * residueTime down and adds one diamond each time it runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DiamondCountMag : UIBase
{
    public static DiamondCountMag Instance { get; set; }

    public int nowVideoDiamondCount;

    public int NowVideoDiamondCount
    {
        get { return nowVideoDiamondCount; }
        set
        {
            nowVideoDiamondCount = value;
            // Writing through the property saves and redraws; Awake sets the field directly, so
            // loading writes nothing back.
            PlayerPrefs.SetInt("NowVideoDiamondCount", value);
            ShowDiamond();
        }
    }

    public GameObject[] diamondBtns;

    public int residueTime = 60;
    private void Awake()
    {
        Instance = this;
        base.Awake();
        TimerCenter.Instance.AddActionToSecondUpdate("All_Money_Can_Get", CountTime);
        nowVideoDiamondCount = PlayerPrefs.GetInt("NowVideoDiamondCount", 3);
        ShowDiamond();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void CountTime(string time)
    {
        if (nowVideoDiamondCount < 3)
        {
            // residueTime is read, then decremented, so from 60 it takes 60 calls to reach 0 and
            // add a diamond, then restarts at 60.
            TimeSpan t = new TimeSpan(0, 0, residueTime--);
            string showTime = t.ToString("hh\\:mm\\:ss");
            if (residueTime <= 0)
            {
                residueTime = 60;
                NowVideoDiamondCount += 1;
                ShowDiamond();
            }
        }
    }

    private void OnClickDiamond()
    {
        diamondVideoPanel.ShowPanel(0);
    }

    public DiamondVideoPanel diamondVideoPanel;

    private void ShowDiamond()
    {
        // Capped by the button count; a count of zero or less shows no button.
        int realShow = Mathf.Min(nowVideoDiamondCount, diamondBtns.Length);
        for (int i = 0; i < diamondBtns.Length; i++)
        {
            diamondBtns[i].gameObject.SetActive(false);
        }

        for (int j = 0; j < realShow; j++)
        {
            diamondBtns[j].gameObject.SetActive(true);
        }
    }
}
