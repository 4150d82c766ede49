/*
 * Fires an interstitial ad when the player has been idle too long. Checking starts 10 seconds
 * after Start, and only on mobile or when IsEditorOpen is set. Update treats mouse clicks in the
 * editor and touches on mobile as activity. Once the idle gap passes the limit, it shows the ad,
 * pauses checking, and turns it back on 5 seconds later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class LongTimeNoOperation : MonoBehaviour
{
    [Header("编辑器是否开启检测")]
    public bool IsEditorOpen;

    /// <summary>
    /// Idle limit in seconds; with the default 60, a player idle for 61 seconds triggers an ad.
    /// </summary>
    public float maxTimeOffset = 60;
    /// <summary>
    /// Time.time of the last input seen, or of the last reset.
    /// </summary>
    public float lasterTime;
    public bool isOpenCheck;
    public float offsetTime;

    void Awake()
    {
    }
    void Start()
    {
        Invoke("OpenCheck", 10);
    }

    public void OpenCheck()
    {
        // Resetting here means idle time is counted from the moment checking turns on, not from
        // scene start.
        lasterTime = Time.time;
        if (Application.isMobilePlatform)
        {
            isOpenCheck = true;

            
            return;
        }

        if (IsEditorOpen)
        {
            isOpenCheck = true;  
            return;
        }  

        isOpenCheck = false;

    }

    public void CloseCheck()
    {
        isOpenCheck = false;
    }

    private void Update()
    {
        if (!isOpenCheck)
        {
            return;
        }

        float frameTime = Time.time;

        if (Application.isEditor)
        {
            if(Input.GetMouseButtonDown(0))
            {
                lasterTime = frameTime;
            }
        }
        else
        {
            if(Application.isMobilePlatform)
            {
                if(Input.touchCount > 0)
                lasterTime = frameTime;       
            }
        }        

        // Abs keeps the gap positive.
        offsetTime = Mathf.Abs(frameTime - lasterTime);

        if(offsetTime > maxTimeOffset)
        {
            Debug.LogError("长时间无操作 ShowExpressInterstitialAd");
    
            StartCoroutine(Example.Instance.ShowExpressInterstitialAd());
            lasterTime = frameTime;
            // The 5-second re-enable stops the ad from firing again on the very next frames.
            CloseCheck();
            Invoke("OpenCheck",5);
        }
    }
}
