/*
 * Draws a polyline of cyan two-point segments, one for each child LineRenderer; Start collects and
 * styles them, and SetVisible toggles them all.
 */
using UnityEngine;

/// <summary>
/// 高亮显示类
/// </summary>
public class HighlightLine : MonoBehaviour
{
    public int total = 5;
    public Vector3[] path;
    public LineRenderer[] lineRenderers;
    void Start()
    {
        lineRenderers = GetComponentsInChildren<LineRenderer>();

        foreach (var line in lineRenderers)
        {
            line.startWidth = 0.02f;
            line.positionCount = 2;
            line.SetColors(Color.cyan, Color.cyan);
        }
    }
    //画直线
    public void DrawLines()
    {
        // Renderer i spans path[i] to path[i+1], so path needs one more point than there are
        // renderers, and Start must run first.
        for (int i = 0; i < lineRenderers.Length; ++i)
        {
            var line = lineRenderers[i];
            line.enabled = true;
            line.SetPosition(0, path[i]);
            line.SetPosition(1, path[i + 1]);
        }
    }
    //设置可见性
    public void SetVisible(bool on)
    {
        foreach (var line in lineRenderers)
        {
            line.enabled = on;
        }
    }


}
