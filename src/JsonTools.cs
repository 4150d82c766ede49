/*
 * Turns JSON text into objects with Newtonsoft's JsonConvert and objects into JSON with Unity's
 * JsonUtility, the pair RegeditTools uses for stored records.
 */
using Newtonsoft.Json;
using UnityEngine;

public static class JsonTools
{

    /// <summary>
    /// 读取不带空格的json数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="jsonObj"></param>
    /// <returns></returns>
    public static T ReadObject<T>(string jsonObj)
    {
        var info = JsonConvert.DeserializeObject<T>(jsonObj);
        return info;
    }
    public static string WriteObject<T>(T jsonObj)
    {
        return JsonUtility.ToJson(jsonObj);
    }


}
