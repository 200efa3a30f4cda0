/*
 * Drives the Kar98K rifle through its Animator. The public Play calls set Animator parameters, and
 * InitSetCom attaches callbacks to named clips so that gameplay work happens at set points inside
 * the animations. The callbacks share state through the PlayerData singleton: GunInfo locks
 * shooting at the start of the fire, bolt, aim and reload clips and unlocks it only in
 * OnStandStart or OnOpenAimSuccess, while BulletInfo holds the bullet and shell counts. Reloading
 * adds one round per ReloadIn or ReloadInContinuous pass until BulletInfo reports full. Two child
 * models show the chambered round while the bolt is open.
 */
using UnityEngine;

public class Kar98KAnimController : PlayerAnimController
{
    #region PARAMS
    private const string TRIGGER_FIRE = "Trigger_Fire";
    private const string TRIGGER_RELOAD = "Trigger_Reload";
    private const string OPEN_AIM = "Open_Aim";
    private const string TRIGGER_RELOAD_IN = "Trigger_ReloadIn";
    private const string IN_INSERT_BULLET = "InInsertBullet";

    private const string ANIM_NAME_STAND = "Stand";
    private const string ANIM_NAME_FIRE = "Fire";
    private const string ANIM_NAME_OPEN_AIM = "OpenAim";
    private const string ANIM_NAME_CLOSE_AIM = "CloseAim";
    private const string ANIM_NAME_SHELL_CASE = "ShellCase";
    private const string ANIM_NAME_RELOAD_OPEN = "ReloadOpen";
    private const string ANIM_NAME_RELOAD_IN = "ReloadIn";
    private const string ANIM_NAME_RELOAD_IN_CONTINUOUS = "ReloadInContinuous";
    private const string ANIM_NAME_RELOAD_END = "ReloadEnd";
    #endregion

    /// <summary>
    /// Created in InitSetCom from the Animator; every AddEvent call goes through it, so it must
    /// exist before any clip callback is registered.
    /// </summary>
    private AnimatorEventLoader eventLoader;
    /// <summary>
    /// The shell case (index 0) and warhead (index 1) models at the bolt, which are shown and
    /// hidden together; filled once in InitSetCom.
    /// </summary>
    private GameObject[] _boltBullet;

    #region INIT

