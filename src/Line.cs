/*
 * A reel column of Tile items. RollCells rotates the array by one and tweens every tile to its new
 * slot, while each lookup re-sorts the tiles by their current local y, highest first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Line : MonoBehaviour
{
    public int idx;
    public Tile[] items;
    // 新滚动的东西在最上方
    public void RollCells(bool isLinear)
    {
        var list = new List<Tile>();
        var idx = 0;
        var end = 7;
        // Tiles 1–6 become indices 0–5; the old items[0] jumps to hidden slot 7, takes index 6,
        // and then all seven tween to 0–6. This needs at least 7 items, and any past 7 are
        // dropped.
        for (var i = 1; i < 7; i++)
        {
            list.Add(items[i]);
            items[i].idx = idx++;
        }

        // 原最底下的移至隐藏的部分
        for (var i = 0; i < 1; i++)
        {
            list.Add(items[i]);
            items[i].idx = idx++;
            items[i].MoveTo(end++);
        }

        items = list.ToArray();

        // Tween
        for (var i = 0; i < 7; i++) items[i].TweenMoveTo(i, isLinear);
    }
    public List<Tile> orderTils = new List<Tile>();
    public List<Tile> SortByPositionY()
    {
        var cells = items.ToList();
        cells.Sort((_prev, _nxt) => _nxt.transform.localPosition.y - _prev.transform.localPosition.y > 0 ? 1 : -1);
        orderTils = cells;
        return cells;
    }
    /// <summary>
    /// 获取当前需要投置的
    /// </summary>
    public Tile curCenter
    {
        get
        {
            // The second-highest tile by y.
            return SortByPositionY()[1];
        }
    }
    public int FindTargetPosToCenterForDistanceByType(TileType type)
    {
        var list = SortByPositionY();
        int findIndex = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (type == list[i].TileType)
            {
                findIndex = i;
                break;
            }
        }
        //这里8表示 9个元素 -1表示 index默认从0 开始
        findIndex = 8 - findIndex;
        //返回 到最后需要移动的距离
        return findIndex;
    }
}
