/*
 * Drives an off-screen display rig that renders a gun model into a RenderTexture and moves its
 * camera between gun, sight and muzzle viewpoints. BuildBind attaches the component and runs Init
 * once, and Init leaves the rig hidden. AfterShow activates it and points the camera at the
 * texture. ShowModel then starts an asynchronous load in UiGunExhibition and sets the state to
 * IsLoding. Update polls that load each frame, keeps the loading tip visible, and on completion
 * places the model at the gun anchor and starts a timed camera transition. AfterHide disables the
 * camera, clears the models and stops any transition.
 */
using UnityEngine;

public class UiRoomModelShow : MonoBehaviour
{

    #region 属性
    /// <summary>
    /// Selects which camera anchor, orthographic size and look-at point OpenCameraLerpEffect uses
    /// as the transition target.
    /// </summary>
    public enum ExhibitionType
    {
        /// <summary>
        /// 枪支展示
        /// </summary>
        Gun = 0,
        /// <summary>
        /// 瞄具展示
        /// </summary>
        Sight = 1,
        /// <summary>
        /// 枪口配件展示
        /// </summary>
        MuzzleParts = 2,
    }
    /// <summary>
    /// 模型展示状态
    /// </summary>
    public enum ModelLoadingState
    {
        /// <summary>
        /// 在展示中
        /// </summary>
        IsLoding = 0,
        /// <summary>
        /// 展示完成
        /// </summary>
        IsDone = 1,
        /// <summary>
        /// 不在展示
        /// </summary>
        None = 2,
    }
    #endregion

    #region 模型
    private const float LERP_SPEED = 2f;
    private const float LERP_ROTA_SPEED = 10f;
    /// <summary>
    /// Orthographic sizes reached at the end of each transition; a smaller value shows less of the
    /// scene, so the 0.25 sight and muzzle views are tighter than the 0.66 gun view.
    /// </summary>
    private const float GUN_EXHIBITION_VIEW_SIZE = 0.66f;
    private const float SIGHT_EXHIBITION_VIEW_SIZE = 0.25f;
    private const float MUZZLE_EXHIBITION_VIEW_SIZE = 0.25f;
    /// <summary>
    /// 枪展示对象
    /// </summary>
    private UiGunExhibition _gunExhibition;
    /// <summary>
    /// 枪展示位置基准点
    /// </summary>
    private Transform _gunModelPos;
    /// <summary>
    /// 展示相机
    /// </summary>
    private Camera _camera;
    /// <summary>
    /// 加载状态
    /// </summary>
    private ModelLoadingState _loadState;

    /// <summary>
    /// 加载界面
    /// </summary>
    private GameObject _tipsLoding;
    /// <summary>
    /// 当前展示类型
    /// </summary>
    private ExhibitionType _curExhicitionType;
    /// <summary>
    /// 瞄具相机
    /// </summary>
    private Transform _sightExhibitionCameraPos;
    /// <summary>
    /// 枪口配件相机
    /// </summary>
    private Transform _muzzlePartsExhibitionCameraPos;
    /// <summary>
    /// 枪相机
    /// </summary>
    private Transform _gunExhibitionCameraPos;
    /// <summary>
    /// 枪的中心点
    /// </summary>
    private Transform _gunCenterPos;
    #endregion

    #region 镜头位置
    /// <summary>
    /// Transition length in seconds; the ratio is elapsed time divided by 0.3, so after 0.15 s the
    /// camera is halfway.
    /// </summary>
    private const float LERP_CAMERA_TIME = 0.3f;
    /// <summary>
    /// These transition fields are written at runtime by OpenCameraLerpEffect and
    /// CameraLerpEffectLogic; SerializeField only exposes them in the inspector.
    /// </summary>
    [SerializeField]
    private float _lerpCameraTime;
    [SerializeField]
    private Vector3 _cameraLerpStartPos;
    [SerializeField]
    private Vector3 _cameraLerpEndPos;
    [SerializeField]
    private float _cameraLerpStartViewSize;
    [SerializeField]
    private float _cameraLerpEndViewSize;
    [SerializeField]
    private bool _openCameraLerpEffect;
    [SerializeField] private Vector3 _cameraLookAtPos;
    #endregion

