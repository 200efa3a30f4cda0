/*
 * Defines the advertising contract: availability checks and show calls per pageType for
 * interstitial, banner, video, more, native and gift ads, plus an enable switch.
 */
namespace TelleVan.Ad
{
    /// <summary>
    /// Picks the screen edge for a banner, top or bottom.
    /// </summary>
    public enum BannerAnchor
    {
        Top,
        Bottom,
    }

    public interface IAd
    {
        bool HasInterstitial(string pageType);
        void ShowInterstitial();
        void ShowInterstitial(string pageType, int adType, int customVal);
        void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal);
        void ShowBanner(BannerAnchor anchor, string pageType);
        void HideBanner();
        bool HasBanner(string pageType);
        /// <summary>
        /// Video playback reports back through the Action&lt;int&gt; callback.
        /// </summary>
        void ShowVideo(string pageType, int customVal, System.Action<int> onPlayVideo);
        bool HasVideo(string pageType);
        void ShowMore(string pageType);
        bool HasMore(string pageType);
        void ShowNative(int width, int height, int x, int y, string pageType);
        bool HasNative(string pageType);
        void HideNative();
        bool HasInterstitialGift(string pageType);
        void ShowGift(string pageType, int customVal);
        bool CheckCtrl(string key);
        void ShowExit();
        void SetLevel(int level);
        bool enable { get; set; }
    }
}
