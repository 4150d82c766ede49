/*
 * Shows two kinds of tip. One is a single reused message box that hides one second after its
 * latest message; the other is floating text, a fresh copy per call that rises from a given
 * transform and is then destroyed. Handlers are registered in Awake and removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITipView : MonoBehaviour
{
    public Transform messageTrans;
    public Text tx_msg;
    public GameObject flut;
    public Transform target;
    private GlobalTimer.TimerData hideTimer;
    

    void Awake()
    {
        EventManager.OnTipMessage.AddEventHandler(OnTipMessageHandler);
        EventManager.OnTipMessageFlutter.AddEventHandler(OnTipMessageFlutterHandler);
        messageTrans.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        EventManager.OnTipMessage.RemoveEventHandler(OnTipMessageHandler);
        EventManager.OnTipMessageFlutter.RemoveEventHandler(OnTipMessageFlutterHandler);
    }

    public void OnTipMessageHandler(string msg)
    {
        // A new message cancels the previous hide timer, so it stays up for a full second.
        if (hideTimer != null)
        {
            hideTimer.Clear();
        }

        tx_msg.text = msg;
        messageTrans.gameObject.SetActive(true);
        hideTimer = GlobalTimer.Instance.AddTimer(1, () =>
        {
            messageTrans.gameObject.SetActive(false);
        });
    }

    public void OnTipMessageFlutterHandler(string msg, Transform orgin)
    {
        var go = Instantiate(flut);
        var child = go.GetComponentInChildren<Text>();
        child.text = msg;
        // Passing false keeps the prefab's local values; the world position is then moved onto the
        // origin.
        go.transform.SetParent(gameObject.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.position = orgin.transform.position;
        go.SetActive(true);
        // Rises 0.5 world units over one second, then the copy is destroyed.
        go.transform.DOMoveY(orgin.position.y + 0.5f, 1).OnComplete(() => 
        {
            Destroy(go);
        });
    }

}
