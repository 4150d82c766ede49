using UnityEngine;

/// <summary>
/// Ties the object's active state to whether its renderer is seen by any camera.
/// </summary>
public class AutoRenderMono : MonoBehaviour
{
    private void OnBecameVisible()
    {
        Debug.LogError("可见的");
        gameObject.SetActive(true);
    }

    private void OnBecameInvisible()
    {
        Debug.LogError("不可见的");
        gameObject.SetActive(false);
    }
}
