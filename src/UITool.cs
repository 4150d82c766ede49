using DG.Tweening;
using UnityEngine;

public class UITool
{
    /// <summary>
    /// Shows or hides a panel as the panels' own SetVisiable do: active state plus a 0.3 s scale.
    /// </summary>
    public static void SetVisiable(GameObject go, bool isActive)
    {
        go.SetActive(isActive);
        int value = isActive ? 1 : 0;
        go.transform.DOScale(value, 0.3f);
    }
}
