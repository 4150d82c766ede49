/*
 * Each frame, adopts any changed screen size and reapplies it in windowed mode.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    public int width = 1080;
    public int height = 1920;

    void Update()
    {
        if (Screen.width != width || Screen.height != height)
        {
            width = Screen.width;
            height = Screen.height;
            Screen.SetResolution(width, height, false);
        }
    }
}
