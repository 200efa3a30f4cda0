/*
 * Shows a gun model in a 3D UI view, with an optional sight and muzzle part, each loaded
 * asynchronously. AsyncLoadGun records the wanted ids, hides clones that no longer match and
 * starts the loads. CheckReady then polls each update until the gun clone exists, binds its attach
 * points and renderers, and applies its texture. Once AllReady is true, CombinDisplay parents
 * every clone into place. Clones stay cached by prefab path under a persistent pool until
 * ClearCloneAndInfo destroys them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class UiGunExhibition
{
    /// <summary>
    /// Attach points on the current gun clone, set by Reinitialize; null until the first successful
    /// CheckReady and again after ClearCloneAndInfo.
    /// </summary>
    Transform _sightpPos;
    Transform _muzzlePartsPos;

    [SerializeField]
    Renderer[] _renderers;

    /// <summary>
    /// Parent for hidden cached clones; it survives scene loads, so the clones under it do too.
    /// </summary>
    Transform _clonePool;

    UiMuzzlePartsExhibition _uiMuzzlePartsExhibition;
    UiSightExhibition _uiSightExhibition;

    /// <summary>
    /// Ids from the latest AsyncLoadGun call, compared with the next call's arguments to decide
    /// what to recycle.
    /// </summary>
    int _waitShowGunId;
    int _waitShowSightId;
    int _waitShowMuzzlePartsId;

    bool _haveSight;
    bool _haveMuzzleParts;

    /// <summary>
    /// Covers the gun only; AllReady adds the attachment checks.
    /// </summary>
    bool _isReadyToShow = false;

    public delegate void OnCompleteLoadHandle();

    /// <summary>
    /// An entry is kept after its load completes, until ClearCloneAndInfo, so LoadGunModel never
    /// requests the same prefab path twice.
    /// </summary>
    Dictionary<string, AsyncInstantiateGameObjectState> _dicLoadStates = new Dictionary<string, AsyncInstantiateGameObjectState>();
    Dictionary<string, GameObject> _dicGunClone = new Dictionary<string, GameObject>();

    public UiGunExhibition()
    {
        GameObject pool = new GameObject("UiGunExhibitionPool");
        Object.DontDestroyOnLoad(pool);

        _clonePool = pool.transform;

        _uiMuzzlePartsExhibition = new UiMuzzlePartsExhibition();
        _uiSightExhibition = new UiSightExhibition();
    }

    public bool AllReady
    {
        get
        {
            // Attachments that were not requested are ignored, so a bare gun is ready as soon as
            // its own clone is bound.
            if (_haveSight && !_uiSightExhibition.IsReadyToShow)
            {
                return false;
            }

            if (_haveMuzzleParts && !_uiMuzzlePartsExhibition.IsReadyToShow)
            {
                return false;
            }

            return _isReadyToShow;

        }
    }

    public Transform SightpPos
    {
        get
        {
            return _sightpPos;
        }
    }

    public Transform MuzzlePartsPos
    {
        get
        {
            return _muzzlePartsPos;
        }
    }

    public GameObject GetCurExhibitionClone()
    {
        GunContent curGunContent = UtilsTools.FindGunContent(_waitShowGunId);

        // Throws KeyNotFoundException if the gun clone has not finished instantiating, so call
        // this only after AllReady.
        return _dicGunClone[curGunContent.GunPrefabPath];
    }

    public void AsyncLoadGun(int gunId, bool haveSight = false, bool haveMuzzleParts = false, int sightId = -1, int muzzlePartsId = -1)
    {
        // An attachment is hidden when it is no longer wanted or its id changed; a kept one stays
        // attached where it was.
        if (!haveSight)
        {
            _uiSightExhibition.Recyle();
        }
        else
        {
            if (sightId != _waitShowSightId)
            {
                _uiSightExhibition.Recyle();
            }
        }

        if (!haveMuzzleParts)
        {
            _uiMuzzlePartsExhibition.Recyle();
        }
        else
        {
            if (muzzlePartsId != _waitShowMuzzlePartsId)
            {
                _uiMuzzlePartsExhibition.Recyle();
            }
        }

        // Example: the same gun with the sight changed from 3 to 5 recycles only the sight, and
        // the cached gun clone stays displayed while CheckReady rebinds it on the next update.
        if (gunId != _waitShowGunId)
        {
            Recyle();
        }


        _waitShowGunId = gunId;

        _waitShowMuzzlePartsId = muzzlePartsId;
        _waitShowSightId = sightId;

        _haveSight = haveSight;
        _haveMuzzleParts = haveMuzzleParts;


        // The gun load goes last because it resets _isReadyToShow and arms the polling.
        LoadSightModel();
        LoadMuzzlePartsModel();


        LoadGunModel();

    }

    void SetTexture(Texture tex)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            // Renderer.materials returns this renderer's own material instances, so the texture
            // change affects only this clone.
            Material[] materials = _renderers[i].materials;
            for (int j = 0; j < materials.Length; j++)
            {
                materials[j].mainTexture = tex;
            }

        }

    }

    void Recyle()
    {

        _uiSightExhibition.Recyle();
        _uiMuzzlePartsExhibition.Recyle();

        // Clones are hidden and returned to the pool, not destroyed, so a later request for the
        // same prefab reuses them.
        foreach (var item in _dicGunClone.Values)
        {
            item.SetActive(false);
            item.transform.SetParent(_clonePool);
        }

    }

    void LoadGunModel()
    {
        //检查asset是否已经加载完毕
        TimerManager.Instance.UpdateEvent -= CheckReady;
        // Together with the removal above, this leaves exactly one subscription however often a
        // load is requested.
        TimerManager.Instance.UpdateEvent += CheckReady;


        _isReadyToShow = false;

        GunContent curGunContent = UtilsTools.FindGunContent(_waitShowGunId);
        string gunPrefabPath = curGunContent.GunPrefabPath;

        // A cached clone needs no load; the polling armed above still rebinds it and applies the
        // texture.
        if (_dicGunClone.ContainsKey(gunPrefabPath))
        {
            return;
        }

        if (_dicLoadStates.ContainsKey(gunPrefabPath))
        {
            return;
        }

        // The path is captured so the callback can file the clone under the prefab it came from.
        AsyncInstantiateGameObjectState loadState = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(gunPrefabPath, (clone) =>

                                                                                                                        {

                                                                                                                            OnAsyncLoadInstantiateComplete(clone, gunPrefabPath);
                                                                                                                        });

        _dicLoadStates.Add(gunPrefabPath, loadState);
    }

    void LoadSightModel()
    {

        if (_haveSight)
        {
            _uiSightExhibition.LoadSight(_waitShowSightId);
        }
    }

    void LoadMuzzlePartsModel()
    {
        if (_haveMuzzleParts)
        {
            _uiMuzzlePartsExhibition.LoadMuzzleParts(_waitShowMuzzlePartsId);
        }
    }

    void OnAsyncLoadInstantiateComplete(GameObject clone, string prefabPath)
    {
        // New clones start hidden in the pool; only CombinDisplay shows them.
        clone.SetActive(false);
        clone.transform.SetParent(_clonePool);

        UtilsTools.SetLayer(clone, (int)LayerType.InGameUI3D);

        _dicGunClone.Add(prefabPath, clone);
    }

    void CheckReady()
    {
        GunContent gunContent = UtilsTools.FindGunContent(_waitShowGunId);

        if (_dicGunClone.ContainsKey(gunContent.GunPrefabPath))
        {
            // Positions and renderers must be rebound on every switch, because a different gun
            // prefab has its own child objects.
            Reinitialize(_dicGunClone[gunContent.GunPrefabPath]);

            Texture tex = UtilsTools.LoadTexture(gunContent.GunTexturePath);
            SetTexture(tex);

            _isReadyToShow = true;

            // Polling stops only once the current gun's clone exists; if the id changes first, the
            // next call simply checks the new path.
            TimerManager.Instance.UpdateEvent -= CheckReady;
        }

    }

    public void CombinDisplay(Transform gunShowPos)
    {

        // Relies on AllReady: the attach points come from Reinitialize, and each
        // GetCurExhibitionClone expects its clone to be loaded.
        if (_haveSight)
        {
            GameObject sightClone = _uiSightExhibition.GetCurExhibitionClone();
            sightClone.transform.SetParent(_sightpPos);
            sightClone.transform.localPosition = Vector3.zero;
            sightClone.transform.localEulerAngles = Vector3.zero;
            sightClone.SetActive(true);
        }

        if (_haveMuzzleParts)
        {
            GameObject muzzleClone = _uiMuzzlePartsExhibition.GetCurExhibitionClone();
            muzzleClone.transform.SetParent(_muzzlePartsPos);
            muzzleClone.transform.localPosition = Vector3.zero;
            muzzleClone.transform.localEulerAngles = Vector3.zero;
            muzzleClone.SetActive(true);
        }

        GameObject gunClone = GetCurExhibitionClone();
        gunClone.transform.SetParent(gunShowPos);
        gunClone.transform.localPosition = Vector3.zero;
        gunClone.transform.localEulerAngles = Vector3.zero;
        gunClone.SetActive(true);

    }

    void Reinitialize(GameObject gunClone)
    {
        // Transform.Find returns null when the prefab lacks a path, and the
        // GetComponentsInChildren call then throws.
        _sightpPos = gunClone.transform.Find("Body/Point_Sight");
        _muzzlePartsPos = gunClone.transform.Find("Body/Point_Silencer");

        _renderers = gunClone.transform.Find("Body/Mesh").GetComponentsInChildren<Renderer>();

    }

    public void ClearCloneAndInfo()
    {
        // Polling stops first so that CheckReady cannot run against the cleared caches.
        TimerManager.Instance.UpdateEvent -= CheckReady;

        _uiMuzzlePartsExhibition.ClearAllCloneAndInfo();
        _uiSightExhibition.ClearAllCloneAndInfo();

        //LoadAssetRequest
        foreach (var item in _dicLoadStates.Values)
        {
            // Stops loads still in flight so that their callbacks do not add clones after the
            // clear.
            item.StopLoad();

        }

        _dicLoadStates.Clear();

        // Copied to a list first because Destroy only queues removal, and the dictionary is
        // cleared just after.
        List<GameObject> clones = _dicGunClone.Values.ToList();

        for (int i = clones.Count - 1; i >= 0; i--)
        {
            Object.Destroy(clones[i]);
        }

        _dicGunClone.Clear();

        _renderers = null;
        _sightpPos = null;
        _muzzlePartsPos = null;
    }

}
