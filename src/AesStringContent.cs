/*
 * Serializes a request body by AES-encrypting the object's Json and encoding the resulting text
 * with the given encoding, UTF-8 by default. The base constructor calls ContentSerialize, which
 * refreshes the AES helper, adds the AppData header and logs every header before encrypting.
 */
using System.Text;
using CI.HttpClient;
using Newtonsoft.Json;
using UnityEngine;

public class AesStringContent<T> : HttpContent<T> where T : IObjectToJson
{
    public const string DEFAULT_MEDIA_TYPE = "application/json";

    public AesStringContent(T content) : this(content, Encoding.UTF8)
    {
    }

    public AesStringContent(T content, Encoding encoding) : base(content, encoding, DEFAULT_MEDIA_TYPE) { }

    protected override byte[] ContentSerialize(Encoding encoding, IObjectToJson content)
    {
        AESHelper.AfreshAesEncrypt();
        // Headers already exists at this point because the base constructor creates it before
        // serializing.
        AppentDevice();

        string resultStr = AESHelper.Encrypt(content.Json);

        foreach (var item in Headers)
        {
            DebugTools.Debug_ResLoad("", item.Key + " : " + item.Value);
        }
        return encoding.GetBytes(resultStr);
    }

    //追加特定的头
    public void AppentHeads(string key, string value)
    {
        Headers.Add(key, value);
    }

    //添加设备型号信息
    public void AppentDevice()
    {
        AppentHeads("AppData",AESHelper.appData);
    }
}
