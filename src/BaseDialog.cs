using UnityEngine;

/// <summary>
/// A dialog: a plain object holding its panel, made on first use of Instance from the prefab of
/// its class name, under UIManager's root (so it survives scene loads), hidden. It shows and hides
/// as a sub dialog does, and also takes its place among the other dialogs. Update runs only where
/// a subclass adds it to TimerManager.UpdateEvent.
/// </summary>
public class BaseDialog<T> : BaseSubDialog, IBaseDialog where T : BaseDialog<T>, new()
{
    private static T _instance;

    private int _offsetSiblingIndex;

    /// <summary>
    /// Made again when its panel is gone, as after a fresh world.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null || _instance.PanelGo == null)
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

    public int SiblingIndex
    {
        get { return PanelTran.GetSiblingIndex(); }
    }

    public int OffsetSiblingIndex
    {
        get { return _offsetSiblingIndex; }
    }

    /// <summary>
    /// Init runs once, when the dialog is made.
    /// </summary>
    private void Create()
    {
        BindSubDialog(UIManager.Instance.CreateDialogPanel(this, typeof(T).Name));
    }

    /// <summary>
    /// Makes the dialog without showing it.
    /// </summary>
    public virtual void PreLoad()
    {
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

    public virtual void Update()
    {
    }

    public void SetHierarchy(bool isLastIndex, int index)
    {
        _offsetSiblingIndex = index;
        if (isLastIndex)
        {
            PanelTran.SetAsLastSibling();
        }
        else
        {
            PanelTran.SetSiblingIndex(index);
        }
    }

    protected static void DontDestroyOnLoad(Object target)
    {
        Object.DontDestroyOnLoad(target);
    }
}
