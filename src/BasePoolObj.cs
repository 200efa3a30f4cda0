/*
 * Wraps one pooled GameObject together with a used flag. Subclasses supply Reset, BeforeRecyle and
 * CallPoolRecyle, which ObjPool calls when it hands the object out and takes it back.
 */
using UnityEngine;

/*
 * 
 * 回调句柄
 * 
 */

[System.Serializable]
public abstract class BasePoolObj : IPoolObj
{
    protected GameObject _obj;

    private bool _isUsed;

    public abstract void Reset();

    public abstract void BeforeRecyle();

    public abstract void CallPoolRecyle();

    #region Interface

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(GameObject obj)
    {
        _obj = obj;
        _isUsed = false;
    }

    /// <summary>
    /// 删除
    /// </summary>
    public virtual void Dispose()
    {
        if (_obj != null)
            Object.Destroy(_obj);
    }

    #endregion

    #region Impliment

    public bool ObjIsNull
    {
        get
        {
            // Unity's overloaded equality makes this true after the GameObject has been destroyed
            // as well as when it was never set.
            return _obj == null;
        }
    }

    public GameObject Obj
    {
        get
        {
            return _obj;
        }
    }

    public bool IsUsed
    {
        get
        {
            return _isUsed;
        }
    }

    public void SetUsed(bool isUsed)
    {
        _isUsed = isUsed;
    }

    #endregion
}
