using UnityEngine;
using ByteDance.Union;
/// <summary>
/// Show and close of a template ad; type as in ExpressAdListener: 0 feed, 1 banner, 2 interstitial.
/// </summary>
public sealed class ExpressAdInteractionListener : IExpressAdInteractionListener
{
    private Example example;

    private int type;
    public ExpressAdInteractionListener(Example example, int type)
    {
        this.example = example;
        this.type = type;
    }
    public void OnAdShow(ExpressAd ad)
    {
        Debug.Log("express OnAdShow,type:" + type);
        example.information.text = "express OnAdShow,type:" + type;
    }
    public void OnAdClose(ExpressAd ad)
    {
        Debug.Log("express OnAdClose,type:" + type);
        example.information.text = "express OnAdClose,type:" + type;
    }
}
public sealed class AppDownloadListener : IAppDownloadListener
{
    private Example example;
    public AppDownloadListener(Example example)
    {
        this.example = example;
    }
    public void OnIdle()
    {
        Debug.Log("download OnIdle");
    }
}
/// <summary>
/// Nothing plays a full-screen video yet, so there are no callbacks to handle.
/// </summary>
public sealed class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener
{
    private Example example;
    public FullScreenAdInteractionListener(Example example)
    {
        this.example = example;
    }
}
