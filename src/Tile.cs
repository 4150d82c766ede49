using DG.Tweening;
using UnityEngine;

/// <summary>
/// A tile of a reel (Line). Slot k sits at local y = k * CELL_HEIGHT, so a higher slot is higher
/// on the reel; slots 0..6 hold the seven tiles and 7 is the hidden one above them.
/// </summary>
public class Tile : MonoBehaviour
{
    public const float CELL_HEIGHT = 100f;
    // One roll step's move
    public const float MOVE_TIME = 0.05f;

    public int idx;
    public TileType TileType;
    // What the tile counts as in a match (LuckyDrawCenter)
    public TileType aliasType;
    private Tween _tween;

    /// <summary>
    /// Places the tile at the slot at once, stopping any move under way.
    /// </summary>
    public void MoveTo(int slot)
    {
        StopTween();
        transform.localPosition = SlotPosition(slot);
    }

    public void TweenMoveTo(int slot, bool isLinear)
    {
        StopTween();
        _tween = transform.DOLocalMove(SlotPosition(slot), MOVE_TIME).SetEase(isLinear ? Ease.Linear : Ease.OutQuad);
    }

    private void StopTween()
    {
        if (_tween != null)
        {
            _tween.Kill();
            _tween = null;
        }
    }

    private Vector3 SlotPosition(int slot)
    {
        var pos = transform.localPosition;
        return new Vector3(pos.x, slot * CELL_HEIGHT, pos.z);
    }
}
