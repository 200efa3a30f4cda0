/*
 * Plays one rifle's sound effects through a SoundLoader on this GameObject. Init orders four rifle
 * clips plus the shared sight and shell clips, PlaySound maps a GunSoundType to one of them, and
 * NoiseSuppression changes the firing clip. Init must have run before either method uses the
 * loader.
 */
using UnityEngine;

public class VssSounds : BaseSinglton<VssSounds>, ISilenceSound
{
    SoundLoader _soundLoader;

    public override void Init()
    {
        base.Init();

        _soundLoader = SoundLoader.BuildBind(gameObject);
        _soundLoader.OrderSound((int)SoundId.VssBolt);
        _soundLoader.OrderSound((int)SoundId.VssInsertClip);
        _soundLoader.OrderSound((int)SoundId.VssOutClip);
        _soundLoader.OrderSound((int)SoundId.VssFire);

        _soundLoader.OrderSound((int)SoundId.OpenSight);
        _soundLoader.OrderSound((int)SoundId.CloseSight);
        _soundLoader.OrderSound((int)SoundId.BulletDrop);
    }

    public override void Build()
    {
        base.Build();
    }

    public void PlaySound(GunSoundType soundType, float delay = 0)
    {
        // There is no InsertBullet case, so that value and any other unlisted one play nothing.
        switch (soundType)
        {
            case GunSoundType.Bolt:
                _soundLoader.Play((int)SoundId.VssBolt, delay);
                break;
            case GunSoundType.ClipIn:
                _soundLoader.Play((int)SoundId.VssInsertClip, delay);
                break;
            case GunSoundType.ClipOut:
                _soundLoader.Play((int)SoundId.VssOutClip, delay);
                break;
            case GunSoundType.Fire:
                _soundLoader.Play((int)SoundId.VssFire, delay);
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
        }
    }

    public void NoiseSuppression(float volume, float pitch)
    {
        // Volume is set directly, not through SoundLoader.SetVolume, so it is not scaled by the
        // configured original volume; pitch stays until changed again.
        var audioSource = _soundLoader.GetAudioSource((int)SoundId.VssFire);
        audioSource.volume = volume;
        audioSource.pitch = pitch;
    }
}
