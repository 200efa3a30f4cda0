/*
 * Drives the animation of one gun model and ties marks in its Fire, OpenAim, CloseAim, Reload and
 * Stand clips to game logic. InitSetCom prepares the Animator, builds the clip dictionary and
 * registers callbacks through AnimatorEventLoader. After that, the Play methods only set Animator
 * parameters, and the callbacks do the work when the clips reach their marks. The callbacks share
 * state through PlayerData's gun and bullet info, mostly by locking and unlocking shooting.
 */
using UnityEngine;

public class VssAnimController : PlayerAnimController
{
    private AnimatorEventLoader _animEventLoader;

    #region InitSet和联动动画播放
    /// <summary>
    /// Order matters here: clips are rebuilt and the loader is bound before DicClips is filled, and
    /// DicClips must be filled before any GetClipFromDic call below. VssSounds.Build runs before
    /// its instance is passed to NoiseSuppressionByMuzzleParts.
    /// </summary>
    public override void InitSetCom(GunContent content)
    {
        #region 动画相关内容重构和初始化
        UtilsTools.RebuildInstantiateAnimatorClips(Animator);
        _animEventLoader = AnimatorEventLoader.BuildBind(Animator);
        DicClips = UtilsTools.GetAnimatorClipsToDic(Animator);
        #endregion
        //加载自定义声音
        BaseSinglton<VssSounds>.Instance.Build();
        //设定枪口扰动影响因子
        NoiseSuppressionByMuzzleParts(BaseSinglton<VssSounds>.Instance, BaseSinglton<PlayerData>.Instance.GunInfo);
        #region 动画事件托管
       
        // Fire clip marks: at 0 the shot is settled, at 0.2 a shell is ejected, and at 1 shooting
        // is locked if the magazine is empty.
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 0f, OnFireStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 0.2f, OnShellOut);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 1f, OnFireEnd);
       

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0f, OnOpenAimStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0.3f, OnOpenAimSuccess);


        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0f, OnCloseAimStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0.3f, OnCloseAimSuccess);

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0f, OnReloadStart);

        // Reload sounds play in the order clip out, clip in, bolt, at 0.12, 0.3 and 0.65, between
        // OnReloadStart at 0 and OnReloadEnd at 1.
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.12f, PlaySoundClipOut);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.3f, PlaySoundClipIn);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.65f, PlaySoundBolt);

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 1f, OnReloadEnd);

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_STAND), 0f, OnStandStart);
        #endregion
    }

    #endregion

    #region 内核方法

    /// <summary>
    /// Flips the Open_Aim bool; the aim callbacks read it back to tell whether the player toggled
    /// again before a clip reached its mark.
    /// </summary>
    public override void PlayChangeAimMode()
    {
        Animator.SetBool(OPEN_AIM, !Animator.GetBool(OPEN_AIM));
    }

    public override void PlayAnimFire()
    {
        Animator.SetTrigger(TRIGGER_FIRE);
    }

    public override void PlayAnimReload()
    {
        Animator.SetTrigger(TRIGGER_RELOAD);
    }
    #endregion

    #region 动画参数行为枚举化
    /// <summary>
    /// 动画开火参数名
    /// </summary>
    private const string TRIGGER_FIRE = "Trigger_Fire";
    /// <summary>
    /// 动画换弹参数名
    /// </summary>
    private const string TRIGGER_RELOAD = "Trigger_Reload";
    /// <summary>
    /// 开镜参数
    /// </summary>
    private const string OPEN_AIM = "Open_Aim";
    /// <summary>
    /// 动画站立参数
    /// </summary>
    private const string ANIM_NAME_STAND = "Stand";
    private const string ANIM_NAME_FIRE = "Fire";
    private const string ANIM_NAME_OPEN_AIM = "OpenAim";
    private const string ANIM_NAME_CLOSE_AIM = "CloseAim";
    private const string ANIM_NAME_RELOAD = "Reload";

    /// <summary>
    /// Returns null for any name missing from DicClips.
    /// </summary>
    public AnimationClip GetClipFromDic(string clipName)
    {
        AnimationClip clip;
        if (DicClips.TryGetValue(clipName, out clip))
        {
            return clip;
        }
        return null;
    }
    #endregion

    #region 编辑器方法
    [ContextMenu("初始化设置")]
    private void EditorInit()
    {
        CharacterData = transform.GetComponent<CharacterData>();
        Animator = transform.GetComponent<Animator>();
    }


    #endregion

    #region 动画联动回调
    /// <summary>
    /// 枪击开始
    /// </summary>
    private void OnFireStart()
    {
        // Clears any fire trigger still set when the clip starts, so that trigger cannot start the
        // Fire clip again.
        Animator.ResetTrigger(TRIGGER_FIRE);
        RefreshFireHitInfo();
        // Every shot removes one bullet and adds one shell, and OnShellOut ejects that shell at
        // the 0.2 mark.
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
        // With zero or fewer bullets, shooting stays locked until a callback such as OnReloadEnd
        // or OnStandStart unlocks it.
        if(BaseSinglton<PlayerData>.Instance.BulletInfo.CurCount <= 0)
        {
            BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
        }
    }

    private void OnShellCaseStart()
    {
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        }
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    private void OnShellOut()
    {
        // The shell object is activated and pushed from the player's ShellOutPos, and CutShell
        // then removes the held shell.
        if (BaseSinglton<PlayerData>.Instance.BulletInfo.HaveShell)
        {
            PlaySoundShellOut();
            var bullet = BulletForOutShellObj.New();
            bullet.Obj.SetActive(true);
            bullet.BulletForShellOut.PushShell(CharacterData.PlayerState.CurGunType, CharacterData.PlayerController.ShellOutPos, BaseSinglton<PlayerData>.Instance.BulletInfo.ShellOutHaveWarHead);
            BaseSinglton<PlayerData>.Instance.BulletInfo.CutShell();
        }
    }

    private void OnShellCaseEnd()
    {

    }

    /// <summary>
    /// 枪械站立状态
    /// </summary>
    private void OnStandStart()
    {
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
    }

    /// <summary>
    /// 开始开镜动画
    /// </summary>
    private void OnOpenAimStart()
    {
        // Entering the sight from another view locks shooting until OnOpenAimSuccess unlocks it;
        // if the view is already Sighting, shooting is unlocked at once.
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType != GunViewType.Sighting)
        {
            BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
        }
        else
        {
            BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
        }
    }

    /// <summary>
    /// 开镜动画成功
    /// </summary>
    private void OnOpenAimSuccess()
    {
        // Returns early when Open_Aim was turned off before this mark or when the view is already
        // Sighting, so the sight-in animation and sound are not played after a cancel or played
        // again.
        if (!Animator.GetBool(OPEN_AIM))
        {
            return;
        }
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            return;
        }
        BaseDialog<GameDialog>.Instance.PlayAnimSightIn();
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
        PlaySoundOpenSight();
    }

    /// <summary>
    /// 开始关镜动画
    /// </summary>
    private void OnCloseAimStart()
    {
        // OnCloseAimSuccess does not unlock, so shooting stays locked until another callback such
        // as OnStandStart releases it.
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    private void OnCloseAimSuccess()
    {
        // Mirrors OnOpenAimSuccess: returns early if aiming was turned back on or if the view is
        // already FrontSight.
        if (Animator.GetBool(OPEN_AIM))
        {
            return;
        }
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.FrontSight)
        {
            return;
        }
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
        // This check uses the bullet count before refilling. Example: with 3 bullets and no shell
        // held, a shell is added and then the magazine is filled; with 0 bullets, no shell is
        // added.
        if (!BaseSinglton<PlayerData>.Instance.BulletInfo.HaveShell && BaseSinglton<PlayerData>.Instance.BulletInfo.CurCount > 0)
        {
            BaseSinglton<PlayerData>.Instance.BulletInfo.AddShell(true);
        }
        BaseSinglton<PlayerData>.Instance.BulletInfo.FullBullet();
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();

        // Clears any reload trigger set during the reload so the clip does not replay.
        Animator.ResetTrigger(TRIGGER_RELOAD);
    }
    #endregion

    #region 事件托管方法

    /// <summary>
    /// Each sound override sends one GunSoundType to the VssSounds singleton that InitSetCom
    /// builds.
    /// </summary>
    protected override void PlaySoundFire()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.Fire);
    }

    protected override void PlaySoundBolt()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.Bolt);
    }

    protected override void PlaySoundClipIn()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.ClipIn);
    }

    protected override void PlaySoundClipOut()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.ClipOut);
    }

    protected override void PlaySoundShellOut()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.ShellOut);
    }
    /// <summary>
    /// 开镜音效
    /// </summary>
    protected override void PlaySoundOpenSight()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.OpenSight);
    }
    /// <summary>
    /// 关镜音效
    /// </summary>
    protected override void PlaySoundCloseSight()
    {
        BaseSinglton<VssSounds>.Instance.PlaySound(GunSoundType.CloseSight);
    }
    #endregion
}
