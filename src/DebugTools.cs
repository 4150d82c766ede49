/*
 * Static string extension helpers for categorized logging, with a nested table of hex color codes
 * and ColorStr, which builds a Unity rich-text color format string.
 */
using UnityEngine;
/// <summary>
/// 在Log信息前缀增加颜色
/// </summary>
public static class DebugTools
{
    /// <summary>
    /// Hex colors in #RRGGBB form, used as arguments to ColorStr.
    /// </summary>
    class ColorTable
    {
        public const string DeepSkyBlue = "#00BFFF";
        public const string Lime = "#00FF00";
    }
   
    
    /// <summary>
    /// The result keeps a {0} placeholder for a later string.Format; ColorStr(ColorTable.Lime)
    /// gives "&lt;color=#00FF00&gt;{0}&lt;/color&gt;", and formatting "hi" into it gives
    /// "&lt;color=#00FF00&gt;hi&lt;/color&gt;".
    /// </summary>
    public static string ColorStr(string color)
    {
        return string.Format("{0}{1}{2}", "<color=", color, ">{0}</color>");
    }

    public static void Debug_Red(this string de, string logStr)
    {
    }

    public static void Debug_Red(this string de, float value)
    {
      
    }

    public static void Debug_Red(this string de, int value)
    {
    }

    public static void Debug_SDK(this string de, string logStr)
    {
    }

    public static void Debug_SDK(this string de, object logStr)
    {
      
    }

    public static void Debug_ResLoad(this string de, string logStr)
    {
     
    }

    public static void Debug_ResLoad(this string de, object logStr)
    {
     
    }

    public static void Debug_Print(this string de, string logStr)
    {
      
    }

    public static void Debug_Print(this string de, object logStr)
    {
    }

    public static void DebugClear(this string de)
    {
    }
}
