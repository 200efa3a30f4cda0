/*
 * Room sub-panel that lists sight attachments and lets the player preview one, then equip, unequip
 * or start unlocking it for the gun the room dialog is previewing. AfterShow builds one list item
 * per sight marked for the room, in the room sort order, then asks the room dialog to preview the
 * default sight. PreviewSight and RefreshSightInfo update each item's preview state and then
 * rebuild the equip, unlock and upgrade buttons. Those buttons belong to the room dialog and are
 * re-wired every time this panel shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomSightSubDialog : BaseSubDialog
{
    int _curPreviewSightId;
    Transform _contentRoot;
    SightData _curPreviewSightData;
    List<SightItemComponet> _listComponets = new List<SightItemComponet>();
    List<SightData> _listDates = new List<SightData>();

    public int CurPreviewSightId
    {
        get { return _curPreviewSightId; }
        private set
        {
            // Assigning the same id does nothing, so the cached SightData is looked up again only
            // when the id actually changes.
            if (value == _curPreviewSightId)
            {
                return;
            }
            _curPreviewSightId = value;
            _curPreviewSightData = SaveDataManager.Instance.FindSightData(_curPreviewSightId);
        }
    }
    public SightData CurPreviewSightData
    {
        get { return _curPreviewSightData; }
    }
    public GunData CurPreviewGunData
    {
        // The gun comes from the room dialog, not from this panel, so it follows whatever gun the
        // room is previewing.
        get { return BaseDialog<RoomDialog>.Instance.CurPreviewGunData; }
    }
    UiRoomInteractiveBtnInfo InteractiveBtnInfo
    {
        get { return BaseDialog<RoomDialog>.Instance.InteractiveBtnInfo; }
    }

    /// <summary>
    /// Shortcuts into the room dialog's shared button block, which AfterShow switches to the sight
    /// layout before use.
    /// </summary>
    public Text TxtBtnUnlock { get { return InteractiveBtnInfo.TxtBtnUnlock; } }
    public GameObject UnlockTips { get { return InteractiveBtnInfo.UnlockTips; } }
    public Text TxtBtnUpgrade { get { return InteractiveBtnInfo.TxtBtnUpgrade; } }
    public GameObject UpgradeTips { get { return InteractiveBtnInfo.UpgradeTips; } }
    public Text TxtBtnEquip { get { return InteractiveBtnInfo.TxtBtnEquip; } }
    public MultiImageButton BtnUnlock { get { return InteractiveBtnInfo.BtnUnlock; } }
    public MultiImageButton BtnUpgrade { get { return InteractiveBtnInfo.BtnUpgrade; } }
    public MultiImageButton BtnStore { get { return InteractiveBtnInfo.BtnStore; } }
    public MultiImageButton BtnEquip { get { return InteractiveBtnInfo.BtnEquip; } }
    public Text TxtBtnStore { get { return InteractiveBtnInfo.TxtBtnStore; } }

    public override void BindSubDialog(GameObject panelGo)
    {
        base.BindSubDialog(panelGo);
    }

    public override void Init()
    {
        base.Init();
        // Finds the list container, then picks a first preview id before the panel is ever shown.
        _contentRoot = PanelTran.Find("Viewport/Content");
        InitPreviewId();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Switch the shared buttons to the sight layout and rebind their handlers before any item
        // can trigger them.
        InteractiveBtnInfo.SwitchState(RoomSubDialogType.Sight);
        AddBtnClick();
        _listDates.Clear();
        _listDates = SaveDataManager.Instance.GetSightDataList();
        // Walking backwards keeps RemoveAt from skipping the element that shifts into the removed
        // slot.
        for (int i = _listDates.Count - 1; i >= 0; i--)
        {
            if (!_listDates[i].IsShowInRoom)
            {
                _listDates.RemoveAt(i);
            }
        }
        // Items are created in this sorted order, so index i of both lists describes the same
        // sight; RefreshSightInfo refills items by that index.
        _listDates.Sort(new SightData.RoomDialogCompare());
        for (int i = 0; i < _listDates.Count; i++)
        {
            SightItemComponet com = new SightItemComponet(UIComType.SightComponet, _contentRoot);
            _listComponets.Add(com);
            com.InitSetCom(_listDates[i], CurPreviewGunData);
            com.SetVisble(true);
        }
        // The default preview is chosen only after the item list has been built.
        PreviewDefaultChooseSight();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        for (int i = 0; i < _listComponets.Count; i++)
        {
            // Each item is returned before the list is cleared, leaving it empty for the next
            // build.
            _listComponets[i].Recycle();
        }
        _listComponets.Clear();
    }

    public void PreviewSight(int sightId)
    {
        // Set first so the items and buttons below read the new SightData.
        CurPreviewSightId = sightId;
        for (int i = 0; i < _listComponets.Count; i++)
        {
            _listComponets[i].OnPreviewChange(CurPreviewSightId);
        }
        AsycInteractiveBtnInfo();
    }

    public void RefreshSightInfo()
    {
        // Re-sorting lets changed sight state reorder the data; existing items are refilled in
        // place instead of recreated, so their count must match the data count.
        _listDates.Sort(new SightData.RoomDialogCompare());
        for (int i = 0; i < _listDates.Count; i++)
        {
            _listComponets[i].InitSetCom(_listDates[i], CurPreviewGunData);
            _listComponets[i].OnPreviewChange(CurPreviewSightId);
        }
        AsycInteractiveBtnInfo();
    }

    public void InitPreviewId()
    {
        // Prefers the sight fitted to the currently equipped gun. Otherwise it takes the first
        // saved sight whose config shows it in the room, and if none does, the previous id is
        // kept.
        GunData gunData = SaveDataManager.Instance.FindGunData(SaveDataManager.Instance.EquipGunId);
        if (gunData.CanEquipSight && gunData.HaveEuipSight)
        {
            CurPreviewSightId = gunData.EquipSightId;
        }
        else
        {
            List<SightData> listSightDatas = SaveDataManager.Instance.GetSightDataList();
            for (int i = 0; i < listSightDatas.Count; i++)
            {
                SightingContent sightingContent = UtilsTools.FindSightingContent(listSightDatas[i].SightId);
                if (sightingContent.ShowInRoom)
                {
                    CurPreviewSightId = sightingContent.Id;
                    break;
                }
            }
        }
    }

    void PreviewDefaultChooseSight()
    {
        GunData currPreview = BaseDialog<RoomDialog>.Instance.CurPreviewGunData;
        // The room's previewed gun overrides the id only when it can take a sight and has one
        // fitted; otherwise the id set earlier stays.
        if (currPreview.CanEquipSight && currPreview.HaveEuipSight)
        {
            CurPreviewSightId = currPreview.EquipSightId;
        }
        BaseDialog<RoomDialog>.Instance.PreviewSight(CurPreviewSightId);
    }

    void AsycInteractiveBtnInfo()
    {
        // Labels are reset on each refresh and both tip markers start hidden, so only the branch
        // below can show one.
        TxtBtnStore.text = LanguageManager.Instance.GetValue(1007036);
        TxtBtnUnlock.text = LanguageManager.Instance.GetValue(1007038);
        TxtBtnUpgrade.text = LanguageManager.Instance.GetValue(1007037);

        UpgradeTips.gameObject.SetActive(false);
        UnlockTips.gameObject.SetActive(false);

        // There are three cases. A gun that takes no sights hides equip and unlock. An unlocked
        // sight shows equip, which is disabled while the gun itself is locked and is labelled by
        // whether this sight is already fitted. A locked sight shows unlock, with the tip marker
        // only when it can be unlocked now.
        if (!CurPreviewGunData.CanEquipSight)
        {
            BtnEquip.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(false);
        }
        else if (CurPreviewSightData.Unlock)
        {
            BtnUnlock.gameObject.SetActive(false);
            BtnEquip.gameObject.SetActive(true);
            if (!CurPreviewGunData.Unlock)
            {
                BtnEquip.interactable = false;
                TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007043);
            }
            else
            {
                BtnEquip.interactable = true;
                if (CurPreviewSightData.CheckEquiped(CurPreviewGunData))
                {
                    TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007042);
                }
                else
                {
                    TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007041);
                }
            }
        }
        else
        {
            BtnEquip.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(true);
            if (CurPreviewSightData.CanUnlock)
            {
                UnlockTips.SetActive(true);
            }
        }
    }

    void AddBtnClick()
    {
        // Every earlier handler is removed first; otherwise each show would stack another listener
        // and one click would run several times.
        InteractiveBtnInfo.RemoveAllBtnHandle();
        BtnEquip.onClick.AddListener(() => { OnBtnClick(BtnEquip); });
        BtnUnlock.onClick.AddListener(() => { OnBtnClick(BtnUnlock); });
        BtnUpgrade.onClick.AddListener(() => { OnBtnClick(BtnUpgrade); });
    }

    void OnBtnClick(MultiImageButton btn)
    {
        if (btn == BtnEquip)
        {
            // The equip button toggles: a sight already fitted to this gun is removed, otherwise
            // this sight is fitted. Both paths then refresh through the room dialog.
            if (CurPreviewSightData.CheckEquiped(CurPreviewGunData))
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                SaveDataManager.Instance.DischargeSight(CurPreviewGunData.GunId);
                BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007047), false);
            }
            else
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog);
                SaveDataManager.Instance.EquipSight(CurPreviewGunData.GunId, CurPreviewSightId);
                BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007046), false);
            }
            RefreshRoomDialogInfo();
        }
        else if (btn == BtnUnlock)
        {
            if (!CurPreviewSightData.Unlock)
            {
                if (CurPreviewSightData.CanUnlock)
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
                    // The unlock dialog gets RefreshRoomDialogInfo as a callback so it can refresh
                    // the room view.
                    BaseDialog<UnlockItemDialog>.Instance.ShowUnlockSightInfo(CurPreviewSightId, RefreshRoomDialogInfo);
                }
                else
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                    // When unlocking is not possible yet, the reason picks the message: lack of
                    // money opens the shortage dialog, and anything else shows a general inform
                    // message.
                    if (CurPreviewSightData.UnlockIsMoneyNoEnough)
                    {
                        BaseDialog<NotEnoughTipsDialog>.Instance.ShowMoneyNotEnough();
                    }
                    else
                    {
                        BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007044), false);
                    }
                }
            }
        }
    }

    void RefreshRoomDialogInfo()
    {
        BaseDialog<RoomDialog>.Instance.RefreshPreviewSightInfo();
    }
}
