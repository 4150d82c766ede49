using System;

/// <summary>
/// One day's withdraw tiers of the seven-day panel, the same fields as in UserData.
/// </summary>
[Serializable]
public class DayDiamondInfo
{
    public int[] take_money_config;
    public int[] take_num_config;
    public int[][] take_ads_config;
    public int[] taked;

    public DayDiamondInfo(int[] take_money_config, int[] take_num_config, int[][] take_ads_config, int[] taked)
    {
        this.take_money_config = take_money_config;
        this.take_num_config = take_num_config;
        this.take_ads_config = take_ads_config;
        this.taked = taked;
    }
}
