/*
 * Keeps a lazily created singleton pool of effect objects, grouped by config id. Play first reuses
 * an idle object. If there is none, it creates a new one when CanExpand is set, or while the pool
 * is below MaxCount. Otherwise it recycles the object with the largest PlayTime. FxObject calls
 * back into this class to return itself when its particles stop and to leave the pool when it is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxControlManager : MonoBehaviour
{
    private static FxControlManager _instance = null;
    private static readonly object _lock = new object();
    private bool _isInit = false;

    /// <summary>
    /// Maps a config id to every pooled object created for it, in use or idle.
    /// </summary>
    private Dictionary<int, List<FxObject>> _dicFxObjects = new Dictionary<int, List<FxObject>>();

    public static FxControlManager Instance
    {
        get
        {
            // Double-checked locking: the second null test inside the lock stops two callers from
            // each creating a manager.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        GameObject singletonObj = new GameObject("(Singleton)FxControlManager");
                        // The manager survives scene loads, and so do the pooled effects parented
                        // under it.
                        DontDestroyOnLoad(singletonObj);
                        _instance = singletonObj.AddComponent<FxControlManager>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    public void Init() { }

    private FxObject CreateFxObject(int id)
    {
        FxConfigContent content = FindContent(id);
        FxObject fxObject = ResourcesLoadFxObject(content.Path);
        fxObject.Init(content);
        return fxObject;
    }

    private FxObject ResourcesLoadFxObject(string path)
    {
        GameObject newFxObj = Object.Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
        FxObject fxObject = newFxObj.AddComponent<FxObject>();
        // New objects sit inactive under the manager until Play positions and activates them.
        newFxObj.transform.SetParent(this.transform);
        newFxObj.SetActive(false);
        return fxObject;
    }

    public void OrderFx(int id, int count = 1)
    {
        // Preloading never passes MaxCount, even when CanExpand is set. For example, with MaxCount
        // 3 and 2 already pooled, OrderFx(id, 5) creates one object and stops.
        for (int i = 0; i < count; i++)
        {
            if (!_dicFxObjects.ContainsKey(id))
            {
                _dicFxObjects.Add(id, new List<FxObject>());
            }

            if (_dicFxObjects[id].Count < FindContent(id).MaxCount)
            {
                FxObject orderFxObj = CreateFxObject(id);
                _dicFxObjects[id].Add(orderFxObj);
            }
            else//到达上限停止预加载
            {
                break;
            }
        }
    }

    public FxObject PlayFx(int id, Vector3 worldPos)
    {
        return Play(id, worldPos, FxPlayMode.WorldPos);
    }

    public FxObject PlayFx(int id, Transform father, Vector3 localPos)
    {
        return Play(id, localPos, FxPlayMode.LocalPos, father);
    }

    private FxObject Play(int id, Vector3 pos, FxPlayMode fxPlayMode, Transform father = null)
    {
        if (!_dicFxObjects.ContainsKey(id))
        {
            _dicFxObjects.Add(id, new List<FxObject>());
        }

        // Returns the first idle object in list order.
        for (int i = 0; i < _dicFxObjects[id].Count; i++)
        {
            if (!_dicFxObjects[id][i].IsInUse)
            {
                Play(_dicFxObjects[id][i], pos, father, fxPlayMode);
                return _dicFxObjects[id][i];
            }
        }

        // With CanExpand set, MaxCount is ignored here and the pool grows by one for each play
        // that finds no idle object.
        if (FindContent(id).CanExpand)
        {
            FxObject fxObject = CreateFxObject(id);
            _dicFxObjects[id].Add(fxObject);
            Play(fxObject, pos, father, fxPlayMode);
            return fxObject;
        }
        else
        {
            if (_dicFxObjects[id].Count < FindContent(id).MaxCount)
            {
                FxObject fxObject = CreateFxObject(id);
                _dicFxObjects[id].Add(fxObject);
                Play(fxObject, pos, father, fxPlayMode);
                return fxObject;
            }
            else
            {
                // The slot with the largest PlayTime wins, and ties keep the earlier one. For
                // example, PlayTimes 0.5, 1.2 and 0.8 pick index 1; if all are 0, index 0 is used.
                int soltIndex = 0;
                float rearTime = 0;
                for (int i = 0; i < _dicFxObjects[id].Count; i++)
                {
                    if (_dicFxObjects[id][i].PlayTime > rearTime)
                    {
                        soltIndex = i;
                        rearTime = _dicFxObjects[id][i].PlayTime;
                    }
                }
                // Recycling first stops the particles, resets PlayTime and brings the object back
                // under the manager before it is replayed.
                RecycleFxObject(_dicFxObjects[id][soltIndex]);
                Play(_dicFxObjects[id][soltIndex], pos, father, fxPlayMode);
                return _dicFxObjects[id][soltIndex];
            }
        }
    }
    //清理指定特效预加载
    public void ClearFxObjects(int id)
    {
        if (_dicFxObjects.ContainsKey(id))
        {
            for (int i = 0; i < _dicFxObjects[id].Count; i++)
            {
                // Destroy takes effect at the end of the frame. The later OnDestroy callbacks then
                // try to remove the objects from a list that is already empty.
                Destroy(_dicFxObjects[id][i].gameObject);
            }
            _dicFxObjects[id].Clear();
        }
    }

    private void Play(FxObject fxObject, Vector3 pos, Transform father, FxPlayMode fxPlayMode)
    {
        switch (fxPlayMode)
        {
            case FxPlayMode.WorldPos:
                fxObject.PlayInWorldPos(pos);
                break;
            case FxPlayMode.LocalPos:
                fxObject.PlayInLoaclPos(father, pos);
                break;
        }
    }

    public void RecycleFxObject(FxObject fxObject)
    {
        fxObject.RecycleFxObject();
        // Reparenting undoes the SetParent done by a local-position play.
        fxObject.transform.SetParent(this.transform);
    }

    public void FxObjectBeenDestroy(FxObject fxObject)
    {
        // Ids never pooled are ignored.
        if (!_dicFxObjects.ContainsKey(fxObject.ID)) { return; }

        _dicFxObjects[fxObject.ID].Remove(fxObject);
    }

    private FxConfigContent FindContent(int id)
    {
        if (ContentManager.Instance.DicFxConfigContents.ContainsKey(id))
        {
            return ContentManager.Instance.DicFxConfigContents[id];
        }
        // A missing id throws instead of returning null.
        throw new System.Exception("字典找不到" + id + "的特效配置");
    }
}
