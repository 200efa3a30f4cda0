using UnityEngine;

/// <summary>
/// A pooled UI item. The constructor takes an object of its UIComType from UIManager's pool (or
/// makes one from the prefab of that name), places it under father, hidden, and runs Init.
/// Recycle hides it and hands it back to the pool.
/// </summary>
public class BaseComponet : IBaseComponet
{
    private UIComType _comType;
    private GameObject _comGo;
    private Transform _comTran;
    private bool _isVisble;

    public BaseComponet(UIComType comType, Transform father)
    {
        _comType = comType;
        _comGo = UIManager.Instance.GetCom(comType, father);
        _comTran = _comGo.transform;
        SetVisble(false);
        Init();
    }

    public bool IsVisble
    {
        get { return _isVisble; }
    }

    public UIComType ComType
    {
        get { return _comType; }
    }

    public GameObject ComGo
    {
        get { return _comGo; }
    }

    public Transform ComTran
    {
        get { return _comTran; }
    }

    public virtual void Init()
    {
    }

    public virtual void SetCom()
    {
    }

    public virtual void Recycle()
    {
        SetVisble(false);
        UIManager.Instance.RecycleCom(_comType, _comGo);
    }

    public void SetVisble(bool isVisble)
    {
        _isVisble = isVisble;
        _comGo.SetActive(isVisble);
    }
}