    /// <summary>
    /// Must run before any Play call. It rebuilds the Animator's clips, then builds the event
    /// loader and fills DicClips from that Animator, because GetClipFromDic reads DicClips and
    /// every AddEvent needs the loader. The sound singleton is built before
    /// NoiseSuppressionByMuzzleParts adjusts it for a fitted muzzle part.
    /// </summary>
    public override void InitSetCom(GunContent content)
    {
        //重建动作片段
        UtilsTools.RebuildInstantiateAnimatorClips(Animator, true, string.Empty);
        //开启监听相关
        eventLoader = AnimatorEventLoader.BuildBind(Animator, false);
        DicClips = UtilsTools.GetAnimatorClipsToDic(Animator);
        //实例化音效控制
        BaseSinglton<Kar98kSounds>.Instance.Build();
        NoiseSuppressionByMuzzleParts(BaseSinglton<Kar98kSounds>.Instance, BaseSinglton<PlayerData>.Instance.GunInfo);

        // The models start hidden, so no round shows at the bolt until a shell-case or reload
        // callback checks the ammo count.
        _boltBullet = new GameObject[2];
        _boltBullet[0] = transform.Find("Point/Point003/Bullet_ShellCase").gameObject;
        _boltBullet[1] = transform.Find("Point/Point003/Bullet_Warhead").gameObject;
        HideBoltBullet();

        //绑定事件
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 0f, OnFireStart);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_FIRE), 1f, OnFireEnd);

        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0f, OnOpenAimStart);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_OPEN_AIM), 0.25f, OnOpenAimSuccess);

        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0f, OnCloseAimStart);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_CLOSE_AIM), 0.4f, OnCloseAimSuccess);

        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0f, OnShellCaseStart);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.35f, PlaySoundBolt);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.35f, OnShellOut);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_SHELL_CASE), 0.8f, OnBoltLock);

        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD_OPEN), 0f, OnReloadStart);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD_OPEN), 0.25f, PlaySoundClipOut);
        // ReloadIn (at 0.45) and ReloadInContinuous (at 0.6) both call OnInsertBullet, so each
        // pass through either clip loads one round.
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD_IN), 0.45f, OnInsertBullet);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD_IN_CONTINUOUS), 0.6f, OnInsertBullet);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD_END), 0.4f, PlaySoundClipIn);
        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_RELOAD_END), 1f, OnReloadEnd);

        eventLoader.AddEvent(GetClipFromDic(ANIM_NAME_STAND), 0f, OnStandStart);
    }

    #endregion

    //fire
    public override void PlayAnimFire()
    {
        Animator.SetTrigger(TRIGGER_FIRE);
    }

    //reload
    public override void PlayAnimReload()
    {
        Animator.SetTrigger(TRIGGER_RELOAD);
    }

    //play anim to change aim mode
    public override void PlayChangeAimMode()
    {
        // Flips Open_Aim. The aim callbacks read this bool again later to see whether the request
        // still stands; for example, two quick calls leave it false, so OnOpenAimSuccess returns
        // without scoping in.
        Animator.SetBool(OPEN_AIM, !Animator.GetBool(OPEN_AIM));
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
    /// Returns the clip stored under clipName, or null when DicClips has no such name; DicClips
    /// must already be filled by InitSetCom.
    /// </summary>
    AnimationClip GetClipFromDic(string clipName)
    {
        AnimationClip clip ;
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
        //切换子弹数据
        BaseSinglton<PlayerData>.Instance.BulletInfo.CutBullet();
        // Bullet data changes before the shot is resolved: CutBullet removes a bullet and AddShell
        // records a shell, which OnShellOut later checks through HaveShell.
        BaseSinglton<PlayerData>.Instance.BulletInfo.AddShell(false);
        //基于不同视角,置换具体其实射击对象;
        RefreshFireHitInfo();
        //抖动
        BaseSinglton<CameraManageer>.Instance.CameraShoot.ShootShake(BaseSinglton<PlayerData>.Instance.CurGunProperty);
        //音效
        PlaySoundFire();
        //特效
        PlayFireFx();
        // RefreshFireHitInfo has by now called ShootTo on the ShootDamageJudge whose HitTargetInfo
        // PlayHitFx and DamageSettle read, so the hit effect and the damage use this shot's
        // result.
        PlayHitFx();
        //伤害判断
        DamageSettle(HitTargetInfo);
        //撕裂噪音
        ShootLiberateNoise(BaseSinglton<PlayerData>.Instance.GunInfo);
    }

    //Fire时,新产生射击效果时,重置参数当次射击后
    void OnFireEnd()
    {
        // Clearing the trigger at the end of the clip discards a fire request that was set while
        // the clip played.
        Animator.ResetTrigger(TRIGGER_FIRE);
    }


    /// <summary>
    /// Start of the bolt cycle: leaves the scope view when in Sighting, locks shooting, and shows
    /// the chambered round only while CurCount is above zero.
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
        CheckBoltBulletAndShow();
    }

    //弹壳粗
    void OnShellOut()
    {
        // Ejects only when BulletInfo reports a shell. The spawned shell is told whether it keeps
        // its warhead, then CutShell removes the shell from BulletInfo.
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

    //枪栓锁定
    void OnBoltLock()
    {
        HideBoltBullet();
    }

    /// <summary>
    /// OnStandStart and OnOpenAimSuccess are the only places in this class that call UnlockShoot.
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
        // Returns if Open_Aim was toggled back off before this point of the clip.
        if (!Animator.GetBool(OPEN_AIM))
        {
            return;
        }
        //如果是望远镜,忽略
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            return;
        }
        // Entering the scope view lifts the lock that OnOpenAimStart set.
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
        // Returns if Open_Aim was set true again before this point. Closing the scope leaves
        // shooting locked until OnStandStart.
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

    void OnReloadStart()
    {
        if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
        {
            BaseDialog<GameDialog>.Instance.PlayAnimSightOut();
        }
        BaseSinglton<PlayerData>.Instance.GunInfo.LockShoot();
        // Shows the bolt round if any remain from before the reload; with CurCount at zero the
        // models stay hidden until OnInsertBullet adds one.
        CheckBoltBulletAndShow();
    }

    void OnInsertBullet()
    {
        // After adding a round, either asks for another insert pass by setting Trigger_ReloadIn
        // and InInsertBullet to true, or clears InInsertBullet once BulletIsFull. The insert loop
        // therefore keeps going until BulletInfo reports full.
        BaseSinglton<PlayerData>.Instance.BulletInfo.AddBullet();
        PlaySoundInsertBullet();
        if (!BaseSinglton<PlayerData>.Instance.BulletInfo.BulletIsFull)
        {
            Animator.SetTrigger(TRIGGER_RELOAD_IN);
            Animator.SetBool(IN_INSERT_BULLET, true);
        }
        else
        {
            Animator.SetBool(IN_INSERT_BULLET, false);
        }
        // Runs again after each insert, so the chambered round appears once CurCount rises above
        // zero.
        CheckBoltBulletAndShow();
    }

    void OnReloadEnd()
    {
        // Clears any reload request made during the sequence and hides the round as the bolt
        // closes.
        Animator.ResetTrigger(TRIGGER_RELOAD);
        HideBoltBullet();
    }
    #endregion
    #endregion

    #region SOUND
    //开枪
    protected override void PlaySoundFire()
    {
        // Each sound hook overrides the empty base version and passes the matching GunSoundType to
        // the Kar98kSounds singleton, with 0 as the second argument.
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.Fire,0f);
    }

    //拉枪栓
    protected override void PlaySoundBolt()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.Bolt, 0f);
    }
    //插弹匣
    protected override void PlaySoundClipIn()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.ClipIn, 0f);
    }

    //出弹匣
    protected override void PlaySoundClipOut()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.ClipOut, 0f);
    }

    //Eject shell;
    protected override void PlaySoundShellOut()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.ShellOut, 0f);
    }

    //插入子弹
    protected override void PlaySoundInsertBullet()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.InsertBullet, 0f);
    }  
     
    //观察视角
    protected override void PlaySoundOpenSight()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.OpenSight, 0f);
    }
    //取消观察视角
    protected override void PlaySoundCloseSight()
    {
        BaseSinglton<Kar98kSounds>.Instance.PlaySound(GunSoundType.CloseSight, 0f);
    }
    #endregion

    #region HIDE AND SHOW BOLT_BULLET
    void CheckBoltBulletAndShow()
    {
        // A count above zero shows both models; zero or less hides them.
        if (BaseSinglton<PlayerData>.Instance.BulletInfo.CurCount > 0)
        {
            ShowBoltBullet();
        }
        else
        {
            HideBoltBullet();
        }
    }
    
    void ShowBoltBullet()
    {
        for (int i=0;i<_boltBullet.Length;i++)
        {
            _boltBullet[i].SetActive(true);
        }
    }

    void HideBoltBullet()
    {
        for (int i = 0; i < _boltBullet.Length; i++)
        {
            _boltBullet[i].SetActive(false);
        }
    }
    #endregion
}
