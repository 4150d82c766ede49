using DG.Tweening;
using UnityEngine;

public class QuickTween
{
    /// <summary>
    /// A pulse: from, to and back to from, the whole of it in duration.
    /// </summary>
    public static void QuickScale(Transform trans, Vector3 from, Vector3 to, float duration)
    {
        trans.localScale = from;
        trans.DOScale(to, duration / 2).SetLoops(2, LoopType.Yoyo);
    }
}
