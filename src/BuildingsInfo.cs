/*
 * Fills an id-to-daily-cap table for buildings 1 to 16 from PlayerPrefs keys "Build_<id>", falling
 * back to GlobalData.buildMaxCanGet. UpdateBuildInfo writes only PlayerPrefs and leaves buildDic
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingsInfo : MonoBehaviour
{


    public static string Build = "";
    //id与他的每日最大获取数量
    public Dictionary<int, int> buildDic = new Dictionary<int, int>();



    // Start is called before the first frame update
    void Start()
    {
        InitBuildInfo();
    }

    /// <summary>
    /// 初始化建筑的信息
    /// </summary>
    private void InitBuildInfo()
    {
        int maxCanGetNum = 0;
        for (int i = 1; i <= 16; i++)
        {
            maxCanGetNum = PlayerPrefs.GetInt("Build_" + i, 0);

            // A stored 0 counts as unset and takes the global default.
            if (maxCanGetNum != 0)
            {
                // Add throws on an existing key, so this fill must run only once per instance.
                buildDic.Add(i, maxCanGetNum);
            }
            else
            {
                buildDic.Add(i, GlobalData.buildMaxCanGet);
            }
        }

    }


    public void UpdateBuildInfo(int id,int nowMax)
    {
        PlayerPrefs.SetInt("Build_" + id, nowMax);
    }
}
