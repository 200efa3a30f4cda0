/*
 * Shows a confirmation window for unlocking a gun, sight or muzzle part and spends the cost
 * through SaveDataManager when the player confirms. One of the three Show methods must run first.
 * It opens the window if hidden, stores the item id, its kind and an optional success callback,
 * loads the icon and fills the cost text. The unlock button then dispatches on the stored kind. If
 * the save data reports that the item can be unlocked, the cost is paid, a notice is shown, the
 * button is disabled, the callback runs and the out animation starts. Hide is triggered by an
 * event on the out clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockItemDialog : BaseDialog<UnlockItemDialog>
{
    private const string ANIM_NAME_IN = "UI_UnlockItemWindow_In";
    private const string ANIM_NAME_OUT = "UI_UnlockItemWindow_Out";
    private Text _txtTitle;
    private Text _txtInfo;

    private Image _imgIcon;
    private MultiImageButton _btnUnlock;
    private Text _txtBtnUnlock;
    private MultiImageButton _btnClose;

    private Animation _anim;

    /// <summary>
    /// Optional callback from the last Show call. Every Show replaces it, so only the most recent
    /// caller is notified.
    /// </summary>
    private OnBtnClickHandle _unlockSuccseeHandle;

    /// <summary>
    /// Id and kind of the item the window currently describes. Each Show method sets both together,
    /// and OnBtnClick and the unlock methods read them.
    /// </summary>
    private int _unlcokId;
    private UnlockItemType _unlockItemType;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtInfo = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _imgIcon = PanelTran.Find("Window/Content/ImgItemIcon").GetComponent<Image>();
        _btnUnlock = PanelTran.Find("Window/BtnUnlock").GetComponent<MultiImageButton>();
        _txtBtnUnlock = PanelTran.Find("Window/BtnUnlock/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnUnlock.onClick.AddListener((() => { OnBtnClick(_btnUnlock); }));
        _btnClose.onClick.AddListener((() => { OnBtnClick(_btnClose); }));

        // The buttons never hide the window directly. An event on the out clip at time 1 calls
        // Hide, so both closing and a successful unlock play the out animation first.
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        loader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    /// <summary>
    /// Stops any clip still running when the canvas is hidden, so an unfinished in or out clip does
    /// not carry over.
    /// </summary>
    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        SetStaticTxt();
        // Re-enables the unlock button, which a successful unlock disables. Without this step, a
        // reopened window would keep the button locked.
        _btnUnlock.interactable = true;
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    public void ShowUnlockGunInfo(int gunId, OnBtnClickHandle unlockSuccessHandle = null)
    {
        // Shows the window only when it is hidden. Calling again while visible just replaces the
        // displayed item and the callback.
        if (!_isVisible)
        {
            Show();
        }
        _unlockSuccseeHandle = unlockSuccessHandle;
        _unlcokId = gunId;
        _unlockItemType = UnlockItemType.Gun;
        GunContent content = UtilsTools.FindGunContent(gunId);
        // Guns use the exhibition icon from the gun config. Sights and muzzle parts use the icon
        // of their fragment item instead.
        _imgIcon.sprite = UtilsTools.LoadSprite(content.ExhibitionIcon);
        int money = content.UnlockCondition.CostMoney;
        int fragment = content.UnlockCondition.CostFragment;
        SetCostInfo(money, fragment);
    }

    public void ShowUnlockSightInfo(int sightId, OnBtnClickHandle unlockSuccessHandle = null)
    {
        if (!_isVisible)
        {
            Show();
        }
        _unlockSuccseeHandle = unlockSuccessHandle;
        _unlcokId = sightId;
        _unlockItemType = UnlockItemType.Sight;
        SightingContent content = UtilsTools.FindSightingContent(sightId);
        ItemContent itemContent = UtilsTools.FindItemContent(content.FragmentItemId);
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        int money = content.UnlockCondition.CostMoney;
        int fragment = content.UnlockCondition.CostFragment;
        SetCostInfo(money, fragment);
    }

    public void ShowUnlockMuzzlePartsInfo(int muzzlePartsId, OnBtnClickHandle unlockSuccessHandle = null)
    {
        if (!_isVisible)
        {
            Show();
        }
        _unlockSuccseeHandle = unlockSuccessHandle;
        _unlcokId = muzzlePartsId;
        _unlockItemType = UnlockItemType.MuzzleParts;
        MuzzlePartsContent content = UtilsTools.FindMuzzlePartsContent(muzzlePartsId);
        ItemContent itemContent = UtilsTools.FindItemContent(content.FragmentItemId);
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        int money = content.UnlockCondition.CostMoney;
        int fragment = content.UnlockCondition.CostFragment;
        SetCostInfo(money, fragment);
    }

    private void SetCostInfo(int money, int fragment)
    {
        // A zero fragment cost picks the money-only text 1009003 with one argument; any other
        // value formats 1009002 with money, then fragment. For example, money 500 and fragment 0
        // fill the one-argument text with "500", while money 500 and fragment 3 fill "500" and
        // "3".
        if (fragment == 0)
        {
            _txtInfo.text = LanguageManager.Instance.GetValueToFormat(1009003,
                new string[] { money.ToString() });
        }
        else
        {
            _txtInfo.text = LanguageManager.Instance.GetValueToFormat(1009002,
                new string[] { money.ToString(), fragment.ToString() });
        }
    }

    private void SetStaticTxt()
    {
        // The title and the button label share text id 1009001.
        _txtTitle.text = LanguageManager.Instance.GetValue(1009001);
        _txtBtnUnlock.text = LanguageManager.Instance.GetValue(1009001);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnUnlock)
        {
            // Dispatches on the kind stored by the last Show call. None, the enum default, matches
            // no case, so clicking before any Show does nothing.
            switch (_unlockItemType)
            {
                case UnlockItemType.Gun:
                    UISounds.Instance.PlaySound(UISounds.UISoundType.Unlock);
                    // Only guns play the SelectGun sound on top of the shared unlock sound.
                    UISounds.Instance.PlaySound(UISounds.UISoundType.SelectGun, 0.3f);
                    UnlockGun();
                    break;
                case UnlockItemType.Sight:
                    UISounds.Instance.PlaySound(UISounds.UISoundType.Unlock);
                    UnlockSight();
                    break;
                case UnlockItemType.MuzzleParts:
                    UISounds.Instance.PlaySound(UISounds.UISoundType.Unlock);
                    UnlockMuzzle();
                    break;
            }
        }
        else if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
            HideByAnim();
        }
    }

    private void InvokeUnlockSuccessHandle()
    {
        if (_unlockSuccseeHandle != null)
        {
            _unlockSuccseeHandle.Invoke();
        }
    }

    private void UnlockGun()
    {
        GunData data = SaveDataManager.Instance.FindGunData(_unlcokId);
        // If CanUnlock is false, the method returns without feedback and the window stays open.
        // Disabling the button before the out clip starts blocks a second paid unlock while the
        // window is still visible. The callback runs after CostUnlockGun, so it sees the updated
        // save data.
        if (data.CanUnlock)
        {
            SaveDataManager.Instance.CostUnlockGun(_unlcokId);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1009004));
            _btnUnlock.interactable = false;
            InvokeUnlockSuccessHandle();
            HideByAnim();
        }
    }

    private void UnlockSight()
    {
        SightData data = SaveDataManager.Instance.FindSightData(_unlcokId);
        // Same sequence as UnlockGun, but applied to the sight save data.
        if (data.CanUnlock)
        {
            SaveDataManager.Instance.CostUnlockSight(_unlcokId);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1009004));
            _btnUnlock.interactable = false;
            InvokeUnlockSuccessHandle();
            HideByAnim();
        }
    }

    private void UnlockMuzzle()
    {
        MuzzlePartsData data = SaveDataManager.Instance.FindMuzzlePartsData(_unlcokId);
        // Same sequence as UnlockGun, but applied to the muzzle-part save data.
        if (data.CanUnlock)
        {
            SaveDataManager.Instance.CostUnlockMuzzleParts(_unlcokId);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1009004));
            _btnUnlock.interactable = false;
            InvokeUnlockSuccessHandle();
            HideByAnim();
        }
    }

    private void HideByAnim()
    {
        // Only starts the out clip; Hide comes later, from the clip event registered in Init.
        _anim.Play(ANIM_NAME_OUT);
    }

    /// <summary>
    /// None is the default value, so _unlockItemType holds it until a Show method runs.
    /// </summary>
    private enum UnlockItemType
    {
        None,
        Gun,
        Sight,
        MuzzleParts,
    }
}
