using UnityEngine;

/// <summary>
/// Ties the active state of the object's children to whether its renderer is seen by any camera;
/// the object itself stays active, so its renderer keeps getting the visibility messages.
/// </summary>
public class AutoRenderMono : MonoBehaviour
{
    private void OnBecameVisible()
    {
        Debug.LogError("可见的");
        foreach (Transform child in transform) child.gameObject.SetActive(true);
    }

    private void OnBecameInvisible()
    {
        Debug.LogError("不可见的");
        foreach (Transform child in transform) child.gameObject.SetActive(false);
    }
}
