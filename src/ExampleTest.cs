/*
 * On start, this posts a JSON object wrapped in AES string content, fetches a time server, prints
 * a big-integer calculation, and round-trips a string through RSA encryption and decryption.
 * testPost turns itself into JSON through JsonTools.WriteObject. URL_Table reads the service
 * endpoint from an environment variable, with a fallback.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using System.Numerics;
using static JsonTools;
using CI.HttpClient;

public class ExampleTest : MonoBehaviour
{
    private void Start()
    {
        Post();
        var bigInt = BigInteger.Parse("1000000000000000000000000000000000000000000");
        // BigInteger keeps 10^42 × 55000000 − 25 (about 5.5×10^49) exact, far beyond any built-in
        // numeric range.
        DebugTools.Debug_Print("", bigInt * 55000000 - 25);
        var name_en = RSA.RasEncrypt("123456");
        DebugTools.Debug_Print("", "公钥加密 : " + name_en);
        DebugTools.Debug_Print("", "私钥解密 : " + RSA.RsaDecrypt(name_en));
    }
    //异步主线程Get请求
    public void Get()
    {
        HttpClient httpClient = new HttpClient();
        httpClient.Get(new Uri("http://httpbin.org/get"), HttpCompletionOption.AllResponseContent, r => {
            r.ReadAsByteArray();
        });
    }
    //异步主线程Post请求
    public void Post() {
        HttpClient httpClient = new HttpClient();
        var postContent = new AesStringContent<testPost>(new testPost { info = "hello" });
        // The client takes the headers the AES content builds, and they must be set before Post so
        // they go with the request.
        httpClient.Headers = postContent.Headers;
        httpClient.Post(URL_Table.ts, postContent, r =>
        {
            var result = MessageTemplate.MessageDecrypt<MessageTemplate>(r.ReadAsString());
            DebugTools.Debug_ResLoad("", "读取到的对象数据 : " + result.data);
        }, null);
        // The built-in time URL is used when TIME_SERVER_URL is unset, and the reply is only
        // printed.
        httpClient.Get(Environment.GetEnvironmentVariable("TIME_SERVER_URL") ?? "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1", r => DebugTools.Debug_Print("", "读取时间戳 : " + r.ReadAsString()));
    }
}
//测试固定格式
[Serializable]
public class testPost : IObjectToJson
{
    public string info;

    /// <summary>
    /// The JSON is built anew on each read, not cached.
    /// </summary>
    public string Json => SerializableToJson();

    public string SerializableToJson()
    {
        return WriteObject(this);
    }
}
public class URL_Table
{
    /// <summary>
    /// The variable is read on every access, so a change to it affects later requests.
    /// </summary>
    public static string ts => Environment.GetEnvironmentVariable("SERVICE_TIME_URL") ?? "http://203.0.113.10:20000/game/servicetime";
}
//测试自定义协程
public class TestCrotine : CustomYieldInstruction
{
    public override bool keepWaiting { get; }
}
