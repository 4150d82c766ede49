/*
 * Picks reward amounts and the popup type from the saved progress, where the level is
 * CurCustomsPass plus one.
 */
using UnityEngine;

public class PackGainConfig
{
    public static float GainMoney()
    {
        var curGainNumber = MonoSingleton<RegeditDataCenter>.Instance.asset.Golds;
        var curLevel = MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + 1;
        // Level 1 draws 1–2, levels up to 9 draw 1–5, and level 10 draws 1–18. Later levels depend
        // on Golds: 11–19 gives 0.5–2, 20–98 gives 0.2–0.5, and anything else gives 0.01.
        if (curLevel == 1)
        {
            return Random.Range(1f, 2f);
        }
        else if (curLevel <= 9)
        {
            return Random.Range(1f, 5f);
        }
        else if (curLevel == 10)
        {
            return Random.Range(1f, 18f);
        }
        else
        {
            if (curGainNumber > 10 && curGainNumber < 20)
            {
                return Random.Range(0.5f, 2f);
            }
            else if (curGainNumber >= 20 && curGainNumber < 99)
            {
                return Random.Range(0.2f, 0.5f);
            }
            else
                return 0.01f;
        }
    }
    /// <summary>
    /// 各种配置单一 双重
    /// </summary>
    public static QAPopState IsSingleType()
    {
        var curLevel = MonoSingleton<RegeditDataCenter>.Instance.asset.CurCustomsPass + 1;
        if (curLevel <= 10)
            return QAPopState.PopSinglePack;
        else
        {         
            // From level 11 on, even levels give a double pack and odd levels a single one.
            if (curLevel % 2 == 0)
                return QAPopState.PopDoublePack;
            else
                return QAPopState.PopSinglePack;
        }
    }
    /// <summary>
    /// 领取红豆
    /// </summary>
    /// <returns></returns>
    public static int GainGoldbean()
    {
        // The integer Range excludes its upper bound, so this returns 59 to 99.
        return Random.Range(59, 100);
    }
}
