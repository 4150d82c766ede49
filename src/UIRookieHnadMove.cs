using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIRookieHnadMove : MonoBehaviour
{

    public Transform pos;
    public Image hand;

    private void Start()
    {
        // Moves to the world position of pos, wherever the hand's parent is.
        hand.transform.DOMove(pos.position, 1.0f).SetEase(Ease.Linear).SetLoops(100);
    }
}
