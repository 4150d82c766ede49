/*
 * Runs a prize wheel. OnOpenDialView shows the panel with the dial at zero rotation, spin enabled
 * and close hidden. A spin turns the dial 11 to 16 full turns plus a random 0 to 178 degrees over
 * three seconds; when it stops, SignInAmount is zeroed, close appears, and the reward for the
 * extra angle is added to the player's assets with a tip message.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class DialPanel : MonoBehaviour
{
    public Transform dial;

    public Button btn_click;

    public Button btn_close;


    /// <summary>
    /// One entry per 45-degree sector from the zero rotation set on open; the extra angle is at
    /// most 178, so only these four sectors can be hit.
    /// </summary>
    public List<Tuple<TileType, int>> rewards = new List<Tuple<TileType, int>>
    {
        new Tuple<TileType, int>(TileType.Energy,3),
        new Tuple<TileType, int>(TileType.Star,3),
        new Tuple<TileType, int>(TileType.BigRedPack,5),
        new Tuple<TileType, int>(TileType.Star,3),
    };



    void Awake()
    {
        EventManager.OnOpenDialView.AddEventHandler(OnOpenDialViewHandler);
    }
    // Start is called before the first frame update
    void Start()
    {
        btn_click.onClick.AddListener(StartSlot);
        btn_close.onClick.AddListener(()=> { this.gameObject.SetActive(false); });
    }

    private void OnOpenDialViewHandler()
    {
        this.gameObject.SetActive(true);
        this.dial.transform.localRotation = Quaternion.identity;
        btn_click.interactable = true;
        btn_close.gameObject.SetActive(false);
    }

    private void StartSlot()
    {
        int randomValue = UnityEngine.Random.Range(0, 179);
        // Whole turns end where they began, so only randomValue picks the sector; Range(11, 17) on
        // ints gives 11 to 16 turns.
        Vector3 angle = (UnityEngine.Random.Range(11, 17) * 360 + randomValue) * Vector3.forward;
        dial.DORotate(angle, 3, RotateMode.LocalAxisAdd).OnComplete(()=>
        {
            RegeditDataCenter.Instance.gainState.SignInAmount = 0;
            btn_close.gameObject.SetActive(true);
            ExecuteReward(randomValue);
        });
        // Disabled at once so a second tap can't start another spin; only reopening the panel
        // enables it again.
        btn_click.interactable = false;
    }

    private void ExecuteReward(float angle)
    {
        // Integer division: an extra angle of 100 gives sector 2, the big red pack, adding 5 to
        // GoldenBean.
        int pos = (int)angle / 45;
        Tuple<TileType, int> result = rewards[pos];
        switch (result.Item1)
        {
            case TileType.BigRedPack:
                RegeditDataCenter.Instance.asset.GoldenBean += result.Item2;
                EventManager.OnTipMessage.BroadCastEvent("红包+"+ result.Item2 + "元");
                break;
            case TileType.Energy:
                RegeditDataCenter.Instance.asset.Enengy += result.Item2;
                EventManager.OnTipMessage.BroadCastEvent("能量+"+result.Item2);
                break;
            case TileType.Star:
                RegeditDataCenter.Instance.asset.Star += result.Item2;
                EventManager.OnTipMessage.BroadCastEvent("答题能量+"+result.Item2);
                break;
            default:
                break;
        }
    }
}
