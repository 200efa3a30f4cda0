/*
 * Loads and caches display clones of muzzle parts for a 3D UI view. LoadMuzzleParts records the
 * requested id and starts an async instantiate only when the prefab path is neither cached nor
 * already loading. The completion callback parks each clone, inactive, under a pool object that
 * persists across scenes. CheckReady runs on the timer's update event until the clone for the
 * latest requested id exists, then reads its renderers, applies the content's texture and sets
 * IsReadyToShow. ClearAllCloneAndInfo stops loads, destroys clones and unloads unused assets,
 * whereas Recyle only hides and reparents the clones.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UiMuzzlePartsExhibition
{
    #region 字段

    /// <summary>
    /// Clones are keyed by prefab path, so parts that share a prefab share one clone and differ
    /// only by the texture CheckReady applies.
    /// </summary>
    private Dictionary<string, GameObject> _dicMuzzlePartsClone = new Dictionary<string, GameObject>();     // 键值对（枪支路径，枪支对象）
    /// <summary>
    /// Loads in progress, keyed by prefab path. They block a second load of the same prefab and are
    /// stopped on clear.
    /// </summary>
    private Dictionary<string, AsyncInstantiateGameObjectState> _dicLoadStates = new Dictionary<string, AsyncInstantiateGameObjectState>();
    /// <summary>
    /// Renderers of the clone most recently readied by CheckReady; SetTexture writes to these.
    /// </summary>
    private Renderer[] _renderers;
    private Transform _clonePool;                // 克隆池
    private int _waitShowId;                     // 等待显示的枪支id（为什么要记录它，因为如果加载比较慢，而我们切换枪支太快的情况下，可能会导致拿错枪支，所以做此记录，用于校验）
    /// <summary>
    /// Set to false by each LoadMuzzleParts call and set to true only when CheckReady finishes for
    /// that id.
    /// </summary>
    private bool _isReadyToShow;

    public bool IsReadyToShow
    {
        get
        {
            return _isReadyToShow;
        }
    }

    #endregion

    #region 方法

    public UiMuzzlePartsExhibition()
    {
        GameObject clonePoolGameObj = new GameObject("UiMuzzlePartsExhibitionPool");
        // The pool survives scene loads, so clones parked under it stay cached across scenes.
        GameObject.DontDestroyOnLoad(clonePoolGameObj);
        _clonePool = clonePoolGameObj.transform;
        _isReadyToShow = false;
    }

    /// <summary>
    /// 获取当前显示的炮口装饰，可能是null
    /// </summary>
    public GameObject GetCurExhibitionClone()
    {
        // Looks up the latest requested id, so the result is null until that id's clone has
        // loaded.
        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(_waitShowId);
        GameObject clone;
        _dicMuzzlePartsClone.TryGetValue(muzzlePartsContent.PrefabPath, out clone);
        return clone;
    }

    /// <summary>
    /// 加载炮口装饰
    /// muzzlepartsId:炮口装饰的id
    /// </summary>
    public void LoadMuzzleParts(int muzzlepartsId)
    {
        _waitShowId = muzzlepartsId;
        _isReadyToShow = false;

        // 添加检测事件
        TimerManager.Instance.UpdateEvent -= CheckReady;
        // Removing before adding keeps a single CheckReady subscription, however many times
        // LoadMuzzleParts is called.
        TimerManager.Instance.UpdateEvent += CheckReady;

        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(muzzlepartsId);

        // 如果已经创建，直接返回
        if (_dicMuzzlePartsClone.ContainsKey(muzzlePartsContent.PrefabPath))
        {
            // Cached or loading prefabs return here, but CheckReady is already subscribed, so the
            // ready flag is still set once the clone exists.
            return;
        }
        // 如果没有创建，但正在加载中
        else if (_dicLoadStates.ContainsKey(muzzlePartsContent.PrefabPath))
        {
            return;
        }
        // 如果什么也没发生过
        else
        {
            // 读取并克隆枪支
            AsyncInstantiateGameObjectState state = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(muzzlePartsContent.PrefabPath, (obj) => { OnAsyncLoadInstantiateComplete(obj, muzzlePartsContent.PrefabPath); });
            _dicLoadStates.Add(muzzlePartsContent.PrefabPath, state);
        }
    }

    /// <summary>
    /// 当异步加载克隆完成
    /// </summary>
    private void OnAsyncLoadInstantiateComplete(GameObject clone, string prefabPath)
    {
        // Clones start hidden and parked in the pool; no code in this class activates them.
        clone.SetActive(false);
        clone.transform.SetParent(_clonePool);
        UtilsTools.SetLayer(clone, (int)LayerType.InGameUI3D);
        // Add throws on a duplicate key. LoadMuzzleParts avoids this by skipping paths that are
        // already cached or loading.
        _dicMuzzlePartsClone.Add(prefabPath, clone);
    }

    /// <summary>
    /// 检测是否准备就绪
    /// </summary>
    private void CheckReady()
    {
        // Reads _waitShowId rather than a captured id, so only the newest request can mark the
        // view ready. For example, if id 1 and then id 2 are requested quickly, clone 1 arriving
        // first does not set the flag, because the check looks up id 2's path.
        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(_waitShowId);
        // 如果已创建
        if (_dicMuzzlePartsClone.ContainsKey(muzzlePartsContent.PrefabPath))
        {
            // 重新初始化
            Reinitialize(_dicMuzzlePartsClone[muzzlePartsContent.PrefabPath]);

            // 读取贴图
            Texture texture = UtilsTools.LoadTexture(muzzlePartsContent.TexturePath);
            // 将贴图附加到当前显示的枪支的网面上
            SetTexture(texture);
            _isReadyToShow = true;

            // 移除检测事件
            TimerManager.Instance.UpdateEvent -= CheckReady;
        }               
    }

    /// <summary>
    /// 清除所有克隆体以及信息
    /// </summary>
    public void ClearAllCloneAndInfo()
    {
        // 停止检测加载完成
        TimerManager.Instance.UpdateEvent -= CheckReady;

        // 停止所有加载
        foreach (var item in _dicLoadStates.Values)
        {
            item.StopLoad();
        }
        // Clearing after stopping lets later LoadMuzzleParts calls start fresh loads for the same
        // paths.
        _dicLoadStates.Clear();

        // 清除克隆体
        List<GameObject> cloneList = _dicMuzzlePartsClone.Values.ToList();
        for (int i = cloneList.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(cloneList[i]);
        }
        _dicMuzzlePartsClone.Clear();
        // The renderers belonged to the destroyed clones, so the reference is dropped.
        _renderers = null;
        // Runs after Destroy so that assets used only by the clones can be freed.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void Recyle()
    {
        // Only hides and reparents; the clones stay cached for the next load of the same prefab.
        foreach (var item in _dicMuzzlePartsClone.Values)
        {
            item.SetActive(false);
            item.transform.SetParent(_clonePool);
        }
    }

    /// <summary>
    /// 设置贴图
    /// </summary>
    private void SetTexture(Texture tex)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            // Renderer.materials returns per-renderer material instances, so the texture change
            // applies to this clone rather than to the shared material asset.
            Material[] mats = _renderers[i].materials;

            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].mainTexture = tex;
            }
        }
    }

    /// <summary>
    /// 重新初始化
    /// </summary>
    /// <param name="clone">炮口装饰的克隆体</param>
    private void Reinitialize(GameObject clone)
    {
        // Reads only the renderers on the clone's root object; renderers on child objects are not
        // included.
        _renderers = clone.transform.GetComponents<Renderer>();
    }

    #endregion
}
