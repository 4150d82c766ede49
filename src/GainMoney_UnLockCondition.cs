/*
 * One withdraw-condition row. SetInfo fills in the text, moves the marker to a chosen slot and
 * activates the row. Its video button is shown on the first opening, while PlayerPrefs
 * firstTimeOpenGain is 0, or when OnPassAtLastOneDay fires. A completed reward video adds one to
 * SignInAmount, hides the button and sends a SignIn log event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GainMoney_UnLockCondition : MonoBehaviour
{
    public List<Transform> posList;
    public Transform point;
    public Text tx_desc;
    public Button btn_click;
    public Text tx_btn_desc;

    void Awake()
    {
        // Hidden on creation; OnEnable or the day event can show it again.
        btn_click.gameObject.SetActive(false);
        EventManager.OnPassAtLastOneDay.AddEventHandler(CheckClickTime);
    }

    void Start()
    {
        btn_click.onClick.AddListener(PlayVideo);
    }

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("firstTimeOpenGain", 0) == 0)
        {
            btn_click.gameObject.SetActive(true);
        }
    }

    private void CheckClickTime()
    {
        btn_click.gameObject.SetActive(true);
    }

    private void PlayVideo()
    {
        // Assigning null first keeps handlers from other panels on the shared Example instance
        // from also running.
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.onRewardVideoComplete += () =>
        {
            RegeditDataCenter.Instance.gainState.SignInAmount++;
            btn_click.gameObject.SetActive(false);

            SDKLogManager.Instance.SendEvent("SignIn");
        };

        if (Application.isEditor)
        {
            // The editor has no ads, so the completion handler just assigned is run directly.
            Example.Instance.onRewardVideoComplete?.Invoke();
            return;
        }
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }

    public void SetDesc(string str)
    {
        tx_desc.text = str;
    }

    public void SetBtnDesc(bool isDisplay,string str)
    {
        tx_btn_desc.text = str;
    }

    public void SetPos(int index)
    {
        // The index must fall within posList. Reparenting and zeroing localPosition puts the
        // marker at the chosen slot's origin.
        point.SetParent(posList[index]);
        point.localPosition = Vector3.zero;
    }
    
    public void SetInfo(string condition , int index , bool isDisplay , string btnDesc)
    {
        SetDesc(condition);
        SetPos(index);
        SetBtnDesc( isDisplay , btnDesc);
        this.gameObject.SetActive(true);
    }
}
