/*
 * Defines the contracts that UI components, dialogs, singletons, cameras, pooled objects, data
 * rows, sound, statistics and the platform SDK implement, so callers can work with them without
 * knowing the concrete classes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI component reports its type and visibility and exposes both its GameObject and its
/// Transform; Init, SetCom and Recycle are its lifecycle calls.
/// </summary>
public interface IBaseComponet
{
    bool IsVisble { get; }
    UIComType ComType { get; }
    GameObject ComGo { get; }
    Transform ComTran { get; }
    void Init();
    void SetCom();
    void Recycle();
    void SetVisble(bool isVisble);
}

/// <summary>
/// Dialogs split showing and hiding into three calls each (Show, CanvasShowLogic and AfterShow, and
/// the matching Hide calls); SiblingIndex and OffsetSiblingIndex, together with SetHierarchy,
/// describe where the panel sits among its siblings.
/// </summary>
public interface IBaseDialog
{
    UIDialogType DialogType { get; }
    bool IsVisble { get; set; }
    GameObject PanelGo { get; }
    Transform PanelTran { get; }
    int SiblingIndex { get; }
    int OffsetSiblingIndex { get; }
    void Init();
    void Show();
    void CanvasShowLogic();
    void Hide();
    void CanvasHideLogic();
    void AfterShow();
    void AfterHide();
    void RecycleCom();
    void SetHierarchy(bool isLastIndex, int index);
}

/// <summary>
/// Singletons expose Build and Init as two separate set-up calls.
/// </summary>
public interface IBaseSinglton
{
    void Build();
    void Init();
}

/// <summary>
/// Has the same visibility and show/hide members as IBaseDialog but no dialog type or sibling
/// ordering; BindSubDialog takes the panel GameObject it works on.
/// </summary>
public interface IBaseSubDialog
{
    bool IsVisble { get; set; }
    GameObject PanelGo { get; }
    Transform PanelTran { get; }
    void BindSubDialog(GameObject panelGo);
    void Init();
    void Show();
    void CanvasShowLogic();
    void Hide();
    void CanvasHideLogic();
    void AfterShow();
    void AfterHide();
    void RecycleCom();
}

public interface ICamera
{
    Camera Camera { get; }
    void OpenRender();
    void CloseRender();
    void SetVisble(bool isVisble);
}

/// <summary>
/// Lets an object copy its data from an instance of the type parameter.
/// </summary>
public interface ICopyData<Tparent>
{
    void CopyData(Tparent parent);
}

/// <summary>
/// FormatTxtData receives one row of data as a list of strings.
/// </summary>
public interface IDataContent
{
    void FormatTxtData(List<string> rowData);
}

/// <summary>
/// A condition takes one state-change callback through RegisterStateChangeHandle, marks its two
/// states with Reached and UnReached, and finishes with StopDecide and End.
/// </summary>
public interface IDecisionCondition
{
    void initialize();
    void RegisterStateChangeHandle(OnConditionStateChangedHandle onStateChangedHandle);
    void Reached();
    void UnReached();
    void StopDecide();
    void End();
}

public interface IDecisionConditionData
{
    void initialize();
    void StopDecide();
    void OnEnd();
}

public interface IPlayerAnimController
{
    void PlayAnimFire();
    void PlayAnimReload();
    void PlayChangeAimMode();
    void InitSetCom(GunContent content);
}

public interface IPoolManager
{
    Transform PoolManagerTran { get; }
}

public partial interface IPoolObj
{
    GameObject Obj { get; }
    bool IsUsed { get; }
    void Init(GameObject obj);
    void Reset();
    void BeforeRecyle();
    void CallPoolRecyle();
    void Dispose();
}

public interface ISaveDataContent
{
    void InitDataContent();
}

public interface ISilenceSound
{
    void NoiseSuppression(float volume, float pitch);
}

/// <summary>
/// Sounds are addressed by integer id, and Play also takes a delay.
/// </summary>
public interface ISoundLoader
{
    void OrderSound(int id);
    void Play(int id, float delay);
    void Stop(int id);
}

/// <summary>
/// Analytics contract: Init takes an app key and a channel, the level calls take the level as a
/// string, and Event can carry an optional attribute dictionary.
/// </summary>
public interface IStat
{
    void Init(string appKey, string channel);
    void StartLevel(string level);
    void FailLevel(string level);
    void FinishLevel(string level);
    void Event(string eventId);
    void Event(string eventId, Dictionary<string, string> attributes);
}

/// <summary>
/// Platform facade covering ads, payments, market links, toasts and analytics; most ad calls take a
/// pageType string, and ShowBanner takes its anchor as an int rather than the BannerAnchor enum
/// that IAd uses.
/// </summary>
public interface ILorroFenSdk
{
    void Init();
    void DiaoMarKet();
    bool GetMarketState();
    void ShowUnityTost(string content);
    void CloseAllAd();
    void CloseAd(int adType);
    void Pay(string productid, string productname, string productdesc, int price);
    void UseRedemptionCode(string redemptionCode);
    void ShowInterstitial();
    void ShowInterstitial(string pageType);
    void ShowInterstitial(string pageType, int adType, int customVal);
    void ShowSpecialInterstitial(bool isShowBefore, string pageType, int adType, int customVal);
    void ShowBanner(int anchor, string pageType);
    void HideBanner();
    bool HasBanner(string pageType);
    void ShowVideo(int customVal, string pageType);
    void ShowInactive(int customVal, string pageType);
    bool HasVideo(string pageType);
    void ShowMore(string pageType);
    bool HasMore(string pageType);
    bool IsTestEvn();
    void ShowNative(int width, int height, int x, int y, string pageType);
    bool HasNative(string pageType);
    void HideNative();
    bool HasInterstitialGift(string pageType);
    bool HasInterstitial(string pageType);
    void ShowGift(string pageType, int customVal);
    bool CheckCtrl(string key);
    bool CanShowSwich(string swichType);
    bool ShowAdTip();
    void CallPhone(string number);
    void OpenEmail();
    bool SkipQQ(string number);
    bool IncludeAd();
    void ShowToast(string content);
    void TrackEvent(string key);
    void ShowExit();
    bool CanShowMarket();
    void GotoMarket();
    void SetNotificationText(string title, string longTimePass, string oneDayPass);
    void SetLevel(int level);
    string GetChannelName();
    void ADEvent(int adType, string eventType, int adEvent);
    void StartLevel(string level);
    void FailLevel(string level);
    void FinishLevel(string level);
    void OnPlayerLevel(int level);
    void Bonus(double coin, int trigger);
    void Bonus(string id, int number, double price, int trigger);
    void Buy(string id, int number, double price);
    void Use(string id, int number, double price);
    void OnEvent(string eventId);
    void OnEvent(string eventId, Dictionary<string, string> dic);
    void OnEventValue(string eventId, Dictionary<string, string> dic, int value);
}
