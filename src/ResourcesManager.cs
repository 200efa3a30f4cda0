using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads prefabs from Resources over frames, kept across scenes.
/// </summary>
public class ResourcesManager : BaseSinglton<ResourcesManager>
{
    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads the prefab at path on a later frame, instantiates it and hands the clone to onLoaded,
    /// unless the returned state was stopped first.
    /// </summary>
    public AsyncInstantiateGameObjectState AsyncInstantiateGameObject(string path, Action<GameObject> onLoaded)
    {
        AsyncInstantiateGameObjectState state = new AsyncInstantiateGameObjectState();
        StartCoroutine(LoadAndInstantiate(path, onLoaded, state));
        return state;
    }

    private IEnumerator LoadAndInstantiate(string path, Action<GameObject> onLoaded, AsyncInstantiateGameObjectState state)
    {
        yield return null;
        if (state.IsStoped)
        {
            yield break;
        }
        onLoaded(UtilsTools.LoadGameObject(path));
    }
}
