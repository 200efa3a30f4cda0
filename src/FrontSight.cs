/*
 * Drives a crosshair made of four marker children whose distance from the centre is the current
 * spread, and turns that spread into a randomised screen point for shots. The spread grows by a
 * fixed step on each shot and toward a waggle ceiling while waggle is on. Otherwise it eases back
 * to the minimum in FixedUpdate. SetSightRange clamps every change between the configured minimum
 * and maximum. Nothing updates until Open sets the sight active, and LoadConfig replaces the
 * serialized defaults with a gun's values.
 */
using UnityEngine;

public class FrontSight : MonoBehaviour
{
    [SerializeField]
    private float _sightRangeRecoveryCoef = 5;
    [SerializeField]
    private float _waggleMaxExpand = 30;
    [SerializeField]
    private float _waggleExpandSpeed = 10;
    [SerializeField]
    private float _shootExpandCoef = 20;
    [SerializeField]
    private float _minSightExpand = 15;
    [SerializeField]
    private float _maxSightExpand = 60;

    //子项
    private Transform _upSign;
    private Transform _downSign;
    private Transform _leftSign;
    private Transform _rightSign;

    //子项矫正
    private RectTransform _sightRectTransform;//瞄准镜本身transform
    /// <summary>
    /// Helper sibling used to compute shot points, so the sight's own transform is never moved for
    /// them.
    /// </summary>
    private RectTransform _shootCenter;//BUG修复：offset瞄准位置后物体中心点就脱离了transform ，故枪口位置矫正

    //状态控制
    private bool _isWaggle;
    private bool _sightIsVisble;//是否可见
    private bool _isActive;//使能状态

    /// <summary>
    /// Init runs here for a new component and runs again from Start; the null check on _shootCenter
    /// keeps the second run from creating another helper object.
    /// </summary>
    public static FrontSight BuildBind(GameObject obj)
    {
        FrontSight bind = obj.GetComponent<FrontSight>();
        if (bind != null)
            return bind;
        bind = obj.AddComponent<FrontSight>();
        bind.Init();
        return bind;
    }

    private void Init()
    {
        _sightRectTransform = transform as RectTransform;
        
        if(_shootCenter==null)//创建枪口矫正父物体
        {
            GameObject shootCenter = new GameObject("FrontSightShootCenter");
            shootCenter.AddComponent<RectTransform>();
            // Shares the sight's parent, so it can be placed at the sight's position and then
            // offset in that parent's anchored space.
            shootCenter.transform.SetParent(transform.parent);
            _shootCenter = shootCenter.transform as RectTransform;
            UITools.CopyRectTransformParam(_shootCenter, _sightRectTransform);
        }

        // Requires children named Up, Down, Left and Right; if one is missing, Find returns null
        // and this line throws.
        _upSign = transform.Find("Up").transform;
        _downSign = transform.Find("Down").transform;
        _leftSign = transform.Find("Left").transform;
        _rightSign = transform.Find("Right").transform;

        this._sightIsVisble = true;
    }

    private void Start()
    {
        Init();
    }

    private void FixedUpdate()
    {
        // _isActive stays false until Open, so the spread does not change before then or after
        // Close.
        if (!this._isActive)
            return;
        if (this._isWaggle)
        {
            ChangeSightByWaggle();
        }
        else if(this.CurSightRange!=this._minSightExpand)
        {
            // Closes a fraction of the gap each step: e.g. range 40, minimum 15, step 0.02 s and
            // coefficient 5 give t = 0.1 and a new range of 37.5.
            float sightRange = Mathf.Lerp(this.CurSightRange, this._minSightExpand, Time.fixedDeltaTime * this._sightRangeRecoveryCoef);
            SetSightRange(sightRange);
        }
    }

    public void LoadConfig(GunInfo gunInfo)
    {
        // Only the non-16X spread values are copied from the gun's properties.
        LoadConfig(gunInfo.GunProperty);
    }

    private void LoadConfig(GunProperty property)
    {
        this._sightRangeRecoveryCoef = property.SightRecoverySpeed;
        this._waggleMaxExpand = property.WaggleMaxSightExpand;
        this._waggleExpandSpeed = property.WaggleExpandSpeed;
        this._shootExpandCoef = property.ShootExpandCoef;
        this._minSightExpand = property.MinSightExpand;
        this._maxSightExpand = property.MaxSightExpand;
    }

    public void RestSight()
    {
    }

