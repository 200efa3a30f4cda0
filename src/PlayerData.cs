/*
 * Persistent store of the player's session state: the current gun id and its loaded GunInfo, the
 * spawned character, the map config, the bound level assets, the cached shot target and the gun
 * view type. GunInfo is created in Init and refilled in place from save data by LoadGunInfo or
 * LoadGunInfoConfig, so CurGunProperty and BulletInfo read whatever was loaded last. Changing
 * CurGunViewType raises OnGunViewTypeChangeEvent only when the value actually differs.
 */
using UnityEngine;

/// <summary>
/// 玩家数据类
/// </summary>
public class PlayerData : BaseSinglton<PlayerData>
{
    /// <summary>
    /// 枪支信息
    /// </summary>
    [SerializeField]
    private GunInfo _gunInfo;

    /// <summary>
    /// 当前角色数据
    /// </summary>
    private CharacterData _curCharacterData;

    /// <summary>
    /// 地图资源配置
    /// </summary>
    public MapConfig MapConfig;

    /// <summary>
    /// 枪械视角类型
    /// </summary>
    private GunViewType _curGunViewType;
    
    /// <summary>
    /// 当前枪支Id
    /// </summary>
    private int _gunId = 1001;

    /// <summary>
    /// 枪械视角切换事件
    /// </summary>
    public event OnValueChangeEventHandle OnGunViewTypeChangeEvent;

    /// <summary>
    /// 关卡资源数据
    /// </summary>
    public LevelAssetData LevelAssetData;

    /// <summary>
    /// 缓存命中的目标
    /// </summary>
    public Transform CacheShootTarget;

    /// <summary>
    /// 当前枪械视角类型
    /// </summary>
    public GunViewType CurGunViewType
    {
        get { return _curGunViewType; }
        private set
        {
            if (value == _curGunViewType)
            {
                return;
            }

            _curGunViewType = value;

            if (OnGunViewTypeChangeEvent != null)
            {
                OnGunViewTypeChangeEvent();
            }
        }
    }


    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        // GunInfo exists only after Init, so GunInfo, CurGunProperty and BulletInfo all depend on
        // Init having run.
        _gunInfo = new GunInfo();
    }
        

    public override void Build()
    {
        base.Build();
    }

    public void SetMapConfig(MapConfig mapConfig)
    {
        MapConfig = mapConfig;
    }

    /// <summary>
    /// 切换枪械视角类型
    /// </summary>
    public void SwitchGunViewType(GunViewType viewType)
    {
        CurGunViewType = viewType;
    }

    /// <summary>
    /// 当前维持枪支Id
    /// </summary>
    public int CurGunId
    {
        // CurGunId keeps the field default until SetGunId or SetCurGunAndLoadGunInfo changes it;
        // LoadGunInfo with another id loads that gun without updating it.
        get { return _gunId; }
    }

    /// <summary>
    /// 设置枪支Id
    /// </summary>
    public void SetGunId(int gunId)
    {
        _gunId = gunId;
    }

    /// <summary>
    /// 设置当前枪支ID 并加载枪支属性
    /// </summary>
    public void SetCurGunAndLoadGunInfo(int gunId)
    {
        SetGunId(gunId);
        // The id is stored first, and LoadGunInfo then reads that stored id's save data.
        LoadGunInfo(_gunId);
    }

    /// <summary>
    /// 读取枪械信息
    /// </summary>
    public void LoadGunInfo(int gunId)
    {
        GunData gunSaveData = SaveDataManager.Instance.FindGunData(gunId);
        // The GunInfo object stays the same; LoadConfig is called on it with this gun's save data.
        GunInfo.LoadConfig(gunSaveData);
    }

    /// <summary>
    /// 枪支数据信息
    /// </summary>
    public GunInfo GunInfo
    {
        get { return _gunInfo; }
    }

    /// <summary>
    /// 当前枪支属性
    /// </summary>
    public GunProperty CurGunProperty
    {
        get
        {
            return GunInfo.GunProperty;
        }
    }

    /// <summary>
    /// 当前枪支子弹属性
    /// </summary>
    public BulletInfo BulletInfo
    {
        get { return GunInfo.BulletInfo; }
    }

    /// <summary>
    /// 通过枪支数据加载枪支信息
    /// </summary>
    public void LoadGunInfoConfig(GunData gunData)
    {
        _gunInfo.LoadConfig(gunData);
    }

    
    /// <summary>
    /// 当前角色数据
    /// </summary>
    public CharacterData CurCharacterData
    {
        get { return _curCharacterData; }
    }

    /// <summary>
    /// 设置当前角色数据
    /// </summary>
    public void SetCurCharacterData(CharacterData characterData)
    {
        _curCharacterData = characterData;
    }

    /// <summary>
    /// 当前玩家角色控制类
    /// </summary>
    public PlayerController CurPlayerController
    {
        get
        {
            // Returns null before any character is set, instead of throwing.
            if (_curCharacterData != null)
            {
                return _curCharacterData.PlayerController;
            }

            return null;
        }
    }

    /// <summary>
    /// 当前关卡资源数据
    /// </summary>
    /// <param name="levelAssetData"></param>
    public void BindLevelAssetData(LevelAssetData levelAssetData)
    {
        LevelAssetData = levelAssetData;
    }

    /// <summary>
    /// 设置当前缓存击中目标
    /// </summary>
    /// <param name="target"></param>
    public void SetCacheShootTarget(Transform target)
    {
        // Win later reads this cached target to choose between the win camera effect and the
        // settle dialog.
        CacheShootTarget = target;
    }
    
    [ContextMenu("重新加载参数")]
    private void ReLoadProperty()
    {
        Debug.Log("重新读取参数");
        // Reloads from the GunInfo as currently held; it does not reread save data first.
        GameDialog.Instance.LoadGunConfig(PlayerData.Instance.GunInfo);
        CameraManageer.Instance.CameraShoot.LoadConfig(PlayerData.Instance.GunInfo);
    }
}
