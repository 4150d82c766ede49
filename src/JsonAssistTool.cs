using System.Collections.Generic;
using UnityEngine;


public static class JsonAssistTool
{
    /// <summary>
    /// 将Json数组字符串转换为object能使用的形式
    /// </summary>
    /// <param name="Json"></param>
    /// <returns></returns>
    public static string GetJsonList(string json)
    {
        return "{\"list\":" + json + "}";
    }
}

[System.Serializable]
/// <summary>
/// 转化list list使用时会因为无法序列化而报错
/// </summary>
/// <typeparam name="T"></typeparam>
public class JsonList<T>
{
    public List<T> list;
}