    /// <summary>
    /// A component already on the object is returned as is, without running Init, so Init runs only
    /// when this method adds the component.
    /// </summary>
    public static UiRoomModelShow BuildBind(GameObject obj)
    {
        UiRoomModelShow showComp = obj.GetComponent<UiRoomModelShow>();
        if (showComp != null)
        {
            return showComp;
        }
        showComp = obj.AddComponent<UiRoomModelShow>();
        showComp.Init();
        return showComp;
    }

    /// <summary>
    /// Every child name looked up here must exist under this object, because Transform.Find returns
    /// null for a missing child and the anchors are read without checks later.
    /// </summary>
    private void Init()
    {
        GameObject.DontDestroyOnLoad(transform);

        _gunExhibition = new UiGunExhibition();
        _camera = transform.GetComponentInChildren<Camera>();

        _gunModelPos = transform.Find("GunModelPos");

        _sightExhibitionCameraPos = transform.Find("SightExhibitionCameraPos");
        _muzzlePartsExhibitionCameraPos = transform.Find("MuzzlePartsExhibitionCameraPos");
        _gunExhibitionCameraPos = transform.Find("GunExhibitionCameraPos");
        _gunCenterPos = transform.Find("GunCenterPos");

        // Ends in the hidden state: camera off, object inactive, no models and state None.
        AfterHide();
    }

    /// <summary>
    /// 设置加载界面
    /// </summary>
    public void SetLoadingTips(GameObject tipsLoding)
    {
        // The tip is hidden as soon as it is assigned, and only Update shows it again while a load
        // is pending.
        this._tipsLoding = tipsLoding;
        CloseLoadingTips();
    }

    /// <summary>
    /// Call this after AfterShow: AfterShow resets the state to None, and Update only polls while
    /// the object is active. The -1 ids are passed through unchanged when no attachment is
    /// requested.
    /// </summary>
    public void ShowModel(int gunId, bool haveSight = false, bool haveMuzzleParts = false, int sightId = -1, int muzzlePartsId = -1)
    {
        _gunExhibition.AsyncLoadGun(gunId, haveSight, haveMuzzleParts, sightId, muzzlePartsId);
        _loadState = ModelLoadingState.IsLoding;
    }


    private void Update()
    {
        switch (_loadState)
        {
            case ModelLoadingState.None:
                break;
            case ModelLoadingState.IsDone:
                break;
            // Only this state does any work; IsDone and None wait for the next ShowModel.
            case ModelLoadingState.IsLoding:
                OpenLoadingTip();
                if (_gunExhibition.AllReady)
                {
                    // Setting IsDone right after placing the model makes this completion branch
                    // run once per ShowModel call before the tip is hidden and the camera
                    // transition starts.
                    _gunExhibition.CombinDisplay(_gunModelPos);
                    _loadState = ModelLoadingState.IsDone;
                    CloseLoadingTips();
                    OpenCameraLerpEffect();
                }
                break;
            default:
                break;
        }

        // The transition is advanced only while the model is ready, and it keeps running after
        // IsDone until its ratio reaches 1.
        if (_gunExhibition.AllReady)
        {
            CameraLerpEffectLogic();
        }
    }

    /// <summary>
    /// Resets the exhibition type to Gun and snaps the camera to the gun view, so the next
    /// transition starts from that pose.
    /// </summary>
    public void AfterShow(RenderTexture renderTex)
    {
        _loadState = ModelLoadingState.None;
        _camera.targetTexture = renderTex;
        _camera.enabled = true;
        gameObject.SetActive(true);
        ResetExhibitionCameraPos();
    }

    /// <summary>
    /// Stopping the transition here keeps a half-finished move from resuming the next time the rig
    /// is shown.
    /// </summary>
    public void AfterHide()
    {
        _camera.enabled = false;
        gameObject.SetActive(false);
        ClearAllModelAndInfo();
        _loadState = ModelLoadingState.None;
        CloseCameraLerpEffect();
    }

