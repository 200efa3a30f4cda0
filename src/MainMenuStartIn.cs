/*
 * Sets up the main menu when the scene starts: builds UI sounds, plays menu music, hands the map
 * config to PlayerData, sets up the level-select camera, shows the main dialog and preloads the
 * other menu dialogs.
 */
using UnityEngine;

public class MainMenuStartIn : MonoBehaviour
{
    
    /// <summary>
    /// 地图配置
    /// </summary>
    public MapConfig MapConfig;
    
    /// <summary>
    /// 选关界面
    /// </summary>
    public GameObject LevelCamera;
    
    void Start()
    {
        UISounds.Instance.Build();
        BgmSounds.Instance.PlayMainMenuBgm();
        CameraManageer.Instance.DisableAllCamera();
        PlayerData.Instance.SetMapConfig(MapConfig);
        CameraManageer.Instance.BuildCameraSelectLevel(LevelCamera);
        
        UIManager.Instance.HideAllDialog();
        MainMenuDialog.Instance.Show(true, 0);
        RoomDialog.Instance.PreLoad();
        GetPartsDialog.Instance.PreLoad();

        LootBoxDialog.Instance.PreLoad();
        RandomStoreDialog.Instance.PreLoad();
        SelectLevelDialog.Instance.PreLoad();
        // The level-select camera stops rendering once it is built and the dialogs are preloaded.
        CameraManageer.Instance.CameraSelectLevel.CloseRender();

        AutoPopUpAdInMain.Instance.Build();
    }
}
