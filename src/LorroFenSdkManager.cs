using System;
using UnityEngine;

/// <summary>
/// The phone SDK's entry; its videos go through the same ad bridge as LorroFenAdManager.
/// </summary>
public class LorroFenSdkManager
{
    static LorroFenSdkManager _instance = null;

    /// <summary>
    /// The SDK is there only on Android.
    /// </summary>
    public static bool ENABLE
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }

    public static LorroFenSdkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LorroFenSdkManager();
            }
            return _instance;
        }
    }

    public void PlayLorroFenVideo(int customVal, string pageType, Action<int> callback)
    {
        LorroFenAdManager.Instance.PlayLorroFenVideo(customVal, pageType, callback);
    }
}
