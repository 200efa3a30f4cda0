/*
 * Creates the AudioSources that every SoundLoader asks for and keeps the global sound and music
 * switches in step with them. Instance builds a persistent GameObject and runs Init, which makes a
 * persistent AudioListener, reads both switches from PlayerPrefsTools and subscribes to their
 * change events. LoadSound looks up the SoundContent for an id, loads its clip from Resources and
 * adds a configured AudioSource to the loader's GameObject, muted if its category is switched off.
 * Later switch changes walk the registered loaders and mute or unmute the matching category.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 负责测试引擎的音效管理(暂时不负责配置文件中声音条目的配置)
/// </summary>
public class SoundManager : MonoBehaviour
{
    static SoundManager _instance = null;
    static readonly object _lock = new object();
    private bool _soundIsOn;
    private bool _musicIsOn;
    public GameObject AudioListenerObj;
    List<SoundLoader> _listSoundLoader = new List<SoundLoader>();

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    // The second check inside the lock ensures that two callers who both saw null
                    // create only one manager.
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject("(Singleton)SoundManager");
                        DontDestroyOnLoad(singleton);

                        _instance = singleton.AddComponent<SoundManager>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    public bool SoundIsOn{ get { return _soundIsOn; } }

    public bool MusicIsOn { get { return _musicIsOn; } }

    void Build()
    {

    }

    void Init()
    {
        // Gives the game one AudioListener on its own persistent object, independent of any
        // camera.
        AudioListenerObj = new GameObject("AudioListener");
        AudioListenerObj.AddComponent<AudioListener>();
        DontDestroyOnLoad(AudioListenerObj);

        _soundIsOn = PlayerPrefsTools.SoundSwitchIsOn;
        _musicIsOn = PlayerPrefsTools.MusicSwitchIsOn;

        PlayerPrefsTools.ChangeSoundSwitchEvent += OnChangeSoundSwitchHandle;
        PlayerPrefsTools.ChangeMusicSwitchEvent += OnChangeMusicSwitchHandle;
    }

    public void RegisterSoundLoader(SoundLoader loader)
    {
        _listSoundLoader.Add(loader);
    }

    public SoundData LoadSound(int id, SoundLoader loader)
    {
        var soundContent = UtilsTools.FindSoundContent(id);
        return CreateSoundData(soundContent, loader.gameObject);
    }

    SoundData CreateSoundData(SoundContent content, GameObject root)
    {
        AudioClip audioClip = Resources.Load(content.AudioPath, typeof(AudioClip)) as AudioClip;

        // A wrong AudioPath fails here instead of producing a silent source.
        if(audioClip == null)
        {
            throw new System.Exception("找不到Id:" + content.Id + "的音频资源");
        }

        AudioSource audioSource = null;

        switch (content.SoundType)
        {
            case SoundType.Music:
                audioSource = CreateAudioSource(content, audioClip, root, !_musicIsOn);
                break;
            case SoundType.Sound:
                audioSource = CreateAudioSource(content, audioClip, root, !_soundIsOn);
                break;
        }

        // OriginalVolume is read back from the source, which CreateAudioSource set to
        // content.Volume.
        return new SoundData(audioSource, content.SoundType, audioSource.volume);
    }

    AudioSource CreateAudioSource(SoundContent content, AudioClip audioClip, GameObject root, bool isMute)
    {
        AudioSource audioSource = root.AddComponent<AudioSource>();
        audioSource.clip = audioClip;
        // Mute is the inverse of the switch: with music off, a Music source starts muted.
        audioSource.mute = isMute;
        audioSource.playOnAwake = content.IsPlayAwake;
        audioSource.loop = content.IsLoop;
        audioSource.volume = content.Volume;

        return audioSource;
    }

    public void RecycleSoundLoader(SoundLoader loader)
    {
        _listSoundLoader.Remove(loader);
    }

    void OnChangeMusicSwitchHandle()
    {
        // Comparing with the cached flag makes repeated events with no change do nothing.
        if (PlayerPrefsTools.MusicSwitchIsOn != _musicIsOn)
        {
            _musicIsOn = PlayerPrefsTools.MusicSwitchIsOn;
            SwitchMusic(_musicIsOn);
        }

    }

    void OnChangeSoundSwitchHandle()
    {
        if (PlayerPrefsTools.SoundSwitchIsOn != _soundIsOn)
        {
            _soundIsOn = PlayerPrefsTools.SoundSwitchIsOn;
            SwitchSound(_soundIsOn);
        }

    }

    void SwitchSound(bool isOn)
    {
        // Walks backwards so that removing a destroyed loader, which Unity's overloaded null check
        // reports as null, does not skip the next entry.
        for (int i = _listSoundLoader.Count - 1; i >= 0; i--)
        {
            if (_listSoundLoader[i] != null)
            {
                _listSoundLoader[i].SetSoundMute(!isOn);
            }
            else
            {
                _listSoundLoader.Remove(_listSoundLoader[i]);
            }
        }
    }

    void SwitchMusic(bool isOn)
    {
        for (int i = _listSoundLoader.Count -1; i >= 0; i--)
        {
            if (_listSoundLoader[i] != null)
            {
                _listSoundLoader[i].SetMusicMute(!isOn);
            }
            else
            {
                _listSoundLoader.Remove(_listSoundLoader[i]);
            }
        }
    }

    //尽量不要用这个方法
    public void LinkAudioListenerToCamera(Camera camera)
    {
        if(AudioListenerObj.transform.parent == camera.transform)
        {
            return;
        }

        // Zeroing the local position puts the listener exactly at the camera.
        AudioListenerObj.transform.SetParent(camera.transform);
        AudioListenerObj.transform.localPosition = Vector3.zero;
    }

    //尽量不要用这个方法
    public void BrokenLinkAudioListenerFormCamrea(Camera camera)
    {
        if (AudioListenerObj.transform.parent == camera.transform)
        {
            AudioListenerObj.transform.SetParent(null);
            // Once it is a root object again, it is marked persistent again, since it had been
            // parented under a scene camera.
            DontDestroyOnLoad(AudioListenerObj);
        }
    }
}
