/*
 * Holds the slot reward tables, which the static constructor loads from DataInitCenter.
 * FindMatchRessult turns three tiles into alias types, orders them, and looks up the reward keyed
 * by the three aliases in order. GetDrawResults supplies three random indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主要用于存储仅有的几种能领钱的可能性
/// 提高效率 
/// </summary>
public class LuckyDrawCenter
{
    /// <summary>
    /// 用于管理当前三个牌子 精灵对应的Index
    /// </summary>
    public static TileType[] TileIndexList;
    /// <summary>
    /// 存储的是十组可以获取红包、红豆、金蛋、钻石、卡片的数据字典
    /// </summary>
    public static Dictionary<Tuple<TileType, TileType, TileType>, Tuple<float,int, string>> rewardInfo;//只存储一些可能性
    public static Dictionary<int, SlotRewardData> rewardMap;

    //载入所有静态变量
    static LuckyDrawCenter ()
    {
        TileIndexList =  DataInitCenter.InitTileList();
        rewardInfo =  DataInitCenter.InitSlotData();
        rewardMap =  DataInitCenter.InitSlotRewardData();
    }
    /// <summary>
    /// 获取当前可能性后面应该得到的是什么
    /// </summary>
    /// <param name="t1"></param>
    /// <param name="t2"></param>
    /// <param name="t3"></param>
    /// <returns></returns>
    public static Tuple<float,int,string> GetRewardInfoByCondition(TileType t1,TileType t2, TileType t3)
    {
        // Tuple compares by value, so a fresh key with the same three types in the same order
        // finds the entry; (A,B,C) and (B,A,C) are different keys. A miss returns null.
        Tuple<TileType, TileType, TileType> key = new Tuple<TileType, TileType, TileType>(t1, t2, t3);
        Tuple<float,int, string> info = null;
        rewardInfo.TryGetValue(key, out info);//返回对应的值               
        return info;
    }
    /// <summary>
    /// 排序 把一样的放在一兑 并按照红包>红豆>其余进行排序
    /// </summary>
    /// <param name="prev"></param>
    /// <param name="nxt"></param>
    /// <returns></returns>
    public static int Sort(Tile prev, Tile nxt)//对某种元素的类型进行处理
    {
        // Pairs that involve a pack alias are ordered ascending by the enum's integer value; two
        // non-pack aliases compare as equal.
        if (prev.aliasType == nxt.aliasType)
            return 0;//如果代表的类型是相同的 则返回0 表示不交换位置
        //这几种都算作 透明的牌子
        else if (prev.aliasType == TileType.BigRedPack || nxt.aliasType == TileType.BigRedPack
            ||prev.aliasType == TileType.SmallReadPack || nxt.aliasType == TileType.SmallReadPack)
        {
            //这样整个列表第一项就是 金色钱包 （从大到小排序)
            if ((int)prev.aliasType - (int)nxt.aliasType >= 0)//红色钱包>红色红豆>其余的东西
                return 1;
            else
                return -1;
        }
        else
            return 0;
    }
    /// <summary>
    /// 用枚举排序找到最大值 枚举大的
    /// </summary>
    /// <param name="tiles"></param>
    /// <returns></returns>
    public static TilePriority FindMaxPriority(List<Tile> tiles)
    {
        TilePriority curPirority = TilePriority.Other;
        for (int i = 0; i < tiles.Count; i++)
        {
            var other = GetTilePriority(tiles[i]);
            // The current value is replaced when it compares greater, so the lowest-valued
            // priority wins; an empty list yields Other.
            if (curPirority.CompareTo(other) == 1)//用枚举判断大小
                curPirority = other;
        }
        return curPirority;
    }
    /// <summary>
    /// 获取优先级
    /// </summary>
    /// <param name="tile"></param>
    /// <returns></returns>
    public static TilePriority GetTilePriority(Tile tile)
    {
        return GetTilePriority(tile.TileType);
    }
    public static TilePriority GetTilePriority(TileType type)
    {
        switch (type)
        {            
            case TileType.BigRedPack:return TilePriority.BigRedPack;
            case TileType.SmallReadPack:return TilePriority.SmallReadPack;
            default:return TilePriority.Other;
        }
    }
    /// <summary>
    /// 给定了一个不是 当前出现 概率次数最高的牌子的类型
    /// </summary>
    /// <returns></returns>
    public static List<int> GetDrawResults()
    {
        var drawResults = new List<int>();
        // Each value is a random integer below the bound taken mod 9, giving 0–8. Smaller bounds
        // skew the result: below 50, remainders 0–4 occur six times and 5–8 five times.
        drawResults.Add(UnityEngine.Random.Range(0, 100) % 9);
        drawResults.Add(UnityEngine.Random.Range(0, 75) % 9);
        drawResults.Add(UnityEngine.Random.Range(0, 50) % 9);
        return drawResults;
    }
    public static bool CanSlot()
    {
        return true;
    }
    public static void FindMatchRessult(List<Tile> tiles,Action<object> endEvent)
    {
        //遍历一遍将透明的恢复
        foreach (var item in tiles)
            item.aliasType = item.TileType;

        Tile SubFindMatch(List<Tile> list,TileType tar)
        {
            return list.Find(k => k.TileType == tar);
        }

        bool CheckRepeat3(List<Tile> list)
        {
            // This reads the first three entries, so tiles must hold at least three.
            return list[0].TileType == list[1].TileType && list[0].TileType == list[2].TileType;
        }

        //遍历一遍进行查找
        Tile bigPackCell = SubFindMatch(tiles,TileType.BigRedPack);
        Tile smallPackCell = SubFindMatch(tiles, TileType.SmallReadPack);

        // Three identical tiles keep their own types. Otherwise, when a pack tile is present,
        // non-pack tiles become Other and the caller's list is sorted in place. For example,
        // BigRedPack, X, X gives BigRedPack, Other, Other.
        if(!CheckRepeat3(tiles))
        {
            if (bigPackCell != null || smallPackCell !=null)//如有其中之一 则进行赋值找到最小牌子
            {
                foreach(var item in tiles)//从最后结果进行回看代表的伪装东西
                {
                    item.aliasType = item.TileType;//记录此时用此牌子代表后 最后表现出来的东西
                    if(item.TileType != TileType.BigRedPack && item.TileType != TileType.SmallReadPack)
                        item.aliasType = TileType.Other;
                }
                tiles.Sort(Sort);//用整理好的牌子赋值
            }
            
        }


        // A combination with no entry passes null to endEvent.
        var result = GetRewardInfoByCondition(tiles[0].aliasType, tiles[1].aliasType, tiles[2].aliasType);
        endEvent(result);
        //通过 result 查询对应赢得的物品 存储到数据管理中心去
    }
}
