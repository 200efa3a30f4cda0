using System;
using TelleVan.Ad;

/// <summary>
/// The game's ad calls, passed to the phone SDK through the TelleVan.Ad bridge. Off Android the
/// bridge does nothing and answers false, so no video is ready and no callback comes.
/// </summary>
public class LorroFenAdManager : BaseSinglton<LorroFenAdManager>
{
    private AdBase _ad;

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        _ad = new DefaultAd();
        // The SDK reports a video's result to this object's AdCallback.
        gameObject.AddComponent<AdCallback>().adBase = _ad;
    }

    public bool HaveIncentiveVideo(string pageType)
    {
        return _ad.HasVideo(pageType);
    }

    /// <summary>
    /// The callback runs only when the SDK reports the video's result, and gets that result.
    /// </summary>
    public void PlayLorroFenVideo(int customVal, string pageType, Action<int> callback)
    {
        _ad.ShowVideo(pageType, customVal, callback);
    }

    public void ShowInterstitial(string pageType)
    {
        _ad.CallMethod("ShowInterstitial", pageType);
    }

    public bool CanShowSwich(string swichType)
    {
        return _ad.CallMethod<bool>("CanShowSwich", swichType);
    }

    public bool SkipQQ(string number)
    {
        return _ad.CallMethod<bool>("SkipQQ", number);
    }

    public void OpenEmail()
    {
        _ad.CallMethod("OpenEmail");
    }

    public void ShowExit()
    {
        _ad.ShowExit();
    }
}
