using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot machine: three reels that roll step by step and stop on the drawn tiles; the centre
/// tiles (Line.curCenter) are looked up in the reward table.
/// </summary>
public class SlotMachine : MonoBehaviour
{
    // False while a spin runs
    public static bool CanTouch = true;
    public Line[] lines;
    public Action<Tuple<AssetType, float>, TileType> resultEvent;

    private void Start()
    {
        CanTouch = true;
        // Each reel carries the tiles of TileIndexList in its order, slot i for tile i
        foreach (var line in lines)
        {
            for (int i = 0; i < line.items.Length; i++)
            {
                var tile = line.items[i];
                tile.idx = i;
                tile.TileType = LuckyDrawCenter.TileIndexList[i];
                tile.aliasType = tile.TileType;
                tile.MoveTo(i);
            }
        }
    }

    public void DoSpin()
    {
        CanTouch = false;
        EventManager.PlayAudio.BroadCastEvent(AudioPlayType.Spin);
        StartCoroutine(Spin());
    }

    private IEnumerator Spin()
    {
        // Each reel rolls whole turns plus its drawn value; the later reels one turn more, so they
        // stop from left to right
        var draws = LuckyDrawCenter.GetDrawResults();
        var steps = new int[lines.Length];
        int maxSteps = 0;
        for (int k = 0; k < lines.Length; k++)
        {
            steps[k] = (k + 2) * lines[k].items.Length + draws[k];
            maxSteps = Mathf.Max(maxSteps, steps[k]);
        }

        for (int s = 0; s < maxSteps; s++)
        {
            for (int k = 0; k < lines.Length; k++)
            {
                // Linear while rolling, eased on the last step
                if (s < steps[k])
                    lines[k].RollCells(s < steps[k] - 1);
            }
            yield return new WaitForSeconds(Tile.MOVE_TIME);
        }
        yield return new WaitForSeconds(Tile.MOVE_TIME);

        // Lands every tile exactly on its slot before the centres are read
        var tiles = new List<Tile>();
        foreach (var line in lines)
        {
            for (int i = 0; i < line.items.Length; i++)
                line.items[i].MoveTo(i);
            tiles.Add(line.curCenter);
        }

        Tuple<AssetType, float> reward = null;
        // FindMatchRessult sorts tiles and answers at once; null when the table has no entry
        LuckyDrawCenter.FindMatchRessult(tiles, result =>
        {
            var entry = result as Tuple<float, int, string>;
            if (entry != null)
                reward = DataInitCenter.GetFloatRewardByIndex(entry.Item2);
        });
        CanTouch = true;
        resultEvent?.Invoke(reward, tiles[0].TileType);
    }
}