    public Vector3 ShootScreenPos
    {
        get
        {
            //按照准星半径随机偏移
            float sightRange = this.CurSightRange;
            // Offsets are drawn independently per axis, so the shot lands inside a square whose
            // half-width equals the spread, not inside a circle.
            float offsetX = UnityEngine.Random.Range(-sightRange, sightRange);
            float offsetY = UnityEngine.Random.Range(-sightRange, sightRange);
            // Resetting to the sight's position before adding the offset keeps offsets from piling
            // up across calls.
            this._shootCenter.position = this.transform.position;
            this._shootCenter.anchoredPosition += new Vector2(offsetX, offsetY);
            return UIManager.Instance.UiCamera.WorldToScreenPoint(_shootCenter.position);
        }
    }

    public Vector3 ShootScreenPosOnDisable
    {
        get
        {
            // Uses the maximum spread instead of the current one, so a shot read through this is
            // as scattered as the configuration allows.
            float sightRange = this._maxSightExpand;
            float offsetX = UnityEngine.Random.Range(-sightRange, sightRange);
            float offsetY = UnityEngine.Random.Range(-sightRange, sightRange);
            this._shootCenter.position = this.transform.position;
            this._shootCenter.anchoredPosition += new Vector2(offsetX, offsetY);
            return UIManager.Instance.UiCamera.WorldToScreenPoint(_shootCenter.position);
        }
    }

    public Vector3 ShootCenterScreenPos
    {
        get
        {
            return UIManager.Instance.UiCamera.WorldToScreenPoint(transform.position);
        }
    }

    //当前准心的范围
    public float CurSightRange
    {
        get
        {
            // The Up marker's local y is the only stored copy of the spread; SetSightRange keeps
            // the other three markers mirrored to it.
            return this._upSign.localPosition.y;
        }
    }
    //当前准心的高度
    public float CurSightUpligtHeight
    {
         get
        {
            return this._sightRectTransform.anchoredPosition3D.y;
        }
    }
    //获取是否可见
    public bool SightIsVisble
    {
        get
        {
            return this._sightIsVisble;
        }
    }
    //设置准心范围
    public void SetSightRange(float range)
    {
        // E.g. with limits 15 and 60, a request of 70 becomes 60 and a request of 10 becomes 15.
        if(range>this._maxSightExpand)
        {
            range = this._maxSightExpand;
        }
        else if(range<this._minSightExpand)
        {
            range = this._minSightExpand;
        }
        this._upSign.localPosition = new Vector3(this._upSign.localPosition.x, range, this._upSign.localPosition.z);
        this._downSign.localPosition = new Vector3(this._downSign.localPosition.x, -range, this._downSign.localPosition.z);
        this._leftSign.localPosition = new Vector3(-range, this._leftSign.localPosition.y, this._leftSign.localPosition.z);
        this._rightSign.localPosition = new Vector3(range, this._rightSign.localPosition.y, this._rightSign.localPosition.z);
    }

    //开枪时控制
    public void ChangeSightByShoot()
    {
        // Repeated shots add up until the maximum clamps them; after that, FixedUpdate eases the
        // spread back down while waggle is off.
        SetSightRange(this.CurSightRange + this._shootExpandCoef);
    }

    //晃动控制
    public void OpenWaggle()
    {
        this._isWaggle = true;
    }

    public void CloseWaggle()
    {
        this._isWaggle = false;
    }

    //晃动逻辑
    private void ChangeSightByWaggle()
    {
        // Only grows toward the waggle ceiling; a spread already above it from shooting is left as
        // it is while waggle stays on.
        if (this.CurSightRange < this._waggleMaxExpand)
        {
            SetSightRange(Mathf.Lerp(this.CurSightRange, this._waggleMaxExpand, Time.fixedDeltaTime * this._waggleExpandSpeed));
        }
    }

    //关闭
    public void Close()
    {
        this.SetSightVisble(false);
        this._isActive = false;
    }

    //打开
    public void Open()
    {
        this.SetSightVisble(false);
        this._isActive = true;
        // Also switches camera rendering and the player's gun view to front-sight mode;
        // PlayerController reads that view to pick its turn speed.
        BaseSinglton<CameraManageer>.Instance.CameraShoot.OpenRenderPlayer();
        BaseSinglton<PlayerData>.Instance.SwitchGunViewType(GunViewType.FrontSight);
    }

    //设置准心可见性
    public void SetSightVisble(bool isVisble)
    {
        this._sightIsVisble = isVisble;
    }
}
