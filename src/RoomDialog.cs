/*
 * Drives the room screen, where the player browses guns, sights and muzzle parts and sees the
 * chosen combination drawn into a RawImage through a RenderTexture. Init finds child widgets by
 * path under PanelTran, binds three sub-dialogs to their own child objects and loads the
 * model-show prefab. AfterShow resets the tab state, takes a temporary RenderTexture, hands it to
 * the model show and opens the gun tab; AfterHide closes every tab, stops the model show and then
 * releases the texture. The Preview methods read saved data and push it to the lock bar, the info
 * panel, the model show and the matching sub-dialog, and the current preview ids are read back
 * from those sub-dialogs rather than stored here.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomDialog : BaseDialog<RoomDialog>
{
    /// <summary>
    /// Path passed to UtilsTools.LoadGameObject by BuildModelShow, which only Init calls, so the
    /// model show is not reloaded on each show.
    /// </summary>
    private const string MODEL_SHOIW_PREFAB_PATH = "UIPrefab/UIRoomModelShow";
    /// <summary>
    /// Clip name played on the Animation component of PanelTran each time the canvas is shown; that
    /// component must have a clip with this name.
    /// </summary>
    private const string ANIM_NAME_IN = "UI_Room_In";

    private Text _txtTitle;

    private UiLockInfoBar _lockInfoBar;

    private UiTopMenu _uiTopMenu;

    private UiGunInfo _uiGunInfo;

    private Animation _anim;

    private UiRoomModelShow _uiRoomModelShow;

    private RawImage _rawImgModel;

    /// <summary>
    /// Obtained in AfterShow and released in AfterHide; between those calls it is both the RawImage
    /// texture and the target passed to the model show.
    /// </summary>
    private RenderTexture _modelRenderTex;

    /// <summary>
    /// Passed to the model show in BuildModelShow, so Init must find it before BuildModelShow runs.
    /// </summary>
    private GameObject _stateLoadingModel;


    private UiRoomInteractiveBtnInfo _interactiveBtnInfo;

    /// <summary>
    /// Tab currently open; SwitchRoomSubDialog returns early when asked for this same value, which
    /// is why AfterShow resets it to None before asking for Gun.
    /// </summary>
    private RoomSubDialogType _roomSubDialogType;

    private UiRoomSubDialogButton _btnGunDialog;

    private UiRoomSubDialogButton _btnSightDialog;

    private UiRoomSubDialogButton _btnMuzzlePartsDialog;

    private RoomGunSubDialog _gunSubDialog;

    private RoomSightSubDialog _sightSubDialog;

    private RoomMuzzlePartsDialog _muzzlePartsSubDialog;



    public RoomGunSubDialog GunSubDialog { get { return _gunSubDialog; } }

    public RoomSightSubDialog SightSubDialog { get { return _sightSubDialog; } }

    public RoomMuzzlePartsDialog MuzzlePartsSubDialog { get { return _muzzlePartsSubDialog; } }

    /// <summary>
    /// These only forward to the sub-dialogs, which own the preview ids and data, so they are
    /// usable only after Init has created the sub-dialogs.
    /// </summary>
    public int CurPreviewGunId { get { return _gunSubDialog.CurPriviewGunId; } }

    public GunData CurPreviewGunData { get { return _gunSubDialog.CurPreviewGunData; } }

    public int CurPreviewSight { get { return _sightSubDialog.CurPreviewSightId; } }

    public int CurPreviewMuzzleParts { get { return _muzzlePartsSubDialog.CurPreviewMuzzlePartsId; } }

    public UiRoomInteractiveBtnInfo InteractiveBtnInfo { get { return _interactiveBtnInfo; } }

    public override void Init()
    {
        base.Init();
        
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();

        _rawImgModel = PanelTran.Find("Window/RawImgModel").GetComponent<RawImage>();

        _anim = PanelTran.GetComponent<Animation>();

        _lockInfoBar = new UiLockInfoBar(PanelTran.Find("Window/StateUnlocked"));

        _uiTopMenu = new UiTopMenu(PanelTran.Find("TopMenu"), OnBtnBackClickHandle);

        _uiGunInfo = new UiGunInfo(PanelTran.Find("Window/ItemInfo"));

        _interactiveBtnInfo = new UiRoomInteractiveBtnInfo(PanelTran.Find("Window/InteractiveInfo"));

        _btnGunDialog = new UiRoomSubDialogButton(PanelTran.Find("Window/ItemType/BtnFirearms"), RoomSubDialogType.Gun);

        _btnSightDialog = new UiRoomSubDialogButton(PanelTran.Find("Window/ItemType/BtnSight"), RoomSubDialogType.Sight);

        _btnMuzzlePartsDialog = new UiRoomSubDialogButton(PanelTran.Find("Window/ItemType/BtnSilencer"), RoomSubDialogType.MuzzleParts);

        _gunSubDialog = new RoomGunSubDialog();
        _gunSubDialog.BindSubDialog(PanelTran.Find("Window/ItemList/GunSubDialog").gameObject);

        _sightSubDialog = new RoomSightSubDialog();
        _sightSubDialog.BindSubDialog(PanelTran.Find("Window/ItemList/SightSubDialog").gameObject);

        _muzzlePartsSubDialog = new RoomMuzzlePartsDialog();
        _muzzlePartsSubDialog.BindSubDialog(PanelTran.Find("Window/ItemList/MuzzlePartsSubDialog").gameObject);


        _stateLoadingModel = PanelTran.Find("Window/RawImgModel/StateLoading").gameObject;
        

        // Runs last in Init because it passes _stateLoadingModel, found just above, to the model
        // show.
        BuildModelShow();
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

        _btnMuzzlePartsDialog.AfterShow();
        _btnGunDialog.AfterShow();
        _btnSightDialog.AfterShow();
        // Setting None here means the SwitchRoomSubDialog(Gun) call at the end always gets past
        // its early return, even if Gun was the last open tab.
        _roomSubDialogType = RoomSubDialogType.None;

         _gunSubDialog.ResetPreviewId();

        // The texture size is read from the RawImage on every show, and it must exist before it is
        // assigned to the RawImage and given to the model show.
        GetRenderTex();
        _rawImgModel.texture = _modelRenderTex;

        _uiRoomModelShow.AfterShow(_modelRenderTex);


        _txtTitle.text = LanguageManager.Instance.GetValue(1007018);
        SwitchRoomSubDialog(RoomSubDialogType.Gun);
    }

    public override void AfterHide()
    {
        base.AfterHide();

        _uiTopMenu.AfterHide();

        // None hides all three sub-dialogs and updates the buttons before the model show stops and
        // its texture is released.
        SwitchRoomSubDialog(RoomSubDialogType.None);


        _uiRoomModelShow.AfterHide();

        // Runs after the model show's AfterHide, so the model show is stopped before its target
        // texture goes back to the pool.
        ReleaseRenderTex();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
    }

    private void OnBtnBackClickHandle()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);

        Hide();
        BaseDialog<MainMenuDialog>.Instance.Show(true);
    }
    #region 预览物件
    /// <summary>
    /// Looks up the saved gun and shows it in the lock bar, the gun info panel and the gun
    /// sub-dialog, and draws its model with whatever sight and muzzle part that gun currently has
    /// equipped.
    /// </summary>
    public void PreviewGun(int gunId)
    {
        // The result is dereferenced without a check, so gunId must exist in save data.
        var previewGun = SaveDataManager.Instance.FindGunData(gunId);

        _lockInfoBar.ShowLockInfo(previewGun);

        _uiGunInfo.PreviewGun(previewGun);

        _gunSubDialog.PreviewGun(gunId);

        _uiRoomModelShow.ShowModel(previewGun.GunId, previewGun.HaveEuipSight,previewGun.HaveEquipMuzzleParts,
            previewGun.EquipSightId,previewGun.EquipMuzzlePartsId);

        _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.Gun);
    }

    /// <summary>
    /// Previews a sight on the gun the gun sub-dialog is currently previewing. When that gun can
    /// take a sight, the model is drawn with this sight forced on and the gun's own muzzle part.
    /// When it can't, an inform message is shown and the gun is redrawn with its own equipment. In
    /// both cases the exhibit type is Sight and the sight sub-dialog records sightId.
    /// </summary>
    public void PreviewSight(int sightId)
    {
        var sightData = SaveDataManager.Instance.FindSightData(sightId);

        if (CurPreviewGunData.CanEquipSight)
        {
            _lockInfoBar.ShowLockInfo(sightData);

            _uiGunInfo.PreviewSight(CurPreviewGunData,sightId);

            // Passing true forces the sight onto the preview model whatever the gun has equipped;
            // no saved equipment is changed in this method.
            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, true, CurPreviewGunData.HaveEquipMuzzleParts, 
                sightId, CurPreviewGunData.EquipMuzzlePartsId);

            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.Sight);
        }
        else
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007049), false);


            // The lock bar is hidden and the info panel goes back to the plain gun, so nothing
            // shown suggests the sight fits.
            _lockInfoBar.HideLockInfo();

            _uiGunInfo.PreviewGun(CurPreviewGunData);

          
            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, CurPreviewGunData.HaveEuipSight,
                CurPreviewGunData.HaveEquipMuzzleParts, CurPreviewGunData.EquipSightId,
                CurPreviewGunData.EquipMuzzlePartsId);

            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.Sight);
        }
        // Runs after both branches, so CurPreviewSight becomes sightId even when the gun cannot
        // take it; RefreshPreviewSightInfo reads that value back.
        _sightSubDialog.PreviewSight(sightId);

    }

    /// <summary>
    /// Same flow as PreviewSight, applied to muzzle parts: the part is forced onto the model only
    /// when CurPreviewGunData.CanEquipMuzzleParts is true.
    /// </summary>
    public void PreviewMuzzleParts(int muzzlePartsId)
    {
        var muzzlePartsData = SaveDataManager.Instance.FindMuzzlePartsData(muzzlePartsId);

        if (CurPreviewGunData.CanEquipMuzzleParts)
        {
            _lockInfoBar.ShowLockInfo(muzzlePartsData);

            _uiGunInfo.PreviewMuzzleParts(CurPreviewGunData,muzzlePartsId);


            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, CurPreviewGunData.HaveEuipSight, true,
                CurPreviewGunData.EquipSightId, muzzlePartsId);

            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.MuzzleParts);
        }
        else
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007049), false);


            _lockInfoBar.HideLockInfo();

            _uiGunInfo.PreviewGun(CurPreviewGunData);


            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, CurPreviewGunData.HaveEuipSight, 
                CurPreviewGunData.HaveEquipMuzzleParts, CurPreviewGunData.EquipSightId, CurPreviewGunData.EquipMuzzlePartsId);

            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.MuzzleParts);
        }

        // Runs after both branches, as in PreviewSight, so CurPreviewMuzzleParts always becomes
        // muzzlePartsId.
        _muzzlePartsSubDialog.PreviewMuzzlePartst(muzzlePartsId);
    }

    /// <summary>
    /// Re-runs the preview for the id read back from the gun sub-dialog, then asks that sub-dialog
    /// to refresh its list.
    /// </summary>
    public void RefreshPreviewGunInfo()
    {
        PreviewGun(CurPreviewGunId);
        _gunSubDialog.RefreshGunsInfo();
    }

    public void RefreshPreviewSightInfo()
    {
        // Re-previews the id held by the sight sub-dialog, so the gun-compatibility check runs
        // again before the list refreshes.
        PreviewSight(CurPreviewSight);
        _sightSubDialog.RefreshSightInfo();
    }

    public void RefreshPreviewMuzzleParts()
    {
        PreviewMuzzleParts(CurPreviewMuzzleParts);
        _muzzlePartsSubDialog.RefreshMuzzlePartsInfo();
    }

   #endregion

   #region 子界面

    /// <summary>
    /// Shows the sub-dialog for the given type, hides the other two and then passes the new type to
    /// all three tab buttons. A request for the current type does nothing, and the buttons are not
    /// updated either. Example: going from Gun to Sight hides the gun and muzzle lists, shows the
    /// sight list, then each button gets OnSubDialogChange(Sight).
    /// </summary>
    public void SwitchRoomSubDialog(RoomSubDialogType roomSubdialogType)
    {
        if (roomSubdialogType == _roomSubDialogType)
        {
            return;
        }
        _roomSubDialogType = roomSubdialogType;
        switch (_roomSubDialogType)
        {
            case RoomSubDialogType.Gun:
                _sightSubDialog.Hide();
                _muzzlePartsSubDialog.Hide();
                _gunSubDialog.Show();
                break;
            case RoomSubDialogType.MuzzleParts:
                _sightSubDialog.Hide();
                _gunSubDialog.Hide();
                _muzzlePartsSubDialog.Show();
                break;
            case RoomSubDialogType.Sight:
                _gunSubDialog.Hide();
                MuzzlePartsSubDialog.Hide();
                _sightSubDialog.Show();
                break;
            // AfterHide relies on this case to close every list.
            case RoomSubDialogType.None:
                _gunSubDialog.Hide();
                MuzzlePartsSubDialog.Hide();
                _sightSubDialog.Hide();
                break;
        }
        _btnGunDialog.OnSubDialogChange(_roomSubDialogType);
        _btnSightDialog.OnSubDialogChange(_roomSubDialogType);
        _btnMuzzlePartsDialog.OnSubDialogChange(_roomSubDialogType);

    }
   #endregion

   #region 模型展示相关

   private void BuildModelShow()
   {
       var goModelShow = UtilsTools.LoadGameObject(MODEL_SHOIW_PREFAB_PATH);
       // The loaded object is activated before BuildBind wraps it.
       goModelShow.SetActive(true);
       _uiRoomModelShow= UiRoomModelShow.BuildBind(goModelShow);

       _uiRoomModelShow.SetLoadingTips(_stateLoadingModel);
   }

   /// <summary>
   /// The cast truncates, so a sizeDelta of 512.6 x 400 gives a 512 x 400 texture with a 16-bit
   /// depth buffer; sizeDelta equals the drawn size only when the rect's anchors coincide.
   /// </summary>
   private void GetRenderTex()
   {
       int w = (int)_rawImgModel.rectTransform.sizeDelta.x;
       int h = (int)_rawImgModel.rectTransform.sizeDelta.y;

       _modelRenderTex = RenderTexture.GetTemporary(w, h, 16);
   }

   private void ReleaseRenderTex()
   {
       // Returns the texture to Unity's temporary pool; the field keeps the old reference until
       // the next AfterShow replaces it.
       RenderTexture.ReleaseTemporary(_modelRenderTex);
   }
   #endregion
    /// <summary>
    /// Asks UIManager to preload as many gun, sight and muzzle-part components as the
    /// ContentManager dictionaries hold entries.
    /// </summary>
    public override void PreLoad()
    {
        base.PreLoad();

        int sightCount = ContentManager.Instance.DicSightingContents.Count;
        int muzzlePartsCount = ContentManager.Instance.DicMuzzlePartsContents.Count;
        int gunSubItemCount = ContentManager.Instance.DicGunContents.Count;

        UIManager.Instance.PreloadCom(UIComType.GunComponet, gunSubItemCount);
        UIManager.Instance.PreloadCom(UIComType.SightComponet, sightCount);
        UIManager.Instance.PreloadCom(UIComType.MuzzlePartsComponet, muzzlePartsCount);
    }

}
