using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A part of a dialog's panel with its own life cycle. BindSubDialog takes the panel object and
/// runs Init; Show runs CanvasShowLogic then AfterShow; Hide runs CanvasHideLogic, AfterHide,
/// then RecycleCom.
/// </summary>
public class BaseSubDialog : IBaseSubDialog
{
    private GameObject _panelGo;
    private Transform _panelTran;
    protected bool _isVisible;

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

    public virtual void BindSubDialog(GameObject panelGo)
    {
        _panelGo = panelGo;
        _panelTran = panelGo.transform;
        _isVisible = false;
        Init();
    }

    public virtual void Init()
    {
    }

    public void Show()
    {
        _isVisible = true;
        CanvasShowLogic();
        AfterShow();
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

    public virtual void RecycleCom()
    {
    }

    protected virtual void OnBtnClick(Button btn)
    {
    }
}
