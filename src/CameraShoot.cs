/*
 * Controls the shooting camera's recoil pitch, idle sway and zoom. FixedUpdate runs a three-state
 * machine. In None, pitch and yaw drift toward small random offsets. ShootShake aims the pitch
 * upward and enters Uping. Near that aim the state switches to Recovery, which accelerates the
 * pitch back to zero and then returns to None. LateUpdate eases the field of view toward a target
 * that changes when PlayerData reports a new gun view type. A ShakeCamera on the same object
 * jitters the viewport during shots.
 */
using UnityEngine;

public class CameraShoot : MonoBehaviour, ICamera {
    /// <summary>
    /// None is idle sway, Uping moves toward the recoil aim, and Recovery returns the pitch to
    /// ORIGINALX.
    /// </summary>
    public enum UpliftState {
        None,
        Uping,
        Recovery
    }

    private const int NORMAL_VIEW_FIELD = 60;//< 不开镜视野
    private const float LERP_TO_CHANGE_VIEW_SPEED = 5f;//< 视野变化速度

    [SerializeField]
    private float _maxUpAngle = 20f;///暂定 最大抬起角度
    [SerializeField]
    private float _upliftLerpSpeed = 10f; //< 抬起速度
    [SerializeField]
    private float _recoveryAcc = 5f; //< 回复角度加速度
    [SerializeField]
    private float _shootUpliftAngle = 10f; //< 默认开枪后抬头角度
    [SerializeField]
    private float _autoOffsetRange = 0.5f; //< 自动偏移范围
    [SerializeField]
    private float _autoOffsetAcc = 0.1f; //< 自动偏移加速度
    [SerializeField]
    private float _autoMoveIntervalTime = 3f;//< 自动偏移 切换目标时间
    private const float ORIGINALX = 0f;//< 摄像机初始角度
    private const float MAX_OFFSET_SPEED = 0.5f;//< 最大自动抬起速度
    private ShakeCamera _shakeCamera; //< 震动摄像机
    private Camera _camera; //< 运行摄像机
    private bool _isUpLimit; //< 已经抬到最大
    private UpliftState _curUpliftState; //< 当前抬起状态
    [SerializeField]
    private float _aimUpliftX; //< 瞄准抬起角度
    [SerializeField]
    private float _curRecoverySpeed; // 恢复时当前的绕速度
    [SerializeField]
    private Vector3 _nextOffsetRotation; //< 垂直自动偏移值
    private float _curMoveTime; //< 当前移动时间
    private float _curOffsetMoveSpeed; //< 当前自动偏移速度
    private float _aimViewField; //< 目标视野

    public Camera Camera {
        get { return _camera; }
        private set { _camera = value; }
    }

    public ShakeCamera ShakeCamera {
        get { return _shakeCamera; }
    }

    /// <summary>
    /// The pitch is read through UtilsTools.GetAngleTo180. The clamps and 0.1° checks below treat
    /// it as signed, with negative values pitching upward.
    /// </summary>
    private float CurUpX {
        get { return UtilsTools.GetAngleTo180(transform.localEulerAngles.x); }
    }

    public static CameraShoot BuildBind(GameObject obj) {
        var cameraShoot = obj.GetComponent<CameraShoot>();
        if (cameraShoot != null)
            return cameraShoot;
        cameraShoot = obj.AddComponent<CameraShoot>();
        cameraShoot.Init();
        return cameraShoot;
    }

    public void Build() {
    }

