/*
 * Holds background and effect volume levels. Assigning BgSize or EffectSize stores the value and
 * then calls SetBgAudioSize or SetEffectAudioSize; writing the public fields directly skips those
 * calls.
 */
using UnityEngine;

public class LocalAudioInfo
{
    //背景音量
    public float bgAudioSize;
    //音效大小
    public float effectAudioSize;

    public float BgSize
    {
        get
        {
            return bgAudioSize;
        }
        set
        {
            this.bgAudioSize = value;
            SetBgAudioSize();
        }
    }

    public float EffectSize
    {
        get
        {
            return effectAudioSize;
        }
        set
        {
             this.effectAudioSize = value;
            this.SetEffectAudioSize();
        }
    }

    public void SetBgAudioSize()
    {
        
    }
    
    public void SetEffectAudioSize()
    {

    }
}
