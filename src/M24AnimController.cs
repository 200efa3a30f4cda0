/*
 * Drives the M24 rifle through its Animator. The Play calls set Animator parameters, and clip
 * callbacks registered in InitSetCom do the gameplay work, sharing the PlayerData singleton for
 * the shot lock and BulletInfo. Shooting is locked at the start of the fire, bolt, aim and reload
 * clips and unlocked when Stand starts or a scope-in completes. Reloading is one Reload clip that
 * refills the magazine in a single step in OnReloadEnd, with no per-round loop and no bolt-round
 * models.
 */
using UnityEngine;

public class M24AnimController : PlayerAnimController
{
    #region ANIM_NAME
    private const string TRIGGER_FIRE = "Trigger_Fire";
    private const string TRIGGER_RELOAD = "Trigger_Reload";
    private const string OPEN_AIM = "Open_Aim";

    private const string ANIM_NAME_STAND = "Stand";
    private const string ANIM_NAME_FIRE = "Fire";
    private const string ANIM_NAME_OPEN_AIM = "OpenAim";
    private const string ANIM_NAME_CLOSE_AIM = "CloseAim";
    private const string ANIM_NAME_SHELL_CASE = "ShellCase";
    private const string ANIM_NAME_RELOAD = "Reload";
    #endregion

    /// <summary>
    /// Created in InitSetCom before any AddEvent call uses it.
    /// </summary>
    private AnimatorEventLoader _animEventLoader;

    #region INIT

