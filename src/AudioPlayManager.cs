/*
 * Plays game audio on three AudioSources: a looping background source on this GameObject and two
 * child sources for effect sounds. Start builds the sources, maps the audios list to AudioPlayType
 * values, starts the background music and subscribes to EventManager's PlayAudio and volume
 * events. Other code therefore plays sounds and changes volume by raising those events. Volume
 * changes are also written into audioLocalInfo.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
public class AudioPlayManager : MonoBehaviour
{
    // 充当分层的背景的播放器
    private AudioSource _bgAudio;
    // 充当分层的战斗音效的播放器
    private AudioSource _combatAudio;
    // 充当分层的UI音效播放器
    private AudioSource _uiAudio;

    /// <summary>
    /// Order matters: entry i becomes the clip for (AudioPlayType)i, and entry 0 is also the
    /// background music.
    /// </summary>
    public List<AudioClip> audios;

    public LocalAudioInfo audioLocalInfo;
    private AudioPlayType _curType;
    Dictionary<AudioPlayType, AudioClip> _audioDic = new Dictionary<AudioPlayType, AudioClip>();
    // Start is called before the first frame update
    protected void Start()
    {
        Init();
    }

    private void Init()
    {
        LoadAllAudio();
        _bgAudio = this.gameObject.AddComponent<AudioSource>();
        CreateAudioLayout("_combatAudio", _combatAudio);
        // The child source is fetched by name because CreateAudioLayout assigns the new component
        // only to its own parameter, which leaves this field unchanged.
        _combatAudio = this.transform.Find("_combatAudio").GetComponent<AudioSource>();
        CreateAudioLayout("_uiAudio", _uiAudio);
        _uiAudio = this.transform.Find("_uiAudio").GetComponent<AudioSource>();

        _bgAudio.loop = true;
        LoadBgMusic();

        RigisterEvents();
    }

    private void RigisterEvents()
    {
        EventManager.PlayAudio.AddEventHandler(PlayAudio);
        EventManager.OnBgVolumeChanged.AddEventHandler(ChangeBgVolume);
        EventManager.OnEffectVolumeChanged.AddEventHandler(ChangeEffectVolume);
    }

    private void ChangeBgVolume(float volume)
    {
        _bgAudio.volume = volume;
        this.audioLocalInfo.BgSize = volume;
    }

    private void ChangeEffectVolume(float volume)
    {
        _combatAudio.volume = volume;
        _uiAudio.volume = volume;
        this.audioLocalInfo.EffectSize = volume;
    }



    /// <summary>
    /// Applies the volumes held by a new LocalAudioInfo to all three sources and writes them back.
    /// It needs Init to have created the sources first.
    /// </summary>
    public void Load()
    {
        audioLocalInfo = new LocalAudioInfo();
        ChangeBgVolume(audioLocalInfo.BgSize);
        ChangeEffectVolume(audioLocalInfo.EffectSize);
    }

    public void PlayAudio(AudioPlayType type)
    {   
        AudioSource audio = null;
        AudioClip clip = null;
        // Ask, ChangeScene and ClosePanel share the UI source, while OpenPanel, Gold and Spin
        // share the other effect source, so a new sound on a source cuts off the one it was
        // playing. A listed type with no clip loaded for it throws KeyNotFoundException here.
        switch (type)
        {
            case AudioPlayType.Ask:
                audio = _uiAudio;
                clip = _audioDic[AudioPlayType.Ask];
                break;
            case AudioPlayType.ChangeScene:
                audio = _uiAudio;
                clip = _audioDic[AudioPlayType.ChangeScene];
                break;
            case AudioPlayType.ClosePanel:
                audio = _uiAudio;
                clip = _audioDic[AudioPlayType.ClosePanel];
                break;

            case AudioPlayType.OpenPanel:
                audio = _combatAudio;
                clip = _audioDic[AudioPlayType.OpenPanel];
                break;

            case AudioPlayType.Gold:
                audio = _combatAudio;
                clip = _audioDic[AudioPlayType.Gold];
                break;
            case AudioPlayType.Spin:
                audio = _combatAudio;
                clip = _audioDic[AudioPlayType.Spin];
                break;
            default:
                break;
        }

        // Unity's object conversion makes this skip any type that fell to the default branch.
        if (audio && clip)
        {
            audio.clip = clip;
            audio.Play();
        }
    }

    private void LoadAllAudio()
    {
        
        for (int i = 0; i < audios.Count; i++)
        {
            AudioPlayType type = (AudioPlayType)i;
            _audioDic.Add(type, audios[i]);

        }

    }
    /// <summary>
    /// 加载萌宠分层的背景音乐。包含的特点：循环播放
    /// </summary>
    private void LoadBgMusic()
    {
        _bgAudio.clip = audios[0];
       
        _bgAudio.Play();
    }

    private void CreateAudioLayout(string layoutName, AudioSource audio)
    {
        GameObject layoutObject = new GameObject(layoutName);

        audio = layoutObject.AddComponent<AudioSource>();
        audio.playOnAwake = false;
        audio.loop = false;

        layoutObject.transform.SetParent(this.transform);
    }
}
