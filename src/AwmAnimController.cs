/*
 * Drives the AWM's first-person animator. The three public Play methods only set animator
 * parameters; the gameplay work happens in callbacks that the event loader fires inside the Fire,
 * OpenAim, CloseAim, ShellCase, Reload and Stand clips. InitSetCom must run before any of this,
 * since it fills DicClips and registers every callback. Shooting is locked at the start of the
 * fire, shell-case, reload and aim clips, and unlocked again at Stand start or on a successful
 * open-aim. Ammunition, shell and view state are read from and written to the PlayerData
 * singleton.
 */
using UnityEngine;

public class AwmAnimController : PlayerAnimController
{
    private const string TRIGGER_FIRE = "Trigger_Fire";
    private const string TRIGGER_RELOAD = "Trigger_Reload";
    private const string OPEN_AIM = "Open_Aim";

    private const string ANIM_NAME_STAND       = "Stand";
    private const string ANIM_NAME_FIRE        = "Fire";
    private const string ANIM_NAME_OPEN_AIM    = "OpenAim";
    private const string ANIM_NAME_CLOSE_AIM   = "CloseAim";
    private const string ANIM_NAME_SHELL_CASE  = "ShellCase";
    private const string ANIM_NAME_RELOAD      = "Reload";
    private AnimatorEventLoader _animEventLoader;
    public override void InitSetCom(GunContent content)
    {
        // Order matters: DicClips is read from the animator after the rebuild and the loader bind,
        // and every AddEvent below looks up its clip in DicClips.
        UtilsTools.RebuildInstantiateAnimatorClips(Animator, true, string.Empty);
        _animEventLoader = AnimatorEventLoader.BuildBind(Animator, false);
        DicClips = UtilsTools.GetAnimatorClipsToDic(Animator);

        // Build is called on the sound singleton before that instance is passed on together with
        // the current gun info.
        BaseSinglton<AwmSounds>.Instance.Build();
        NoiseSuppressionByMuzzleParts(BaseSinglton<AwmSounds>.Instance, BaseSinglton<PlayerData>.Instance.GunInfo);

        // The number places each callback along its clip. ShellCase, for example, gets case start
        // at 0, bolt sound at 0.3, shell ejection at 0.4 and end at 1.
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 0, OnFireStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 1, OnFireEnd);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0, OnOpenAimStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0.3f, OnOpenAimSuccess);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0, OnCloseAimStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0.3f, OnCloseAimSuccess);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0, OnShellCaseStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.3f, PlaySoundBolt);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.4f, OnShellOut);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 1, OnShellCaseEnd);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0, OnReloadStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.25f, PlaySoundClipOut);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.62f, PlaySoundClipIn);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 1, OnReloadEnd);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_STAND), 0, OnStandStart);
    }

    public override void PlayAnimFire()
    {
        Animator.SetTrigger(TRIGGER_FIRE);
    }

    public override void PlayAnimReload()
    {
        Animator.SetTrigger(TRIGGER_RELOAD);
    }

    public override void PlayChangeAimMode()
    {
        // Flips Open_Aim, so false becomes true and true becomes false. The aim callbacks re-read
        // this bool later to see whether the request still stands.
        Animator.SetBool(OPEN_AIM, !Animator.GetBool(OPEN_AIM));
    }

    public AnimationClip GetClipFromDic(string clipName)
    {
        // A name that is not in DicClips leaves clip at its default, so the method returns null.
        DicClips.TryGetValue(clipName, out AnimationClip clip);
        return clip;
    }

    [ContextMenu("初始化设置")]
    private void EditorInit()
    {
        CharacterData = transform.GetComponent<CharacterData>();
        Animator = transform.GetComponent<Animator>();
    }


    private void OnFireStart()
    {
        // Shooting stays locked until a later callback unlocks it. RefreshFireHitInfo runs before
        // DamageSettle, which reads the HitTargetInfo it fills.
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
        RefreshFireHitInfo();
        BaseSinglton<PlayerData>.Instance.BulletInfo.CutBullet();
        BaseSinglton<PlayerData>.Instance.BulletInfo.AddShell();
        BaseSinglton<CameraManageer>.Instance.CameraShoot.ShootShake(BaseSinglton<PlayerData>.Instance.CurGunProperty);
        PlaySoundFire();
        PlayFireFx();
        PlayHitFx();
        DamageSettle(HitTargetInfo);
        ShootLiberateNoise(BaseSinglton<PlayerData>.Instance.GunInfo);
    }

    private void OnFireEnd()
    {
        // Clears any Fire trigger still pending, so a PlayAnimFire call made during the shot does
        // not queue a second one.
        Animator.ResetTrigger(TRIGGER_FIRE);
    }

    private void OnShellCaseStart()
    {
        // Leaves sighting by playing the sight-out animation before the bolt cycle starts.
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        }
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    private void OnShellOut()
    {
        // A shell exists only after AddShell, called in OnFireStart or OnReloadEnd. One pooled
        // shell object is pushed out from ShellOutPos, then CutShell removes it from the count.
        if (BaseSinglton<PlayerData>.Instance.BulletInfo.HaveShell)
        {
            PlaySoundShellOut();
            BulletForOutShellObj curObj = BulletForOutShellObj.New();
            curObj.Obj.SetActive(true);
            curObj.BulletForShellOut.PushShell(CharacterData.PlayerState.CurGunType,CharacterData.PlayerController.ShellOutPos, BaseSinglton<PlayerData>.Instance.BulletInfo.ShellOutHaveWarHead);
            BaseSinglton<PlayerData>.Instance.BulletInfo.CutShell();
        }
    }

    private void OnShellCaseEnd()
    {
    }

    private void OnStandStart()
    {
        // Within this class, only this callback and OnOpenAimSuccess unlock shooting. Close-aim,
        // fire, shell-case and reload all wait for Stand.
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
    }

    private void OnOpenAimStart()
    {
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }
    private void OnOpenAimSuccess()
    {
        // Skips if the aim was toggled off again before this point, or if the view is already
        // Sighting. In either case shooting stays locked until Stand start.
        if (!Animator.GetBool(OPEN_AIM)) { return; }
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
            return;

        BaseDialog<GameDialog>.Instance.PlayAnimSightIn();
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
        PlaySoundOpenSight();
    }

    private void OnCloseAimStart()
    {
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    private void OnCloseAimSuccess()
    {
        // Mirrors OnOpenAimSuccess: it bails out if aim was re-opened or if the view is already
        // FrontSight, so the sight-out animation and sound play only once.
        if (Animator.GetBool(OPEN_AIM))
            return;

        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.FrontSight)
            return;
        BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        PlaySoundCloseSight();
    }

    private void OnReloadStart()
    {
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        }
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();

    }

    private void OnReloadEnd()
    {
        // CurCount is read before FullBullet refills it. For example, with no shell and 2 rounds
        // left, AddShell(true) runs; with 0 left, no shell is added.
        if (!BaseSinglton<PlayerData>.Instance.BulletInfo.HaveShell && BaseSinglton<PlayerData>.Instance.BulletInfo.CurCount > 0)
        {
            BaseSinglton<PlayerData>.Instance.BulletInfo.AddShell(true);
        }
        BaseSinglton<PlayerData>.Instance.BulletInfo.FullBullet();
        // Clears a Reload trigger set during the reload, so it does not start a second one.
        Animator.ResetTrigger(TRIGGER_RELOAD);
    }

    protected override void PlaySoundFire()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.Fire);
    }

    protected override void PlaySoundBolt()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.Bolt);
    }

    protected override void PlaySoundClipIn()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.ClipIn);
    }

    protected override void PlaySoundClipOut()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.ClipOut);
    }

    protected override void PlaySoundShellOut()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.ShellOut);
    }

    protected override void PlaySoundOpenSight()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.OpenSight);
    }

    protected override void PlaySoundCloseSight()
    {
        BaseSinglton<AwmSounds>.Instance.PlaySound(GunSoundType.CloseSight);
    }

    private void ShootFeedBack(Transform tran,string tag)
    {
        AnimalAi animalAi = tran.FindRootParentTransform().GetComponent<AnimalAi>();

    }

    private Transform GetBulletFlyTran()
    {
        return CharacterData.PlayerController.Muzzle;
    }
}
