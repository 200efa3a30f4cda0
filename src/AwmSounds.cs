/*
 * Plays the gun's sounds through one sound loader bound to this singleton's game object. Init has
 * to run first: it creates the loader and orders every id that PlaySound maps a GunSoundType to.
 * NoiseSuppression then retunes the audio source behind the Fire id.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 枪械音效控制器
/// </summary>
public class AwmSounds : BaseSinglton<AwmSounds>, ISilenceSound
{
    private SoundLoader _soundLoader;
    public AwmSounds()
    {

    }
    public override void Init()
    {
        base.Init();
        // The loader is created only here, so PlaySound and NoiseSuppression depend on Init having
        // run.
        _soundLoader = SoundLoader.BuildBind(gameObject);
        _soundLoader.OrderSound(3001001);
        _soundLoader.OrderSound(3001002);
        _soundLoader.OrderSound(3001003);
        _soundLoader.OrderSound(3001004);
        _soundLoader.OrderSound((int)SoundId.OpenSight);
        _soundLoader.OrderSound((int)SoundId.CloseSight);
        _soundLoader.OrderSound((int)SoundId.BulletDrop);
    }
    public override void Build()
    {
        base.Build();
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="soundType"></param>
    public void PlaySound(GunSoundType soundType, float delay = 0)
    {
        // Each case plays one of the seven ids ordered in Init and passes delay through unchanged;
        // a value with no case plays nothing.
        switch (soundType)
        {
            case GunSoundType.Bolt:
                _soundLoader.Play(3001001, delay);
                break;
            case GunSoundType.ClipIn:
                _soundLoader.Play(3001002, delay);
                break;
            case GunSoundType.ClipOut:
                _soundLoader.Play(3001003, delay);
                break;
            case GunSoundType.Fire:
                _soundLoader.Play(3001004, delay);
                break;
            case GunSoundType.OpenSight:
                _soundLoader.Play((int)SoundId.OpenSight, delay);
                break;
            case GunSoundType.CloseSight:
                _soundLoader.Play((int)SoundId.CloseSight, delay);
                break;
            case GunSoundType.ShellOut:
                _soundLoader.Play((int)SoundId.BulletDrop, delay);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 调节声音压制
    /// </summary>
    /// <param name="volume"></param>
    /// <param name="pitch"></param>
    public void NoiseSuppression(float volume, float pitch)
    {
        // 3001004 is the id PlaySound uses for Fire, so this changes the volume and pitch of the
        // audio source that plays the fire sound.
        AudioSource audioSource = _soundLoader.GetAudioSource(3001004);
        audioSource.volume = volume;
        audioSource.pitch = pitch;
    }
}
