/*
 * Plays and stops interface sound effects through one persistent SoundLoader. The first access to
 * Instance creates a GameObject that survives scene loads, adds this component and runs Init,
 * which orders one sound id for each UISoundType. PlaySound and StopSound then translate the enum
 * into that id with parallel switches. Adding a sound means touching four places: the enum, Init
 * and both switches.
 */
using UnityEngine;
/// <summary>
/// 用于播放UI的音效
/// </summary>
public class UISounds : MonoBehaviour
{
    /// <summary>
    /// Within this file the values are only matched case by case, never cast to a SoundId, so their
    /// order and numbering do not select a clip.
    /// </summary>
    public enum UISoundType
    {
        BtnClick1,
        BtnClick2,
        OpenDialog,
        OpenLootBox,
        RefreshPage,
        SelectGun,
        GetBox,
        BuySuccess,
        CardTurnOver,
        Tab1,
        BtnClick3,
        BoxStartUnlock,
        BoxUnlocked,
        Bubble,
        WaitAward,
        GetAward,
        UpgradeSuccess,
        Unlock,
    }

    static UISounds _instance = null;
    static readonly object _lock = new object();
    SoundLoader _soundLoader;

    /// <summary>
    /// Instance is the only path that sets _instance and runs Init; a UISounds added to a scene by
    /// hand would do neither.
    /// </summary>
    public static UISounds Instance
    {
        get
        {
            // The outer check skips the lock on every call after the first; the inner one stops a
            // second caller that waited on the lock from creating another instance.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject("UISounds");
                        // Kept across scene loads, so sounds ordered once stay loaded after scene
                        // changes and Instance keeps returning the same object.
                        DontDestroyOnLoad(singleton);

                        _instance = singleton.AddComponent<UISounds>();
                        // Init runs before Instance returns, so the first caller can play sounds
                        // at once.
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Build does nothing; calling Instance.Build() has only the effect of creating the singleton.
    /// </summary>
    public void Build()
    {

    }

    void Init()
    {
        // BuildBind either reuses a loader already on this object or adds a new one and registers
        // it with SoundManager, so global mute switches reach these sounds.
        _soundLoader = SoundLoader.BuildBind(this.gameObject);
        // Each clip gets its own AudioSource on this object, created muted if its category's
        // switch is off at this moment.
        _soundLoader.OrderSound((int)SoundId.UI_Btn_Cick1);
        _soundLoader.OrderSound((int)SoundId.UI_Btn_Cick2);
        _soundLoader.OrderSound((int)SoundId.UI_OpenDialog);
        _soundLoader.OrderSound((int)SoundId.UI_OpenLootBox);
        _soundLoader.OrderSound((int)SoundId.UI_RefreshPage);
        _soundLoader.OrderSound((int)SoundId.UI_SelectGun);
        _soundLoader.OrderSound((int)SoundId.UI_GetBox);
        _soundLoader.OrderSound((int)SoundId.UI_BuySuccess);
        _soundLoader.OrderSound((int)SoundId.UI_CardTurnOver);
        _soundLoader.OrderSound((int)SoundId.UI_Tab1);
        _soundLoader.OrderSound((int)SoundId.UI_Btn_Click3);
        _soundLoader.OrderSound((int)SoundId.UI_BoxUnlock);
        _soundLoader.OrderSound((int)SoundId.UI_BoxUnlocked);
        _soundLoader.OrderSound((int)SoundId.UI_Bubble);
        // The order of these calls does not matter, since sources are stored by id.
        _soundLoader.OrderSound((int)SoundId.UI_ReceiveAward);
        _soundLoader.OrderSound((int)SoundId.UI_AwardWait);
        _soundLoader.OrderSound((int)SoundId.UI_UpgradeSuccess);
        _soundLoader.OrderSound((int)SoundId.UI_Unlock);

    }

    /// <summary>
    /// Delay is passed to AudioSource.PlayDelayed, which counts it in seconds; an id the loader
    /// never ordered is silently skipped.
    /// </summary>
    public void PlaySound(UISoundType uiSoundType, float delay = 0)
    {
        switch (uiSoundType)
        {
            // Some names differ between the enum and SoundId: BtnClick1 uses UI_Btn_Cick1,
            // BoxStartUnlock uses UI_BoxUnlock, GetAward uses UI_ReceiveAward and WaitAward uses
            // UI_AwardWait.
            case UISoundType.BtnClick1:
                _soundLoader.Play((int)SoundId.UI_Btn_Cick1, delay);
                break;
            case UISoundType.BtnClick2:
                _soundLoader.Play((int)SoundId.UI_Btn_Cick2, delay);
                break;
            case UISoundType.OpenDialog:
                _soundLoader.Play((int)SoundId.UI_OpenDialog, delay);
                break;
            case UISoundType.OpenLootBox:
                _soundLoader.Play((int)SoundId.UI_OpenLootBox, delay);
                break;
            case UISoundType.RefreshPage:
                _soundLoader.Play((int)SoundId.UI_RefreshPage, delay);
                break;
            case UISoundType.SelectGun:
                _soundLoader.Play((int)SoundId.UI_SelectGun, delay);
                break;
            case UISoundType.GetBox:
                _soundLoader.Play((int)SoundId.UI_GetBox, delay);
                break;
            case UISoundType.BuySuccess:
                _soundLoader.Play((int)SoundId.UI_BuySuccess, delay);
                break;
            case UISoundType.CardTurnOver:
                _soundLoader.Play((int)SoundId.UI_CardTurnOver, delay);
                break;
            case UISoundType.Tab1:
                _soundLoader.Play((int)SoundId.UI_Tab1, delay);
                break;
            case UISoundType.BtnClick3:
                _soundLoader.Play((int)SoundId.UI_Btn_Click3, delay);
                break;
            case UISoundType.BoxStartUnlock:
                _soundLoader.Play((int)SoundId.UI_BoxUnlock, delay);
                break;
            case UISoundType.BoxUnlocked:
                _soundLoader.Play((int)SoundId.UI_BoxUnlocked, delay);
                break;
            case UISoundType.Bubble:
                _soundLoader.Play((int)SoundId.UI_Bubble, delay);
                break;
            case UISoundType.GetAward:
                _soundLoader.Play((int)SoundId.UI_ReceiveAward, delay);
                break;
            case UISoundType.WaitAward:
                _soundLoader.Play((int)SoundId.UI_AwardWait, delay);
                break;
            case UISoundType.UpgradeSuccess:
                _soundLoader.Play((int)SoundId.UI_UpgradeSuccess, delay);
                break;
            case UISoundType.Unlock:
                _soundLoader.Play((int)SoundId.UI_Unlock, delay);
                break;
        }
    }

    /// <summary>
    /// Uses the same enum-to-id mapping as PlaySound; the two switches must be kept in step, or a
    /// sound could start but never stop.
    /// </summary>
    public void StopSound(UISoundType uiSoundType)
    {
        switch (uiSoundType)
        {
            case UISoundType.BtnClick1:
                _soundLoader.Stop((int)SoundId.UI_Btn_Cick1);
                break;
            case UISoundType.BtnClick2:
                _soundLoader.Stop((int)SoundId.UI_Btn_Cick2);
                break;
            case UISoundType.OpenDialog:
                _soundLoader.Stop((int)SoundId.UI_OpenDialog);
                break;
            case UISoundType.OpenLootBox:
                _soundLoader.Stop((int)SoundId.UI_OpenLootBox);
                break;
            case UISoundType.RefreshPage:
                _soundLoader.Stop((int)SoundId.UI_RefreshPage);
                break;
            case UISoundType.SelectGun:
                _soundLoader.Stop((int)SoundId.UI_SelectGun);
                break;
            case UISoundType.GetBox:
                _soundLoader.Stop((int)SoundId.UI_GetBox);
                break;
            case UISoundType.BuySuccess:
                _soundLoader.Stop((int)SoundId.UI_BuySuccess);
                break;
            case UISoundType.CardTurnOver:
                _soundLoader.Stop((int)SoundId.UI_CardTurnOver);
                break;
            case UISoundType.Tab1:
                _soundLoader.Stop((int)SoundId.UI_Tab1);
                break;
            case UISoundType.BtnClick3:
                _soundLoader.Stop((int)SoundId.UI_Btn_Click3);
                break;
            case UISoundType.BoxStartUnlock:
                _soundLoader.Stop((int)SoundId.UI_BoxUnlock);
                break;
            case UISoundType.BoxUnlocked:
                _soundLoader.Stop((int)SoundId.UI_BoxUnlocked);
                break;
            case UISoundType.Bubble:
                _soundLoader.Stop((int)SoundId.UI_Bubble);
                break;
            case UISoundType.GetAward:
                _soundLoader.Stop((int)SoundId.UI_ReceiveAward);
                break;
            case UISoundType.WaitAward:
                _soundLoader.Stop((int)SoundId.UI_AwardWait);
                break;
            case UISoundType.UpgradeSuccess:
                _soundLoader.Stop((int)SoundId.UI_UpgradeSuccess);
                break;
            case UISoundType.Unlock:
                _soundLoader.Stop((int)SoundId.UI_Unlock);
                break;
        }
    }
}
