/*
 * Holds one gun's runtime state: the derived GunProperty and BulletInfo, the equipped sight and
 * muzzle-part configuration, and a shot-input lock that raises OnLockShootInputChangeEvent when it
 * changes. The public LoadConfig looks up the attachments from GunData first. It then rebuilds the
 * properties with the muzzle part's modifiers, refreshes the ammo info from those properties, and
 * clears the lock last.
 */
using System;
using UnityEngine;

/// <summary>
/// 枪械信息（对GunProperty、BulletInfo、SightingContent、MuzzlePartsContent等进行管理）
/// </summary>
[Serializable]
public class GunInfo
{
    [SerializeField]
    private GunProperty _gunProperty;//武器属性
    private BulletInfo _bulletInfo;//弹药信息

    //事件
    public OnValueChangeEventHandle OnLockShootInputChangeEvent;

    //状态控制
    private bool _lockShootInput;//锁定开枪输入（换弹药之类的会锁定开枪输入）
    private bool _haveSight;//是否装配狙击镜
    private bool _haveMuzzleParts;//是否装配配件

    //相关配置
    private SightingContent _sightingContent;//和狙击镜相关的配置
    private MuzzlePartsContent _muzzlePartsContent;//配件相关配置

    public GunInfo()
    {
        this._gunProperty = new GunProperty();
        this._bulletInfo = new BulletInfo();
        this._haveSight = false;
        this._haveMuzzleParts = false;
        // _lockShootInput starts false, so this call changes nothing and raises no event.
        this.UnlockShoot();
    }

    //武器属性
    public GunProperty GunProperty
    {
        get
        {
            return this._gunProperty;
        }
    }

    //弹药信息
    public BulletInfo BulletInfo
    {
        get
        {
            return this._bulletInfo;
        }
    }

    //锁定开枪输入
    public bool LockShootInput
    {
        get
        {
            return this._lockShootInput;
        }
        private set
        {
            // Setting the same value again is ignored, so subscribers such as ShootControl are
            // told only of real changes.
            if (value == this._lockShootInput)
                return;
            this._lockShootInput = value;
            // The delegate is invoked only when it has subscribers.
            if (this.OnLockShootInputChangeEvent != null)
                this.OnLockShootInputChangeEvent();
        }
    }

    //是否装配狙击镜
    public bool HaveSight
    {
        get
        {
            return this._haveSight;
        }
    }

    //是否装配配件
    public bool HaveMuzzleParts
    {
        get
        {
            return this._haveMuzzleParts;
        }
    }

    //瞄准镜相关配置
    public SightingContent SightingContent
    {
        get
        {
            return this._sightingContent;
        }
    }

    //配件相关配置
    public MuzzlePartsContent MuzzlePartsContent
    {
        get
        {
            return this._muzzlePartsContent;
        }
    }

    //上锁开枪输入
    public void LockShoot()
    {
        this.LockShootInput = true;
    }

    //解锁开枪输入
    public void UnlockShoot()
    {
        this.LockShootInput = false;
    }

    //重度锁定中状态
    public void ResetLockShoot()
    {
        this.UnlockShoot();
    }

    /// <summary>
    /// 配置加载
    /// </summary>
    public void LoadConfig(GunData gunData)
    {
        // Attachments are loaded before the properties because the muzzle content found here feeds
        // the property calculation below.
        if(gunData.HaveEuipSight)
        {
            SightingContent sightContent = UtilsTools.FindSightingContent(gunData.EquipSightId);
            LoadSight(true,sightContent);
        }
        else
        {
            LoadSight(false);
        }

        if(gunData.HaveEquipMuzzleParts)
        {
            MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(gunData.EquipMuzzlePartsId);
            LoadMuzzleParts(true, muzzlePartsContent);
        }
        else
        {
            LoadMuzzleParts(false);
        }

        // Passes null when no muzzle part is equipped, so GunProperty skips the part modifiers.
        LoadConfig(gunData.GetGunContent(),gunData.GunLv,this._haveMuzzleParts?this._muzzlePartsContent:null);
    }

    /// <summary>
    /// 配置加载(唯一读表，其他地方不允许读表)
    /// </summary>
    private void LoadConfig(GunContent content, int gunLv, MuzzlePartsContent muzzlePartsContent)
    {
        LoadGunProperty(content,gunLv,muzzlePartsContent);
        // Must follow the property refresh, since BulletInfo is rebuilt from the updated
        // GunProperty.
        LoadBulletInfo(this._gunProperty);
        // Any lock held from before the configuration load is released last.
        ResetLockShoot();
    }

    //加载武器属性
    private void LoadGunProperty(GunContent content, int gunLv,MuzzlePartsContent muzzlePartsContent)
    {
        this._gunProperty.RefreshGunProperty(content, gunLv,muzzlePartsContent);
    }

    //加载弹药信息
    private void LoadBulletInfo(GunProperty property)
    {
        this._bulletInfo.RefreshInfo(property);
    }

    //加载瞄具信息
    private void LoadSight(bool haveSight, SightingContent content = null)
    {
        this._haveSight = haveSight;
        this._sightingContent = content;
    }

    //加载配件信息
    private void LoadMuzzleParts(bool haveMuzzleParts,MuzzlePartsContent content=null)
    {
        this._haveMuzzleParts = haveMuzzleParts;
        this._muzzlePartsContent = content;
    }
}
