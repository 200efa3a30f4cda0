using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog: a plain object holding its panel, made on first use of Instance from the prefab of
/// its class name, under UIManager's root (so it survives scene loads), hidden. Show runs
/// CanvasShowLogic then AfterShow; Hide runs CanvasHideLogic, AfterHide, then RecycleCom. Update
/// runs only where a subclass adds it to TimerManager.UpdateEvent.
/// </summary>
public class BaseDialog<T> : IBaseDialog where T : BaseDialog<T>, new()
{
    private static T _instance;

    private GameObject _panelGo;
    private Transform _panelTran;
    private int _offsetSiblingIndex;
    protected bool _isVisible;

    /// <summary>
    /// Made again when its panel is gone, as after a fresh world.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null || _instance._panelGo == null)
            {
                _instance = new T();
                _instance.Create();
            }
            return _instance;
        }
    }

    public UIDialogType DialogType
    {
        get { return UIManager.Instance.FindDialogType(typeof(T)); }
    }

    public bool IsVisble
    {
        get { return _isVisible; }
        set { _isVisible = value; }
    }

    public GameObject PanelGo
    {
        get { return _panelGo; }
    }

    public Transform PanelTran
    {
        get { return _panelTran; }
    }

    public int SiblingIndex
    {
        get { return _panelTran.GetSiblingIndex(); }
    }

    public int OffsetSiblingIndex
    {
        get { return _offsetSiblingIndex; }
    }

    private void Create()
    {
        _panelGo = UIManager.Instance.CreateDialogPanel(this, typeof(T).Name);
        _panelTran = _panelGo.transform;
        _isVisible = false;
        Init();
    }

    /// <summary>
    /// Runs once, when the dialog is made.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Makes the dialog without showing it.
    /// </summary>
    public virtual void PreLoad()
    {
    }

    public void Show()
    {
        _isVisible = true;
        CanvasShowLogic();
        AfterShow();
    }

    public void Show(bool isLastIndex)
    {
        Show(isLastIndex, 0);
    }

    public void Show(bool isLastIndex, int index)
    {
        SetHierarchy(isLastIndex, index);
        Show();
    }

    public void Hide()
    {
        _isVisible = false;
        CanvasHideLogic();
        AfterHide();
        RecycleCom();
    }

    public virtual void CanvasShowLogic()
    {
        _panelGo.SetActive(true);
    }

    public virtual void CanvasHideLogic()
    {
        _panelGo.SetActive(false);
    }

    public virtual void AfterShow()
    {
    }

    public virtual void AfterHide()
    {
    }

    /// <summary>
    /// Hands the dialog's pooled components back; runs on every Hide.
    /// </summary>
    public virtual void RecycleCom()
    {
    }

    public virtual void Update()
    {
    }

    public void SetHierarchy(bool isLastIndex, int index)
    {
        _offsetSiblingIndex = index;
        if (isLastIndex)
        {
            _panelTran.SetAsLastSibling();
        }
        else
        {
            _panelTran.SetSiblingIndex(index);
        }
    }

    protected virtual void OnBtnClick(Button btn)
    {
    }

    protected static void DontDestroyOnLoad(Object target)
    {
        Object.DontDestroyOnLoad(target);
    }
}
