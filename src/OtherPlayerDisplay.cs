/*
 * Fills a fake reward ticker with a random name, head, amount and multiplier. It refreshes every 5
 * to 14 seconds for as long as the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OtherPlayerDisplay : MonoBehaviour
{
    public Image img_head;
    public Text tx_name;
    public Text tx_money;
    public Text tx_ratio;
    private void OnEnable()
    {
        StartCoroutine(RandomDisplayRewardInfo());
    }

    IEnumerator RandomDisplayRewardInfo()
    {
        while (true)
        {
            SetRewardInfo();
            // The int overload excludes the upper bound, so delays are whole seconds from 5 to 14.
            var delay = Random.Range(5, 15);
            yield return new WaitForSeconds(delay);
        }
    }
    void SetRewardInfo ()
    {
        // Amounts run from 600 to 2999 and multipliers are 2 or 3.
        var _money = Random.Range(600, 3000);
        var _ratio = Random.Range(2, 4);
        tx_money.text = _money.ToString();
        tx_ratio.text = $"倍数X{_ratio}";
        MonoSingleton<PlayerInfoCenter>.Instance.SetRandomNameAndSprite(tx_name, img_head);

    }
}