    /// <summary>
    /// Has to run before the Play calls. The Animator's clips are rebuilt, then the loader and
    /// DicClips are built from them, because every GetClipFromDic and AddEvent below needs both.
    /// </summary>
    public override void InitSetCom(GunContent content)
    {
        //重建动作片段
        UtilsTools.RebuildInstantiateAnimatorClips(Animator, true, string.Empty);
        //开启监听相关
        _animEventLoader = AnimatorEventLoader.BuildBind(Animator, false);
        DicClips = UtilsTools.GetAnimatorClipsToDic(Animator);
        //实例化音效控制
        BaseSinglton<M24Sounds>.Instance.Build();
        NoiseSuppressionByMuzzleParts(BaseSinglton<M24Sounds>.Instance, BaseSinglton<PlayerData>.Instance.GunInfo);

        //绑定事件
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 0f, OnFireStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 1f, OnFireEnd);

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0f, OnOpenAimStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0.3f, OnOpenAimSuccess);

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0f, OnCloseAimStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0.3f, OnCloseAimSuccess);

        // ShellCase plays the bolt sound at 0.25 and ejects at 0.3; no callback hides anything at
        // the end of the bolt cycle.
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0f, OnShellCaseStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.25f, PlaySoundBolt);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.3f, OnShellOut);

        // The whole reload is one clip: lock at 0, magazine out at 0.25, magazine in at 0.6, and
        // the count refilled by OnReloadEnd at 1.
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0f, OnReloadStart);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.25f, PlaySoundClipOut);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 0.6f, PlaySoundClipIn);
        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD), 1f, OnReloadEnd);

        _animEventLoader.AddEvent(GetClipFromDic(ANIM_NAME_STAND), 0f, OnStandStart);
    }

    #endregion

    //fire
    public override void PlayAnimFire()
    {
        Animator.SetTrigger(TRIGGER_FIRE);
    }
    //play anim to change aim mode
    public override void PlayChangeAimMode()
    {
        // Toggles Open_Aim. OnOpenAimSuccess and OnCloseAimSuccess read it again, so a request
        // reversed before their time point is dropped.
        Animator.SetBool(OPEN_AIM, !Animator.GetBool(OPEN_AIM));
    }
    //reload
    public override void PlayAnimReload()
    {
        Animator.SetTrigger(TRIGGER_RELOAD);
    }

    #region PRIVATE

    //in editor to init setting
    [ContextMenu("初始化设置")]
    void EditorInit()
    {
        CharacterData = transform.GetComponent<CharacterData>();
        Animator = transform.GetComponent<Animator>();
    }
  
    /// <summary>
    /// Returns the clip stored under clipName, or null if DicClips has none by that name.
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

    #region EVENT_ACTION
    //在动作开始射击时,进行射击射线处理,并闭锁射击直动作结束
    void OnFireStart()
    {
        //额外闭锁时间
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
        //基于不同视角,置换具体其实射击对象;
        RefreshFireHitInfo();        
        //切换子弹数据
        BaseSinglton<PlayerData>.Instance.BulletInfo.CutBullet();
        // In this class the ray is resolved by RefreshFireHitInfo before CutBullet and
        // AddShell(false) update the bullet data.
        BaseSinglton<PlayerData>.Instance.BulletInfo.AddShell(false);
        //抖动
        BaseSinglton<CameraManageer>.Instance.CameraShoot.ShootShake(BaseSinglton<PlayerData>.Instance.CurGunProperty);
        //音效
        PlaySoundFire();
        //特效
        PlayFireFx();
        // PlayHitFx and DamageSettle both read HitTargetInfo from the ShootDamageJudge that
        // RefreshFireHitInfo has just called ShootTo on.
        PlayHitFx();
        //伤害判断
        DamageSettle(HitTargetInfo);
        //撕裂噪音
        ShootLiberateNoise(BaseSinglton<PlayerData>.Instance.GunInfo);
    }

    //Fire时,新产生射击效果时,重置参数当次射击后
    void OnFireEnd()
    {
        // Resetting the trigger at the end of the clip drops a fire request that was set while it
        // played.
        Animator.ResetTrigger(TRIGGER_FIRE);
    }


    /// <summary>
    /// Start of the bolt cycle: leaves the scope view when in Sighting, then locks shooting until
    /// OnStandStart.
    /// </summary>
    void OnShellCaseStart()
    {
        //处理相机;
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        }
        //锁定射击
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    //弹壳粗
    void OnShellOut()
    {
        // Ejects only when BulletInfo holds a shell, passing whether it keeps its warhead;
        // CutShell then removes the shell.
        if (BaseSinglton<PlayerData>.Instance.BulletInfo.HaveShell)
        {
            //抛壳音效
            PlaySoundShellOut();
            //产生弹壳
            var shellObj = BulletForOutShellObj.New();
            shellObj.Obj.SetActive(true);
            shellObj.BulletForShellOut.PushShell(PlayerState.CurGunType, CharacterData.PlayerController.ShellOutPos, BaseSinglton<PlayerData>.Instance.BulletInfo.ShellOutHaveWarHead);
            BaseSinglton<PlayerData>.Instance.BulletInfo.CutShell();
        }
    }

    /// <summary>
    /// One of two places this class calls UnlockShoot; the other is OnOpenAimSuccess.
    /// </summary>
    void OnStandStart()
    {
        //关闭射击锁定
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
    }
    #endregion

    #region OPEN/CLOSE AIM
    void OnOpenAimStart()
    {
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    void OnOpenAimSuccess()
    {
        // Returns if aim was toggled off again before 0.3 of OpenAim, or if the view is already
        // Sighting.
        if (!Animator.GetBool(OPEN_AIM))
        {
            return;
        }
        //如果是望远镜,忽略
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            return;
        }
        BaseDialog<GameDialog>.Instance.PlayAnimSightIn();
        BaseSinglton<PlayerData>.Instance.GunInfo.UnlockShoot();
        PlaySoundOpenSight();
    }

    void OnCloseAimStart()
    {
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    void OnCloseAimSuccess()
    {
        // Returns if aim was turned on again before this point, or if the view is already
        // FrontSight. Shooting stays locked from OnCloseAimStart until Stand starts.
        if (Animator.GetBool(OPEN_AIM))
        {
            return;
        }
        //如果是准星,跳过
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.FrontSight)
        {
            return;
        }
        BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        PlaySoundCloseSight();
    }
    #endregion

    #region RELOAD

    /// <summary>
    /// Leaves the scope view when in Sighting, then locks shooting for the Reload clip.
    /// </summary>
    void OnReloadStart()
    {
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        }
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
    }

    void OnReloadEnd()
    {
        // This check runs before FullBullet, so it sees the count left from before the reload.
        // With no shell recorded and, say, CurCount 3, AddShell(true) records one; with CurCount 0
        // nothing is added. The refill follows in either case.
        if (!BaseSinglton<PlayerData>.Instance.BulletInfo.HaveShell && BaseSinglton<PlayerData>.Instance.BulletInfo.CurCount>0)
        {
            BaseSinglton<PlayerData>.Instance.BulletInfo.AddShell(true);
        }
        BaseSinglton<PlayerData>.Instance.BulletInfo.FullBullet();
        // Clears a reload request made during the clip.
        Animator.ResetTrigger(TRIGGER_RELOAD);
    }
    #endregion
    #endregion

    #region SOUND
    //开枪
    protected override void PlaySoundFire()
    {
        // Each sound hook passes the matching GunSoundType to the M24Sounds singleton, with 0 as
        // the second argument. PlaySoundInsertBullet is not overridden, so the empty base version
        // applies.
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.Fire, 0f);
    }

    //拉枪栓
    protected override void PlaySoundBolt()
    {
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.Bolt, 0f);
    }
    //插弹匣
    protected override void PlaySoundClipIn()
    {
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.ClipIn, 0f);
    }

    //出弹匣
    protected override void PlaySoundClipOut()
    {
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.ClipOut, 0f);
    }

    //Eject shell;
    protected override void PlaySoundShellOut()
    {
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.ShellOut, 0f);
    }

    //观察视角
    protected override void PlaySoundOpenSight()
    {
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.OpenSight, 0f);
    }
    //取消观察视角
    protected override void PlaySoundCloseSight()
    {
        BaseSinglton<M24Sounds>.Instance.PlaySound(GunSoundType.CloseSight, 0f);
    }
    #endregion


}
