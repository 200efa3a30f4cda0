/*
 * Pairs an AudioSource with its sound category and its creation volume. SoundLoader.SetVolume
 * scales from that volume, and the mute methods select sources by the category.
 */
using UnityEngine;

public class SoundData
{
    AudioSource _audioSource;
    public AudioSource AudioSource { get { return _audioSource; } }

    SoundType _soundType;
    public SoundType SoundType { get { return _soundType; } }

    float _originalVolume;
    public float OriginalVolume { get { return _originalVolume; } }

    public SoundData(AudioSource audioSource, SoundType soundType, float originalVolume)
    {
        _audioSource = audioSource;
        _soundType = soundType;
        _originalVolume = originalVolume;
    }
}
