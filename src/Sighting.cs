/*
 * Drives a scope overlay that has two values: a zoom factor held between a min and a max, and a
 * sight spread that grows with shots and body sway and shrinks back on every physics step. Every
 * zoom change goes through ChangeEnlargementFactor, which clamps through the private setter,
 * raises the change event, blends the current gun's spread limits between their 1x and 16x values,
 * turns the dial and notifies the shoot camera. Every spread change goes through SetSightExpand,
 * which clamps the value and moves the four markers. BuildBind calls Init only on a component it
 * adds itself, and Update and FixedUpdate do nothing until Open sets the active flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// 开镜
/// </summary>
public class Sighting : MonoBehaviour
{
    /// <summary>
    /// 镜心调整航向角度最小值
    /// </summary>
    private const int ADJUST_ANGLE_MIN = 0;

    /// <summary>
    /// 镜心调整航向角度最大值
    /// </summary>
    private const int ADJUST_ANGLE_MAX = 90;

    /// <summary>
    /// 变焦手势拖动系数,数越大,拖动变化越小
    /// </summary>
    private const int ZOOMING_DRAG_COEF = 2;

    /// <summary>
    /// 放大倍数1倍对应的倍数
    /// </summary>
    public const float BASE_ENLARGEMENT_FACTOR = 1f;

    /// <summary>
    /// 取放大倍数16倍为本次调整的参考倍数,建议敏感度调整为16倍数值
    /// </summary>
    public const float REFERENCE_SIGHTING_ENLARGEMENT_FACTOR = 16f;

    /// <summary>
    /// 准星膨胀扩大范围的最小值
    /// </summary>
    private const float MIN_SIGHT_EXPAND = 5f;

    /// <summary>
    /// 准心回缩补偿速度
    /// </summary>
    [SerializeField]
    private float _sightRecoverySpeed;

    /// <summary>
    /// 最大抖动扩展距离
    /// </summary>
    [SerializeField]
    private float _waggleMaxExpand;

    /// <summary>
    /// 抖动准心扩展速度
    /// </summary>
    [SerializeField]
    private float _waggleChangeExpandSpeed;

    /// <summary>
    /// 射击准心扩大补偿系数
    /// </summary>
    [SerializeField]
    private float _shootExpandCoef;

    /// <summary>
    /// 准心能够扩大的最大位移
    /// </summary>
    [SerializeField]
    private float _maxSightExpand;

    /// <summary>
    /// 当前放大倍数
    /// </summary>
    [SerializeField]
    private float _curEnlargementFactor;

    /// <summary>
    /// 当前准星扩张大小
    /// </summary>
    [SerializeField]
    private float _curSightExpand;

    /// <summary>
    /// 准星的显示隐藏
    /// </summary>
    private bool _sightIsVisble;

    /// <summary>
    /// 准心是否处于扩大抖动
    /// </summary>
    private bool _isWaggle;

    /// <summary>
    /// 表现开启关闭
    /// </summary>
    private bool _isActive;

    /// <summary>
    /// 放大倍数调整按钮的事件捕捉
    /// </summary>
    private PointerHandleEvent _adjusttHandleEvent;

    /// <summary>
    /// 是否开启放大倍数调整
    /// </summary>
    private bool _openAdjuster;

    /// <summary>
    /// 实现放大倍数调整的手指触摸ID
    /// </summary>
    private int _touchAjusterFingerId;

    /// <summary>
    /// 文本-当前放大倍数
    /// </summary>
    private Text _txtEnlargementValue;

    /// <summary>
    /// 放大倍数调整区域的中心点
    /// </summary>
    private RectTransform _adjustCenter;

    /// <summary>
    /// 放大倍数调整按钮的Transform
    /// </summary>
    private RectTransform _adjustRectTran;

    /// <summary>
    /// 当航向角指向最小值时的方向向量,用来计算扩张指向的方向向量与最小值时的方向向量形成的夹角大小
    /// </summary>
    [SerializeField]
    private Vector2 _dirAdjustMin;

    /// <summary>
    /// 准心标记
    /// </summary>
    private RectTransform _shootCenter;

    /// <summary>
    /// 瞄准镜
    /// </summary>
    private RectTransform _sightRectTransform;

    /// <summary> 
    /// 准星上方标记
    /// </summary>
    private Transform _upSign;

    /// <summary>
    /// 准心下方标记
    /// </summary>
    private Transform _downSign;

    /// <summary>
    /// 准心左方标记
    /// </summary>
    private Transform _leftSign;

    /// <summary>
    /// 准心右方标记
    /// </summary>
    private Transform _rightSign;

    /// <summary>
    /// 最小倍数
    /// </summary>
    [SerializeField]
    private float _minEnlargementFactor = 2;

    /// <summary>
    /// 最大倍数
    /// </summary>
    [SerializeField]
    private float _maxEnlargementFactor = 16;

    /// <summary>
    /// 默认倍数
    /// </summary>
    [SerializeField]
    private float _defaultEnlargementFactor = 4;

    /// <summary>
    /// 是否显示准星范围标识
    /// </summary>
    private bool _showRange = true;
    /// <summary>
    /// Raised only when the clamped factor really changes; Init subscribes the text refresh to it.
    /// </summary>
    public event OnValueChangeEventHandle OnEnlargementFactorChangeEvent;

    /// <summary>
    /// Read fresh on each access, so RefeshProperty uses whichever gun is current at the moment it
    /// runs.
    /// </summary>
    private GunProperty CurGunProperty
    {
        get
        {
            return BaseSinglton<PlayerData>.Instance.CurGunProperty;
        }
    }

    /// <summary>
    /// 当前枪械射击点的屏幕坐标
    /// </summary>
    public Vector3 ShootScreenPos
    {
        get
        {
            // The offset falls in a square, not a circle: with a spread of 10, each axis lands
            // anywhere in -10..10.
            float expand = _curSightExpand;
            //准星X轴离中心点偏移
            float offX = UnityEngine.Random.Range(-expand, expand);
            //准星Y轴离中心点偏移
            float offY = UnityEngine.Random.Range(-expand, expand);
            // Resetting to the scope center first keeps offsets from piling up across shots.
            _shootCenter.position = transform.position;
            _shootCenter.anchoredPosition += new Vector2(offX, offY);
            return UIManager.Instance.UiCamera.WorldToScreenPoint(_shootCenter.position);
        }
    }
    /// <summary>
    /// 准心关闭时的射击角度做随机处理
    /// </summary>
    /// <returns></returns>
    public Vector3 ShootScreenPosOnDisable
    {
        get
        {
            // Uses the blended maximum rather than the current spread, so the scatter is as wide
            // as this zoom allows.
            float expand = _maxSightExpand;
            //准星X轴离中心点偏移
            float offX = UnityEngine.Random.Range(-expand, expand);
            //准星Y轴离中心点偏移
            float offY = UnityEngine.Random.Range(-expand, expand);
            _shootCenter.position = transform.position;
            _shootCenter.anchoredPosition += new Vector2(offX, offY);
            return UIManager.Instance.UiCamera.WorldToScreenPoint(_shootCenter.position);
        }
    }
    public Vector3 ShootCenterScreenPos
    {
        get
        {
            // The center with no random offset.
            return UIManager.Instance.UiCamera.WorldToScreenPoint(transform.position);
        }
    }

    public bool SightIsVisble
    {
        get
        {
            return _sightIsVisble;
        }
    }
    public float CurEnlargementFactor
    {
        get
        {
            return _curEnlargementFactor;
        }
        private set
        {
            // Clamps to the configured range first. The check against 1 can then only fire when
            // the range itself lies below 1; for example, min 0.5 and max 0.8 turn 0.6 into an
            // exception.
            if (value > _maxEnlargementFactor)
            {
                value = _maxEnlargementFactor;
            }
            else if (value < _minEnlargementFactor)
            {
                value = _minEnlargementFactor;
            }
            if (value < BASE_ENLARGEMENT_FACTOR)
            {
                throw new Exception("放大倍数小于倍数1,请检查配表是否出错！！！");
            }
            // An equal value skips the event, so calling again with the same factor does not
            // refresh the text.
            if (value != _curEnlargementFactor)
            {
                _curEnlargementFactor = value;
                if (OnEnlargementFactorChangeEvent != null)
                {
                    OnEnlargementFactorChangeEvent();
                }
            }
        }
    }

    public Vector2 AdjustCenterScreenPosition
    {
        get
        {
            return UIManager.Instance.UiCamera.WorldToScreenPoint(_adjustCenter.position);
        }
    }

    /// <summary>
    /// An existing component is returned as it is. Only a component added here runs Init, which
    /// finds the child objects and wires the events.
    /// </summary>
    public static Sighting BuildBind(GameObject obj)
    {
        var result = obj.GetComponent<Sighting>();
        if (result != null)
        {
            return result;
        }
        else
        {
            result = obj.AddComponent<Sighting>();
            result.Init();
        }
        return result;
    }
    private void Init()
    {
        _sightRectTransform = transform as RectTransform;
        // The shoot center is a sibling under the same parent with copied rect settings, so shots
        // can move it without moving the scope.
        if (_shootCenter == null)
        {
            GameObject sightCneter = new GameObject("SightingShootCenter");
            sightCneter.AddComponent<RectTransform>();
            sightCneter.transform.SetParent(transform.parent);
            _shootCenter = sightCneter.transform as RectTransform;
            UITools.CopyRectTransformParam(_shootCenter, _sightRectTransform);
        }
        // The prefab needs children Adjust, Adjust/ImgAdjust, Adjust/ImgAdjust/Value, Up, Down,
        // Left and Right. If one is missing, Find returns null and the call after it throws.
        _adjusttHandleEvent = transform.Find("Adjust/ImgAdjust").GetComponent<PointerHandleEvent>();
        _txtEnlargementValue = transform.Find("Adjust/ImgAdjust/Value").GetComponent<Text>();
        _adjustCenter = transform.Find("Adjust").GetComponent<RectTransform>();
        _adjustRectTran = transform.Find("Adjust/ImgAdjust").GetComponent<RectTransform>();
        Vector2 adjustScreenPoint = UIManager.Instance.UiCamera.WorldToScreenPoint(_adjustRectTran.position);
        // The button's direction from the dial center, taken once here, is the 0° line that Update
        // measures drag angles from.
        _dirAdjustMin = (adjustScreenPoint - AdjustCenterScreenPosition).normalized;
        OnEnlargementFactorChangeEvent += RefreshTxtEnlargementValue;
        _adjusttHandleEvent.OnDown += OnAdjustPointDown;
        _adjusttHandleEvent.OnUp += OnAdjustPointUp;

        _upSign = transform.Find("Up").transform;
        _downSign = transform.Find("Down").transform;
        _leftSign = transform.Find("Left").transform;
        _rightSign = transform.Find("Right").transform;
    }


    private void Update()
    {
        if (!_isActive)
        {
            return;
        }

        if (_openAdjuster)
        {
            // Only the finger captured on press drives the dial; other touches are ignored.
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].fingerId == _touchAjusterFingerId)
                {
                    Vector2 screenPiontPos = Input.touches[i].position;
                    Vector2 dorAdjustCur = screenPiontPos - AdjustCenterScreenPosition;
                    // Example: a 45° drag clamps to 45, gives 45/90 = 0.5, and with min 2 and max
                    // 16 sets zoom 9.
                    float curAdjustAngle = UtilsTools.Vector2Angle(_dirAdjustMin, dorAdjustCur);
                    //加个角度限制
                    if (curAdjustAngle > ADJUST_ANGLE_MAX)
                    {
                        curAdjustAngle = ADJUST_ANGLE_MAX;
                    }
                    else if (curAdjustAngle < ADJUST_ANGLE_MIN)
                    {
                        curAdjustAngle = ADJUST_ANGLE_MIN;
                    }
                    float curAjustPercent = curAdjustAngle / ADJUST_ANGLE_MAX;
                    SetEnlargementFactorUseAngle(curAjustPercent);
                }
            }
        }
    }
    private void FixedUpdate()
    {
        if (!_isActive)
        {
            return;
        }
        // Sway growth runs first, then recovery pulls back in the same step, so the spread settles
        // where the two balance.
        if (_isWaggle)
        {
            ChangeSightByWaggle();
        }
        AutoRecoverySightExpand();
    }
    /// <summary>
    /// 加载瞄准镜配置
    /// </summary>
    /// <param name="content"></param>
    private void LoadConfig(SightingContent content)
    {
        // Replaces the serialized range and default with the sight's table values, then applies
        // the default at once.
        this._minEnlargementFactor = content.MinEnlargementFactor;
        this._maxEnlargementFactor = content.MaxEnlargementFactor;
        this._defaultEnlargementFactor = content.DefaultEnlargementFactor;
        ResetSighting();
    }
    /// <summary>
    /// 加载配表
    /// </summary>
    /// <param name="gunInfo"></param>
    public void LoadConfig(GunInfo gunInfo)
    {
        // Without a sight, the current min, max and default are kept and only the zoom is reset.
        if (BaseSinglton<PlayerData>.Instance.GunInfo.HaveSight)
        {
            LoadConfig(BaseSinglton<PlayerData>.Instance.GunInfo.SightingContent);
        }
        else
        {
            ResetSighting();
        }
    }
    /// <summary>
    /// 重置倍数
    /// </summary>
    public void ResetSighting()
    {
        ChangeEnlargementFactor(_defaultEnlargementFactor);
    }
    /// <summary>
    /// 根据Y轴值变化倍率
    /// </summary>
    public void ChangeEnlargementByAxis(float axis)
    {
        // The axis is added as is; the setter clamps the result to the range.
        float curEnlargementFactor = CurEnlargementFactor + axis;
        ChangeEnlargementFactor(curEnlargementFactor);
    }
    /// <summary>
    /// 通过航偏角度比例调节枪械放大倍数
    /// </summary>
    /// <param name="percent"></param>
    public void SetEnlargementFactorUseAngle(float percent)
    {
        // Percent 0 gives the min and 1 gives the max; Mathf.Lerp clamps percent to that interval.
        float curEnlargementFactor = Mathf.Lerp(_minEnlargementFactor, _maxEnlargementFactor, percent);
        if (curEnlargementFactor == CurEnlargementFactor)
        {
            //免得重复刷新
            return;
        }
        ChangeEnlargementFactor(curEnlargementFactor);
    }
    /// <summary>
    /// 改变放大倍数
    /// </summary>
    /// <param name="enlargementFactor"></param>
    private void ChangeEnlargementFactor(float enlargementFactor)
    {
        // The setter runs first so RefeshProperty and the dial read the clamped value.
        CurEnlargementFactor = enlargementFactor;
        //刷新自身属性
        RefeshProperty();
        RefreshAdjustUIAngle();
        // Keeps the shoot camera's view in step with the new factor.
        BaseSinglton<CameraManageer>.Instance.CameraShoot.SyncEnlargementFactorChangeView();
    }
    /// <summary>
    /// 更新抖动的基本属性
    /// </summary>
    private void RefeshProperty()
    {
        // Maps zoom onto 1x..16x: 4x gives (4-1)/15 = 0.2, and 16x gives 1. Mathf.Lerp clamps t,
        // so zoom above 16 uses the 16x values.
        float lerpT = (CurEnlargementFactor - BASE_ENLARGEMENT_FACTOR) / (REFERENCE_SIGHTING_ENLARGEMENT_FACTOR - BASE_ENLARGEMENT_FACTOR);
        // Recovery and sway speed do not depend on zoom; only the three spread limits are blended.
        _sightRecoverySpeed = CurGunProperty.SightRecoverySpeed;
        _waggleMaxExpand = Mathf.Lerp(CurGunProperty.WaggleMaxSightExpand, CurGunProperty.WaggleMaxSightExpandIn16X, lerpT);
        _waggleChangeExpandSpeed = CurGunProperty.WaggleExpandSpeed;
        //准星扩张公式计算
        _shootExpandCoef = Mathf.Lerp(CurGunProperty.ShootExpandCoef, CurGunProperty.ShootExpandCoefIn16X, lerpT);
        _maxSightExpand = Mathf.Lerp(CurGunProperty.MaxSightExpand, CurGunProperty.MaxSightExpandIn16X, lerpT);
    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    public void RefreshShow()
    {
        // The factor is unchanged, so no event fires, but the spread limits, the dial and the
        // camera are recomputed; this is useful after the gun changes.
        ChangeEnlargementFactor(CurEnlargementFactor);
    }
    /// <summary>
    /// 开始瞄准
    /// </summary>
    public void Open()
    {
        // The sight starts hidden, and the player model stops rendering while scoped.
        SetSightVisble(false);
        _isActive = true;
        BaseSinglton<CameraManageer>.Instance.CameraShoot.CloseRenderPlayer();
        BaseSinglton<PlayerData>.Instance.SwitchGunViewType(GunViewType.Sighting);
    }
    /// <summary>
    /// 设置准心的显示隐藏
    /// </summary>
    /// <param name="isVisble"></param>
    public void SetSightVisble(bool isVisble)
    {
        _sightIsVisble = isVisble;
    }
    /// <summary>
    /// 退出瞄放镜
    /// </summary>
    public void Close()
    {
        SetSightVisble(false);
        _isActive = false;
    }
    /// <summary>
    /// 开枪影响准心扩大
    /// </summary>
    public void ChangeSightByShoot()
    {
        // Example: spread 5 plus coefficient 3 gives 8, unless the blended maximum is lower.
        SetSightExpand(_curSightExpand + _shootExpandCoef);
    }
    /// <summary>
    /// 开始抖动
    /// </summary>
    public void OpenWaggle()
    {
        _isWaggle = true;
    }
    /// <summary>
    /// 关闭抖动
    /// </summary>
    public void CloseWaggle()
    {
        _isWaggle = false;
    }
    /// <summary>
    /// 人物抖动导致准心扩大
    /// </summary>
    private void ChangeSightByWaggle()
    {
        // Each step closes fixedDeltaTime*speed of the gap; at 0.02 and speed 5 that is 10%, so
        // spread 5 toward 25 becomes 7. Once it reaches the cap, it stops.
        if (_curSightExpand < _waggleMaxExpand)
        {
            SetSightExpand(Mathf.Lerp(_curSightExpand, _waggleMaxExpand, Time.fixedDeltaTime * _waggleChangeExpandSpeed));
        }
    }

    /// <summary>
    /// 设置扩大尺寸
    /// </summary>
    private void SetSightExpand(float range)
    {
        // The cap is checked before the floor of MIN_SIGHT_EXPAND.
        if (range > _maxSightExpand)
        {
            range = _maxSightExpand;
        }
        else if (range < MIN_SIGHT_EXPAND)
        {
            range = MIN_SIGHT_EXPAND;
        }
        _curSightExpand = range;
        // The four markers sit at ±range on their own axis, so the drawn cross matches the random
        // scatter square.
        if (_showRange)
        {
            //实现目标标识符号离中心点的距离
            _upSign.localPosition = new Vector3(_upSign.localPosition.x, range, _upSign.localPosition.z);
            _downSign.localPosition = new Vector3(_downSign.localPosition.x, -range, _downSign.localPosition.z);
            _leftSign.localPosition = new Vector3(-range, _leftSign.localPosition.y, _leftSign.localPosition.z);
            _rightSign.localPosition = new Vector3(range, _rightSign.localPosition.y, _rightSign.localPosition.z);
        }
    }
    /// <summary>
    /// 准心自动回缩
    /// </summary>
    private void AutoRecoverySightExpand()
    {
        // Each step closes fixedDeltaTime*_sightRecoverySpeed of the gap to 5; at 0.02 and speed
        // 10 that is 20%, so 15 becomes 13. A factor of 1 or more jumps straight to 5.
        if (_curSightExpand != MIN_SIGHT_EXPAND)
        {
            //回缩准心范围
            float expand = Mathf.Lerp(_curSightExpand, MIN_SIGHT_EXPAND, Time.fixedDeltaTime * _sightRecoverySpeed);
            SetSightExpand(expand);
        }
    }

    private void OnAdjustPointDown(PointerEventData eventData)
    {
        //判断调整镜区按钮是否被摁下
        if (Input.touchCount > 0)
        {
            // The finger is found by matching its exact screen position to the press event; with
            // no match, the adjuster stays closed.
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].position == eventData.position)
                {
                    _touchAjusterFingerId = Input.touches[i].fingerId;
                    _openAdjuster = true;
                    break;
                }
            }
        }
    }
    private void OnAdjustPointUp(PointerEventData eventData)
    {
        // -1 marks that no finger holds the dial.
        _touchAjusterFingerId = -1;
        _openAdjuster = false;
    }
    /// <summary>
    /// 变焦操作
    /// </summary>
    /// <param name="axis"></param>
    public void Zooming(float axis)
    {
        //定义一个变化速率，让差值控制在一定的范围
        float zoomingSpeed = GetZoomingSpeed();
        // Example: min 2 and max 16 give a speed of 7, so an axis of 0.5 adds 3.5 to the zoom.
        float curEnlargementFactor = CurEnlargementFactor + zoomingSpeed * axis;
        curEnlargementFactor = Mathf.Clamp(curEnlargementFactor, _minEnlargementFactor, _maxEnlargementFactor);
        if (curEnlargementFactor == CurEnlargementFactor)
        {
            return;
        }
        ChangeEnlargementFactor(curEnlargementFactor);
    }
    /// <summary>
    /// 获取变焦速率
    /// </summary>
    /// <returns></returns>
    public float GetZoomingSpeed()
    {
        // Half the zoom range per unit of axis; the speed is 0 for a fixed-focus sight.
        return (_maxEnlargementFactor - _minEnlargementFactor) / ZOOMING_DRAG_COEF;
    }
    /// <summary>
    /// 刷新文本放大倍数
    /// </summary>
    private void RefreshTxtEnlargementValue()
    {
        // Shows the factor with two decimals, for example 4 as "4.00", inside a localized format
        // string.
        _txtEnlargementValue.text = LanguageManager.Instance.GetValueToFormat(1001002, _curEnlargementFactor.ToString("F2"));
    }
    /// <summary>
    /// 刷新倍数调整图片的旋转角度
    /// </summary>
    private void RefreshAdjustUIAngle()
    {
        float t = 0;
        // When min equals max, t stays 0 instead of dividing by zero, and the dial rests at its
        // start.
        if (_minEnlargementFactor != _maxEnlargementFactor)
        {
            t = (CurEnlargementFactor - _minEnlargementFactor) / (_maxEnlargementFactor - _minEnlargementFactor);
        }
        // Turns the dial from 0° to -90° on z; t = 0.5 gives -45°, matching the 0..90 drag angle
        // in Update.
        _adjustCenter.localEulerAngles = new Vector3(_adjustCenter.localEulerAngles.x, _adjustCenter.localEulerAngles.y, Mathf.Lerp(ADJUST_ANGLE_MIN, -ADJUST_ANGLE_MAX, t));
    }
}
