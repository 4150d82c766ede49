/*
 * Builds lookup tables for a three-reel slot draw and turns reward records into concrete amounts.
 * InitSlotData maps an ordered triple of tiles to a tuple whose int matches a key of
 * InitSlotRewardData, and those records hold a base amount and a spread. GetFloatRewardByData
 * scales a record's base amount by a random factor. GetFloatRewardByIndex does the same for a
 * record fetched from LuckyDrawCenter.rewardMap. Each Init method builds a new collection on every
 * call, so callers own what they get back.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

/// <summary>
/// Reward record holding a spread, a mode and candidate asset/amount pairs.
/// </summary>
public class SlotRewardData
{
    /// <summary>
    /// Fraction of the base amount by which a Float reward may vary either way; 0.5 allows anything
    /// from half to one and a half times the base.
    /// </summary>
    public float floatRange;
    public RewardType type;
    /// <summary>
    /// For Float rewards only the first pair is read, so the list must hold at least one entry.
    /// </summary>
    public List<System.Tuple<AssetType, float>> rewards;

    public SlotRewardData(float range, RewardType type, List<System.Tuple<AssetType, float>> rewards)
    {
        this.floatRange = range;
        this.type = type;
        this.rewards = rewards;
    }
}

public class DataInitCenter
{
    /// <summary>
    /// Keys are ordered, so (BigRedPack, SmallReadPack, Other) matches only that sequence and not
    /// its permutations. Tuple compares by value, so a newly built triple with the same tiles finds
    /// the entry. The int in each value, 1 to 13, is the same number used as a key in
    /// InitSlotRewardData.
    /// </summary>
    public static Dictionary<System.Tuple<TileType, TileType, TileType>, System.Tuple<float, int, string>> InitSlotData()
    {
        var dic = new Dictionary<System.Tuple<TileType, TileType, TileType>, System.Tuple<float, int, string>>();
        // Dictionary.Add throws on a repeated triple, so each combination may appear only once.
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.BigRedPack, TileType.BigRedPack, TileType.BigRedPack), new System.Tuple<float, int, string>(0.5f, 1, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.BigRedPack, TileType.BigRedPack, TileType.SmallReadPack), new System.Tuple<float, int, string>(0.4f, 2, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.BigRedPack, TileType.BigRedPack, TileType.Other), new System.Tuple<float, int, string>(0.4f, 3, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.BigRedPack, TileType.SmallReadPack, TileType.SmallReadPack), new System.Tuple<float, int, string>(0.3f, 4, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.BigRedPack, TileType.SmallReadPack, TileType.Other), new System.Tuple<float, int, string>(0.3f, 5, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.BigRedPack, TileType.Other, TileType.Other), new System.Tuple<float, int, string>(0.3f, 6, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.SmallReadPack, TileType.SmallReadPack, TileType.SmallReadPack), new System.Tuple<float, int, string>(0.2f, 7, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.SmallReadPack, TileType.SmallReadPack, TileType.Other), new System.Tuple<float, int, string>(0.5f, 8, ""));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.SmallReadPack, TileType.Other, TileType.Other), new System.Tuple<float, int, string>(0.2f, 9, ""));
        // The zero-spread entries carry display text instead of a varying amount; this first one
        // holds a {0} placeholder.
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.RewardDouble, TileType.RewardDouble, TileType.RewardDouble), new System.Tuple<float, int, string>(0f, 10, "下次奖励*{0}"));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.Energy, TileType.Energy, TileType.Energy), new System.Tuple<float, int, string>(0f, 11, "2颗能量"));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.FreeTicket, TileType.FreeTicket, TileType.FreeTicket), new System.Tuple<float, int, string>(0f, 12, "1个免除券"));
        dic.Add(new System.Tuple<TileType, TileType, TileType>(TileType.Star, TileType.Star, TileType.Star), new System.Tuple<float, int, string>(0f, 13, "随机奖励"));
        return dic;
    }

    /// <summary>
    /// Returns a new seven-element array on each call. Energy and SmallReadPack appear twice while
    /// FreeTicket and Other are absent, so picking an index uniformly yields each repeated tile
    /// twice as often as the others.
    /// </summary>
    public static TileType[] InitTileList()
    {
        var list = new TileType[]
        {
            TileType.SmallReadPack, TileType.BigRedPack, TileType.RewardDouble, TileType.Energy, TileType.Star,
            TileType.Energy, TileType.SmallReadPack
        };
        return list;
    }

    /// <summary>
    /// Every record here is of type Float with a single asset pair, so GetFloatRewardByData takes
    /// its scaling branch for all of them. Keys 10 to 13 have zero spread, so their amounts come
    /// back unchanged.
    /// </summary>
    public static Dictionary<int, SlotRewardData> InitSlotRewardData()
    {
        var dic = new Dictionary<int, SlotRewardData>();
        dic.Add(1, new SlotRewardData(0.5f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 320) }));
        dic.Add(2, new SlotRewardData(0.4f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 20) }));
        dic.Add(3, new SlotRewardData(0.4f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 16) }));
        dic.Add(4, new SlotRewardData(0.3f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 16) }));
        dic.Add(5, new SlotRewardData(0.3f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 12) }));
        dic.Add(6, new SlotRewardData(0.3f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 8) }));
        dic.Add(7, new SlotRewardData(0.2f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 120) }));
        dic.Add(8, new SlotRewardData(0.2f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 6) }));
        dic.Add(9, new SlotRewardData(0.2f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Gold, 2) }));
        dic.Add(10, new SlotRewardData(0.0f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.DoubleBuff, 2) }));
        dic.Add(11, new SlotRewardData(0.0f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Energy, 2) }));
        dic.Add(12, new SlotRewardData(0.0f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.FreeTicket, 1) }));
        dic.Add(13, new SlotRewardData(0.0f, RewardType.Float, new List<System.Tuple<AssetType, float>>() { new System.Tuple<AssetType, float>(AssetType.Star, 2) }));
        return dic;
    }

    public static System.Tuple<AssetType, float> GetFloatRewardByIndex(int index)
    {
        var reward = GetFloatRewardByData(LuckyDrawCenter.rewardMap[index]);
        return reward;
    }

    /// <summary>
    /// For key 1 (Gold 320, spread 0.5), floatrange falls in [-0.5, 0.5], since the float overload
    /// of Random.Range includes both ends. A draw of 0.25 gives 320 + 320 * 0.25 = 400, and the
    /// full span is 160 to 480.
    /// </summary>
    public static System.Tuple<AssetType, float> GetFloatRewardByData(SlotRewardData data)
    {
        Random.Range(0, 10);
        var floatrange = Random.Range(-data.floatRange, data.floatRange);
        if (data.type == RewardType.Float)
        {
            // With zero spread the factor is 0 and the base amount is returned as is.
            var amount = data.rewards[0].Item2 + data.rewards[0].Item2 * floatrange;
            return new System.Tuple<AssetType, float>(data.rewards[0].Item1, amount);
        }
        else
        {
            // The integer overload of Random.Range excludes its upper bound, so every entry has an
            // equal chance; an empty list makes the indexer throw.
            return data.rewards[Random.Range(0, data.rewards.Count)];
        }
    }

    /// <summary>
    /// Shared static table keyed by TileType; each string holds a {0} placeholder to be filled when
    /// formatting.
    /// </summary>
    public static Dictionary<TileType, string> assetTypeRewardDesc = new Dictionary<TileType, string>()
    {
        { TileType.Energy, "{0}课能量" },
        { TileType.FreeTicket, "{0}个免除券" },
        { TileType.RewardDouble, "下次奖励翻倍{0}" },
    };
}
