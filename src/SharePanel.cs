using System.Collections;
using System.IO;
using UnityEngine;

public class SharePanel : UIBase
{
	public readonly string mGOContent = "mGOContent";
	public readonly string mGOMask = "mGOMask";
	#region 单例相关
	/// <summary>
	/// This holds the last SharePanel that ran Awake.
	/// </summary>
	public static SharePanel Instance { get; set; }

	private void Awake()
	{
		base.Awake();

		Instance = this;
	}
	#endregion

	// Start is called before the first frame update
	private void Start()
	{
		// The install-ID request is deferred 2 s after Start. Invoke looks the method up by its
		// name string, so renaming it breaks the call silently.
		Invoke("GetApkInstallID", 2f);
	}

	private void GetApkInstallID()
	{
		WeChatComponent.Instance.GetApkInstallID();
	}

	public void ShowUI()
	{
		UITool.SetVisiable(_Get<GameObject>(mGOContent), true);
        _Get<GameObject>(mGOMask).SetActive(true);
	}
	public void HideUI()
	{
		_Get<GameObject>(mGOContent).gameObject.SetActive(false);
        _Get<GameObject>(mGOMask).SetActive(false);
	}

	private void OnClickShare()
	{
		Debug.Log("OnClickShare");
		StartCoroutine(ShareWeChatAtor());
	}

	private IEnumerator ShareWeChatAtor()
	{
		// This builds the share image only if it is not ready yet, then waits a frame at a time
		// until it is.
		if(!CodeInfo.Instance.isCreateFinish)
		{
			CodeInfo.Instance.MakeShareImage();
			yield return new WaitUntil(()=> CodeInfo.Instance.isCreateFinish);
		}

		// Both files are read from persistentDataPath. The file named by shareImageName (the full
		// picture) goes in as the image argument of WeChatShare_Image, and shareImageThName as the thumb.
		var image = ImageTool.Image2Byte(Path.Combine(Application.persistentDataPath, GlobalData.shareImageName + ".png"));
		var thumb = ImageTool.Image2Byte(Path.Combine(Application.persistentDataPath, GlobalData.shareImageThName + ".png"));

		// The share call needs both byte arrays. If either is missing, the error is logged and
		// nothing is shared.
		if(image != null && thumb != null)
		{
			Debug.Log("去分享了");
			WeChatComponent.Instance.WeChatShare_Image(0, image, thumb);
		}
		else
		{
			Debug.LogError("找不到分享的图片:" + Path.Combine(Application.persistentDataPath, GlobalData.shareImageName + ".png"));
		}
	}

	private void OnClickGetInstallID()
	{
		Debug.Log("OnClickGetInstallID");
	}
}
