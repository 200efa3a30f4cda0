/*
 * Scene entry point for a level: Start takes the gun and level from LevelManager or, in TestMode,
 * from the inspector fields and the LevelAssetData object in the scene, and initializes that
 * level. It then builds the player, the game dialog, the shooting camera and mission music, and
 * starts the curtain dialog's BlackToWhite transition with an empty callback. The spawn point is
 * read from PlayerData after the level initializer runs, and the dialog and camera read the gun
 * info loaded just before them.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class StartIn : MonoBehaviour
{
    /// <summary>
    /// Defaults matter only in TestMode; otherwise Start overwrites both from LevelManager.
    /// </summary>
    public int GunId = 100101;
    public int LevelId = 1001;

    public Transform LevelAssetData;

    public bool TestMode;
    private GUIStyle style1;

    private GUIStyle style2;

    /// <summary>
    /// Builds the 30-point green style on first access and reuses it afterwards.
    /// </summary>
    public GUIStyle Style1
    {
        get
        {
            if (this.style1 == null)
            {
                this.style1 = new GUIStyle();
                this.style1.fontSize = 30;
                this.style1.normal.textColor = Color.green;
            }

            return this.style1;
        }
    }
    public GUIStyle Style2
    {
        get
        {
            if (this.style2 == null)
            {
                this.style2 = new GUIStyle();
                this.style2.fontSize = 30;
                this.style2.normal.textColor = Color.red;
            }

            return this.style2;
        }
    }

    private void Start()
    {
        if (!TestMode)
        {
            this.GunId = BaseSinglton<LevelManager>.Instance.SelectGunId;
            this.LevelId = BaseSinglton<LevelManager>.Instance.LevelId;
        }

        LevelInitializer levelInitializer;

        if (!TestMode)
        {
            LevelContent levelContent = UtilsTools.FindLevelContent(this.LevelId);
            // The prefab is loaded from the path in the level table and activated before its
            // initializer runs.
            GameObject levelPrefab = UtilsTools.LoadGameObject(levelContent.LevelPrefab);
            levelPrefab.gameObject.SetActive(true);
            levelInitializer = levelPrefab.GetComponent<LevelInitializer>();
            levelInitializer.Initalize();
        }
        else
        {
            levelInitializer = this.LevelAssetData.GetComponent<LevelInitializer>();
            levelInitializer.Initalize();
        }

        GenericPoint playerInitPos = BaseSinglton<PlayerData>.Instance.LevelAssetData.GenericPoint;

        // Must run before the dialog and camera calls below, which read PlayerData's GunInfo.
        BaseSinglton<PlayerData>.Instance.SetCurGunAndLoadGunInfo(this.GunId);

        PlayerBuilder builder = new PlayerBuilder();
        builder.BuildPlayer(playerInitPos, this.GunId);

        BaseDialog<GameDialog>.Instance.BindLevelProcess(levelInitializer.LevelProcess);
        BaseDialog<GameDialog>.Instance.Show();
        BaseDialog<GameDialog>.Instance.LoadGunConfig(BaseSinglton<PlayerData>.Instance.GunInfo);

        BaseSinglton<CameraManageer>.Instance.CameraShoot.Build();
        BaseSinglton<CameraManageer>.Instance.CameraShoot.LoadConfig(BaseSinglton<PlayerData>.Instance.GunInfo);
        BaseSinglton<CameraManageer>.Instance.CameraShoot.OpenRender();
        BaseSinglton<CameraManageer>.Instance.CameraShoot.SetVisble(true);

        BgmSounds.Instance.PlayMissionBgm();
        BaseDialog<CurtainDialog>.Instance.BlackToWhite(delegate() { });
    }

    private void OnGUI()
    {
        if (this.TestMode)
        {
            // Changes the shared label skin, affecting labels drawn after it. Example: on a
            // 1920-wide screen the label starts at x = 560.
            GUI.skin.label.fontSize = 50;
            GUI.backgroundColor = Color.red;
            GUI.Label(new Rect(Screen.width / 2f - 400f, 10, 300, 60), "测试关卡");
        }
    }
}
