/*
 * Minimal pool contract: a destroyed check and a used-flag setter.
 */
using UnityEngine;

/*
 * 
 * 对象池接口         
 * 
 */

public partial interface IPoolObj
{
    bool ObjIsNull
    {
        get;
    }

    void SetUsed(bool isUsed);
}
