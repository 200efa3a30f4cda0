/*
 * Pans the level-select camera along X only. Drag input or a map point sets a target X, and while
 * rendering is open each Update eases the camera toward it and raises OnMoveEvent. The component
 * starts with rendering off and its object hidden, so it needs both OpenRender and SetVisble(true)
 * before it moves.
 */
using UnityEngine;

public class CameraSelectLevel : MonoBehaviour,ICamera {
    public delegate void OnMoveEventHandle();
    public event OnMoveEventHandle OnMoveEvent;

    private const float CHECK_MOVE_MIN_DIS = 0.001f;//< 位移差值少于此值，相机停止移动
    private const float EDGE_MIN = -4.7f;//< 摄像机边界最小值
    private const float EDGE_MAX = 4.12f;//< 摄像机边界最大值
    private const float MOVE_COEF = 60f;//< 拖动移动灵敏度
    private const float LERP_SPEED = 2f;//< 移动速度
    private float _aimPosX;
    private bool _isOpen;
    private float _edgeMin;//< 边界最小值
    private float _edgeMax;//< 边界最大值
    private Camera _camera;

    public Camera Camera {
        get { return _camera; }
    }

    public static CameraSelectLevel BuildBind(GameObject obj) {
        var cameraSelectLevel = obj.GetComponent<CameraSelectLevel>();
        if (cameraSelectLevel != null)
            return cameraSelectLevel;
        cameraSelectLevel = obj.AddComponent<CameraSelectLevel>();
        cameraSelectLevel.Init();
        return cameraSelectLevel;
    }

    private void Init() {
        _camera = transform.GetComponent<Camera>();
        // Starting the target at the current X keeps the camera still until Move or
        // LocateToMapPoint sets a new one.
        SyncCurPosX();
        _edgeMin = EDGE_MIN;
        _edgeMax = EDGE_MAX;
        CloseRender();
        SetVisble(false);
    }

    public void OpenRender() {
        if (_camera.enabled == false)
            _camera.enabled = true;
        _isOpen = true;
    }

    public void CloseRender() {
        if (_camera.enabled == true)
            _camera.enabled = false;
        _isOpen = false;
    }

    public void SetVisble(bool isVisble) {
        if (gameObject.activeSelf != isVisble)
            gameObject.SetActive(isVisble);
    }

    public void LocateToMapPoint(MapPoint mapPoint) {
        // Unlike Move, this target is not clamped to the edges.
        _aimPosX = mapPoint.transform.position.x;
    }

    /// <summary>
    /// <param name="dragPercent">[-1,1]</param>
    /// </summary>
    public void Move(float dragPercent) {
        // Example: at x = 1 with dragPercent 0.1 the target is 1 + 0.1 × 60 = 7, which is then
        // clamped to 4.12.
        _aimPosX = transform.position.x + dragPercent * MOVE_COEF;
        if (_aimPosX > _edgeMax)
            _aimPosX = _edgeMax;
        if (_aimPosX < _edgeMin)
            _aimPosX = _edgeMin;
    }

    public void MoveLeft(float sildePercent) {
    }

    public void MoveRight(float slideAixs) {
    }

    private void Update() {
        if (!_isOpen)
            return;
        // Each frame covers deltaTime × 2 of the remaining gap, about 3% at 60 fps, so movement
        // slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, new Vector3(_aimPosX, transform.position.y, transform.position.z),
            Time.deltaTime * LERP_SPEED
        );

        var offset = Mathf.Abs(_aimPosX - transform.position.x);
        // OnMoveEvent fires on every open frame. Once the camera is within 0.001, the target snaps
        // to the current X so the easing stops.
        if (offset > CHECK_MOVE_MIN_DIS) {
            InvokeMoveEvent();
        } else {
            SyncCurPosX();
            InvokeMoveEvent();
        }
    }

    private void InvokeMoveEvent() {
        if (OnMoveEvent != null)
            OnMoveEvent();
    }

    private void SyncCurPosX() {
        _aimPosX = transform.position.x;
    }

}
