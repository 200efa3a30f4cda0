/*
 * Tells the player that money or energy is short and offers recharge, rewarded-video and close
 * buttons. Each of the three public Show methods opens the panel if needed and refreshes the video
 * button against ad availability. It then fills the localized texts and records in _curType which
 * case is shown. A video click dispatches on _curType to the matching reward routine, whose ad
 * callback grants the reward or runs a caller-supplied handler. Every exit goes through
 * HideByAnim, and Hide itself fires from an event registered on the legacy out clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughTipsDialog : BaseDialog<NotEnoughTipsDialog>
{
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";

    /// <summary>
    /// Only ShowEnergyNotEnoughForEnterLevel assigns this, and WatchVideoEnterLevel invokes it from
    /// the video callback.
    /// </summary>
    private OnBtnClickHandle _videoClickHandle;
    private Text _txtTitle;
    private Text _txtDes;
    private Text _txtDetail;
    private MultiImageButton _btnRecharge;
    private Text _txtBtnRecharge;
    private MultiImageButton _btnVideo;
    private Text _txtBtnVideo;
    private MultiImageButton _btnClose;

    /// <summary>
    /// Selects the reward path in OnBtnClick; with None, a video click grants nothing and only
    /// hides the dialog.
    /// </summary>
    private NotEnoughType _curType;

    private Animation _anim;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/Content/TxtInfo1").GetComponent<Text>();
        _txtDetail = PanelTran.Find("Window/Content/TxtInfo2").GetComponent<Text>();
        _btnRecharge = PanelTran.Find("Window/GridLayout/BtnRecharge").GetComponent<MultiImageButton>();
        _txtBtnRecharge = PanelTran.Find("Window/GridLayout/BtnRecharge/TxtBth").GetComponent<Text>();
        _btnVideo = PanelTran.Find("Window/GridLayout/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideo = PanelTran.Find("Window/GridLayout/BtnVideo/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnRecharge.onClick.AddListener(() => OnBtnClick(_btnRecharge));
        _btnVideo.onClick.AddListener(() => OnBtnClick(_btnVideo));
        _btnClose.onClick.AddListener(() => OnBtnClick(_btnClose));
        var animLoader = AnimationEventLoader.BuildBind(_anim, true);
        // Hide is attached at position 1.0 of the out clip, so playing that clip is what actually
        // closes the dialog.
        animLoader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stopping a running clip keeps an in or out animation from continuing while the panel is
        // hidden.
        if (_anim.isPlaying) { _anim.Stop(); }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _curType = NotEnoughType.None;
        _txtTitle.text = LanguageManager.Instance.GetValue(1015001);
        _txtBtnRecharge.text = LanguageManager.Instance.GetValue(1015004);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _curType = NotEnoughType.None;
    }

    /// <summary>
    /// When no video is available the button is hidden rather than disabled. When one is available,
    /// interactable is set back to true, undoing the disable applied in WatchVideoEnterLevel.
    /// </summary>
    private void CheckVideoBtn()
    {
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            _btnVideo.gameObject.SetActive(true);
            _btnVideo.interactable = true;
        }
        else
        {
            _btnVideo.gameObject.SetActive(false);
        }
    }

    public void ShowMoneyNotEnough()
    {
        // Show is only called when the panel is hidden, so a second call while it is open just
        // rewrites the texts and the type.
        if (!IsVisble)
        {
            Show(true, 0);
        }
        CheckVideoBtn();
        var name = SpecialItemId.MoneyName;
        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1015002, name);
        _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1015003, name);
        // The 200 shown on this label must match AddMoney(200) and the 200 in the notice text
        // inside OnBtnVideoAddMoney.
        _txtBtnVideo.text = LanguageManager.Instance.GetValueToFormat(1015005, 200.ToString(), name);
        _curType = NotEnoughType.Money;
    }

    public void ShowEnergyNotEnough()
    {
        if (!IsVisble)
        {
            Show(true, 0);
        }
        CheckVideoBtn();
        var name = SpecialItemId.EnergyName;
        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1015002, name);
        _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1015003, name);
        // Likewise, the 1 here matches AddEnergy(1) in OnBtnVideoAddEnergy.
        _txtBtnVideo.text = LanguageManager.Instance.GetValueToFormat(1015005, 1.ToString(), name);
        _curType = NotEnoughType.Energy;
    }

    public void ShowEnergyNotEnoughForEnterLevel(OnBtnClickHandle onBtnVideoClick = null)
    {
        if (!IsVisble)
        {
            Show(true, 0);
        }
        CheckVideoBtn();
        _videoClickHandle = onBtnVideoClick;
        var name = SpecialItemId.EnergyName;
        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1015002, name);
        _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1015003, name);
        // Unlike the other two cases this label takes no amount, since this path grants no item
        // itself and hands control to _videoClickHandle.
        _txtBtnVideo.text = LanguageManager.Instance.GetValueToFormat(1015006);
        _curType = NotEnoughType.NoEnergyEnterLevel;
    }

    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }
    
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnVideo)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            switch (_curType)
            {
                case NotEnoughType.Money:
                    OnBtnVideoAddMoney();
                    break;
                case NotEnoughType.Energy:
                    OnBtnVideoAddEnergy();
                    break;
                case NotEnoughType.NoEnergyEnterLevel:
                    Debug.Log("//TODO//进入关卡能量不足！");
                    WatchVideoEnterLevel();
                    break;
            }
            // The dialog starts closing right after the video is requested, without waiting for
            // the ad callback.
            HideByAnim();
        }
        else if(btn == _btnRecharge)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<RechargeDialog>.Instance.Show(true, 0);
            HideByAnim();
        }

        // This is a separate if rather than an else-if, but it only matches the close button,
        // which neither branch above handles.
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
            HideByAnim();
        }
    }

    private void OnBtnVideoAddMoney()
    {
        // Availability is checked again at click time because it may have changed since
        // CheckVideoBtn ran.
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            LorroFenAdManager.Instance.PlayLorroFenVideo(1,
                "main",
                (result) =>
                {
                    // Runs when the ad manager invokes the callback: it adds 200 money, reports
                    // the gain through InformDialog and refreshes the video button for the next
                    // offer.
                    SaveDataManager.Instance.AddMoney(200);
                    var des = LanguageManager.Instance.GetValueToFormat(1017002, 200.ToString(), SpecialItemId.MoneyName);
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(des, false);
                    CheckVideoBtn();
                });
        }
    }

    private void OnBtnVideoAddEnergy()
    {
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            LorroFenAdManager.Instance.PlayLorroFenVideo(1,
                "main",
                (result) =>
                {
                    SaveDataManager.Instance.AddEnergy(1);
                    var des = LanguageManager.Instance.GetValueToFormat(1017002, 1.ToString(), SpecialItemId.EnergyName);
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(des, false);
                    CheckVideoBtn();
                });
        }
    }

    private void WatchVideoEnterLevel()
    {
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            LorroFenAdManager.Instance.PlayLorroFenVideo(1,
                "main",
                (result) =>
                {
                    // The handler is optional; with none set, the video still plays and the dialog
                    // only closes.
                    if (_videoClickHandle != null)
                    {
                        _videoClickHandle();
                    }
                    // Disabled after the reward is granted; the next CheckVideoBtn turns it back on.
                    _btnVideo.interactable = false;                    
                    HideByAnim();
                });
        }
    }

    public enum NotEnoughType
    {
        None,
        Money,
        Energy,
        NoEnergyEnterLevel,
    }
}
