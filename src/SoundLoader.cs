/*
 * Keeps, for each GameObject, a table from sound id to the AudioSource that SoundManager created
 * for it, and routes play, stop, volume and mute requests to those sources. BuildBind attaches at
 * most one loader per GameObject and registers it with SoundManager, which calls the mute methods
 * when a switch changes. OnDestroy unregisters the loader.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 依附于组件，负责音频更改的中介
/// </summary>
public class SoundLoader : MonoBehaviour, ISoundLoader 
{
    int _code;
    Dictionary<int, SoundData> _dicSoundDatas = new Dictionary<int, SoundData>();

    public static SoundLoader BuildBind(GameObject root)
    {
        SoundLoader soundLoader = root.GetComponent<SoundLoader>();

        // An existing loader was registered when it was first built, so it is returned without
        // registering again.
        if (soundLoader != null)
        {
            return soundLoader;
        }

        soundLoader = root.AddComponent<SoundLoader>();
        SoundManager.Instance.RegisterSoundLoader(soundLoader);
        return soundLoader;
    }

    public void OrderSound(int id)
    {
        // Ordering the same id twice keeps the first AudioSource instead of adding a second one.
        if (_dicSoundDatas.ContainsKey(id))
        {
            return;
        }
        SoundData soundData = SoundManager.Instance.LoadSound(id, this);
        _dicSoundDatas.Add(id, soundData);
    }

    public void Play(int id, float delay = 0)
    {
        // Unknown ids are ignored here and in Stop, while GetAudioSource throws on them.
        if (_dicSoundDatas.ContainsKey(id))
        {
            _dicSoundDatas[id].AudioSource.PlayDelayed(delay);
        }
    }

    public void Stop(int id)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            _dicSoundDatas[id].AudioSource.Stop();
        }
    }

    public void SetVolume(int id, float percent)
    {
        if (_dicSoundDatas.ContainsKey(id))
        {
            // Percent scales the configured volume: 0.5 with an original volume of 0.8 gives 0.4.
            _dicSoundDatas[id].AudioSource.volume = (percent * _dicSoundDatas[id].OriginalVolume);
        }
    }

    public void SetSoundMute(bool isMute)
    {
        foreach (var item in _dicSoundDatas.Values)
        {
            if(item.SoundType == SoundType.Sound)
            {
                item.AudioSource.mute = isMute;
            }
        }
    }

    public void SetMusicMute(bool isMute)
    {
        foreach (var item in _dicSoundDatas.Values)
        {
            if (item.SoundType == SoundType.Music)
            {
                item.AudioSource.mute = isMute;
            }
        }
    }

    public AudioSource GetAudioSource(int id)
    {
        if(_dicSoundDatas.ContainsKey(id))
        {
            return _dicSoundDatas[id].AudioSource;
        }
        throw new System.Exception("音效数据中找不到id:" + id + "的条目");
    }

    void OnDestroy()
    {
        SoundManager.Instance.RecycleSoundLoader(this);
    }

    /// <summary>
    /// 清楚声音数据
    /// </summary>
    /// <param name="soundId"></param>
    public void ClearSoundData(int soundId)
    {
        if (!_dicSoundDatas.ContainsKey(soundId))
        {
            return;
        }
        var soundData = _dicSoundDatas[soundId];
        // The entry is removed before its AudioSource component is destroyed, so later calls with
        // this id become no-ops.
        _dicSoundDatas.Remove(soundId);
        Destroy(soundData.AudioSource);
    }
}
