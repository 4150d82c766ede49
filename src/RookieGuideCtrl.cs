/*
 * Holds the inspector references for two guide steps, entering the draw page and starting the
 * draw. Each step has a panel, a mask hole, a hand icon, start and end points and a button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RookieGuideCtrl : MonoBehaviour
{
    //首界面挖空坑相关属性
    [Header("引导进入抽奖界面")]
    public GameObject firstAsk;
    public RectTransform hole_changePage;
    public Image img_guideIcon_first;
    public Transform trans_first_start;
    public Transform trans_first_end;
    public Button btn_enterSlot;



    //转盘界面挖坑相关属性
    [Header("开始抽奖")]
    public GameObject slot;
    public RectTransform hole_slotPage;
    public Image img_guideIcon_slot;
    public Transform trans_sloat_start;
    public Transform trans_slot_end;
    public Button btn_slot;
}
