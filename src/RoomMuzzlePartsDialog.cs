/*
 * Drives the muzzle parts tab of the room screen, tied to the gun that RoomDialog is previewing.
 * On show it keeps only parts flagged for the room, sorts them, builds one item per part against
 * the previewed gun, and picks a part to preview. The equip and unlock buttons, shared through
 * RoomDialog, are set from the part's state and from the gun's: whether it takes parts, whether it
 * is unlocked, and whether it already carries this part. Equip puts the part on or takes it off
 * the previewed gun, and unlock opens the unlock dialog; each ends in a RoomDialog refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RoomMuzzlePartsDialog : BaseSubDialog
{
    private int _curPreviewMuzzlePartsId;
    public int CurPreviewMuzzlePartsId
    {
        get
        {
            return _curPreviewMuzzlePartsId;
        }
        private set
        {
            // The cached part data is reloaded only when the id changes; assigning the same id
            // keeps the MuzzlePartsData loaded earlier.
            if (value == _curPreviewMuzzlePartsId)
                return;
            _curPreviewMuzzlePartsId = value;
            _curPreviewMuzzlePartsData = SaveDataManager.Instance.FindMuzzlePartsData(_curPreviewMuzzlePartsId);
        }
    }

    private Transform _contentRoot;
    private MuzzlePartsData _curPreviewMuzzlePartsData;
    public MuzzlePartsData CurPreviewMuzzlePartsData
    {
        get
        {
            return _curPreviewMuzzlePartsData;
        }
    } 

    /// <summary>
    /// Read live from RoomDialog on each access; this is the previewed gun, not the equipped gun
    /// that InitPreviewId looks up.
    /// </summary>
    public GunData CurPreviewGunData
    {
        get
        {
            return RoomDialog.Instance.CurPreviewGunData;
        }
    }


    private List<MuzzlePartsItemComponet> _listComponets = new List<MuzzlePartsItemComponet>();
    private List<MuzzlePartsData> _listDates = new List<MuzzlePartsData>();

    private UiRoomInteractiveBtnInfo InteractiveBtnInfo
    {
        get
        {
            return RoomDialog.Instance.InteractiveBtnInfo;
        }
    } 
    public Text TxtBtnUnlock
    {
        get
        {
            return InteractiveBtnInfo.TxtBtnUnlock;
        }
    }
    public GameObject UnlockTips
    {
        get
        {
            return InteractiveBtnInfo.UnlockTips;
        }
    }
    public Text TxtBtnUpgrade
    {
        get
        {
            return InteractiveBtnInfo.TxtBtnUpgrade;
        }
    }
    public GameObject UpgradeTips
    {
        get
        {
            return InteractiveBtnInfo.UpgradeTips;
        }
    }
    public Text TxtBtnEquip
    {
        get
        {
            return InteractiveBtnInfo.TxtBtnEquip;
        }
    }
    public MultiImageButton BtnUnlock
    {
        get
        {
            return InteractiveBtnInfo.BtnUnlock;
        }
    }
    public MultiImageButton BtnUpgrade
    {
        get
        {
            return InteractiveBtnInfo.BtnUpgrade;
        }
    }
    public MultiImageButton BtnStore
    {
        get
        {
            return InteractiveBtnInfo.BtnStore;
        }
    }
    public MultiImageButton BtnEquip
    {
        get
        {
            return InteractiveBtnInfo.BtnEquip;
        }
    }
    public Text TxtBtnStore
    {
        get
        {
            return InteractiveBtnInfo.TxtBtnStore;
        }
    } 
     

    public override void BindSubDialog(GameObject panelGo)
    {
        base.BindSubDialog(panelGo);
    }

    public override void Init()
    {
        base.Init();
        _contentRoot = PanelTran.Find("Viewport/Content");
        // Sets a starting part before the first show; PreviewDefaultChooseMuzzleParts may replace
        // it on each show.
        InitPreviewId(); 
    }

    public override void AfterShow()
    {
        base.AfterShow();
        InteractiveBtnInfo.SwitchState(RoomSubDialogType.MuzzleParts);
        AddBtnClick();
        _listDates.Clear();
        _listDates = SaveDataManager.Instance.GetMuzzlePartsDataList();
        // The loop runs backwards so RemoveAt never shifts an entry that has not been checked yet.
        // Example with [hidden, hidden, shown]: i=2 keeps the shown entry, then i=1 and i=0 remove
        // the hidden ones. A forward loop that removed index 0 would move the second hidden entry
        // into slot 0 and skip it.
        for (int i = _listDates.Count - 1; i >= 0; i-- )
        {
            if (!_listDates[i].IsShowInRoom)
            {
                _listDates.RemoveAt(i);
            }
        }
        // Sorting before the items are built pairs item i with _listDates[i], which
        // RefreshMuzzlePartsInfo depends on.
        _listDates.Sort(new MuzzlePartsData.RoomDialogCompare());
        for (int i = 0; i < _listDates.Count; i++)
        {
            MuzzlePartsItemComponet componet = new MuzzlePartsItemComponet(UIComType.MuzzlePartsComponet, _contentRoot);
            _listComponets.Add(componet);
            // Each item is bound to its part and to the gun currently previewed in RoomDialog.
            componet.InitSetCom(_listDates[i], RoomDialog.Instance.CurPreviewGunData);
            componet.SetVisble(true);
        }
        PreviewDefaultChooseMuzzleParts();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        // Each item is recycled and the list emptied, so the next AfterShow starts with no old
        // items.
        for (int i = 0; i < _listComponets.Count; i++)
        {
            _listComponets[i].Recycle();
        }
        _listComponets.Clear();
    }

    public void PreviewMuzzlePartst(int muzzlePartsId)
    {
        // When the id differs, assigning it reloads the part data; every item is then told about
        // the new id and the buttons are updated from it.
        CurPreviewMuzzlePartsId = muzzlePartsId; 
        for (int i = 0; i < _listComponets.Count; i++)
        {
            _listComponets[i].OnPreviewChange(CurPreviewMuzzlePartsId);
        }
        AsycInteractiveBtnInfo();
    }

    public void RefreshMuzzlePartsInfo()
    {
        // Rebinds with CurPreviewGunData read fresh from RoomDialog, so the items show the equip
        // state for the latest gun; both lists must still be the same length.
        _listDates.Sort(new MuzzlePartsData.RoomDialogCompare());
        for (int i = 0; i < _listDates.Count; i++)
        {
            _listComponets[i].InitSetCom(_listDates[i], CurPreviewGunData);
            _listComponets[i].OnPreviewChange(CurPreviewMuzzlePartsId);
        }
        AsycInteractiveBtnInfo();
    }

    /// <summary>
    /// The shared button lambdas pass a MultiImageButton, so they reach the private
    /// MultiImageButton overload below rather than this one.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
    }

    public void InitPreviewId()
    {
        // Uses the equipped gun from save data. If that gun takes parts and has one fitted, that
        // part is previewed. Otherwise the first part in save-list order whose content has
        // ShowInRoom set is used. If no part qualifies, the id is left unchanged.
        GunData curGunData = SaveDataManager.Instance.FindGunData(SaveDataManager.Instance.EquipGunId);
        if(curGunData.CanEquipMuzzleParts && curGunData.HaveEquipMuzzleParts)
        {
            CurPreviewMuzzlePartsId = curGunData.EquipMuzzlePartsId;
        }
        else
        {
            List<MuzzlePartsData> datas = SaveDataManager.Instance.GetMuzzlePartsDataList();
            for(int i = 0; i < datas.Count; i ++)
            {
                // The id stored is the content's Id, looked up through the part's MuzzlePartsId.
                MuzzlePartsContent content = UtilsTools.FindMuzzlePartsContent(datas[i].MuzzlePartsId);
                if(content.ShowInRoom)
                {
                    CurPreviewMuzzlePartsId = content.Id;
                    return;
                }
            }
        }
    }

    private void PreviewDefaultChooseMuzzleParts()
    {
        //先预览装配的配件
        GunData curGunData = RoomDialog.Instance.CurPreviewGunData;
        // Switches only when the previewed gun has a part fitted; otherwise the part chosen
        // earlier stays selected.
        if(curGunData.CanEquipMuzzleParts && curGunData.HaveEquipMuzzleParts)
        {
            CurPreviewMuzzlePartsId = curGunData.EquipMuzzlePartsId;
        }
        RoomDialog.Instance.PreviewMuzzleParts(CurPreviewMuzzlePartsId);
    }

    private void AsycInteractiveBtnInfo()
    {
        TxtBtnStore.text = LanguageManager.Instance.GetValue(1007036);
        TxtBtnUnlock.text = LanguageManager.Instance.GetValue(1007038);
        TxtBtnUpgrade.text = LanguageManager.Instance.GetValue(1007037);
        // Both tips are hidden first, so only the branches below can show one again.
        UpgradeTips.gameObject.SetActive(false);
        UnlockTips.gameObject.SetActive(false);
        //先显示是否可以装备
        if (!CurPreviewGunData.CanEquipMuzzleParts)
        {
            BtnEquip.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(false);
            return;
        } 
        if (CurPreviewMuzzlePartsData.Unlock)
        {
            BtnUnlock.gameObject.SetActive(false);
            BtnEquip.gameObject.SetActive(true);
            // Part unlocked but gun still locked: Equip stays visible but disabled with text key
            // 1007043, and the method returns before the equipped check.
            if (!CurPreviewGunData.Unlock)
            {
                //还枪没解锁
                BtnEquip.interactable = false;
                TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007043);
                return;
            }
            else
            {
                //枪解锁
                BtnEquip.interactable = true;
                // The label switches between keys 1007042 and 1007041 according to whether this
                // part is already on the previewed gun, in line with the toggle in OnBtnClick.
                if (CurPreviewMuzzlePartsData.CheckEquiped(CurPreviewGunData))
                {
                    //佩戴了
                    TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007042);

                }
                else
                {
                    //未佩戴
                    TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007041);
                } 
            }
        }
        else
        {
            // A locked part shows only Unlock, with its tip when CanUnlock is true.
            BtnEquip.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(true);
            if (CurPreviewMuzzlePartsData.CanUnlock)
            {
                UnlockTips.SetActive(true);
            }
        }
    }

    private void AddBtnClick()
    {
        // AfterShow calls this on every show, and AddListener appends, so the old handlers are
        // removed first to stop one click from running OnBtnClick several times.
        InteractiveBtnInfo.RemoveAllBtnHandle();
        BtnEquip.onClick.AddListener(() => { OnBtnClick(BtnEquip); });
        BtnUnlock.onClick.AddListener(() => { OnBtnClick(BtnUnlock); });
        BtnUpgrade.onClick.AddListener(() => { OnBtnClick(BtnUpgrade); });
    }

    private void OnBtnClick(MultiImageButton btn)
    {
        if(btn == BtnEquip)
        {
            // Equip works as a toggle: if this part is on the previewed gun it is taken off that
            // gun, otherwise it is fitted to it; RoomDialog refreshes in both cases.
            if (CurPreviewMuzzlePartsData.CheckEquiped(CurPreviewGunData))
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                SaveDataManager.Instance.DischargeMuzzleParts(CurPreviewGunData.GunId);
                InformDialog.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007047));
            }
            else 
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog); 
                SaveDataManager.Instance.EquipMuzzleparts(CurPreviewGunData.GunId, CurPreviewMuzzlePartsId);
                InformDialog.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007046));
            }
            RefreshRoomDialogInfo();
        }
        else if(btn == BtnUnlock)
        {
            // Unlock clicks on a part that is already unlocked do nothing. When the part cannot be
            // unlocked, a money shortfall opens the money prompt and any other reason shows a
            // plain message.
            if (!CurPreviewMuzzlePartsData.Unlock)
            {
                if (CurPreviewMuzzlePartsData.CanUnlock)
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
                    UnlockItemDialog.Instance.ShowUnlockMuzzlePartsInfo(CurPreviewMuzzlePartsId, RefreshRoomDialogInfo);
                }
                else
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                    if (CurPreviewMuzzlePartsData.UnlockIsMoneyNoEnough)
                    {
                        NotEnoughTipsDialog.Instance.ShowMoneyNotEnough();
                    }
                    else
                    {
                        InformDialog.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007044));
                    }
                }
            } 
        }
    }

    private void RefreshRoomDialogInfo()
    {
        // Serves as the callback for the unlock dialog and also runs after each equip toggle.
        RoomDialog.Instance.RefreshPreviewMuzzleParts();
    }
}
