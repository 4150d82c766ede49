using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty Start and Update; the component currently does nothing.
/// </summary>
public class CustomToggle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
