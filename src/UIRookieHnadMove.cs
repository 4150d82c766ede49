using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIRookieHnadMove : MonoBehaviour
{

    public Transform pos;
    public Image hand;

    private void Start()
    {
        // Moves to a world position through a local move, so both match only when the parent is at
        // the origin with no scale or rotation.
        hand.transform.DOLocalMove(pos.position, 1.0f).SetEase(Ease.Linear).SetLoops(100);
    }
}
