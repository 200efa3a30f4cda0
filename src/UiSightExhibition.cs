/*
 * Loads and caches sight model clones keyed by prefab path, parked inactive under a persistent
 * pool object. LoadSight records the requested id, subscribes CheckReady to the TimerManager
 * update event, and starts an asynchronous instantiate unless that path is already cached or
 * loading. The load callback deactivates each clone, puts it in the pool and sets its layer.
 * CheckReady then looks up the clone for the requested id on each tick. Once the clone exists,
 * CheckReady collects its renderers, applies the sight texture, sets IsReadyToShow and
 * unsubscribes. ClearAllCloneAndInfo stops pending loads and destroys every clone.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class UiSightExhibition
{
    /// <summary>
    /// Sight ids that share a prefab path share one clone.
    /// </summary>
    private Dictionary<string, GameObject> _dicSightClone = new Dictionary<string, GameObject>();
    /// <summary>
    /// Entries stay here after their load completes; only ClearAllCloneAndInfo empties this map.
    /// </summary>
    private Dictionary<string, AsyncInstantiateGameObjectState> _dicLoadStates = new Dictionary<string, AsyncInstantiateGameObjectState>();
    private Renderer[] _renderers;
    private Transform _clonePool;
    private bool _isReadyToShow;
    private int _waitShowId;
    public bool IsReadyToShow { get { return _isReadyToShow; } }

    public UiSightExhibition()
    {
        GameObject obj = new GameObject("UiSightExhibitionPool");

        GameObject.DontDestroyOnLoad(obj);

        _clonePool = obj.transform;
    }

    public void LoadSight(int sightId)
    {
        // Only the latest requested id is shown; an earlier load keeps running and its clone is
        // still cached.
        _waitShowId = sightId;
        _isReadyToShow = false;
        // Removing before adding keeps exactly one subscription when LoadSight is called
        // repeatedly.
        TimerManager.Instance.UpdateEvent -= CheckReady;
        TimerManager.Instance.UpdateEvent += CheckReady;

        SightingContent sightingContent = UtilsTools.FindSightingContent(sightId);

        // A cached or in-flight path needs no new load; CheckReady picks up the clone on a later
        // tick.
        if (_dicSightClone.ContainsKey(sightingContent.PrefabPath))
        {
            return;
        }

        if (_dicLoadStates.ContainsKey(sightingContent.PrefabPath))
        {
            return;
        }

        AsyncInstantiateGameObjectState loadState = ResourcesManager.Instance.AsyncInstantiateGameObject(sightingContent.PrefabPath,
            (clone) => OnAsyncLoadInstantiateComplete(clone, sightingContent.PrefabPath));

        _dicLoadStates.Add(sightingContent.PrefabPath, loadState);
    }

    private void CheckReady()
    {
        SightingContent sightingContent = UtilsTools.FindSightingContent(_waitShowId);
        if (_dicSightClone.ContainsKey(sightingContent.PrefabPath))
        {
            // Renderers must be collected before SetTexture, which reads _renderers.
            Reinitialize(_dicSightClone[sightingContent.PrefabPath]);
            Texture tex = UtilsTools.LoadTexture(sightingContent.TexturePath);
            SetTexture(tex);
            _isReadyToShow = true;
            TimerManager.Instance.UpdateEvent -= CheckReady;
        }
    }

    private void OnAsyncLoadInstantiateComplete(GameObject clone, string prefabPath)
    {
        clone.SetActive(false);
        clone.transform.SetParent(_clonePool);
        UtilsTools.SetLayer(clone, (int)LayerType.InGameUI3D);

        // Dictionary.Add throws on a duplicate key; the two checks in LoadSight allow only one
        // load per path.
        _dicSightClone.Add(prefabPath, clone);
    }

    public void ClearAllCloneAndInfo()
    {
        TimerManager.Instance.UpdateEvent -= CheckReady;

        foreach (AsyncInstantiateGameObjectState asyncInstantiateGameObject in _dicLoadStates.Values)
        {
            asyncInstantiateGameObject.StopLoad();
        }
        _dicLoadStates.Clear();

        // Values are copied to a list before the clones are destroyed, and Destroy itself takes
        // effect at the end of the frame.
        List<GameObject> clones = _dicSightClone.Values.ToList();
        for (int i = clones.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(clones[i]);
        }
        _dicSightClone.Clear();
        _renderers = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Hides every cached clone and returns it to the pool, keeping it for reuse.
    /// </summary>
    public void Recyle()
    {
        foreach (GameObject objValue in _dicSightClone.Values)
        {
            objValue.SetActive(false);
            objValue.transform.SetParent(_clonePool);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if the requested clone has not loaded, so check IsReadyToShow
    /// first.
    /// </summary>
    public GameObject GetCurExhibitionClone()
    {
        SightingContent sightingContent = UtilsTools.FindSightingContent(_waitShowId);
        return _dicSightClone[sightingContent.PrefabPath];
    }

    /// <summary>
    /// Renderer.materials returns per-renderer material instances, so the texture change affects
    /// only this clone and not the shared material.
    /// </summary>
    private void SetTexture(Texture tex)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            Material[] mats = _renderers[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].mainTexture = tex;
            }
        }
    }

    /// <summary>
    /// GetComponents reads only the clone's root object, so renderers on child objects are not
    /// retextured.
    /// </summary>
    private void Reinitialize(GameObject sight)
    {
        _renderers = sight.transform.GetComponents<Renderer>();
    }
}