    private void FixedUpdate() {
        switch (_curUpliftState) {
            case UpliftState.None:
                _curMoveTime += Time.fixedDeltaTime;
                // With the defaults the sway speed grows by 0.1 per second. After the 3 s interval
                // it has reached only 0.3, so the 0.5 cap is not hit before a new target resets it
                // to 0.
                if (_curMoveTime > _autoMoveIntervalTime) {
                    RandomNextOffsetRotation();
                    _curMoveTime = 0f;
                    _curOffsetMoveSpeed = 0;
                }
                else {
                    _curOffsetMoveSpeed += Time.fixedDeltaTime * _autoOffsetAcc ;
                    _curOffsetMoveSpeed = Mathf.Clamp(_curOffsetMoveSpeed, 0f,MAX_OFFSET_SPEED);
                    var curUpX = UtilsTools.GetAngleTo180(transform.localEulerAngles.x);
                    var curUpY = UtilsTools.GetAngleTo180(transform.localEulerAngles.y);
                    curUpX = Mathf.Lerp(curUpX, _nextOffsetRotation.x, Time.fixedDeltaTime * _curOffsetMoveSpeed);
                    curUpY = Mathf.Lerp(curUpY, _nextOffsetRotation.y, Time.fixedDeltaTime * _curOffsetMoveSpeed);
                    transform.localEulerAngles = new Vector3(curUpX, curUpY, transform.localEulerAngles.z);
                }
                break;
            case UpliftState.Uping:
                var upliftX = CurUpX;
                upliftX = Mathf.Lerp(upliftX, _aimUpliftX, Time.fixedDeltaTime * _upliftLerpSpeed);
                // The switch is decided on the new value, which is still applied below. Example:
                // with speed 10 and a 0.02 s step, each step closes 20% of the gap.
                if (Mathf.Abs(upliftX - _aimUpliftX) < 0.1f) {
                    _curUpliftState = UpliftState.Recovery;
                    _curRecoverySpeed = 0;
                }
                SetUpligtAngle(upliftX);
                break;
            case UpliftState.Recovery:
                // Recovery speed starts at 0 and grows linearly, so the return starts slowly and
                // speeds up. With acceleration 5 and 0.02 s steps, the lerp factor is 0.002 on the
                // first step and 0.02 after ten.
                _curRecoverySpeed += Time.fixedDeltaTime * _recoveryAcc;
                var recoveryX = CurUpX;
                recoveryX = Mathf.Lerp(recoveryX, ORIGINALX, Time.fixedDeltaTime * _curRecoverySpeed);
                // Within 0.1° of zero the sway resumes, but the sway timer and sway speed keep
                // their earlier values.
                if (Mathf.Abs(recoveryX) < 0.1f) {
                    _curUpliftState = UpliftState.None;
                }
                SetUpligtAngle(recoveryX);
                break;
        }
    }

    private void LateUpdate() {
        // The FOV lerp is skipped while the camera is disabled, so the view field freezes there; in
        // FrontSight view it eases back to the normal view field.
        if (_camera.enabled == false)
            return;
        // Each frame covers deltaTime × 5 of the gap, so a zoom change settles in roughly a
        // second.
        Camera.fieldOfView = Mathf.Lerp(Camera.fieldOfView, _aimViewField, Time.deltaTime * LERP_TO_CHANGE_VIEW_SPEED);
    }

    private void Init() {
        _camera = transform.GetComponent<Camera>();
        // The shake component goes on the camera's own object and works on its viewport rect.
        _shakeCamera = ShakeCamera.BuildBind(_camera.gameObject);
        CloseRender();
        _aimViewField = NORMAL_VIEW_FIELD;
        ///监听 事件
        BaseSinglton<PlayerData>.Instance.OnGunViewTypeChangeEvent += OnChangeGunViewType;
    }

    /// <summary>
    /// This unsubscribe pairs with the subscription in Init, so PlayerData stops calling into a
    /// destroyed camera.
    /// </summary>
    private void OnDestroy() {
        BaseSinglton<PlayerData>.Instance.OnGunViewTypeChangeEvent -= OnChangeGunViewType;
    }

  

    /// <summary>
    /// 加载后坐力表
    /// </summary>
    public void LoadConfig(GunInfo gunInfo) {
        // Only tuning values change here. The current uplift state, aim and sway target stay as
        // they are until their next update.
        var gunProerty = gunInfo.GunProperty;
        _maxUpAngle = gunProerty.MaxUpliftAngle;
        _upliftLerpSpeed = gunProerty.UpliftLerpSpeed;
        _recoveryAcc = gunProerty.UpliftRecoveryAcc;
        _shootUpliftAngle = gunProerty.ShootUpliftAngle;
        _autoOffsetRange = gunProerty.AutoOffsetRange;
        _autoOffsetAcc = gunProerty.AutoOffsetAcc;
        _autoMoveIntervalTime = gunProerty.AutoOffsetIntervvalTime;
    }

