/*
 * One row of a red-pack claim record, with a description text and a name and head taken from the
 * PlayerInfoCenter tuple for a user id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackGainRecordItem : MonoBehaviour
{
    public Text tx_desc;

    public Text tx_name;

    public Text tx_money;

    public Image img_head;

    public void SetVisiable(bool isTrue)
    {
        gameObject.SetActive(isTrue);
    }

    public void SetUserInfo(int userId)
    {
        var tuple = MonoSingleton<PlayerInfoCenter>.Instance.GetInfoGroup(userId);
        img_head.sprite = tuple.Item3;
        tx_name.text = tuple.Item2;
    }
}
