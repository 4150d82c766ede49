/*
 * A toggle entry that shows one index of a DayDiamondInfo, with its money amount, remaining count
 * and diamond cost, and recolors its money text when toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SevenDayToggleItem : UIBaseChild
{
    public int needDiamond;
    public int remainTimes;

    public int goldCount;


    private Toggle toggle;
    private readonly string _mTextMoneyNeed = "_mTextMoneyNeed";
    private readonly string _mTextTimeRemain = "_mTextTimeRemain";

    private void Awake()
    {
        // The base setup runs before the Toggle is fetched and the listener is added.
        base.Awake();
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChangeState);
    }

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void SetDiamondToggleInfo(DayDiamondInfo info, int index)
    {


        //显示金币
        goldCount = info.take_money_config[index] * 100;

        // The config value is scaled by 0.01 for display, so 150 shows "1.5元" while goldCount
        // becomes 15000.
        _Get<Text>(_mTextMoneyNeed).text = (info.take_money_config[index] * 0.01) + "元";

        //广告剩余次数
        remainTimes = Mathf.Max(0, info.take_num_config[index] - info.taked[index]);
        _Get<Text>(_mTextTimeRemain).text = "剩余" + remainTimes + "次";

        // The cost index is taken minus one, floored at 0: taked 0 or 1 reads element 0, taked 3
        // reads element 2.
        var count = Mathf.Max(0, info.taked[index] - 1);
        needDiamond = info.take_ads_config[index][count] * 100;

    }


    public void OnValueChangeState(bool state)
    {
        if (state)
        {
            _Get<Text>(_mTextMoneyNeed).color = Color.white;
        }
        else
        {
            // Off state uses opaque RGB 242, 95, 72; on state uses white.
            _Get<Text>(_mTextMoneyNeed).color = new Color32(242, 95, 72, 255);
        }
    }
}