    public void OpenRender() {
        if (Camera.enabled == false)
            Camera.enabled = true;
    }

    public void CloseRender() {
        if (Camera.enabled == true)
            Camera.enabled = false;
    }

    public void SetVisble(bool isVisble) {
        if (gameObject.activeSelf != isVisble)
            gameObject.SetActive(isVisble);
    }

    public void ShootShake(GunProperty property) {
        ShootShake(property.ShakeLevel,property.ShakeTime);
    }
    public void ShootShake(int shakeIevel, float shakeTime)
    {
        // The order matters: the aim is taken from the current pitch before Uping starts, and the
        // shake begins with no delay.
        AddAimUpliftAngle(_shootUpliftAngle);
        OpenUpliftEffect();
        _shakeCamera.Shake(shakeIevel, shakeTime, 0);
    }

    private void OpenUpliftEffect() {
        _curUpliftState = UpliftState.Uping;
    }

    /// <summary>
    /// 增加瞄准抬起角度
    /// </summary>
    public void AddAimUpliftAngle(float value) {
        // Example: at pitch -5 with value 10 the aim is -15. From -15 the aim would be -25, which
        // the default maximum clamps to -20. The upper bound of 0 keeps the aim from dropping
        // below the starting pitch.
        _aimUpliftX = CurUpX - value;
        _aimUpliftX = UtilsTools.GetAngleTo180(_aimUpliftX);
        _aimUpliftX = Mathf.Clamp(_aimUpliftX, -_maxUpAngle, ORIGINALX);
    }

    public void SetUpligtAngle(float angle) {
        transform.localEulerAngles = new Vector3(angle, transform.localEulerAngles.y, transform.localEulerAngles.z);
    }

    /// <summary>
    /// 随机垂直偏移
    /// </summary>
    private void RandomNextOffsetRotation() {
        // Each axis is drawn from [-range, range], and z stays 0.
        _nextOffsetRotation = Vector3.zero +
                              new Vector3(Random.Range(-_autoOffsetRange, _autoOffsetRange),
                                  Random.Range(-_autoOffsetRange, _autoOffsetRange),
                                  0f);
    }

    #region 镜头

    private GunViewType CurGunViewType {
        get { return BaseSinglton<PlayerData>.Instance.CurGunViewType; }
    }

    /// <summary>
    /// Other view types leave the target field of view unchanged.
    /// </summary>
    public void OnChangeGunViewType() {
        switch (CurGunViewType) {
            case GunViewType.Sighting:
                SyncEnlargementFactorChangeView();
                break;
            case GunViewType.FrontSight:
                BackToNormalView();
                break;
        }
    }

    /// <summary>
    /// 使用镜头放大倍数设置视野
    /// </summary>
    public void SyncEnlargementFactorChangeView() {
        // Example: magnification 4 gives 60 / 4 = 15°. If the dialog has no sight object, the
        // target is left as it was.
        if (CurGunViewType == GunViewType.Sighting && BaseDialog<GameDialog>.Instance.Sighting != null)
            _aimViewField = NORMAL_VIEW_FIELD / BaseDialog<GameDialog>.Instance.Sighting.CurEnlargementFactor;
    }

    /// <summary>
    /// 回到正常视野
    /// </summary>
    public void BackToNormalView() {
        _aimViewField = NORMAL_VIEW_FIELD;
    }

    #endregion

    /// <summary>
    /// 改为开棱镜镜观察时，关闭玩家显示，以减少渲染压力
    /// </summary>
    public void CloseRenderPlayer() {
        // Clears bit 9 of the culling mask so objects on layer 9 stop rendering. OpenRenderPlayer
        // sets the bit again.
        _camera.cullingMask &= ~(1 << 9);
    }
    public void OpenRenderPlayer() {
        _camera.cullingMask |= 1 << 9;
    }

}
