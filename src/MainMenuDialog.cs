/*
 * Runs the main menu. It shows money, energy with a recovery countdown, and player level with an
 * experience bar, and it sends the player on to the other dialogs. AfterShow subscribes refresh
 * handlers to the language and save data events, draws every value once, and hooks Update into
 * TimerManager. AfterHide removes exactly those subscriptions, so the two must stay in step. While
 * the menu is shown, Update refreshes the countdown every frame and the Escape key goes to the ad
 * manager's exit prompt. OpenSelectLevelDialog is public, and LootBoxDialog also uses it to reach
 * level selection.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面
/// </summary>
public class MainMenuDialog : BaseDialog<MainMenuDialog> {

    #region 个性化的初始化函数
    /// <summary>
    /// 出场动画名称
    /// </summary>
    private const string ANIM_IN = "UI_MainMenu_In";
    #endregion

    #region 组件

    private MultiImageButton _btnPlay;
    private Text _txtBtnPlay;

    private MultiImageButton _btnMoney;
    private Text _txtMoney;

    private MultiImageButton _btnEnergy;
    private Text _txtEnergy;
    private Text _txtEnergyRecoveryTime;

    private MultiImageButton _btnPlayerInfo;
    private Text _txtPlayerLv;
    private Text _txtMaxLvTips;
    private FilledHorizontalImgBar _barExp;

    private MultiImageButton _btnOption;

    private MultiImageButton _btnRoom;
    private Text _txtBtnRoom;
    private MultiImageButton _btnLootBox;
    private Text _txtBtnLootBox;
    private MultiImageButton _btnStore;
    private Text _txtBtnStore;
    private MultiImageButton _btnFreeReward;
    private Text _txtBtnFreeReward;


    private Image _imgLogo;


    private Animation _anim;
    #endregion


    public override void Init()
    {
        base.Init();

        _btnPlay = PanelTran.Find("BtnPlay").GetComponent<MultiImageButton>();
        _txtBtnPlay = PanelTran.Find("BtnPlay/TxtBth").GetComponent<Text>();
        _btnOption = PanelTran.Find("TopMenu/BtnOptions").GetComponent<MultiImageButton>();
        _btnEnergy = PanelTran.Find("TopMenu/BtnEnergy").GetComponent<MultiImageButton>();
        _txtEnergy = PanelTran.Find("TopMenu/BtnEnergy/TxtEnergy").GetComponent<Text>();
        _txtEnergyRecoveryTime = PanelTran.Find("TopMenu/BtnEnergy/TxtEnergy/TxtTime").GetComponent<Text>();
        _btnMoney = PanelTran.Find("TopMenu/BtnMoney").GetComponent<MultiImageButton>();
        _txtMoney = PanelTran.Find("TopMenu/BtnMoney/TxtMoney").GetComponent<Text>();
        _btnPlayerInfo = PanelTran.Find("TopMenu/BtnLevel").GetComponent<MultiImageButton>();
        _txtPlayerLv = PanelTran.Find("TopMenu/BtnLevel/TxtLevel").GetComponent<Text>();
        _txtMaxLvTips = PanelTran.Find("TopMenu/BtnLevel/TxtLevel/TxtMax").GetComponent<Text>();
        Image imgBarExp = PanelTran.Find("TopMenu/BtnLevel/UIProgress/Value").GetComponent<Image>();
        // The bar is built from the fill image's design width. 17f is passed through to
        // FilledHorizontalImgBar as given.
        _barExp = new FilledHorizontalImgBar(imgBarExp, imgBarExp.rectTransform.sizeDelta.x, 17f);
        _btnFreeReward = PanelTran.Find("TopMenu/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnFreeReward = PanelTran.Find("TopMenu/BtnVideo/TxtBth").GetComponent<Text>();
        _btnRoom = PanelTran.Find("BtnRoom").GetComponent<MultiImageButton>();
        _txtBtnRoom = PanelTran.Find("BtnRoom/TxtBth").GetComponent<Text>();
        _btnLootBox = PanelTran.Find("BtnLootBoxes").GetComponent<MultiImageButton>();
        _txtBtnLootBox = PanelTran.Find("BtnLootBoxes/TxtBth").GetComponent<Text>();
        _btnStore = PanelTran.Find("BtnStore").GetComponent<MultiImageButton>();
        _txtBtnStore = PanelTran.Find("BtnStore/TxtBth").GetComponent<Text>();

        _imgLogo = PanelTran.Find("ImgBG/ImgLogo").GetComponent<Image>();

        _anim = PanelTran.GetComponent<Animation>();

        // Every button goes through the one OnBtnClick override, which tells them apart by
        // reference.
        _btnPlay.onClick.AddListener(() => OnBtnClick(_btnPlay));
        _btnEnergy.onClick.AddListener(() => OnBtnClick(_btnEnergy));
        _btnMoney.onClick.AddListener(() => OnBtnClick(_btnMoney));
        _btnPlayerInfo.onClick.AddListener(() => OnBtnClick(_btnPlayerInfo));
        _btnOption.onClick.AddListener(() => OnBtnClick(_btnOption));
        _btnRoom.onClick.AddListener(() => OnBtnClick(_btnRoom));
        _btnStore.onClick.AddListener(() => OnBtnClick(_btnStore));
        _btnLootBox.onClick.AddListener(() => OnBtnClick(_btnLootBox));
        _btnFreeReward.onClick.AddListener(() => OnBtnClick(_btnFreeReward));
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // Stopping first makes Play start the entrance clip from the beginning, even if a previous
        // run is still going.
        if(_anim.isPlaying)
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
        //注册事件响应
        LanguageManager.Instance.OnLanguageTypeChange += ReadStaticTxt;
        // A language change refreshes both the static text and the level line, since the level
        // text is also a formatted language entry.
        LanguageManager.Instance.OnLanguageTypeChange += RefreshPlayerInfo;
        SaveDataManager.Instance.OnExpChangeEvent += RefreshPlayerInfo;
        // A player level change redraws the energy text here, not the level text.
        SaveDataManager.Instance.OnPlayerLvChangeEvent += RefreshEnergyInfo;
        SaveDataManager.Instance.OnMoneyValueChangeEvent += RefreshMoneyInfo;
        SaveDataManager.Instance.OnEnergyValueChangeEvent += RefreshEnergyInfo;
        // Everything is drawn once here, because the event handlers only fire on later changes.
        ReadStaticTxt();

        RefreshMoneyInfo();
        RefreshPlayerInfo();
        // CheckEnergyRecovery runs before RefreshEnergyInfo, so the first energy value drawn is
        // read after that check.
        SaveDataManager.Instance.CheckEnergyRecovery();
        RefreshEnergyInfo();
        // Update only runs while the menu is shown, because it is attached here and detached in
        // AfterHide.
        TimerManager.Instance.UpdateEvent += Update;
    }

    public override void AfterHide()
    {
        base.AfterHide();
        //反注册事件响应
        LanguageManager.Instance.OnLanguageTypeChange -= ReadStaticTxt;
        LanguageManager.Instance.OnLanguageTypeChange -= RefreshPlayerInfo;
        SaveDataManager.Instance.OnExpChangeEvent -= RefreshPlayerInfo;
        SaveDataManager.Instance.OnPlayerLvChangeEvent -= RefreshEnergyInfo;
        SaveDataManager.Instance.OnMoneyValueChangeEvent -= RefreshMoneyInfo;
        SaveDataManager.Instance.OnEnergyValueChangeEvent -= RefreshEnergyInfo;
        TimerManager.Instance.UpdateEvent -= Update;
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnPlay)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            OpenSelectLevelDialog();
        }
        else if(btn == _btnEnergy)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            // The energy and money buttons both open the same RechargeDialog. Neither hides the
            // main menu.
            BaseDialog<RechargeDialog>.Instance.Show();
        }
        else if (btn == _btnMoney)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<RechargeDialog>.Instance.Show();
        }
        else if(btn == _btnPlayerInfo)
        {
            //do nothing
        }
        else if(btn == _btnLootBox)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            // Screens that replace the menu hide it before showing themselves. The option dialog
            // is shown on top without hiding the menu.
            Hide();
            BaseDialog<LootBoxDialog>.Instance.Show();
        }
        else if(btn == _btnStore)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);

            Hide();
            BaseDialog<RandomStoreDialog>.Instance.Show();
           

        }

        else if(btn == _btnRoom)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            Hide();
            BaseDialog<RoomDialog>.Instance.Show();

        }
        else if(btn == _btnOption)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<OptionDialog>.Instance.Show();
        }
        else if(btn == _btnFreeReward)
        {

        }
    }

    /// <summary>
    /// 读取静态文本
    /// </summary>
    private void ReadStaticTxt()
    {
        _txtBtnPlay.text = LanguageManager.Instance.GetValue(1004001);
        _txtBtnLootBox.text = LanguageManager.Instance.GetValue(1004004);
        _txtBtnRoom.text = LanguageManager.Instance.GetValue(1004003);
        _txtBtnStore.text = LanguageManager.Instance.GetValue(1004005);
        _txtBtnFreeReward.text = LanguageManager.Instance.GetValue(1004009);
        _txtMaxLvTips.text = LanguageManager.Instance.GetValue(1004011);

        // The logo's sprite path comes from a language entry, so a language change swaps the logo
        // as well as the text.
        _imgLogo.sprite = UtilsTools.LoadSprite(LanguageManager.Instance.GetValue(1004012));
    }

    /// <summary>
    /// 刷新零钱信息
    /// </summary>
    private void RefreshMoneyInfo()
    {
        _txtMoney.text = SaveDataManager.Instance.Money.ToString();
    }

    /// <summary>
    /// 刷新体力信息
    /// </summary>
    private void RefreshEnergyInfo()
    {
        // The text is built from language entry 1000001, with the current energy and the constant
        // 5 as its two arguments.
        _txtEnergy.text = LanguageManager.Instance.GetValueToFormat(1000001, SaveDataManager.Instance.Energy.ToString(), 5.ToString());
    }

    /// <summary>
    /// 刷新角色等级信息
    /// </summary>
    private void RefreshPlayerInfo()
    {
        // The level is shown through a format entry. The max-level tip is shown only when IsFullLv
        // is true.
        _txtPlayerLv.text = LanguageManager.Instance.GetValueToFormat(1004010, SaveDataManager.Instance.PlayerLv.ToString());

        if (SaveDataManager.Instance.IsFullLv)
        {
            _txtMaxLvTips.gameObject.SetActive(true);
        }
        else
        {
            _txtMaxLvTips.gameObject.SetActive(false);
        }

        _barExp.SetFillAmount(SaveDataManager.Instance.GetExpPercent());
    }

    public override void Update()
    {
        base.Update();
        // The countdown is refreshed every frame while the menu is shown.
        SyncEnergyRecoveryTime();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SdkExitGame();
        }
    }

    /// <summary>
    /// 同步恢复时间倒数
    /// </summary>
    private void SyncEnergyRecoveryTime()
    {
        int timeSecond;
        // When TryGetNextRecoveryEnergyCutDownTime returns false, there is no countdown and the
        // text is cleared.
        if(SaveDataManager.Instance.TryGetNextRecoveryEnergyCutDownTime(out timeSecond))
        {
            int min;
            int s;
            UtilsTools.FormatTimeStrToMS(timeSecond, out min, out s);
            string minStr;
            // Minutes and seconds are each padded to two digits. For example, 3 and 7 become "03"
            // and "07" before they go into entry 1000002.
            if(min < 10)
            {
                minStr = "0" + min;
            }
            else
            {
                minStr = "" + min;
            }
            string sStr;
            if(s < 10)
            {
                sStr = "0" + s;
            }
            else
            {
                sStr = "" + s;
            }
            _txtEnergyRecoveryTime.text = LanguageManager.Instance.GetValueToFormat(1000002, minStr, sStr);
        }
        else
        {
            _txtEnergyRecoveryTime.text = "";
        }
    }

    /// <summary>
    /// 打开选择关卡的界面
    /// </summary>
    public void OpenSelectLevelDialog()
    {
        // The main menu hides itself even when this is called from LootBoxDialog, where the menu
        // is already hidden.
        Hide();
        BaseDialog<SelectLevelDialog>.Instance.Show();
    }

    /// <summary>
    /// SDK退出游戏
    /// </summary>
    private void SdkExitGame()
    {
        // The Escape key in Update leads here, so the exit prompt comes from the ad manager.
        LorroFenAdManager.Instance.ShowExit();
    }
}