    public void ClearAllModelAndInfo()
    {
        _gunExhibition.ClearCloneAndInfo();
    }

    private void OpenLoadingTip()
    {
        if (_tipsLoding != null && !_tipsLoding.activeSelf)
        {
            _tipsLoding.SetActive(true);
        }
    }

    private void CloseLoadingTips()
    {
        if (_tipsLoding != null && _tipsLoding.activeSelf)
        {
            _tipsLoding.SetActive(false);
        }
    }

    /// <summary>
    /// Only stores the type; it takes effect when the next load finishes and Update calls
    /// OpenCameraLerpEffect.
    /// </summary>
    public void SetExhibitType(ExhibitionType exhibitionType)
    {
        this._curExhicitionType = exhibitionType;
    }

    /// <summary>
    /// Places the camera directly, with no transition.
    /// </summary>
    private void ResetExhibitionCameraPos()
    {
        SetExhibitType(ExhibitionType.Gun);
        _camera.transform.position = _gunExhibitionCameraPos.position;
        _camera.transform.LookAt(_gunCenterPos.position);
        _camera.orthographicSize = GUN_EXHIBITION_VIEW_SIZE;
    }

    /// <summary>
    /// The start pose and size are taken from the camera as it is now, so a transition from the gun
    /// view to the sight view begins at the gun view. An unmatched type keeps the previous targets.
    /// </summary>
    private void OpenCameraLerpEffect()
    {
        switch (_curExhicitionType)
        {
            case ExhibitionType.Gun:
                _cameraLerpStartPos = _camera.transform.position;
                _cameraLerpEndPos = _gunExhibitionCameraPos.position;
                _cameraLerpStartViewSize = _camera.orthographicSize;
                _cameraLerpEndViewSize = GUN_EXHIBITION_VIEW_SIZE;
                _cameraLookAtPos = _gunCenterPos.position;
                break;
            case ExhibitionType.MuzzleParts:
                _cameraLerpStartPos = _camera.transform.position;
                _cameraLerpEndPos = _muzzlePartsExhibitionCameraPos.position;
                _cameraLerpStartViewSize = _camera.orthographicSize;
                _cameraLerpEndViewSize = MUZZLE_EXHIBITION_VIEW_SIZE;
                _cameraLookAtPos = _gunExhibition.MuzzlePartsPos.position;
                break;
            case ExhibitionType.Sight:
                _cameraLerpStartPos = _camera.transform.position;
                _cameraLerpEndPos = _sightExhibitionCameraPos.position;
                _cameraLerpStartViewSize = _camera.orthographicSize;
                _cameraLerpEndViewSize = SIGHT_EXHIBITION_VIEW_SIZE;
                _cameraLookAtPos = _gunExhibition.SightpPos.position;
                break;
            default:
                break;
        }

        _lerpCameraTime = 0;
        _openCameraLerpEffect = true;
    }

    private void CloseCameraLerpEffect()
    {
        _openCameraLerpEffect = false;
    }

    /// <summary>
    /// Vector3.Slerp interpolates direction and length relative to the world origin, so the camera
    /// follows an arc rather than a straight line. At about 0.016 s per frame the 0.3 s transition
    /// takes roughly 19 frames.
    /// </summary>
    private void CameraLerpEffectLogic()
    {
        if (!_openCameraLerpEffect)
        {
            return;
        }

        _lerpCameraTime += Time.deltaTime;
        float ratio = _lerpCameraTime / LERP_CAMERA_TIME;
        if (ratio >= 1)
        {
            ratio = 1;
        }

        _camera.transform.position = Vector3.Slerp(_cameraLerpStartPos, _cameraLerpEndPos, ratio);
        // Re-aiming every frame keeps the look-at point centred while the position moves.
        _camera.transform.LookAt(_cameraLookAtPos);
        _camera.orthographicSize = Mathf.Lerp(_cameraLerpStartViewSize, _cameraLerpEndViewSize, ratio);

        // Ends the transition on the frame the ratio is clamped to 1, leaving the camera exactly
        // at the end pose.
        if (ratio >= 1)
        {
            CloseCameraLerpEffect();
        }
    }
}
