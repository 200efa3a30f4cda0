/*
 * Forwards advertising requests from the game to methods of the current Android activity, called
 * by name through AndroidJavaObject. The constructor fetches that activity once. Every public
 * method funnels into one of the two CallMethod overloads, which do nothing, or return default(T),
 * when the object is disabled, not on Android, or has no activity. Rewarded video is the one round
 * trip: ShowVideo stores a callback, and InvokeVideoShown later fires it with the integer that
 * AdCallback passes in.
 */
#pragma warning disable 0168 //变量声明但从未被使用的的警告

using System;
using UnityEngine;

namespace TelleVan.Ad
{
    /// <summary>
    /// 广告的基类
    /// </summary>
    public class AdBase : IAd
    {
        /// <summary>
        /// 安卓对象
        /// </summary>
        protected AndroidJavaObject _aJavaObject;

        // 观看激励视频之后的回调
        private Action<int> _onVideoShown;
        private bool _enable = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AdBase()
        {
            // On other platforms _aJavaObject stays null, and CallMethod's platform check keeps it
            // from being used.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass ajcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                // currentActivity is the static field UnityPlayer exposes for the running
                // activity.
                _aJavaObject = ajcPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                if (_aJavaObject == null)
                {
                    Debug.LogError("Can not fetch the android java object");
                }
            }
        }

        /// <summary>
        /// 是否开启
        /// </summary>
        public bool enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        public void CallMethod(string name, params object[] agrus)
        {
            // Disabling the object turns every ad call into a no-op without touching Java.
            if (!enable)
                return;

             if (Application.platform == RuntimePlatform.Android)
            {
                if (_aJavaObject == null)
                {
                    Debug.LogError("android java object is null, current platform : " + Application.platform);
                    return;
                }
                // With no arguments, the method is called without an argument array.
                if (agrus.Length > 0)
                    _aJavaObject.Call(name, agrus);
                else
                    _aJavaObject.Call(name);

                Debug.Log("Call java method : " + name + " , agrus : " + agrus);
            }
        }

        public T CallMethod<T>(string name, params object[] agrus)
        {
            // For the bool queries below, default(T) is false, so a disabled or non-Android object
            // reports that no ad is available.
            if (!enable)
                return default(T);

            if (Application.platform == RuntimePlatform.Android)
            {
                if (_aJavaObject == null)
                {
                    Debug.LogError("android java object is null, current platform : " + Application.platform);
                    return default(T);
                }
                
                Debug.Log("Call java method : " + name + " , agrus : " + agrus);

                // The Java method's return value is converted to T.
                return _aJavaObject.Call<T>(name, agrus);
            }

            return default(T);
        }

        /// <summary>
        /// 展示插页(GP插页)
        /// </summary>
        public void ShowInterstitial()
        {
            CallMethod("ShowInterstitial");
        }

        /// <summary>
        /// This overload sends three arguments under the same Java method name as the one above, so
        /// Java needs a matching three-parameter method.
        /// </summary>
        public void ShowInterstitial(string pageType, int adType, int customVal)
        {
            CallMethod("ShowInterstitial", pageType, adType, customVal);
        }

        public void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal)
        {
            CallMethod("ShowSpecialInterstitial", isShowBefore, pageType, adType, customVal);
        }

        /// <summary>
        /// 展示横幅(GP横幅)
        /// </summary>
        public virtual void ShowBanner(BannerAnchor anchor, string pageType)
        {
            // The anchor is passed as its integer value.
            CallMethod("ShowBanner", (int)anchor, pageType);
        }

        /// <summary>
        /// 隐藏横幅
        /// </summary>
        public void HideBanner()
        {
            CallMethod("HideBanner");
        }

        /// <summary>
        /// 横幅是否存在
        /// </summary>
        public bool HasBanner(string pageType)
        {
            return CallMethod<bool>("HasBanner", pageType);
        }

        /// <summary>
        /// 展示奖励视频
        /// </summary>
        public void ShowVideo(string pageType, int customVal, Action<int> onVideoShown)
        {
            // Only one callback is kept: a second ShowVideo replaces it, and it stays stored after
            // being invoked.
            _onVideoShown = onVideoShown;
            // Arguments go to Java as customVal then pageType, the reverse of this method's
            // parameter order.
            CallMethod("ShowVideo", customVal, pageType);
        }

        /// <summary>
        /// 激励视频回调
        /// </summary>
        internal void InvokeVideoShown(int intParam)
        {
            // Nothing happens if no ShowVideo call has stored a callback.
            if (_onVideoShown != null)
                _onVideoShown.Invoke(intParam);
        }

        /// <summary>
        /// 是否存在奖励视频
        /// </summary>
        public bool HasVideo(string pageType)
        {
            return CallMethod<bool>("HasVideo", pageType);
        }

        /// <summary>
        /// 展示更多游戏
        /// </summary>
        public void ShowMore(string pageType)
        {
            CallMethod("ShowMore", pageType);
        }

        /// <summary>
        /// 是否存在更多游戏
        /// </summary>
        public bool HasMore(string pageType)
        {
            return CallMethod<bool>("HasMore", pageType);
        }

        /// <summary>
        /// 展示原生广告
        /// </summary>
        public void ShowNative(int width, int height, int x, int y, string pageType)
        {
            // Width, height and position are passed through unchanged in that order, followed by
            // pageType.
            CallMethod("ShowNative", width, height, x, y, pageType);
        }

        /// <summary>
        /// 是否存在原生广告
        /// </summary>
        public bool HasNative(string pageType)
        {
            return CallMethod<bool>("HasNative");
        }

        /// <summary>
        /// 隐藏原生广告
        /// </summary>
        public void HideNative()
        {
            CallMethod("HideNative");
        }

        /// <summary>
        /// 插屏是否是活动礼包类
        /// </summary>
        public bool HasInterstitialGift(string pageType)
        {
            return CallMethod<bool>("HasInterstitialGift", pageType);
        }

        /// <summary>
        /// 展示礼包广告
        /// </summary>
        public void ShowGift(string pageType, int customVal)
        {
            CallMethod("ShowGift", pageType, customVal);
        }

        public bool CheckCtrl(string key)
        {
            return CallMethod<bool>("CheckCtrl", key);
        }

        public bool HasInterstitial(string pageType)
        {
            return CallMethod<bool>("HasInterstitial", pageType);
        }

        public void ShowExit()
        {
            CallMethod("ShowExit");
        }

        public void SetLevel(int level)
        {
            // Like every void call here, SetLevel returns nothing and is silently skipped off
            // Android.
            CallMethod("SetLevel", level);
        }
    }
}
