/*
 * Builds a share image. MakeShareImage starts LoadWWW, which asks a QR-code server to encode a
 * download link carrying the stored OpenID, pulls the QR image address out of the returned HTML
 * and passes it to downLoad. downLoad fetches that image, scales it, lays it over a background
 * from Resources, shows the result in finalImage and saves it and a resized thumbnail as PNGs.
 * isCreateFinish is false while this runs and turns true when any path ends, so other code can
 * poll it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CodeInfo : MonoBehaviour
{
    public RawImage finalImage;

    string result;

    public int[] m_array;

    public static CodeInfo Instance { get; set; }

    /// <summary>
    /// Set true when a stored OpenID is present; nothing here sets it back to false.
    /// </summary>
    public bool isCreateUserIDShareImage;

    public bool isCreateFinish;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        isCreateFinish = false;
    }

    public void MakeShareImage()
    {
        StartCoroutine(LoadWWW());
    }

    IEnumerator LoadWWW() //协程
    {
        isCreateFinish = false;
        string OpenID = "";
        if (!string.IsNullOrEmpty(RegeditDataCenter.Instance.weChat.OpenID))
        {
            isCreateUserIDShareImage = true;
            OpenID = RegeditDataCenter.Instance.weChat.OpenID;
            Debug.Log("带有用户id的二维码");
        }
        else
        {
            OpenID = "";
        }

        // In the editor a fixed test id replaces any stored id, so editor images always carry it.
        if (Application.isEditor)
        {
            OpenID = "TEST_OPEN_ID";
        }

        WWW w = new WWW((System.Environment.GetEnvironmentVariable("QRCODE_SERVER_URL") ?? "https://cli.im/api/qrcode/code") + "?text=https://download.example/app.html?" + OpenID);
        yield return w;//等待读入（读入完毕前一直等待，读入完毕后往下执行）

        print(w.text);//这里返回的是网页的html等代码信息。


        // The returned page is scanned for the first "<img src=" and 12 characters past it are
        // skipped before the URL is read up to the next double quote. A failed request, or a page
        // without that tag or quote, ends the making with no image, as a failed download does.
        int tag = w.text.IndexOf("<img src=");
        string start = tag < 0 ? "" : w.text.Substring(tag + 12, w.text.Length - (tag + 12));
        if (w.error != null || start.IndexOf("\"") < 0)
        {
            print(w.error);
            isCreateFinish = true;
            yield break;
        }
        // The URL is the text before the first quote, so for a start of abc.png" alt the result is
        // abc.png.
        result = start.Substring(0, start.IndexOf("\""));
        print("-->" + result + "----<");
        
        StartCoroutine(downLoad(result));
    }

    IEnumerator downLoad(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && www.error == null)
        {
            Texture2D qrCode = www.texture;
            qrCode = ImageTool.SizeTextureBilinear(qrCode, new Vector2(128,128));
            var createTexture = ImageTool.MakeImage(ImageTool.SizeTextureBilinear(Resources.Load(GlobalData.shareImageName) as Texture2D,new Vector2(540,960)),qrCode, true);
            // A Unity object tests false when null or destroyed, so a failed composition takes the
            // else branch.
            if (createTexture)
            {
                finalImage.texture = createTexture;

                ImageTool.CopyImageByteToSDPath(GlobalData.shareImageName, createTexture.EncodeToPNG());


                //图标natave
                Texture2D mTex_TH = Resources.Load(GlobalData.shareImageThName) as Texture2D;
                mTex_TH = ImageTool.SizeTextureBilinear(mTex_TH, new Vector2(100, 100));
                ImageTool.CopyImageByteToSDPath(GlobalData.shareImageThName, mTex_TH.EncodeToPNG());

                Debug.Log("合成完成");
            }
            else
            {
                Debug.LogError("合成失败");
            }
        }
        else
        {
            print(www.error);
        }
        isCreateFinish = true;
    }
    }
