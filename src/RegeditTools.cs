using Newtonsoft.Json;
using UnityEngine;


/// <summary>
/// 将本地数据//管理工具
/// </summary>
public class RegeditTools
{
    /// <summary>
    /// 根据key值读取对应的PlayerPrefs 并返回 类 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    public static T ReadObjectByKey<T>(string key)
    {
        // A missing key returns default(T), which callers treat as the signal to build new data.
        string json = PlayerPrefs.GetString(key, RegeditString.NULL);
        if (json == "NULL")
        {
            return default(T);
        }
        return JsonTools.ReadObject<T>(json);
    }
    /// <summary>
    /// The type argument is not used. This overload reads the same way as the one above.
    /// </summary>
    public static T ReadObjectByKey<T>(string key, string type)
    {
        string json = PlayerPrefs.GetString(key, RegeditString.NULL);
        if (json == "NULL")
        {
            return default(T);
        }
        return JsonTools.ReadObject<T>(json);
    }

    /// <summary>
    /// 通过保存的key来写数据 写入的其实是该类的json字符串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public static void WriteObjectByKey<T>(string key, T obj)
    {
        // Overwrites the whole value under key.
        string json = JsonTools.WriteObject(obj);
        PlayerPrefs.SetString(key, json);
    }


}
