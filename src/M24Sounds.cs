/*
 * Plays one rifle's sound effects through a SoundLoader bound to this GameObject, following the
 * same pattern as the other gun sound classes. Init orders four rifle clips and three shared ones,
 * PlaySound picks one by GunSoundType, and NoiseSuppression retunes the firing clip. Both methods
 * need Init to have run first.
 */
using UnityEngine;

public class M24Sounds : BaseSinglton<M24Sounds>, ISilenceSound
{
    SoundLoader _soundLoader;

    public override void Init()
    {
        base.Init();

        _soundLoader = SoundLoader.BuildBind(gameObject);
        _soundLoader.OrderSound((int)SoundId.M24Bolt);
        _soundLoader.OrderSound((int)SoundId.M24InsertClip);
        _soundLoader.OrderSound((int)SoundId.M24OutClip);
        _soundLoader.OrderSound((int)SoundId.M24Fire1);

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
        // Only seven GunSoundType values have a case here; InsertBullet or any other value matches
        // nothing, so no sound plays.
        switch (soundType)
        {
            case GunSoundType.Bolt:
                _soundLoader.Play((int)SoundId.M24Bolt, delay);
                break;
            case GunSoundType.ClipIn:
                _soundLoader.Play((int)SoundId.M24InsertClip, delay);
                break;
            case GunSoundType.ClipOut:
                _soundLoader.Play((int)SoundId.M24OutClip, delay);
                break;
            case GunSoundType.Fire:
                _soundLoader.Play((int)SoundId.M24Fire1, delay);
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
        // Sets the fire clip's volume and pitch outright, so they change back only when a later
        // call passes the earlier values.
        var audioSource = _soundLoader.GetAudioSource((int)SoundId.M24Fire1);
        audioSource.volume = volume;
        audioSource.pitch = pitch;
    }
}
