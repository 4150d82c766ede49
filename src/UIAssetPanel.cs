/*
 * Shows the player's gold, stars, energy and golden beans on a bar and keeps them in step with
 * change events. Start writes the stored values once, and Awake subscribes the handlers and wires
 * the buttons. Stars and energy update at once. Gold and golden beans animate from the number
 * currently shown to the new value after a delay, so the label text itself holds each tween's
 * starting point. The bean count also sets a money label at 10000 beans per yuan.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/*文件名：UIAssetPanel.cs
 * 功	 能：资产面板页面类
 */
public class UIAssetPanel : MonoSingleton<UIAssetPanel> {
    
	public ItemInfo gold;                       //金豆  item信息类
    public ItemInfo star;                       //星星  item信息类
    public ItemInfo enengy;                     //体力  item信息类
    public ItemInfo goldenBean;                 //科学卡 item信息类
    
	public Button btn_openGain;                   //打开收益界面
    public Button btn_openNewPack;               //打开试玩赚钱界面
    public Button btn_setting;                  //打开邀请页面
    public Texture2D tx1;                       //头像
    public Texture2D tx2;                       //头像
    public Text tx_TrueMoney;                   //换算金额文本

    public NewRedPackPanel newRedPackPanel;     //试玩工作页面

    private void Start()
    {
        gold.SetDesc(RegeditDataCenter.Instance.asset.Golds.ToString("F3"));
        star.SetDesc(RegeditDataCenter.Instance.asset.Star.ToString());
        enengy.SetDesc(RegeditDataCenter.Instance.asset.Enengy.ToString());
        goldenBean.SetDesc(RegeditDataCenter.Instance.asset.GoldenBean.ToString());

        // GoldenBean is made a float before dividing, so 15000 beans show ￥1.500元 instead of an
        // integer quotient.
        tx_TrueMoney.text = "￥" + ((RegeditDataCenter.Instance.asset.GoldenBean*1f / 10000)).ToString("F3") + "元";
    }
    /// <summary>
    /// 绑定委托方法
    /// </summary>
    public void Awake()
    {
        EventManager.OnGoldsChanged.AddEventHandler(OnGoldChangeHandler);
        EventManager.OnEnengyChanged.AddEventHandler(OnEnengyChangeHandler);
        EventManager.OnStarChanged.AddEventHandler(OnStarChangeHandler);
        EventManager.OnGoldenBeanChange.AddEventHandler(OnGoldenBeanChangeHandler);
        EventManager.OnAssetBarDisplayChange.AddEventHandler(SetVisiable);

        btn_openGain.onClick.AddListener(EnterGainPanel);
        btn_setting.onClick.AddListener(OnShareClick);
        btn_openNewPack.onClick.AddListener(() =>
        {
            newRedPackPanel.Visiable();
        });
    }
    /// <summary>
    /// 进入收益页面
    /// </summary>
    public void EnterGainPanel()
    {
        // Without network the gain panel is not requested at all, and a tip message is shown
        // instead.
        if (!RegeditDataCenter.NetWorkIsNormal())
        {
            EventManager.OnTipMessage.BroadCastEvent("当前网络无法连接红包频道");
            return;
        }

        // The callback is kept in a static field and cleared after its first run, so only the next
        // user update opens the gain panel.
        WeChatComponent._updateUserFinishAction = (info) =>
        {
            EventManager.OnChangeGainPanelMotionHandler.BroadCastEvent("gainOpen");
            
            UIGainPanel.Instance.SetDiamondToggleInfo(info);
            WeChatComponent._updateUserFinishAction = null;
        };
        EventManager.OnLoginWeChat.BroadCastEvent();
    }
    /// <summary>
    /// 打开转帐页面
    /// </summary>
    private void EnterPackPage()
    {
    }
    /// <summary>
    /// 设置本体隐藏显示
    /// </summary>
    /// <param name="isActive"></param>
    private void SetVisiable(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
    /// <summary>
    /// 邀请
    /// </summary>
    public void OnShareClick()
    {
    }
    /// <summary>
    /// 金豆改变事件
    /// </summary>
    /// <param name="value"></param>
    public void OnGoldChangeHandler(float value)
    {
        // The displayed text is parsed as the tween start, so it must stay a plain number. The
        // 3-second timer delays the count-up.
        float curValue = float.Parse(gold.tx_desc.text);
        float tweenValue = 0;
        GlobalTimer.Instance.AddTimer(3, () => {
            // DOTween writes into tweenValue over 1 second, and OnUpdate shows each value with
            // three decimals.
            DOTween.To(() => curValue, (x) => tweenValue = x, value, 1).
            OnUpdate (() =>
            {
                gold.SetDesc(tweenValue.ToString("F3"));
            });
        }, false);
    }
    /// <summary>
    /// 星星改变事件
    /// </summary>
    /// <param name="value"></param>
    public void OnStarChangeHandler(int value)
    {
        star.SetDesc(value.ToString());
    }
    /// <summary>
    /// 科学卡改变事件
    /// </summary>
    /// <param name="value"></param>
    public void OnGoldenBeanChangeHandler(int value)
    {

        // Follows the same pattern as gold, but starts after 0.5 s and shows a whole number.
        float curValue = float.Parse(goldenBean.tx_desc.text);
        float tweenValue = 0;
        GlobalTimer.Instance.AddTimer(0.5f, () => {
            DOTween.To(() => curValue, (x) => tweenValue = x, value, 1).OnUpdate(() =>
            {
                goldenBean.SetDesc(((int)tweenValue).ToString());
            })
            .OnComplete(()=> {
                // Once the count-up ends, the money label reads the stored GoldenBean, not the
                // handler's value.
                tx_TrueMoney.text = "￥" + ((RegeditDataCenter.Instance.asset.GoldenBean * 1f / 10000)).ToString("F3") + "元";
            }); ;
        },false);
    }
    /// <summary>
    /// 体力改变事件
    /// </summary>
    /// <param name="value"></param>
    public void OnEnengyChangeHandler(int value)
    {
        enengy.SetDesc(value.ToString());
    }
 }
