/*
 * Holds the animator trigger names and a root controller that plays them. Motion events fire the
 * main animator trigger and record the current scene, and gain-panel events drive a second
 * animator. Asset-shortage events show or hide a tip button with a moving hand. Handlers are added
 * in Awake and removed in OnDestroy, so a destroyed controller gets no more events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MotionKey
{
    public const string OPEN = "open";
    public const string CLOSE = "close";
    public const string STATIC = "static";

    /// <summary>
    /// 视频领取礼
    /// </summary>
    public const string GainOpen = "gainOpen";

    /// <summary>
    /// 领取关闭
    /// </summary>
    public const string GainClose = "gainClose";

}
public class UIRootController : MonoBehaviour
{
    public Animator motion;

    /// <summary>
    /// 礼包领取界面动画
    /// </summary>
    public Animator gainPanelMotion;
    public Transform btn_assetTip;
    public Transform assetTipEnd;
    public Transform assetTipStart;
    public List<GameObject> registerList;

    private SceneType _sceneType;
    public SceneType SceneType
    {
        get { return _sceneType; }
    }

    private void Awake()
    {
        EventManager.OnChangeMotionHandler.AddEventHandler(OnChangeMotionHandler);
        EventManager.OnChangeGainPanelMotionHandler.AddEventHandler(OnChangeGainPanelMotionHandler);
        EventManager.OnAssetLackTip.AddEventHandler(OnAssetLackTipHandler);
    }
    private void OnDestroy()
    {
        EventManager.OnChangeMotionHandler.RemoveEventHandler(OnChangeMotionHandler);
        EventManager.OnChangeGainPanelMotionHandler.RemoveEventHandler(OnChangeGainPanelMotionHandler);
        EventManager.OnAssetLackTip.RemoveEventHandler(OnAssetLackTipHandler);
    }
    private void Start()
    {
        // Each object is switched on and then off once, so any Awake on it has run, and all of
        // them end up hidden.
        foreach (GameObject item in registerList)
        {
            item.SetActive(true);
            item.SetActive(false);
        }

        FirstJump();
    }

    private void FirstJump()
    {
        // A nonzero "first" value means the first-login guide is past; UIMainPanel triggers that
        // guide only while the value is 0.
        if (PlayerPrefs.GetInt("first", 0) != 0)
        {
            ChangeUIScene();
        }
    }
    public void ChangeUIScene()
    {
    }

    void OnAssetLackTipHandler(bool isDisplay)
    {
        if (isDisplay)
        {
            btn_assetTip.gameObject.SetActive(isDisplay);
            UIRookieGuide.HandMoveing(btn_assetTip,assetTipStart, assetTipEnd);
        }
        else
        {
            btn_assetTip.gameObject.SetActive(isDisplay);
        }
    }
    public void OnChangeMotionHandler(string motionKey)
    {

        // Only OPEN and CLOSE change the scene type; any other key, such as STATIC, just fires the
        // trigger.
        if (motionKey == MotionKey.OPEN)
        {
            _sceneType = SceneType.SlotPanel;
        }
        else if (motionKey == MotionKey.CLOSE)
        {
            _sceneType = SceneType.QAPanel;
        }
        motion.SetTrigger(motionKey);
    }

    public void OnChangeGainPanelMotionHandler(string motionKey)
    {

        gainPanelMotion.SetTrigger(motionKey);


    }

}
