/*
 * Plays the win shot. The rig jumps to the shot position, then flies toward the target while its
 * camera looks at it. On arrival it fires a one-time callback, and after that it keeps following
 * while the camera wanders around its original local position. Update does nothing until
 * OpenEffect arms it, and it only runs while the object is active, so callers also need
 * SetVisble(true) and OpenRender. CloseRender disarms the effect.
 */
using UnityEngine;

public class CameraWin : MonoBehaviour, ICamera {
    public enum EffectStage {
        None,
        LerpMove,
        SlowMove
    }

    public const float AUTO_MOVE_RANGE = 2f; ///<自动缓慢移动范围
    private const float AUTO_MOVE_LERP_SPEED = 0.3f; ///<自动缓慢移动速度
    private const float AUTO_MOVE_CHANGE_TIME = 2f; ///<自动缓慢移动改变时间
    public const float CHECK_DIS = 1f;
    private const float LERP_SPEED = 2f; //< 飞向准星速度 
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private Vector3 _startPosition;
    private Vector3 _cameraOriginalLocalPosition; //< 摄像机初始坐标
    private Vector3 _nextAutoMovePos; //< 下次自动偏移坐标值
    private float _autoMoveLerpTime; //< 自动偏移等待时间
    private EffectStage _curEffEfectStage; 
    private bool _isOpenEffect; //< 特效开启值
    private OnLerpMoveEndHandle _onLerpMoveEndHandle;//< 飞向靶子事件

    public delegate void OnLerpMoveEndHandle();

    public static CameraWin BuildBind(GameObject obj) {
        var bind = obj.GetComponent<CameraWin>();
        if (bind != null)
            return bind;
        bind = obj.AddComponent<CameraWin>();
        bind.Init();
        return bind;
    }

    private Camera _camera;

    public Camera Camera {
        get { return _camera; }
    }

    private void Init() {
        // The camera may sit on a child. Moving this transform then carries it, leaving its local
        // position free for the wander.
        _camera = transform.GetComponentInChildren<Camera>();
        _cameraOriginalLocalPosition = _camera.transform.localPosition;
        RandomNextAutoMovePosition();
        CloseRender();
        SetVisble(false);
    }

    public void OpenRender() {
        if (_camera.enabled == false)
            _camera.enabled = true;
    }

    public void CloseRender() {
        // Disarming here stops a closed camera from following the target, even if its object stays
        // active.
        _isOpenEffect = false;
        if (_camera.enabled == true)
            _camera.enabled = false;
    }

    public void SetVisble(bool isVisble) {
        if (gameObject.activeSelf != isVisble)
            gameObject.SetActive(isVisble);
    }

    public void OpenEffect(Transform target,Vector3 shootPos, OnLerpMoveEndHandle onLerpMoveEndHandle = null) {
        _onLerpMoveEndHandle = onLerpMoveEndHandle;
        _startPosition = shootPos;
        _target = target;
        // Snapping to the shot position first makes each flight start there rather than where the
        // last effect ended.
        transform.position = _startPosition;
        _curEffEfectStage = EffectStage.LerpMove;
        _isOpenEffect = true;
    }

    private void InvokeLerpMoveEndHandle() {
        if (_onLerpMoveEndHandle != null)
            _onLerpMoveEndHandle();
        // The handler is cleared after the call, so it runs at most once per OpenEffect.
        _onLerpMoveEndHandle = null;
    }

    private void AutoSlowMove() {
        if (_target == null)
            return;
        _autoMoveLerpTime += Time.deltaTime;
        _camera.transform.localPosition = Vector3.Slerp(_camera.transform.localPosition, _nextAutoMovePos, Time.deltaTime * AUTO_MOVE_LERP_SPEED);
        // A new wander target is picked on arrival within 0.1 or after 2 s, whichever comes first.
        if (Vector3.Distance(_camera.transform.localPosition, _nextAutoMovePos) < 0.1f || _autoMoveLerpTime > AUTO_MOVE_CHANGE_TIME) {
            _autoMoveLerpTime = 0;
            RandomNextAutoMovePosition();
        }
    }

    private void RandomNextAutoMovePosition() {
        // Random.value lies in [0, 1], so each axis offset is at most AUTO_MOVE_RANGE (2) times
        // UtilsTools.RandomPlusOrMinus, added to the original local position.
        var rangeX = Random.value * AUTO_MOVE_RANGE * UtilsTools.RandomPlusOrMinus;
        var rangeY = Random.value * AUTO_MOVE_RANGE * UtilsTools.RandomPlusOrMinus;
        var rangeZ = Random.value * AUTO_MOVE_RANGE * UtilsTools.RandomPlusOrMinus;
        _nextAutoMovePos = _cameraOriginalLocalPosition + new Vector3(rangeX, rangeY, rangeZ);
    }

    private void Update() {
        if (!_isOpenEffect)
            return;
        if (_target == null)
            return;
        switch (_curEffEfectStage) {
            case EffectStage.LerpMove:
                // Each frame covers deltaTime × 2 of the way. Coming within CHECK_DIS of 1 unit
                // counts as arrival, and the stage then stays SlowMove until the next OpenEffect.
                transform.position = Vector3.Slerp(transform.position, _target.position, Time.deltaTime * LERP_SPEED);
                _camera.transform.LookAt(_target);
                if (Vector3.Distance(transform.position, _target.position) < CHECK_DIS) {
                    InvokeLerpMoveEndHandle();
                    _curEffEfectStage = EffectStage.SlowMove;
                }
                break;
            case EffectStage.SlowMove:
                transform.position = Vector3.Slerp(transform.position, _target.position, Time.deltaTime * LERP_SPEED);
                _camera.transform.LookAt(_target);
                AutoSlowMove();
                break;
        }
    }
}
