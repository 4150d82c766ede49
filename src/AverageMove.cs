/*
 * Holds a movement speed, an attack level and a target; SetTarget stores the target and turns
 * tracking on.
 */
using UnityEngine;

public class AverageMove : MonoBehaviour
{
    [HideInInspector]
    public float speed = 1;
    private float _screenBaseNum = 0.02f;
    private Transform target;
    public int attackLevel;
    private bool isTrack;

    public void SetTarget(Transform target)
    {
        this.target = target;
        isTrack = true;
    }
}
