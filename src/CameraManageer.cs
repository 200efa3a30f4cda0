/*
 * Keeps the shooting, win and level-select cameras under one singleton that survives scene loads.
 * Init loads the shooting and win camera prefabs by path, binds their components, turns rendering
 * off, hides them and parents them under the manager. The level-select camera is bound later from
 * a scene object through BuildCameraSelectLevel. The CameraShoot accessor rebuilds the shooting
 * camera whenever its field is null, while CameraSelectLevel and CameraWin stay null until they
 * are bound. DisableAllCamera stops and hides whichever cameras exist.
 */
using UnityEngine;

/// <summary>
/// 全局相机管理器
/// </summary>
public class CameraManageer : BaseSinglton<CameraManageer> {

    #region 子相机

    /// <summary>
    /// 菜单界面相机
    /// </summary> 
    private CameraSelectLevel _cameraSelectLevel;
    /// <summary>
    /// 战斗相机
    /// </summary>
    private CameraShoot _cameraShoot;
    /// <summary>
    /// 胜利相机
    /// </summary>
    private CameraWin _cameraWin;

    public CameraSelectLevel CameraSelectLevel {
        get { return _cameraSelectLevel; }
    }
    public CameraShoot CameraShoot {
        get {
            // If the shooting camera is requested before Init, or after its object was destroyed,
            // it is loaded again on demand.
            if (_cameraShoot == null)
                _cameraShoot = CreateCameraShoot();
            return _cameraShoot;
        }
    }
    public CameraWin CameraWin {
        get { return _cameraWin; }
    }

    #endregion

    public override void Init() {
        base.Init();
        DontDestroyOnLoad(gameObject);
        _cameraShoot = CreateCameraShoot();
        _cameraWin = CreateCameraWin();
    }

    public override void Build() {
        base.Build();
    }

    private CameraShoot CreateCameraShoot() {
        var shoot = UtilsTools.LoadGameObject("Camera/CameraShoot");
        _cameraShoot = CameraShoot.BuildBind(shoot);
        _cameraShoot.CloseRender();
        _cameraShoot.SetVisble(false);
        // Parenting it under the persistent manager keeps the camera alive across scene loads
        // along with the manager.
        _cameraShoot.transform.SetParent(transform);
        return _cameraShoot;
    }

    private CameraWin CreateCameraWin() {
        var win = UtilsTools.LoadGameObject("Camera/CameraWin");
        _cameraWin = CameraWin.BuildBind(win);
        _cameraWin.CloseRender();
        _cameraWin.SetVisble(false);
        _cameraWin.transform.SetParent(transform);
        return _cameraWin;
    }

    /// <summary>
    /// 在游戏开始界面才会有该相机
    /// </summary>
    public void BuildCameraSelectLevel(GameObject obj) {
        _cameraSelectLevel = CameraSelectLevel.BuildBind(obj);
    }

    /// <summary>
    /// 关闭所有子相机
    /// </summary>
    public void DisableAllCamera() {
        if (_cameraWin != null) {
            _cameraWin.CloseRender();
            _cameraWin.SetVisble(false);
        }
        if (_cameraShoot != null) {
            _cameraShoot.CloseRender();
            _cameraShoot.SetVisble(false);
        }
        if (_cameraSelectLevel != null) {
            _cameraSelectLevel.CloseRender();
            _cameraSelectLevel.SetVisble(false);
        }

    }
}
