/*
 * Moves and turns a CharacterController-driven player from input that other components queue
 * through Move and Rota, applying the queued amounts gradually on each physics step. Move and Rota
 * only add to two accumulators. FixedUpdate drains a fraction of each per step, adds gravity,
 * clamps pitch and, inside a limited area, yaw, and turns on the waggle of the front-sight and
 * scope UI whenever the player moves or turns. Turn speed depends on PlayerData's current gun view
 * and the scope's zoom. LimitMoveArea switches between free movement and movement toward two edge
 * points.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    /// <summary>
    /// Units per second squared: while airborne, _gravitySpeed drops by this times fixedDeltaTime
    /// each step, e.g. 0.2 per step at a 0.02 s step.
    /// </summary>
    private const float GRACITY_ACC = 10.0f;
    private const float MOVE_SPEED = 3.0f;
    private const float ROTA_SPEED_X = 3400;//6.8的灵敏度
    private const float ROTA_SPEED_Y = 3400;//6.8的灵敏度
    private const float SIGHTING_ROTA_SPEED_X = 1700;
    private const float SIGHTING_ROTA_SPEED_Y = 1700;
    private const float ROTA_SPEED_X_16X = 500;
    private const float ROTA_SPEED_Y_16X = 500;
    /// <summary>
    /// Pitch limits in degrees, applied in GetLimitRotaAngle after the angle is converted to a
    /// signed range.
    /// </summary>
    private const int ROATA_ANGLE_X_LIMIT_MIN = -50;
    private const int ROTA_ANGLE_X_LIMITE_MAX = 45;
    /// <summary>
    /// Drain factor for the rotation accumulator: at a 0.02 s step, 0.02 * 25 = 0.5, so half of the
    /// pending turn is applied each physics step.
    /// </summary>
    private const float ROATA_SPEED = 25.0f;

    [SerializeField]
    //角色数据
    private CharacterData _characterData;

    //参数
    public CharacterController CController;
    public Transform CameraPos;
    public Transform SightPos;
    public Transform SilencerPos;
    public Transform ShellOutPos;
    public Transform Muzzle;

    //角色属性变量
    private float _gravitySpeed;//重力加速度

    public float RotaMinLimit = -60;
    public float RotaMaxLimit = 60;

    //状态控制变量
    public bool IsFixationMove;//是否固定了移动（固定移动代表只允许左右方向移动）
    public Transform LeftMoveDirTarget;//左侧位置判定节点
    public Transform RightMoveDirTarget;//右侧位置判定节点
    public bool HaveRotaLimit;

    //移动输入量
    private Vector3 _rotaTempInputAxis=Vector3.zero;
    /// <summary>
    /// Pending world-space displacement, filled by Move and drained in FixedUpdate.
    /// </summary>
    private Vector3 _moveTempInputAxis = Vector3.zero;

    //获取控制器数据
    public PlayerAnimController AnimController
    {
        get
        {
            return this._characterData.AnimController;
        }
    }

    //获取状态
    public PlayerState PlayerState
    {
        get
        {
            return this._characterData.PlayerState;
        }
    }

    //获取准心UI
    public FrontSight FrontSight
    {
        get
        {
            // FrontSight and Sighting are fetched from the GameDialog instance on each read;
            // FixedUpdate skips the waggle update for either one that is null.
            return BaseDialog<GameDialog>.Instance.FrontSight;
        }
    }

    //获取瞄准镜UI
    public Sighting Sighting
    {
        get
        {
            return BaseDialog<GameDialog>.Instance.Sighting;
        }
    }

    //相机
    public Camera PlayerCamera
    {
        get
        {
            return BaseSinglton<CameraManageer>.Instance.CameraShoot.Camera;
        }
    }

    /// <summary>
    /// Parents the shooting camera to CameraPos with zero local offset, zero rotation and unit
    /// scale, so it follows the player's turns; it also drops any turn queued earlier.
    /// </summary>
    public void InitSetCom()
    {
        Transform playerCameraTrans = BaseSinglton<CameraManageer>.Instance.CameraShoot.transform;
        playerCameraTrans.SetParent(this.CameraPos);
        playerCameraTrans.localPosition = Vector3.zero;
        playerCameraTrans.localEulerAngles = Vector3.zero;
        playerCameraTrans.localScale = Vector3.one;
        this._rotaTempInputAxis = Vector3.zero;
    }

    private void FixedUpdate()
    {
        //重力
        if (!this.CController.isGrounded)
        {
            this._gravitySpeed -= Time.fixedDeltaTime * GRACITY_ACC;
        }
        else
        {
            this._gravitySpeed = 0;
        }

        Vector3 finalMove = Vector3.zero;
        //移动
        Vector3 moveVec = this._moveTempInputAxis * Time.fixedDeltaTime * MOVE_SPEED;
        finalMove += moveVec;
        finalMove.y += this._gravitySpeed * Time.fixedDeltaTime;
        // Only the applied part is removed, so the rest carries over: at a 0.02 s step, 0.02 * 3 =
        // 6% of the pending move is applied each step and the remainder decays over later steps.
        this._moveTempInputAxis -= moveVec;

        //旋转
        Vector3 rotaVec = this._rotaTempInputAxis * Time.fixedDeltaTime * ROATA_SPEED;
        this._rotaTempInputAxis -= rotaVec;
        // The turn is added to the raw Euler angles and LimitRotaAngle clamps them afterwards, so
        // the clamp must follow this addition.
        this.transform.eulerAngles = this.transform.eulerAngles + rotaVec;
        this.LimitRotaAngle();

        //准心晃动的控制
        if (this.FrontSight != null)
        {
            // finalMove includes the gravity term, so falling also counts as movement here.
            if (finalMove.magnitude > 0.01f || rotaVec.magnitude > 0.1f)
            {
                this.FrontSight.OpenWaggle();
            }
            else
            {
                this.FrontSight.CloseWaggle();
            }
        }

        //瞄准镜晃动的控制
        if (this.Sighting != null)
        {
            if (finalMove.magnitude > 0.01f || rotaVec.magnitude > 0.1f)
            {
                this.Sighting.OpenWaggle();
            }
            else
            {
                this.Sighting.CloseWaggle();
            }
        }

        // The move is applied last, after the waggle state has been decided from the same step's
        // values.
        this.CController.Move(finalMove);
    }

    //限制旋转角度
    private void LimitRotaAngle()
    {
        this.transform.eulerAngles = this.GetLimitRotaAngle(this.transform.eulerAngles);
    }

    private Vector3 GetLimitRotaAngle(Vector3 eulerAngle)
    {
        Vector3 finalEuler = eulerAngle;

        // Transform.eulerAngles reports 0 to 360, so pitch is converted with GetAngleTo180 before
        // it is compared with the negative minimum.
        float xAngle = UtilsTools.GetAngleTo180(eulerAngle.x);
        if (xAngle < ROATA_ANGLE_X_LIMIT_MIN)
        {
            xAngle = ROATA_ANGLE_X_LIMIT_MIN;
            finalEuler = new Vector3(xAngle, finalEuler.y, finalEuler.z);
        }
        else if (xAngle > ROTA_ANGLE_X_LIMITE_MAX)
        {
            xAngle = ROTA_ANGLE_X_LIMITE_MAX;
            finalEuler = new Vector3(xAngle, finalEuler.y, finalEuler.z);
        }

        // Yaw is clamped only when the current area sets a limit; it is read within half a turn of
        // the limits' middle, so limits that pass 180 compare correctly.
        if (this.HaveRotaLimit)
        {
            // With limits 140 and 200 the middle is 170, so a yaw of 190 is read as 190 and
            // passes, while 210 is clamped to 200.
            float yMiddle = (this.RotaMinLimit + this.RotaMaxLimit) / 2;
            float yAngle = yMiddle + UtilsTools.GetAngleTo180(eulerAngle.y - yMiddle);
            if (yAngle > this.RotaMaxLimit)
            {
                yAngle = this.RotaMaxLimit;
                finalEuler = new Vector3(finalEuler.x, yAngle, finalEuler.z);
            }
            else if (yAngle < this.RotaMinLimit)
            {
                yAngle = this.RotaMinLimit;
                finalEuler = new Vector3(finalEuler.x, yAngle, finalEuler.z);
            }
        }

        return finalEuler;
    }

    //移动（提供外部接口）
    public void Move(float horInputAxis,float verInputAxis)
    {
        Vector3 moveDir = Vector3.zero;
        // Input is pre-scaled by the step and MOVE_SPEED here, and FixedUpdate scales the
        // accumulator by them again when draining it.
        float horOffsetVolue = Time.fixedDeltaTime * horInputAxis * MOVE_SPEED;
        float verOffsetVolue = Time.fixedDeltaTime * verInputAxis * MOVE_SPEED;
        // In fixed mode only the horizontal axis is used; vertical input is ignored.
        if(this.IsFixationMove)
        {
            //固定移动
            if (horOffsetVolue>0)
            {
                //目标在右侧（右侧方向是目标方向-玩家方向）
                Vector3 rightDir = Vector3.ProjectOnPlane((this.RightMoveDirTarget.position - this.transform.position), Vector3.up).normalized;
                // Direction is the horizontal, normalised vector from the player to the edge
                // point, so only the input's size sets the distance.
                moveDir += (rightDir * Mathf.Abs(horOffsetVolue));
            }
            else
            {
                //目标在左侧（左侧方向是目标方向-玩家方向）
                Vector3 leftDir = Vector3.ProjectOnPlane((this.LeftMoveDirTarget.position - this.transform.position), Vector3.up).normalized;
                // Zero input also lands here but adds a zero-length vector, so it has no effect.
                moveDir += (leftDir * Mathf.Abs(horOffsetVolue));
            }
            this._moveTempInputAxis += moveDir;
        }
        else
        {
            // Free mode moves relative to the player's own facing, so a turn changes the direction
            // of later input.
            moveDir += (this.transform.right * horOffsetVolue);
            moveDir += (this.transform.forward * verOffsetVolue);
            this._moveTempInputAxis += moveDir;
        }
    }

    //旋转
    public void Rota(Vector2 axisV2)
    {
        Vector3 inputAxis = Vector3.zero;
        float rotaSpeedX;
        float rotaSpeedY;
        this.GetCurRotaSpeed(out rotaSpeedX,out rotaSpeedY);
        // Scaled by Time.deltaTime rather than the fixed step; a positive y input becomes a
        // negative Euler x below.
        float offsetYaw = Time.deltaTime * axisV2.x * rotaSpeedX;
        float offsetPitch = Time.deltaTime * axisV2.y * rotaSpeedY;
        inputAxis.x += (-offsetPitch);
        inputAxis.y += offsetYaw;
        this._rotaTempInputAxis += inputAxis;
    }

    //获取当前旋转速度
    private void GetCurRotaSpeed(out float rotaSpeedX ,out float rotaSpeedY)
    {
        GunViewType curGunViewType = BaseSinglton<PlayerData>.Instance.CurGunViewType;
        switch (curGunViewType)
        {
            case GunViewType.FrontSight:
                {
                    rotaSpeedX = ROTA_SPEED_X;
                    rotaSpeedY = ROTA_SPEED_Y;
                }
                break;
            case GunViewType.Sighting:
                {
                    // Zoom as a 0-to-1 fraction between the base and reference enlargement
                    // factors; halfway gives 1100 from 1700 and 500. Mathf.Lerp clamps t, so zoom
                    // beyond the reference keeps 500 and zoom below the base keeps 1700.
                    float zoomLerpT = (this.Sighting.CurEnlargementFactor - Sighting.BASE_ENLARGEMENT_FACTOR) / (Sighting.REFERENCE_SIGHTING_ENLARGEMENT_FACTOR - Sighting.BASE_ENLARGEMENT_FACTOR);
                    rotaSpeedX = Mathf.Lerp(SIGHTING_ROTA_SPEED_X, ROTA_SPEED_X_16X, zoomLerpT);
                    rotaSpeedY = Mathf.Lerp(SIGHTING_ROTA_SPEED_Y, ROTA_SPEED_Y_16X, zoomLerpT);
                }
                break;
            default:
                {
                    rotaSpeedX = ROTA_SPEED_X;
                    rotaSpeedY = ROTA_SPEED_Y;
                }
                break;
        }
    }
    //发射（提供外部接口）
    public void Fire()
    {
        AnimController.PlayAnimFire();
    }

    //瞄准模式切换（提供外部接口）
    public void ChangeAimSate()
    {
        AnimController.PlayChangeAimMode();
    }

    //换弹（提供外部接口）
    public void Reload()
    {
        AnimController.PlayAnimReload();
    }

    //应用区域判定
    public void LimitMoveArea(GenericPoint genericPoint)
    {
        this.IsFixationMove = genericPoint.IsFixationMove;
        this.LeftMoveDirTarget = genericPoint.LeftEdge;
        this.RightMoveDirTarget = genericPoint.RightEdge;
        this.HaveRotaLimit = genericPoint.HaveRotaLimit;
        // Yaw limits are centred on the area point's facing, plus or minus its maximum angle; the
        // min is mapped to -180 to 180 and the max kept above it, so the max may pass 180.
        this.RotaMinLimit = genericPoint.transform.eulerAngles.y-genericPoint.MaxRotaAngle;
        this.RotaMinLimit = UtilsTools.GetAngleTo180(this.RotaMinLimit);
        this.RotaMaxLimit = this.RotaMinLimit + genericPoint.MaxRotaAngle * 2;
    }

    //编辑器部分
    [ContextMenu("初始化设置组件")]
    private void EditorInit()
    {
        // Run from the inspector's context menu; it looks up sibling components and child points,
        // and the muzzle and shell-ejection points sit at different hierarchy paths for each gun
        // type.
        this._characterData = transform.GetComponent<CharacterData>();
        this.CController = transform.GetComponent<CharacterController>();
        this.CameraPos = transform.Find("CameraShootPos");
        this.SightPos = transform.Find("Point/Point_Sight");
        this.SilencerPos = transform.Find("Point/Point_Silencer");
        // Depends on _characterData being set just above, since PlayerState is read through it;
        // unmatched gun types leave ShellOutPos and Muzzle as they were.
        switch (this.PlayerState.CurGunType)
        {
            case GunType.Awm:
                {
                    this.ShellOutPos = transform.Find("Point/ShellOutPos");
                    this.Muzzle = transform.Find("Point/Muzzle");
                }
                break;
            case GunType.Vss:
                {
                    this.ShellOutPos = transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Point/ShellOutPos");
                    this.Muzzle = transform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Point/Muzzle");
                }
                break;
            case GunType.Kar98k:
            case GunType.M24:
                {
                    this.ShellOutPos = transform.Find("Point/ShellOutPos");
                    this.Muzzle = transform.Find("Point/Muzzle");
                }
                break;
            default:
                {
                }
                break;
        }

    }
}
