using UnityEngine;

/// <summary>
/// Component singleton: Instance makes a GameObject named after T on first use, adds T and runs
/// Init. A subclass that must survive scene loads calls DontDestroyOnLoad in its Init; once its
/// object is destroyed, the next Instance builds a new one.
/// </summary>
public class BaseSinglton<T> : MonoBehaviour, IBaseSinglton where T : BaseSinglton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject singleton = new GameObject(typeof(T).Name);
                _instance = singleton.AddComponent<T>();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Called by users to make sure the singleton exists; Instance has already built it.
    /// </summary>
    public virtual void Build()
    {
    }

    public virtual void Init()
    {
    }
}
