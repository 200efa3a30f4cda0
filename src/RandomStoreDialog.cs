/*
 * Shows a store of random item cards built from the saved store data, with a countdown to the next
 * automatic refresh. The player can also refresh early by paying 200 money or watching a rewarded
 * video. AfterShow subscribes Update to the timer's per-frame event and WhenStoreRefresh to the
 * save data's refresh event, and AfterHide removes both. Any refresh, whether timed, paid or from
 * a video, goes through SaveDataManager.RefreshRandomStoreItem. The refresh event then rebuilds
 * the cards through LoadStoreItemInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomStoreDialog : BaseDialog<RandomStoreDialog>
{

    private const string ANIM_NAME_IN = "UI_Room_In";
    public delegate void OnGoodsRefreshEventHandle();
    /// <summary>
    /// Raised at the start of every card rebuild, before the old cards are recycled, so subscribers
    /// hear of it while the previous cards still exist.
    /// </summary>
    public event OnGoodsRefreshEventHandle OnGoodsRefreshEvent;

    private UiTopMenu _uiTopMenu;
    private Text _txtTitle;

    private MultiImageButton _btnFreeMoney;
    private Text _txtBtnFreeMoney;

    private MultiImageButton _btnNoAdv;
    private Text _txtBtnNoAdv;
    private Text _txtNoAdvOriginalPrice;
    private Text _txtNoAdvCurPrice;

    private MultiImageButton _btnRefresh;
    private Text _txtBtnRefresh;

    private MultiImageButton _btnVideoRefresh;
    private Text _txtBtnVideoRefresh;

    private Text _txtRefreshTimeTite;
    private Text _txtRefreshTime;

    private Text _txtTips;
    private Transform _storeItemContent;

    private Animation _anim;

    /// <summary>
    /// Holds the cards currently on screen; RecycleCom returns each card and empties the list
    /// before a rebuild.
    /// </summary>
    private List<StoreCardItemComponet> _listStoreCardItemComponets = new List<StoreCardItemComponet>();


    /// <summary>
    /// Read fresh from the save data on each access. Update treats a value at or below zero as due
    /// for a refresh.
    /// </summary>
    private float NextRefreshTime
    {
        get
        {
            return SaveDataManager.Instance.GetNextRefreshTime();
        }
    }

    public override void Init()
    {
        base.Init();
        // The top menu gets OnBtnClose as its close callback and is told of show and hide through
        // AfterShow and AfterHide.
        _uiTopMenu = new UiTopMenu(PanelTran.Find("TopMenu"), OnBtnClose);
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _btnFreeMoney = PanelTran.Find("TopMenu/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnFreeMoney = PanelTran.Find("TopMenu/BtnVideo/TxtBth").GetComponent<Text>();

        _btnNoAdv = PanelTran.Find("Window/Content/BtnNoADV").GetComponent<MultiImageButton>();
        _txtBtnNoAdv = PanelTran.Find("Window/Content/BtnNoADV/TxtBth").GetComponent<Text>();
        _txtNoAdvOriginalPrice = PanelTran.Find("Window/Content/BtnNoADV/TxtPrice/TxtOidPrice").GetComponent<Text>();
        _txtNoAdvCurPrice = PanelTran.Find("Window/Content/BtnNoADV/TxtPrice").GetComponent<Text>();

        _btnRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnPay").GetComponent<MultiImageButton>();
        _txtBtnRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnPay/TxtBth").GetComponent<Text>();

        _btnVideoRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideoRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnVideo/TxtBth").GetComponent<Text>();

        _txtRefreshTimeTite = PanelTran.Find("Window/Content/Tips/TxtTime").GetComponent<Text>();
        _txtRefreshTime = PanelTran.Find("Window/Content/Tips/TxtTime/TxtValue").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/Content/Tips/TxtInfo").GetComponent<Text>();

        _storeItemContent = PanelTran.Find("Window/Content/Content/StoreCardItemList");
        _anim = PanelTran.GetComponent<Animation>();

        _btnNoAdv.onClick.AddListener(() => { OnBtnClick(_btnNoAdv); });
        _btnFreeMoney.onClick.AddListener(() => { OnBtnClick(_btnFreeMoney); });
        _btnRefresh.onClick.AddListener(() => { OnBtnClick(_btnRefresh); });
        _btnVideoRefresh.onClick.AddListener(() => { OnBtnClick(_btnVideoRefresh); });

    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }


    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();

    }

    public override void AfterShow()
    {
        base.AfterShow();
        UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog);

        _uiTopMenu.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1011001);
        _txtBtnNoAdv.text = LanguageManager.Instance.GetValue(1011002);
        _txtBtnFreeMoney.text = LanguageManager.Instance.GetValue(1011008);
        // The 200 in the label matches the 200 that OnBtnClick checks and deducts for a paid
        // refresh.
        _txtBtnRefresh.text = LanguageManager.Instance.GetValueToFormat(1011006, 200.ToString());
        _txtBtnVideoRefresh.text = LanguageManager.Instance.GetValue(1011007);
        // These two prices are fixed literal strings, not looked up from the language table.
        _txtNoAdvOriginalPrice.text = "$3.00";
        _txtNoAdvCurPrice.text = "$0.99";
        _txtRefreshTimeTite.text = LanguageManager.Instance.GetValue(1011003);
        _txtTips.text = LanguageManager.Instance.GetValue(1011005);
        // Subscribing here rather than in Init ties the countdown and refresh handling to the
        // dialog being shown. AfterHide removes both handlers.
        TimerManager.Instance.UpdateEvent += Update;
        SaveDataManager.Instance.OnRandomStoreRefreshEvent += WhenStoreRefresh;

        // The store is checked before the first card build. LoadStoreItemInfo then reads whatever
        // item list the save data holds afterwards.
        SaveDataManager.Instance.CheckRandomStore();
        LoadStoreItemInfo();
        // The video refresh button is shown only if a rewarded video is available when the dialog
        // opens. This is not rechecked while it stays open.
        if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            _btnVideoRefresh.gameObject.SetActive(true);
        }
        else
        {
            _btnVideoRefresh.gameObject.SetActive(false);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiTopMenu.AfterHide();
        TimerManager.Instance.UpdateEvent -= Update;
        SaveDataManager.Instance.OnRandomStoreRefreshEvent -= WhenStoreRefresh;

    }

    public override void Update()
    {
        base.Update();
        float nextRefreshTime = NextRefreshTime;
        int hour, minute, second;
        // The float is truncated toward zero before formatting, so 59.9 seconds is formatted as
        // 59.
        UtilsTools.FormatTimeStrToHMS((int)nextRefreshTime, out hour, out minute, out second);
        // A negative remaining time is shown as 0:0:0 instead of whatever the formatter gives for
        // negatives.
        if (nextRefreshTime < 0)
        {
            hour = 0;
            minute = 0;
            second = 0;
        }
        _txtRefreshTime.text = LanguageManager.Instance.GetValueToFormat(1011004, hour.ToString(), minute.ToString(), second.ToString());

        // This runs on every update while the time stays at or below zero. RefreshRandomStoreItem
        // is expected to push the next refresh time forward.
        if (nextRefreshTime <= 0)
        {
            SaveDataManager.Instance.RefreshRandomStoreItem();
        }
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        // Every tracked card is recycled before the list is cleared, so a rebuild never leaves old
        // cards in the content parent.
        for (int i = 0; i < _listStoreCardItemComponets.Count; i++)
        {
            _listStoreCardItemComponets[i].Recycle();
        }
        _listStoreCardItemComponets.Clear();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnFreeMoney)
        {
            
        }
        else if(btn == _btnNoAdv)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            InformDialog.Instance.ShowInformOnly("暂不可用");
        }
        else if (btn == _btnRefresh)
        {
            // Money is checked on click but only deducted when the player confirms. Below 200
            // money, a not-enough-money tip is shown instead.
            if (SaveDataManager.Instance.Money >= 200)
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
                string str = LanguageManager.Instance.GetValueToFormat(1017006, 200.ToString());
                MakeSureDialog.Instance.ShowTips(str, delegate ()
                {
                    SaveDataManager.Instance.CutMoney(200);
                    SaveDataManager.Instance.RefreshRandomStoreItem();
                }, null);
            }
            else
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                NotEnoughTipsDialog.Instance.ShowMoneyNotEnough();
            }
        }
        else if(btn == _btnVideoRefresh)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
            {
                // The callback does not read the result argument; it refreshes the store whenever
                // the ad manager invokes it.
                LorroFenAdManager.Instance.PlayLorroFenVideo(1, "main", delegate (int result) {
                    SaveDataManager.Instance.RefreshRandomStoreItem();
                });
            }
        }
    }

    private void OnBtnClose()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
        // Closing hides this dialog and then reopens the main menu.
        Hide();
        MainMenuDialog.Instance.Show(true, 0);
    }

    private void LoadStoreItemInfo()
    {
        if (OnGoodsRefreshEvent!=null)
        {
            OnGoodsRefreshEvent();
        }
        // Old cards are cleared first, so calling this repeatedly does not stack duplicate cards.
        // An empty item list leaves the store with no cards.
        RecycleCom();
        List<RandomStoreItemData> randomStoreItemDatas = SaveDataManager.Instance.Data.RandomStoreItemDatas;
        for (int i = 0; i < randomStoreItemDatas.Count; i++)
        {
            // One card per saved item, created under the store item content transform, in the
            // saved order.
            StoreCardItemComponet storeCardItemComponet = new StoreCardItemComponet(UIComType.StoreCardItem, _storeItemContent);
            storeCardItemComponet.SetVisble(true);
            storeCardItemComponet.SetCom(randomStoreItemDatas[i]);
            _listStoreCardItemComponets.Add(storeCardItemComponet);
        }
    }

    private void WhenStoreRefresh()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.RefreshPage);
        LoadStoreItemInfo();
    }

    public override void PreLoad()
    {
        base.PreLoad();
        // Four store cards are created ahead of time, which matches a store that usually shows
        // four items.
        UIManager.Instance.PreloadCom(UIComType.StoreCardItem,4);
    }

}
