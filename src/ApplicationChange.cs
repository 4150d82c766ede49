using UnityEngine;

/// <summary>
/// firstTime is static, so every instance shares it and it survives scene loads.
/// </summary>
public class ApplicationChange : MonoBehaviour
{
    private static bool firstTime = true;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
