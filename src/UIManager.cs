using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owner of the UI: the root "UIRoot" (kept across scenes) holds the UI camera, every dialog panel
/// and the pool of recycled components, one stack per UIComType.
/// </summary>
public class UIManager : BaseSinglton<UIManager>
{
    private const string UI_PREFAB_PATH = "UIPrefab/";

    private static readonly Dictionary<System.Type, UIDialogType> _dicDialogTypes = new Dictionary<System.Type, UIDialogType>
    {
        { typeof(CurtainDialog), UIDialogType.Curtain },
        { typeof(InformDialog), UIDialogType.Inform },
        { typeof(GameDialog), UIDialogType.Game },
        { typeof(MainMenuDialog), UIDialogType.MainMenu },
        { typeof(SettleDialog), UIDialogType.Settle },
        { typeof(LootBoxDialog), UIDialogType.LootBox },
        { typeof(OptionDialog), UIDialogType.Option },
        { typeof(MakeSureDialog), UIDialogType.MakeSure },
        { typeof(GetPartsDialog), UIDialogType.GetParts },
        { typeof(RoomDialog), UIDialogType.Room },
        { typeof(UpgradeDialog), UIDialogType.Upgrade },
        { typeof(UnlockItemDialog), UIDialogType.UnlockItem },
        { typeof(SelectLevelDialog), UIDialogType.SelectLevel },
        { typeof(FailDiaog), UIDialogType.Fail },
        { typeof(PauseDialog), UIDialogType.Pause },
        { typeof(RandomStoreDialog), UIDialogType.RandomStore },
        { typeof(BuyItemCheckDialog), UIDialogType.BuyItemChcek },
        { typeof(NotEnoughTipsDialog), UIDialogType.NotEnough },
        { typeof(RechargeDialog), UIDialogType.Recharge },
        { typeof(HitInfoDialog), UIDialogType.HitInfo },
        { typeof(AboutUsDialog), UIDialogType.AboutUs },
        { typeof(TestModeDialog), UIDialogType.TestMode },
    };

    private Transform _uiRoot;
    private Transform _comPool;
    private Camera _uiCamera;
    private List<IBaseDialog> _listDialogs = new List<IBaseDialog>();
    private Dictionary<UIComType, Stack<GameObject>> _dicComPool = new Dictionary<UIComType, Stack<GameObject>>();

    public Camera UiCamera
    {
        get { return _uiCamera; }
    }

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        _uiRoot = new GameObject("UIRoot").transform;
        DontDestroyOnLoad(_uiRoot.gameObject);

        GameObject cameraGo = new GameObject("UICamera");
        cameraGo.transform.SetParent(_uiRoot, false);
        _uiCamera = cameraGo.AddComponent<Camera>();
        // The panels are laid out in pixels about the root, as a camera canvas: one unit a pixel.
        _uiCamera.orthographic = true;
        _uiCamera.orthographicSize = Screen.height / 2f;

        _comPool = new GameObject("ComPool").transform;
        _comPool.SetParent(_uiRoot, false);
    }

    /// <summary>
    /// Hides every dialog that is showing, as before a scene change.
    /// </summary>
    public void HideAllDialog()
    {
        // Copied first: a dialog's AfterHide may create or show another dialog.
        List<IBaseDialog> dialogs = new List<IBaseDialog>(_listDialogs);
        for (int i = 0; i < dialogs.Count; i++)
        {
            if (dialogs[i].IsVisble)
            {
                dialogs[i].Hide();
            }
        }
    }

    /// <summary>
    /// Fills the pool of the given component type up to count idle components.
    /// </summary>
    public void PreloadCom(UIComType comType, int count)
    {
        Stack<GameObject> pool = GetComPool(comType);
        while (pool.Count < count)
        {
            pool.Push(LoadUiObj(comType.ToString(), _comPool));
        }
    }

    /// <summary>
    /// Makes a dialog's panel from the prefab of that name under the root, hidden, and keeps the
    /// dialog for HideAllDialog.
    /// </summary>
    public GameObject CreateDialogPanel(IBaseDialog dialog, string dialogName)
    {
        _listDialogs.Add(dialog);
        return LoadUiObj(dialogName, _uiRoot);
    }

    /// <summary>
    /// The UIDialogType that names the given dialog class.
    /// </summary>
    public UIDialogType FindDialogType(System.Type dialogClass)
    {
        return _dicDialogTypes[dialogClass];
    }

    /// <summary>
    /// Takes an idle component of the type from the pool, or makes one, and puts it under father.
    /// </summary>
    public GameObject GetCom(UIComType comType, Transform father)
    {
        Stack<GameObject> pool = GetComPool(comType);
        GameObject comGo = pool.Count > 0 ? pool.Pop() : LoadUiObj(comType.ToString(), father);
        comGo.transform.SetParent(father, false);
        return comGo;
    }

    /// <summary>
    /// Hands a component back: hidden and kept under the pool for the next GetCom.
    /// </summary>
    public void RecycleCom(UIComType comType, GameObject comGo)
    {
        comGo.SetActive(false);
        comGo.transform.SetParent(_comPool, false);
        GetComPool(comType).Push(comGo);
    }

    private Stack<GameObject> GetComPool(UIComType comType)
    {
        Stack<GameObject> pool;
        if (!_dicComPool.TryGetValue(comType, out pool))
        {
            pool = new Stack<GameObject>();
            _dicComPool.Add(comType, pool);
        }
        return pool;
    }

    private GameObject LoadUiObj(string prefabName, Transform parent)
    {
        GameObject go = UtilsTools.LoadGameObject(UI_PREFAB_PATH + prefabName);
        go.name = prefabName;
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go;
    }
}
