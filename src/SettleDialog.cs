using System;
using SceneMoudle;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SettleDialog : BaseDialog<SettleDialog>
{
    private const string COLOR_LEVEL_SUMMARY = "#ff7f22ff";
    private const string ANIM_IN = "UI_SettlementComplete_In";

    private MultiImageButton _btnVideo;
    private Text _txtBtnVideo;
    private MultiImageButton _btnNext;
    private Text _txtBtnNext;

    private Text _txtTitle;
    private Text _txtLevelInfo;
    private Text _txtAwardTitle;
    private Text _txtDropMoneyTitle;
    private Text _txtDropMoney;
    private Text _txtDropExpTitle;
    private Text _txtDropExp;
    private Text _txtActivenessTitle;

    private Text _txtGetBoxTip;
    private CanvasGroup _canvasGroupGetTip;

    private FilledHorizontalImgBar _barActiveness;
    private UiFullActivenessBarTips _uiActivenessFullTips;

    private Animation _anim;

    private CanvasGroup _canvasGroupBtnNext;

    private LevelContent _levelContent;

    //动态配置
    private int _fullTipsTimes = 0; //活跃度大于上限表现

    public override void Init()
    {
        base.Init();

        _btnVideo = PanelTran.Find("Content/ButtonList/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideo = PanelTran.Find("Content/ButtonList/BtnVideo/TxtBth").GetComponent<Text>();
        _btnNext = PanelTran.Find("Content/ButtonList/BtnNext").GetComponent<MultiImageButton>();
        _txtBtnNext = PanelTran.Find("Content/ButtonList/BtnNext/TxtBth").GetComponent<Text>();

        _txtTitle = PanelTran.Find("Content/TxtTitle").GetComponent<Text>();
        _txtLevelInfo = PanelTran.Find("Content/TxtLevelName").GetComponent<Text>();
        _txtAwardTitle = PanelTran.Find("Content/TxtInfo").GetComponent<Text>();
        _txtDropMoneyTitle = PanelTran.Find("Content/TxtMoney").GetComponent<Text>();
        _txtDropMoney = PanelTran.Find("Content/TxtMoney/TxtNumber").GetComponent<Text>();
        _txtDropExpTitle = PanelTran.Find("Content/TxtExp").GetComponent<Text>();
        _txtDropExp = PanelTran.Find("Content/TxtExp/TxtNumber").GetComponent<Text>();
        _txtActivenessTitle = PanelTran.Find("Content/TxtActive").GetComponent<Text>();

        _txtGetBoxTip = PanelTran.Find("Content/TxtActive/TxtMax").GetComponent<Text>();
        _canvasGroupGetTip = PanelTran.Find("Content/TxtActive/TxtMax").GetComponent<CanvasGroup>();

        var img = PanelTran.Find("Content/TxtActive/UIProgress/Value").GetComponent<Image>();
        _barActiveness = new FilledHorizontalImgBar(img, img.rectTransform.sizeDelta.x, 22);
        var anim = PanelTran.Find("Content/TxtActive").GetComponent<Animation>();
        _uiActivenessFullTips = new UiFullActivenessBarTips(_barActiveness, anim);

        _anim = PanelTran.GetComponent<Animation>();

        _canvasGroupBtnNext = PanelTran.Find("Content/ButtonList/BtnNext").GetComponent<CanvasGroup>();

        _btnNext.onClick.AddListener((() => { OnBtnClick(_btnNext); }));
        _btnVideo.onClick.AddListener((() => { OnBtnClick(_btnVideo); }));
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
        _anim.Play(ANIM_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _uiActivenessFullTips.AfterShow();
        SaveDataManager.Instance.OnActivenessFullEvent += OnFullActivenessFull;
        _txtTitle.text = LanguageManager.Instance.GetValue(1012001);
        _txtAwardTitle.text = LanguageManager.Instance.GetValue(1012008);
        _txtActivenessTitle.text = LanguageManager.Instance.GetValue(1012005);
        _txtDropExpTitle.text = LanguageManager.Instance.GetValue(1012003);
        _txtDropMoneyTitle.text = LanguageManager.Instance.GetValue(1012002);
        _txtGetBoxTip.text = LanguageManager.Instance.GetValue(1013004);
        _txtBtnVideo.text = LanguageManager.Instance.GetValue(1012007);
        _txtBtnNext.text = LanguageManager.Instance.GetValue(1012006);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiActivenessFullTips.AfteHide();
        SaveDataManager.Instance.OnActivenessFullEvent -= OnFullActivenessFull;
    }

    public void ShowSettleInfo(int levelId)
    {
        if (!IsVisble)
        {
            Show(true);
        }
        _levelContent = UtilsTools.FindLevelContent(levelId);
        _fullTipsTimes = 0;
        string title = LanguageManager.Instance.GetValue(_levelContent.TitleId);
        string summary = LanguageManager.Instance.GetValue(_levelContent.SummaryId);
        title = title + UtilsTools.SetTxtColor(COLOR_LEVEL_SUMMARY, summary);

        _txtLevelInfo.text = title;
        _txtDropExp.text = _levelContent.Exp.ToString();
        _txtDropMoney.text = _levelContent.DropMoney.ToString();
        _barActiveness.SetFillAmount(SaveDataManager.Instance.GetActivenessPercent());
        _txtGetBoxTip.gameObject.SetActive(false);

        SaveDataManager.Instance.SettleLevel(true,levelId);
        ShowSettleEffect();

        if (LorroFenAdManager.Instance.HaveIncentiveVideo("level"))
        {
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            _btnVideo.gameObject.SetActive(false);
        }

        _canvasGroupBtnNext.interactable = false;
        TimerManager.Instance.AddDelayInvoke(2f, (() =>
        {
            _canvasGroupBtnNext.interactable = true;
        }));
    }

    private void ShowDoubleBounsEffect()
    {
        _anim.Play(ANIM_IN);
        _txtDropMoney.text = (_levelContent.DropMoney + _levelContent.DropMoney).ToString();
        _btnVideo.gameObject.SetActive(false);
    }

    //活跃度满时的回调
    private void OnFullActivenessFull()
    {
        _fullTipsTimes++;
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnVideo)
        {
            OnBtnVideoDoubleBonusClick();
        }
        else if (btn == _btnNext)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            //广告
#if !UNITY_EDITOR
            //云布SDK下
            LorroFenAdManager.Instance.ShowInterstitial("home");
#endif

            SceneManager.Instance.LoadSceneBySceneName("MainMenu");
        }
    }

    private void ShowSettleEffect()
    {
        if (_fullTipsTimes <= 0)
        {
            _uiActivenessFullTips.PlayerEffect(SaveDataManager.Instance.GetActivenessPercent());
        }
        if (_fullTipsTimes > 0)
        {
            _uiActivenessFullTips.PlayFullEffect(ShowGetLootBoxTip);
        }
    }

    private void ShowGetLootBoxTip()
    {
        if (!_txtGetBoxTip.gameObject.activeSelf)
        {
            _canvasGroupGetTip.alpha = 0;
            _txtGetBoxTip.gameObject.SetActive(true);
        }
        _fullTipsTimes--;
        _barActiveness.SetFillAmount(0);
        ShowSettleEffect();
    }

    private void OnBtnVideoDoubleBonusClick()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
#if !UNITY_EDITOR
        //云布SDK下
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("level"))
        {
            LorroFenSdkManager.Instance.PlayLorroFenVideo(1,"level",result =>
            {
                SaveDataManager.Instance.AddMoney(_levelContent.DropMoney);
                ShowDoubleBounsEffect();
            });
        }
#endif
    }
}
