using UnityEngine;

/// <summary>
/// Has no behaviour. Playback lives in AudioPlayManager.
/// </summary>
public class AudioManager: MonoBehaviour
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
