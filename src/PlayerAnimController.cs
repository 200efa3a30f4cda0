/*
 * Shared base for the per-gun animation controllers. Subclasses implement setup and the fire,
 * reload and aim-toggle entry points, and inherit the shot resolution, hit effects, damage and
 * noise steps that their fire callbacks call. Properties read through to the CharacterData
 * component and to the GameDialog and ShootDamageJudge singletons on each access. The sound hooks
 * are empty here and are overridden per gun.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlayerAnimController : MonoBehaviour ,IPlayerAnimController
{
    /// <summary>
    /// Both fields are serialized for the inspector; the subclasses' EditorInit context menu fills
    /// them from components on this GameObject.
    /// </summary>
    [SerializeField] protected CharacterData CharacterData;
    [SerializeField] protected Animator Animator;
    /// <summary>
    /// Starts empty and is replaced by each subclass's InitSetCom with the Animator's clips keyed
    /// by name.
    /// </summary>
    protected Dictionary<string, AnimationClip> DicClips = new Dictionary<string, AnimationClip>();

    #region INIT

    public abstract void InitSetCom(GunContent content);
    public abstract void PlayAnimFire();
    public abstract void PlayAnimReload();
    public abstract void PlayChangeAimMode();

    #endregion

    #region PROPERTY

    public PlayerState PlayerState
    {
        get { return CharacterData.PlayerState; }
    }

    public FrontSight FrontSight
    {
        get { return BaseDialog<GameDialog>.Instance.FrontSight; }
    }

    public Sighting Sighting
    {
        get { return BaseDialog<GameDialog>.Instance.Sighting; }
    }

    /// <summary>
    /// Read from the ShootDamageJudge singleton on each access rather than cached here.
    /// </summary>
    public HitTargetInfo HitTargetInfo
    {
        get { return BaseSinglton<ShootDamageJudge>.Instance.HitTargetInfo; }
    }

    #endregion

    #region SOUND
    protected virtual  void PlaySoundFire() { }
    protected virtual void PlaySoundBolt(){ }
    protected virtual void PlaySoundClipIn() { }
    protected virtual void PlaySoundClipOut() { }
    protected virtual void PlaySoundShellOut() { }
    protected virtual  void PlaySoundInsertBullet() { }
    protected virtual void PlaySoundOpenSight() { }
    protected virtual void PlaySoundCloseSight() { }
    #endregion

    #region PlayVfx

    protected virtual void PlayFireFx()
    {
        FxControlManager.Instance.PlayFx(1001, CharacterData.PlayerController.Muzzle, Vector3.zero);
    }

    protected virtual void PlayHitFx()
    {
        // Nothing plays on a miss. On a hit, the tag picks one of two effect IDs, played at the
        // ray's hit point, and the first matching tag returns. For example, "Head" plays 1002,
        // "Rock" plays 1003, and a tag not listed plays nothing.
        if (HitTargetInfo.HitSuccess)
        {
            if (HitTargetInfo.HitTag == "Mountain")
            {
                FxControlManager.Instance.PlayFx(1003, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Wood")
            {
                FxControlManager.Instance.PlayFx(1003, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Rock")
            {
                FxControlManager.Instance.PlayFx(1003, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Body")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Head")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Mouth")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Leg")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Horn")
            {
                FxControlManager.Instance.PlayFx(1003, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Ear")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Eye")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
            if (HitTargetInfo.HitTag == "Neck")
            {
                FxControlManager.Instance.PlayFx(1002, HitTargetInfo.RayHitInfo.point);
                return;
            }
        }
    }
    #endregion

    /// <summary>
    /// Picks the screen point the shot starts from: the active sight's ShootScreenPos while it is
    /// visible, otherwise ShootScreenPosOnDisable. It then calls ShootTo with the current gun
    /// property and lets that sight react. A view type other than FrontSight or Sighting fires
    /// nothing.
    /// </summary>
    protected virtual void RefreshFireHitInfo()
    {
        Vector3 startPos ;
        //choose pos type
        GunViewType curViewType = BaseSinglton<PlayerData>.Instance.CurGunViewType;
        if (curViewType == GunViewType.FrontSight)
        {
            if (FrontSight.SightIsVisble)
            {
                startPos = FrontSight.ShootScreenPos;
            }
            else
            {
                startPos = FrontSight.ShootScreenPosOnDisable;
            }
            BaseSinglton<ShootDamageJudge>.Instance.ShootTo(startPos, BaseSinglton<PlayerData>.Instance.CurGunProperty);
            //change sight by shoot
            FrontSight.ChangeSightByShoot();
        }
        else if (curViewType == GunViewType.Sighting)
        {
            if (Sighting.SightIsVisble)
            {
                startPos = Sighting.ShootScreenPos;
            }
            else
            {
                startPos = Sighting.ShootScreenPosOnDisable;
            }
            BaseSinglton<ShootDamageJudge>.Instance.ShootTo(startPos, BaseSinglton<PlayerData>.Instance.CurGunProperty);
            //change sight by shoot
            Sighting.ChangeSightByShoot();
        }
    }

    protected virtual void DamageSettle(HitTargetInfo hitTargetInfo)
    {
        // Hands the hit result and this transform to the judge's DamageToDeduct.
        BaseSinglton<ShootDamageJudge>.Instance.DamageToDeduct(hitTargetInfo, transform);
    }

    protected void NoiseSuppressionByMuzzleParts(ISilenceSound silenceSound, GunInfo gunInfo)
    {
        // Volume and pitch come from the fitted muzzle part; without one, the sound stays as
        // built.
        if (gunInfo.HaveMuzzleParts)
        {
            silenceSound.NoiseSuppression(gunInfo.MuzzlePartsContent.AudioVolume, gunInfo.MuzzlePartsContent.AudioPitch);
        }
    }

    protected void ShootLiberateNoise(GunInfo gunInfo)
    {
        // Reports the gun's noise value at this object's position to the AnimalMonitor singleton.
        BaseSinglton<AnimalMonitor>.Instance.SendShootNoiseToAnimals(gunInfo.GunProperty.Nosie, transform.position);
    }
}
