/*
 * Shows the recharge window, which offers rewarded videos that grant 200 money or 1 energy. When
 * no video is available, each video button is replaced by its preparing tip. The energy button is
 * also disabled while energy is full. Closing plays the out animation, and an event on that clip
 * calls Hide. After a reward is granted, RefreshAdInfo runs again so the buttons reflect the new
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class RechargeDialog : BaseDialog<RechargeDialog>
{
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";

    private Text _txtTitle;
    private Text _txtMoneyPartsTitle;
    private Text _txtMoneyOffers;
    private Text _txtEnergyPartsTitle;
    private Text _txtEnergyOffers;
    private Text _txtTips;
    private MultiImageButton _btnClose;
    private Animation _anim;

    private MultiImageButton _btnVideoMoney;
    private MultiImageButton _btnVideoEnergy;

    /// <summary>
    /// Shown in place of the matching video button whenever no rewarded video is available;
    /// RefreshAdInfo always sets these opposite to the buttons.
    /// </summary>
    private GameObject _videoAddMoneyPrepare;
    private GameObject _videoAddEnergyprepare;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtMoneyPartsTitle = PanelTran.Find("Window/Content/MoneyRecharge/TxtTitle").GetComponent<Text>();
        _txtMoneyOffers = PanelTran.Find("Window/Content/MoneyRecharge/Tag/TxtBth").GetComponent<Text>();
        _txtEnergyPartsTitle = PanelTran.Find("Window/Content/EnergyRecharge/TxtTitle").GetComponent<Text>();
        _txtEnergyOffers = PanelTran.Find("Window/Content/EnergyRecharge/Tag/TxtBth").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnVideoMoney = PanelTran.Find("Window/Content/MoneyRecharge/RechargeItemList/MoneyVideoGetItem/BtnVideo").GetComponent<MultiImageButton>();
        _videoAddMoneyPrepare = PanelTran.Find("Window/Content/MoneyRecharge/RechargeItemList/MoneyVideoGetItem/PrepareTips").gameObject;
        _btnVideoEnergy = PanelTran.Find("Window/Content/EnergyRecharge/RechargeItemList/EnergyVideoGetItem/BtnVideo").GetComponent<MultiImageButton>();
        _videoAddEnergyprepare = PanelTran.Find("Window/Content/EnergyRecharge/RechargeItemList/EnergyVideoGetItem/PrepareTips").gameObject;

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnVideoMoney.onClick.AddListener(() => { OnBtnClick(_btnVideoMoney); });
        _btnVideoEnergy.onClick.AddListener(() => { OnBtnClick(_btnVideoEnergy); });

        // Hide is bound to the out clip at time 1, so closing through HideByAnim hides the dialog
        // only when the out animation reaches that point.
        AnimationEventLoader animEvtLoader = AnimationEventLoader.BuildBind(_anim, true);
        animEvtLoader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }
    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stops an in or out animation still running when the canvas is hidden, so it does not
        // continue into the next show.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }
    public override void AfterShow()
    {
        base.AfterShow();

        _txtTitle.text = LanguageManager.Instance.GetValue(1016001);
        _txtMoneyOffers.text = LanguageManager.Instance.GetValue(1016002);
        _txtEnergyOffers.text = LanguageManager.Instance.GetValue(1016002);
        _txtTips.text = LanguageManager.Instance.GetValue(1016003);

        // Ad availability and the full-energy state are read again on every show, not cached from
        // Init.
        RefreshAdInfo();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            // The close button does not call Hide itself; it starts the out clip, whose event does
            // the hiding.
            HideByAnim();
        }
        else if (btn == _btnVideoMoney)
        {
            OnBtnVideoAddMoney();
        }
        else if (btn == _btnVideoEnergy)
        {
            OnBtnVideoAddEnergy();
        }
    }

    private void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void RefreshAdInfo()
    {
        // Both video buttons depend on the same ad check. Either both are shown or both preparing
        // tips are shown.
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            _btnVideoEnergy.gameObject.SetActive(true);
            _btnVideoMoney.gameObject.SetActive(true);
            _videoAddMoneyPrepare.SetActive(false);
            _videoAddEnergyprepare.SetActive(false);
        }
        else
        {
            _btnVideoEnergy.gameObject.SetActive(false);
            _btnVideoMoney.gameObject.SetActive(false);
            _videoAddMoneyPrepare.SetActive(true);
            _videoAddEnergyprepare.SetActive(true);
        }

        // Only the energy button depends on the energy level. It can be visible yet disabled when
        // energy is already full.
        if (SaveDataManager.Instance.IsFullEnergy)
        {
            _btnVideoEnergy.interactable = false;
        }
        else
        {
            _btnVideoEnergy.interactable = true;
        }
    }

    private void OnBtnVideoAddMoney()
    {
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            LorroFenAdManager.Instance.PlayLorroFenVideo(1, "main", delegate (int result) {
                // The reward is granted regardless of the callback's result value, then the player
                // is told the amount and currency name.
                SaveDataManager.Instance.AddMoney(200);

                string str = LanguageManager.Instance.GetValueToFormat(1017002, 200.ToString(), SpecialItemId.MoneyName);
                InformDialog.Instance.ShowInformOnly(str);
                // Refreshing after the reward updates the buttons for the next ad's availability
                // and, on the energy path, disables the energy button once energy is full.
                RefreshAdInfo();
            });
        }
    }

    private void OnBtnVideoAddEnergy()
    {
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            LorroFenAdManager.Instance.PlayLorroFenVideo(1, "main", delegate (int result) {
                // Each watched video adds one energy, and the message uses the same format key as
                // the money reward with 1 and the energy name.
                SaveDataManager.Instance.AddEnergy(1);
                string str = LanguageManager.Instance.GetValueToFormat(1017002, 1.ToString(), SpecialItemId.EnergyName);
                InformDialog.Instance.ShowInformOnly(str);
                RefreshAdInfo();
            });
        }
    }

}
