/*
 * Shakes a camera by jittering its viewport rect rather than moving the camera. Shake restores the
 * original rect and starts a countdown. FixedUpdate waits out the delay, then for the shake time
 * periodically moves the rect's minimum corner by a random amount scaled by the level. When the
 * time runs out it restores the original rect.
 */
using UnityEngine;

public class ShakeCamera:MonoBehaviour {
    private const float SHAKE_DETLA = 0.005f;

    //震动状态值
    private bool _isInShake = false;
    //震动周期
    private float frameTime = 0.0f;
    //震动延迟
    private float _delyTime = 0.0f;
    //震动间隔
    private float _shakeIntervalTime = 0.0f;

    [SerializeField]
    private Rect _changeRect; //< 修改的参数值
    private Rect _orignalRect;
    [SerializeField]
    private float _shakeLevel = 3f;
    private float fps = 45.0f;
    private float shakeTime = 0.2f; //输入震动时间

    private Camera _selfCamera;

    public static ShakeCamera BuildBind(GameObject obj) {
        var bind = obj.GetComponent<ShakeCamera>();
        if (bind != null)
            return bind;
        bind = obj.AddComponent<ShakeCamera>();
        bind.Init();
        return bind;
    }

    private void Init() {
        _selfCamera = GetComponent<Camera>();
        _orignalRect = _selfCamera.rect;
        _changeRect = _orignalRect;
        // 0.03 exceeds 1/45 ≈ 0.022, so the first active step jitters immediately.
        frameTime = 0.03f;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.C)) {
            Debug.Log(_changeRect.xMin + "/" + _changeRect.xMax + "/" + _changeRect.yMin + "/" + _changeRect.yMax);
            // Pressing C logs the current rect and applies it.
            _selfCamera.rect = _changeRect;
        }
    }

    private void FixedUpdate() {
        if (_isInShake == true) {
            _delyTime -= Time.fixedDeltaTime;
            // With a shake time of 0 or less, nothing happens and the shake flag stays set until
            // the next Shake.
            if (_delyTime < 0.0f && shakeTime > 0) {
                shakeTime -= Time.fixedDeltaTime;
                if (shakeTime <= 0.0f) {
                    _selfCamera.rect = _orignalRect;
                    _isInShake = false;
                    frameTime = 0.03f;
                } else {
                    frameTime += Time.fixedDeltaTime;
                    if (frameTime > 1.0 / fps) {
                        frameTime = 0.0f;
                        // Example: level 3 moves xMin and yMin up to 0.015 below their originals.
                        // Rect keeps xMax and yMax when the minimums change, so the viewport
                        // stretches instead of sliding.
                        _changeRect.xMin = (-SHAKE_DETLA * _shakeLevel) * Random.value + _orignalRect.xMin;
                        _changeRect.yMin = (-SHAKE_DETLA * _shakeLevel) * Random.value + _orignalRect.yMin;
                        _selfCamera.rect = _changeRect;
                    }
                }
            }
        }
    }

    public void Shake(int sharkLevel, float shakeTime, float delyTime) {
        _selfCamera.rect = _orignalRect;
        _shakeLevel = sharkLevel;
        this.shakeTime = shakeTime;
        this._delyTime = delyTime;
        _isInShake = true;
    }
}
