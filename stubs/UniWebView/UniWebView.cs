// Stands in for the UniWebView plug-in (a native web view): it loads nothing, logs the page it shows and keeps its address for the host.
using System;
using System.Collections;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
    [SerializeField] Rect frame;
    [SerializeField] string url;
    [SerializeField] bool shown;

    public Rect Frame { get { return frame; } set { frame = value; } }
    public string Url => url;
    // Stand-in: true once Show was called.
    public bool Shown => shown;

    public void Load(string url)
    {
        this.url = url;
    }

    // The completion runs when the transition is over, after duration seconds.
    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration, Action completionHandler)
    {
        shown = true;
        Debug.Log("UniWebView shows " + url + " in " + frame);
        if (completionHandler != null) StartCoroutine(AfterTransition(duration, completionHandler));
    }

    IEnumerator AfterTransition(float duration, Action completionHandler)
    {
        yield return new WaitForSeconds(duration);
        completionHandler();
    }
}
