/*
 * Runs a per-frame timer that swings the button every 43 seconds, alternating Up_ and Down_ clips
 * and refreshing the sprite from a count kept under the PlayerPrefs key ClickFlyButtonTime. A
 * click broadcasts OnPopQAPanel. Below a count of 3 it sends a direct gain of 50–60; at 3 or more
 * it sends a double pack of 80–160. Either way it then plays Idle and moves the timer so the next
 * swing comes about 8 seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating red-packet button. Clicks, and idle cycles before the first click, add to a persisted
/// count. When it reaches 3 the two-reward sprite appears; the click that gives the video reward
/// resets the count and brings the normal sprite back.
/// </summary>
public class FlyButtonController : MonoSingleton<FlyButtonController>
{
    private Animation animation;
    private Button btn_HongBao;
    /// <summary>
    /// Starting at 40 against the 43-second threshold makes the first swing happen about 3 seconds
    /// after the button appears.
    /// </summary>
    private float timer = 40f; // 40秒
    public bool lastPlayUp = true;

    public int m_clickFlyButtonTimes = 0;
    private int _goldBean;

    [SerializeField]
    public Sprite sp_normalReward;
    public Sprite sp_twoReward;
    private Image img_btnImage;

    /// <summary>
    /// Set on the first click and never cleared, so idle swings stop adding to the count for the
    /// rest of this object's life.
    /// </summary>
    private bool fromClick = false;

    void Start()
    {
        animation = GetComponent<Animation>();
        btn_HongBao = transform.Find("btn_HongBao").GetComponent<Button>();
        btn_HongBao.onClick.AddListener(OnClickEnter);
        img_btnImage = transform.Find("btn_HongBao").GetComponent<Image>();
        m_clickFlyButtonTimes = PlayerPrefs.GetInt("ClickFlyButtonTime", 0);
        if (m_clickFlyButtonTimes >= 3)
        {
            img_btnImage.sprite = sp_twoReward;
            img_btnImage.SetNativeSize();
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 43f)
        {
            if (!fromClick)
            {
                m_clickFlyButtonTimes++;
                PlayerPrefs.SetInt("ClickFlyButtonTime", m_clickFlyButtonTimes);
            }
            // 检测到时间到了，随机播放一个动画
            if (lastPlayUp)
            {
                // The integer Random.Range excludes its upper bound, so only variants 1 and 2 are
                // played.
                animation.Play($"Down_{UnityEngine.Random.Range(1, 3)}");
            }
            else
            {
                animation.Play($"Up_{UnityEngine.Random.Range(1, 3)}");
            }
            lastPlayUp = !lastPlayUp;
            // 重置计时器
            timer = 0f;
            if (m_clickFlyButtonTimes >= 3)
            {
                img_btnImage.sprite = sp_twoReward;
                img_btnImage.SetNativeSize();
            }
            else
            {
                img_btnImage.sprite = sp_normalReward;
                img_btnImage.SetNativeSize();
            }
        }
    }

    private void OnClickEnter()
    {
        fromClick = true;
        // Example: a stored count of 2 becomes 3 on this click, which takes the video path and is
        // then reset to 0. A count of 0 becomes 1 and pays the direct gain.
        m_clickFlyButtonTimes++;
        PlayerPrefs.SetInt("ClickFlyButtonTime", m_clickFlyButtonTimes);
        Debug.Log("点击飞行按钮次数：" + m_clickFlyButtonTimes);
        if (m_clickFlyButtonTimes < 3)
        {
                //直接给个红包看没有按钮 
                EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopDirectGain, UnityEngine.Random.Range(50, 61));
                Debug.Log("直接给钱");
        }
        else
        {
            PlayVideo_GetGoldenBean();
            Debug.Log("看视频后再给钱");
        }
        // Idle swings can push the count past 3, for example to 5; any count at or above 3 still
        // resets to 0 here. Both branches restore the normal sprite.
        if (m_clickFlyButtonTimes >= 3)
        {
            img_btnImage.sprite = sp_normalReward;
            img_btnImage.SetNativeSize();
            m_clickFlyButtonTimes = 0;
            PlayerPrefs.SetInt("ClickFlyButtonTime", 0);
        }
        else
        {
            img_btnImage.sprite = sp_normalReward;
            img_btnImage.SetNativeSize();
        }

        animation.Play("Idle");
        // Leaves 8 seconds before the 43-second threshold triggers the next swing.
        timer = 35;
    }

    private void PlayVideo_GetGoldenBean()
    {
        EventManager.OnPopQAPanel.BroadCastEvent(QAPopState.PopDoublePack, UnityEngine.Random.Range(80, 161));
    }
}
