/*
 * Shows one withdrawal option in a toggle list, filled from UserData arrays at one index, and
 * colours its money text white while on and black while off.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondToggleItem : UIBaseChild
{
    public int needDiamond;

    public int remainTimes;

    public int goldCount;

    private readonly string _mTextMoneyNeed = "_mTextMoneyNeed";

    private readonly string _mTextTimeRemain = "_mTextTimeRemain";

    private Toggle toggle;

    private void Awake()
    {
        base.Awake();
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChangeState);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetDiamondToggleInfo(UserData info, int index)
    {
        // The config value reads as yuan after ×0.01: 150 shows 1.5元 and sets goldCount to 15000.
        goldCount = info.take_money_config[index] * 100;
        _Get<Text>(_mTextMoneyNeed).text = info.take_money_config[index] * 0.01 + "元";

        // Clamped so taking more than the configured number shows 0, not a negative count.
        remainTimes = Mathf.Max(0, info.take_num_config[index] - info.taked[index]);
        _Get<Text>(_mTextTimeRemain).text = "剩余" + remainTimes + "次";
        // taked of 0 and 1 both read the first ads entry, taked 3 reads the third; the entry is
        // then scaled by 100.
        int takedIndex = Mathf.Max(0, info.taked[index] - 1);
        needDiamond = info.take_ads_config[index][takedIndex] * 100;
    }

    public void OnValueChangeState(bool state)
    {
        if (state)
        {
            _Get<Text>(_mTextMoneyNeed).color = Color.white;
        }
        else
        {
            _Get<Text>(_mTextMoneyNeed).color = Color.black;
        }
    }
}
