/*
 * Caches two child Text labels by name in Awake and overwrites both in UpdateInfo, so Awake must
 * run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildLevelUpItem : MonoBehaviour
{
    Text info1;

    Text info2;

    void Awake()
    {
        info1 = transform.Find("tx_Info1").GetComponent<Text>();
        info2 = transform.Find("tx_Info2").GetComponent<Text>();
    }

    public void UpdateInfo(string str1, string str2)
    {
        info1.text = str1;
        info2.text = str2;
    }
}
