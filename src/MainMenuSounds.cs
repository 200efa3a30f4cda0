/*
 * Holds the main menu background music on a GameObject that Instance creates lazily, binding a
 * SoundLoader and ordering the BGM clip before returning.
 */
using UnityEngine;
/// <summary>
/// 主界面音效管理
/// </summary>
public class MainMenuSounds : MonoBehaviour
{
    static MainMenuSounds _instance = null;
    static readonly object _lock = new object();
    private SoundLoader _soundLoader;

    public static MainMenuSounds Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Unlike the other sound singletons, this object is not marked
                        // DontDestroyOnLoad, so it is destroyed with the scene. Unity's null check
                        // then reports _instance as null, and the next access builds a new one.
                        GameObject singleton = new GameObject("MainMenuSounds");
                        _instance = singleton.AddComponent<MainMenuSounds>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    void Init()
    {
        _soundLoader = SoundLoader.BuildBind(this.gameObject);
        _soundLoader.OrderSound((int)SoundId.MainMenuBGM);
    }

    public void PlayBGMMainMenu()
    {
        _soundLoader.Play((int)SoundId.MainMenuBGM);
    }

    public void StopBgm()
    {
        _soundLoader.Stop((int)SoundId.MainMenuBGM);
    }

}
