using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.Networking;
using System;

/// <summary>
/// 客服端网络通信工具类
/// </summary>
public class Network : MonoSingleton<Network>
{
    public Sprite weChat;
    /// <summary>
    /// 微信头像是否拉取完成
    /// </summary>
    public bool downLoadHeadImageFinish = false;
    /// <summary>
    /// Get请求
    /// </summary>
    /// <typeparam name="T">返回的Json数据的映射结构/类名称</typeparam>
    /// <param name="url">URL</param>
    /// <param name="executeAct">后续执行的事件（一般用于显示）</param>
    public void Get<T>(string url, Action<T> executeAct)
    {
        StartCoroutine(SendGet<T>(url, executeAct));
    }

    /// <summary>
    /// On HTTP or network error only the error is logged and executeAct is never invoked, so
    /// callers get no callback on failure.
    /// </summary>
    IEnumerator SendGet<T>(string url, Action<T> executeAct)
    {
        var webRequest = UnityWebRequest.Get(url);
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            Debug.Log(webRequest.error);
        }
        else
        {
            var msg = webRequest.downloadHandler.text;
            Debug.LogError("msg : " + msg);
            // The callback receives the body already deserialized into T.
            executeAct?.Invoke(JsonTools.ReadObject<T>(msg));//调用事件将数据反序列化以后的数据传递过去
        }
        webRequest.Dispose();
    }
    public void DownloadImg(string url)
    {
        StartCoroutine(DownloadImage(url));
    }
    /// <summary>
    /// Each successful call overwrites headImage.png in persistentDataPath, then builds the sprite.
    /// </summary>
    IEnumerator DownloadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed download keeps the saved avatar and leaves the finish flag down.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            www.Dispose();
            yield break;
        }
        Texture2D t2d = www.texture;
        www.Dispose();
        byte[] bytes = t2d.EncodeToPNG();
        File.WriteAllBytes(Application.persistentDataPath + "/headImage.png", bytes);
        Debug.Log("保存头像到手机存储:" + url);
        // Pivot (0,0) puts the sprite's origin at its bottom-left corner.
        weChat = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0, 0));
        // The flag is raised only after the sprite is assigned, so a reader polling it can use
        // weChat at once.
        downLoadHeadImageFinish = true;
    }
}
