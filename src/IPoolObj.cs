using UnityEngine;

/*
 * 
 * 对象池接口         
 * 
 */

public interface IPoolObj
{
    /// <summary>
    /// True once the wrapped GameObject has been destroyed; pools then discard that entry.
    /// </summary>
    bool ObjIsNull
    {
        get;
    }

    GameObject Obj
    {
        get;
    }

    bool IsUsed
    {
        get;
    }

    void SetUsed(bool isUsed);

    void Dispose();
}
