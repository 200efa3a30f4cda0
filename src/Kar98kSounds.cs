/*
 * Plays the sound effects of one rifle through a SoundLoader on its own GameObject. Init creates
 * or reuses that loader and orders five rifle clips plus three clips shared with other guns.
 * PlaySound then maps each GunSoundType to one of those ids, and NoiseSuppression retunes the
 * firing clip. Init must run before either method, since both use the loader it assigns.
 */
using UnityEngine;

public class Kar98kSounds : BaseSinglton<Kar98kSounds>, ISilenceSound
{
    SoundLoader _soundLoader;

    public override void Init()
    {
        base.Init();

        // BuildBind returns the loader already on this GameObject if there is one, so a second
        // Init reuses it, and OrderSound skips ids it already holds.
        _soundLoader = SoundLoader.BuildBind(gameObject);
        _soundLoader.OrderSound((int)SoundId.Kar98KBolt);
        _soundLoader.OrderSound((int)SoundId.Kar98KClipIn);
        _soundLoader.OrderSound((int)SoundId.Kar98KClipOut);
        _soundLoader.OrderSound((int)SoundId.Kar98KFire1);
        _soundLoader.OrderSound((int)SoundId.Kar98KInsertBullets);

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
        switch (soundType)
        {
            case GunSoundType.Bolt:
                _soundLoader.Play((int)SoundId.Kar98KBolt, delay);
                break;

            case GunSoundType.ClipIn:
                _soundLoader.Play((int)SoundId.Kar98KClipIn, delay);
                break;

            case GunSoundType.ClipOut:
                _soundLoader.Play((int)SoundId.Kar98KClipOut, delay);
                break;

            case GunSoundType.Fire:
                _soundLoader.Play((int)SoundId.Kar98KFire1, delay);
                break;

            case GunSoundType.InsertBullet:
                _soundLoader.Play((int)SoundId.Kar98KInsertBullets, delay);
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
        // Overwrites the fire clip's volume and pitch directly instead of scaling the configured
        // volume; GetAudioSource throws if Kar98KFire1 was never ordered.
        var audioSource = _soundLoader.GetAudioSource((int)SoundId.Kar98KFire1);
        audioSource.volume = volume;
        audioSource.pitch = pitch;
    }
}
