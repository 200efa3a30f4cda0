/*
 * Generic pool that instantiates a Resources prefab on demand and keeps returned wrappers on a
 * stack under a holder object. GetPoolObj pops a wrapper or builds a new one, then resets it.
 * RecylePoolObj deactivates a wrapper and pushes it back. ReleasePool destroys stacked objects one
 * per TimerManager UpdateEvent. With auto clear on, a self-rescheduling delayed check trims the
 * stack down to the cache size.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 
 * C#对象池实现
 * 
 */

[System.Serializable]
public class ObjPool<T> where T : BasePoolObj, new()
{
    [Header("预制体")]
    public GameObject Prefab;

    [Header("是否初始化")]
    public bool IsInit;

    public GameObject PoolGo;

    public Transform PoolTran;

    private bool _isDoingRelease;

    private bool _canAutoClear;

    private int _cacheSize;

    private int _autoCleaSpan;

    private int _waitClearNum;

    [Header("对象路径")]
    public string Path = string.Empty;

    [Header("有效的对象栈")]
    public Stack<T> PrefabStrack = new Stack<T>();

    public bool IsDoingRelease
    {
        get
        {
            return _isDoingRelease;
        }
    }
    /// <summary>
    /// Creates the holder GameObject under the manager's transform. cacheSize and autoCleaSpan are
    /// only used when canAutoClear is true.
    /// </summary>
    public static ObjPool<T> BuildPool(IPoolManager poolManager, string prefabPath, bool canAutoClear = false, int cacheSize = 10, int autoCleaSpan = 300)
    {
        ObjPool<T> objPool = new ObjPool<T>();
        objPool.PoolGo = new GameObject("Pool_" + typeof(T).ToString());
        objPool.PoolTran = objPool.PoolGo.transform;
        objPool.PoolTran.SetParent(poolManager.PoolManagerTran);
        objPool.Path = prefabPath;

        objPool._canAutoClear = canAutoClear;
        objPool._cacheSize = cacheSize;
        objPool._autoCleaSpan = autoCleaSpan;

        objPool.Init();

        objPool._isDoingRelease = false;
        return objPool;
    }

    private void Init()
    {
        this.Prefab = Resources.Load(Path, typeof(GameObject)) as GameObject;
        if (_canAutoClear)
        {
            DeployAutoClear();
        }
    }

    protected virtual T New()
    {
        // New objects start inactive under PoolTran, and neither New nor GetPoolObj activates
        // them, so the caller must.
        GameObject newObj = GameObject.Instantiate(Prefab);
        newObj.SetActive(false);
        newObj.transform.SetParent(PoolTran);

        T poolObj = new T();
        poolObj.Init(newObj);
        poolObj.Reset();
        poolObj.SetUsed(true);
        return poolObj;
    }

    public T GetPoolObj()
    {
        if (PrefabStrack.Count > 0)
        {
            T poolObj = PrefabStrack.Pop();
            // A popped entry whose GameObject was destroyed elsewhere is disposed and skipped. The
            // method recurses until it finds a live entry, or builds a new one once the stack is
            // empty.
            if (!poolObj.ObjIsNull)
            {
                poolObj.Reset();
                poolObj.SetUsed(true);
                return poolObj;
            }
            else
            { 
                poolObj.Dispose();
                return GetPoolObj();
            }
        }
        return New();
    }

    public void RecylePoolObj(T poolObj)
    {
        if (poolObj.ObjIsNull)
        {
            //若对象被销毁则不在使用该方法
            return;
        }
        poolObj.BeforeRecyle();

        poolObj.Obj.SetActive(false);
        poolObj.Obj.transform.SetParent(PoolTran);
        poolObj.SetUsed(false);

        PrefabStrack.Push(poolObj);
    }

    public void ReleasePool()
    {
        if (_isDoingRelease)
        {
            //正在释放池对象中
            return;
        }
        // The release is spread across updates. The handler destroys one stacked object per
        // UpdateEvent and unsubscribes itself once the stack is empty.
        TimerManager.Instance.UpdateEvent += ReleaseAllObjLogic;
    }

    public void ReleasePool(int count)
    {
        if (_isDoingRelease)
        {
            //正在释放池对象中
            return;
        }

        // Example: count 3 with 8 stacked destroys one object on each of three updates,
        // unsubscribes on the fourth and leaves 5.
        _waitClearNum = count;
        TimerManager.Instance.UpdateEvent += ReleaseFixedObjLogic;
    }

    private void ReleaseAllObjLogic()
    {
        if (PrefabStrack.Count > 0)
        {
            _isDoingRelease = true;
            T poolObj = PrefabStrack.Pop();
            poolObj.Dispose();
        }
        else
        {
            TimerManager.Instance.UpdateEvent -= ReleaseAllObjLogic;
            _isDoingRelease = false;
        }
    }

    private void ReleaseFixedObjLogic()
    {
        if (PrefabStrack.Count > 0 && _waitClearNum > 0)
        {
            _isDoingRelease = true;
            T poolObj = PrefabStrack.Pop();
            poolObj.Dispose();
            _waitClearNum--;
        }
        else
        {
            TimerManager.Instance.UpdateEvent -= ReleaseFixedObjLogic;
            _isDoingRelease = false;
        }
    }

    private void AutoClear()
    {
        // Every path reschedules the check, so once deployed it keeps repeating.
        if (PrefabStrack.Count <= _cacheSize)
        {
            DeployAutoClear();
            return;
        }
        // Example: cacheSize 5 with 8 stacked gives count 3. If a release is already running,
        // ReleasePool returns and this round trims nothing.
        int count = PrefabStrack.Count - _cacheSize;
        ReleasePool(count);
        DeployAutoClear();
    }

    private void DeployAutoClear()
    {
        TimerManager.Instance.AddDelayInvoke(_autoCleaSpan, AutoClear);
    }
}
