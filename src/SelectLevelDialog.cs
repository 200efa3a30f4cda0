/*
 * Runs the level-select screen: UI markers that follow map points seen by a select-level camera,
 * plus level info, gun selection, activity info and money and energy counters. AfterShow fills a
 * list of map points and a dictionary from map point id to level data from saved levels, sets the
 * default selection, creates markers for points already in view and centres the camera on the
 * selection. It also subscribes to money, energy, camera-move and update events, and AfterHide
 * removes those subscriptions. On each camera move, OnCameraMove repositions visible markers,
 * takes markers from a stack pool for points that come into view, pools those that leave, and
 * reorders siblings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class SelectLevelDialog : BaseDialog<SelectLevelDialog>
{
    /// <summary>
    /// Parent transform for level markers, the Content of the level list's scroll view.
    /// </summary>
    private Transform _levelItemContent;

    private MultiImageButton _btnClose;

    private MultiImageButton _btnMoney;

    private Text _txtBtnMoney;

    private MultiImageButton _btnEnergy;

    private Text _txtBtnEnergy;

    private Text _txtRecoveryTime;

    private MultiImageButton _btnVideo;
    private UiBtnDragSelectLevel _uiBtnDragSelectLevel;

    private  LevelData _curSelectLevelData;

    /// <summary>
    /// Markers in use, keyed by map point id; Dictionary.Add allows at most one marker per point.
    /// </summary>
    private Dictionary<int, LevelItemComponet> _dicLevelItemCom = new Dictionary<int, LevelItemComponet>();

    /// <summary>
    /// Markers moved out of view; GetLevelCom reuses these before creating new ones, and RecycleCom
    /// empties the stack.
    /// </summary>
    private Stack<LevelItemComponet> _unUesdPool = new Stack<LevelItemComponet>();

    /// <summary>
    /// Map points of every saved level in save-data order; OnCameraMove walks this whole list on
    /// each camera move.
    /// </summary>
    private List<MapPoint> _listMapPos = new List<MapPoint>();

    /// <summary>
    /// Level data by map point id; two levels that share a MapPointId would make Add throw in
    /// AfterShow.
    /// </summary>
    private Dictionary<int, LevelData> _dicLevelDatas = new Dictionary<int, LevelData>();

    /// <summary>
    /// Reset to false in AfterShow and set to true only by LevelItemJumpShowDone.
    /// </summary>
    private bool _levelItemHadPlayIn;
    
    private UiLevelInfo _uiLevelInfo;

    private SelectGunSubDialog _selectGunSubDialog;

    private UiActivityInfo _uiActivityInfo;



    public LevelData CurSelectLevelData
    {
        get { return _curSelectLevelData; }
        private set
        {
            _curSelectLevelData = value;
        }
    }

    public bool LevelItemHadPlayIn {get{return _levelItemHadPlayIn;}}
    public SelectGunSubDialog SelectGunSubDialog{get{return _selectGunSubDialog;}}
    public override void Init()
    {
        base.Init();
        _btnClose = PanelTran.Find("TopMenu/BtnBack").GetComponent<MultiImageButton>();

        _btnMoney = PanelTran.Find("TopMenu/BtnMoney").GetComponent<MultiImageButton>();
        _txtBtnMoney = PanelTran.Find("TopMenu/BtnMoney/TxtMoney").GetComponent<Text>();

        _btnEnergy = PanelTran.Find("TopMenu/BtnEnergy").GetComponent<MultiImageButton>();
        _txtBtnEnergy = PanelTran.Find("TopMenu/BtnEnergy/TxtEnergy").GetComponent<Text>();
        _txtRecoveryTime = PanelTran.Find("TopMenu/BtnEnergy/TxtEnergy/TxtTime").GetComponent<Text>();

        _btnVideo = PanelTran.Find("TopMenu/BtnVideo").GetComponent<MultiImageButton>();

        _levelItemContent = PanelTran.Find("LevelItemsList/Viewport/Content");

        _uiBtnDragSelectLevel = new UiBtnDragSelectLevel(PanelTran.Find("LevelItemsList") );

        _uiLevelInfo = new UiLevelInfo(PanelTran.Find("LevelInfo"));

        _selectGunSubDialog = new SelectGunSubDialog();
        _selectGunSubDialog.BindSubDialog(PanelTran.Find("GunSelectSubDialog").gameObject);

        _uiActivityInfo = new UiActivityInfo(PanelTran.Find("ActiveInfo"));


        // Every button routes through OnBtnClick, which tells them apart by reference.
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnMoney.onClick.AddListener(() => { OnBtnClick(_btnMoney); });
        _btnEnergy.onClick.AddListener(() => { OnBtnClick(_btnEnergy); });
    
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog);


        _uiActivityInfo.AfterShow();
        RefreshMoneyInfo();
        // Subscribed on every show and removed in AfterHide, so shows and hides must alternate or
        // the text refreshes more than once per change.
        SaveDataManager.Instance.OnMoneyValueChangeEvent += RefreshMoneyInfo;

        // CheckEnergyRecovery runs before the first refresh, so the text includes whatever it
        // updates.
        SaveDataManager.Instance.CheckEnergyRecovery();
        RefreshEnergyInfo();
        SaveDataManager.Instance.OnEnergyValueChangeEvent += RefreshEnergyInfo;

        _selectGunSubDialog.Show();

        // Both lookups are rebuilt on every show; the marker dictionary is emptied in RecycleCom,
        // not here.
        _listMapPos.Clear();
        _dicLevelDatas.Clear();
        _levelItemHadPlayIn = false;
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.OpenRender();
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.SetVisble(true);
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.OnMoveEvent += OnCameraMove;
        _uiBtnDragSelectLevel.OnAfterShow();
        List<LevelData> lstLevelData = SaveDataManager.Instance.GetLevelDataList();


        // Example: levels at map points 3 and 7 give _listMapPos [point 3, point 7] and
        // _dicLevelDatas {3: first level, 7: second level}.
        for (int i = 0; i < lstLevelData.Count; i++)
        {
            LevelContent levelContent=lstLevelData[i].LevelContent;
            MapPoint mapPoint = GetMapPoint(levelContent.MapPointId);
            _listMapPos.Add(mapPoint);
            _dicLevelDatas.Add(levelContent.MapPointId, lstLevelData[i]);
        }
        // Set before markers are bound and before DefualtShowInfo reads CurSelectLevelData.
        SetDefualtSelectLevel();

        for (int i = 0; i < _listMapPos.Count; i++)
        {
            Vector3 viewPos = Vector3.zero;
            // Only points inside the view get a marker now, created directly rather than taken
            // from the pool; OnCameraMove handles the rest.
            if(_listMapPos[i].CheckInCameraView(out viewPos))
            {
                LevelItemComponet levelItemCom = new LevelItemComponet(UIComType.LevelItem, _levelItemContent);
                levelItemCom.SetVisble(true);
                levelItemCom.SetCom(_listMapPos[i], FindLevelDataByMapPoint(_listMapPos[i].PointId));
                _dicLevelItemCom.Add(_listMapPos[i].PointId, levelItemCom);
            }
        }

        // Centres the camera on the selected level's map point and fills the gun sub-dialog and
        // level info from that level.
        DefualtShowInfo();

        

        // Update then runs on each TimerManager update until AfterHide unsubscribes it, keeping
        // the energy countdown current.
        TimerManager.Instance.UpdateEvent += Update;

    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiBtnDragSelectLevel.OnAfterHide();
        _uiActivityInfo.AfterHide();
        _selectGunSubDialog.Hide();
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.OnMoveEvent -= OnCameraMove;
        SaveDataManager.Instance.OnMoneyValueChangeEvent -= RefreshMoneyInfo;
        SaveDataManager.Instance.OnEnergyValueChangeEvent -= RefreshEnergyInfo;

        TimerManager.Instance.UpdateEvent -= Update;
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.CloseRender();
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.SetVisble(false);
    }


    /// <summary>
    /// Recycles every live marker and every pooled one, leaving both collections empty; the live
    /// markers are recycled from a copied list before the dictionary is cleared.
    /// </summary>
    public override void RecycleCom()
    {
        base.RecycleCom();

        List<LevelItemComponet> comList=_dicLevelItemCom.Values.ToList();

        for (int i = 0; i < comList.Count; i++)
        {
            comList[i].Recycle();
        }
        _dicLevelItemCom.Clear();


        while (_unUesdPool.Count > 0)
        {
            LevelItemComponet com=_unUesdPool.Pop();
            com.Recycle();
            com = null;
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);


        // The money, energy and video buttons all play the same click sound and show the same
        // inform message.
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
            Hide();
            BaseDialog<MainMenuDialog>.Instance.Show(true);
        }
        else if (btn == _btnMoney)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用",false);
        }
        else if (btn == _btnEnergy)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用",false);
        }
    
        else if (btn == _btnVideo)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用", false);
        }
    }

    private void RefreshMoneyInfo()
    {
        _txtBtnMoney.text = SaveDataManager.Instance.Money.ToString();
    }

    private void RefreshEnergyInfo()
    {
        // Formats localized entry 1000001 with the current energy as the first argument and the
        // literal 5 as the second.
        _txtBtnEnergy.text = LanguageManager.Instance.GetValueToFormat(1000001,SaveDataManager.Instance.Energy.ToString(),5.ToString());
    }
   
    /// <summary>
    /// Called from Update. When a countdown exists, it splits the countdown into minutes and
    /// seconds, left-pads each value below 10 with a zero, and formats them into localized entry
    /// 1000002; otherwise it clears the text. Example: 3 minutes 5 seconds gives "03" and "05",
    /// while 125 minutes stays "125".
    /// </summary>
    private void SyncEnergyRecoveryTime()
    {
        int cutDownTime = 0;
        if(SaveDataManager.Instance.TryGetNextRecoveryEnergyCutDownTime(out cutDownTime))
        {
            int minute = 0;
            int second = 0;
            UtilsTools.FormatTimeStrToMS(cutDownTime, out minute, out second);

            string minuteStr = string.Empty;
            if (minute < 10)
            {
                minuteStr = "0" + minute;
            }
            else
            {
                minuteStr = minute.ToString();
            }

            string secondStr = string.Empty;
            if (second < 10)
            {
                secondStr = "0" + second;
            }
            else
            {
                secondStr = second.ToString();
            }


            _txtRecoveryTime.text = LanguageManager.Instance.GetValueToFormat(1000002,minuteStr,secondStr);

        }
        else
        {
            _txtRecoveryTime.text = string.Empty;
        }
    }

    /// <summary>
    /// For each map point in view, this moves the point's existing marker to viewPos, or takes a
    /// marker from the pool or creates one and binds it. For each point out of view, it unbinds and
    /// pools that point's marker. Afterwards the live markers are sorted with SortByMapPoint and
    /// each is moved to the last sibling in turn, so sorted order becomes draw order with later
    /// markers on top.
    /// </summary>
    private void OnCameraMove()
    {
        for (int i = 0; i < _listMapPos.Count; i++)
        {
            Vector3 viewPos = Vector3.zero;
            if (_listMapPos[i].CheckInCameraView(out viewPos))
            {
                LevelItemComponet levelItemCom;
                if (_dicLevelItemCom.TryGetValue(_listMapPos[i].PointId, out levelItemCom))
                {
                    levelItemCom.SyncPointPos(true, viewPos);
                }
                else
                {
                    levelItemCom = GetLevelCom();
                    levelItemCom.SetVisble(true);
                    levelItemCom.SetCom(_listMapPos[i], FindLevelDataByMapPoint(_listMapPos[i].PointId));
                    _dicLevelItemCom.Add(_listMapPos[i].PointId, levelItemCom);
                }
            }
            else
            {
                LevelItemComponet com;
                if (_dicLevelItemCom.TryGetValue(_listMapPos[i].PointId, out com))
                {
                    // RecyleUnUsedCom removes from _dicLevelItemCom; this works inside the loop
                    // because the loop walks _listMapPos, not the dictionary.
                    RecyleUnUsedCom(com);
                }
            }
        }

        // The values are copied to a list because a dictionary's values cannot be sorted in place.
        List<LevelItemComponet> comList = _dicLevelItemCom.Values.ToList();
        comList.Sort(new LevelItemComponet.SortByMapPoint());
        for (int i = 0; i < comList.Count; i++)
        {
            comList[i].ComTran.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Prefers a pooled marker and creates a new one under _levelItemContent only when the stack is
    /// empty.
    /// </summary>
    private LevelItemComponet GetLevelCom()
    {
        if (_unUesdPool.Count > 0)
        {
            return _unUesdPool.Pop();
        }
        else
        {
            return new LevelItemComponet(UIComType.LevelItem, _levelItemContent);
        }
    }
    public void RecyleUnUsedCom(LevelItemComponet com)
    {
        // The key comes from the marker's own MapPoint.PointId, which must match the id it was
        // stored under.
        _dicLevelItemCom.Remove(com.MapPoint.PointId);
        com.UnUsed();
        _unUesdPool.Push(com);
    }

    /// <summary>
    /// Sets the current level, refreshes the gun sub-dialog and level info from it, then calls
    /// WhenSelectLevelIdChange on each live marker; pooled markers are not notified.
    /// </summary>
    public void SelectLevel(LevelData levelData)
    {
        CurSelectLevelData=levelData;

        _selectGunSubDialog.ShowInfoByLevel(CurSelectLevelData.LevelContent);

        ShowLevelInfo(levelData);

        foreach(LevelItemComponet com in _dicLevelItemCom.Values)
        {
            com.WhenSelectLevelIdChange();
        }
    }

    private void ShowLevelInfo(LevelData levelData)
    {
        _uiLevelInfo.ShowInfo(levelData.LevelContent);
       
    }

    private void SetDefualtSelectLevel()
    {
        int selectLevelId = SaveDataManager.Instance.DefaultSelectLevelId;
        // DefualtShowInfo dereferences the result, so the default id must have saved level data.
        CurSelectLevelData = SaveDataManager.Instance.FindLevelData(selectLevelId);
    }

    /// <summary>
    /// 初始化镜头定点位置
    /// </summary>
    private void InitLocateCameraPos()
    {
        // Moves the select-level camera to the selected level's map point.
        MapPoint mapPoint = GetMapPoint(CurSelectLevelData.LevelContent.MapPointId);
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.LocateToMapPoint(mapPoint);
    }

    private void DefualtShowInfo()
    {
        InitLocateCameraPos();

        _selectGunSubDialog.ShowInfoByLevel(CurSelectLevelData.LevelContent);

        ShowLevelInfo(CurSelectLevelData);
    }

    private MapPoint GetMapPoint(int mapPointId)
    {
        return BaseSinglton<PlayerData>.Instance.MapConfig.TryGetMapPoint(mapPointId);
    }

    /// <summary>
    /// Throws instead of returning null for an unknown id. Its callers only pass ids from
    /// _listMapPos, and each of those ids was added to _dicLevelDatas in the same AfterShow loop.
    /// </summary>
    private LevelData FindLevelDataByMapPoint(int mapPointId)
    {

        LevelData findLevelData;
        if (_dicLevelDatas.TryGetValue(mapPointId, out findLevelData))
        {
            return findLevelData;
        }
        else
        {
            throw new System.Exception("不存在MapPointId：" + mapPointId + "的关卡数据");
        }
    }

    public override void Update()
    {
        base.Update();
        // Refreshes the countdown text on each update between AfterShow and AfterHide.
        SyncEnergyRecoveryTime();
    }

    /// <summary>
    /// Sets the flag read through LevelItemHadPlayIn; only AfterShow sets it back to false.
    /// </summary>
    public void LevelItemJumpShowDone()
    {
        _levelItemHadPlayIn = true;
    }
}
