/*
 * Drives the gun tab of the room screen: on show it builds one list item per saved gun, sorted,
 * and tracks a previewed gun id whose GunData is cached by the property setter. Preview changes
 * and refreshes pass that id to every item, then set the equip, unlock and upgrade buttons to
 * match that gun's state; RoomDialog owns those buttons and they are shared. Clicks equip the gun,
 * or open the upgrade or unlock dialog with a callback that asks RoomDialog to refresh. Init must
 * run before AfterShow, because it finds the content root and sets the first preview id from the
 * equipped gun.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RoomGunSubDialog : BaseSubDialog
{
    private int _curPriviewGunId;
    public int CurPriviewGunId
    {
        get
        {
            return _curPriviewGunId;
        }
        private set
        {
            // The cached GunData is reloaded only when the id changes; assigning the same id keeps
            // the GunData object loaded earlier.
            if (value == _curPriviewGunId)
                return;
            _curPriviewGunId = value;
            _curPreviewGunData = SaveDataManager.Instance.FindGunData(_curPriviewGunId);
        }
    }
    private GunData _curPreviewGunData;
    public GunData CurPreviewGunData
    {
        get
        {
            return _curPreviewGunData;
        }
    }

    private Transform _contentRoot; 

    private List<GunItemComponet> _listComponets = new List<GunItemComponet>();
    private List<GunData> _listDatas = new List<GunData>();
    /// <summary>
    /// Every button and label below is read through RoomDialog on each access, so this tab and the
    /// muzzle parts tab drive the same widgets and each one sets them up again when shown.
    /// </summary>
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
        // The first preview is the equipped gun; later shows keep whichever gun was last previewed
        // unless ResetPreviewId is called again.
        ResetPreviewId();
    }  


    public override void AfterShow()
    {
        base.AfterShow();
        InteractiveBtnInfo.SwitchState(RoomSubDialogType.Gun);
        AddBtnClick();
        _listDatas.Clear();
        _listDatas = SaveDataManager.Instance.GetGunDataList();
        // Sorting before the items are built pairs item i with _listDatas[i]; RefreshGunsInfo
        // relies on that pairing and indexes both lists with the same i.
        _listDatas.Sort(new GunData.RoomDialogCompare());
        for (int i = 0; i < _listDatas.Count; i++)
        {
            // Items are created fresh on every show and released only in RecycleCom, so when
            // RecycleCom ran before this show the two lists end up the same length.
            GunItemComponet componet = new GunItemComponet(UIComType.GunComponet, _contentRoot);
            _listComponets.Add(componet);
            componet.InitSetCom(_listDatas[i]);
            componet.SetVisble(true);
       } 
        RoomDialog.Instance.PreviewGun(CurPriviewGunId); 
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

    public void PreviewGun(int gunId)
    {
        // When the id differs, assigning it reloads CurPreviewGunData, which the button update
        // below reads.
        CurPriviewGunId = gunId; 
        for (int i = 0; i < _listComponets.Count; i++)
        {
            _listComponets[i].OnPreviewChange(CurPriviewGunId);
        }
        AsycInteractiveBtnInfo(); 
    }

    public void RefreshGunsInfo()
    {
        // Re-sorts the same data list and rebinds item i to entry i, so the items change order
        // without new ones being created; both lists must still be the same length.
        _listDatas.Sort(new GunData.RoomDialogCompare());
        for (int i = 0; i < _listDatas.Count; i++)
        {
            _listComponets[i].InitSetCom(_listDatas[i]);
            _listComponets[i].OnPreviewChange(CurPriviewGunId);
        }
        AsycInteractiveBtnInfo(); 
    }

    private void AsycInteractiveBtnInfo()
    {      
        // Labels are reset and both tips hidden first, so each call starts from a known state and
        // only the branch below can turn a tip back on.
        TxtBtnStore.text = LanguageManager.Instance.GetValue(1007036);
        TxtBtnUnlock.text = LanguageManager.Instance.GetValue(1007038);
        TxtBtnUpgrade.text = LanguageManager.Instance.GetValue(1007037);
        UpgradeTips.gameObject.SetActive(false);
        UnlockTips.gameObject.SetActive(false); 
        // Example: an unlocked, equipped gun below max level that can be upgraded leaves Unlock
        // hidden, shows Equip disabled with text key 1007040, and shows Upgrade with its tip lit.
        // A locked gun shows only Unlock, with its tip when CanUnlock is true.
        if (CurPreviewGunData.Unlock)
        {
            BtnUnlock.gameObject.SetActive(false);
            BtnEquip.gameObject.SetActive(true);
            if (SaveDataManager.Instance.EquipGunId == CurPriviewGunId)
            {
                TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007040);
                BtnEquip.interactable = false; 
            }
            else
            {
                TxtBtnEquip.text = LanguageManager.Instance.GetValue(1007039);
                BtnEquip.interactable = true;
            }

            if (CurPreviewGunData.IsMaxLv)
            {
                BtnUpgrade.gameObject.SetActive(false);
            }
            else
            {
                BtnUpgrade.gameObject.SetActive(true);
                if (CurPreviewGunData.CheckCanUpgrade)
                {
                    UpgradeTips.SetActive(true);
                }
            }
        }
        else
        {
            BtnEquip.gameObject.SetActive(false);
            BtnUpgrade.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(true);
            if (CurPreviewGunData.CanUnlock)
            {
                UnlockTips.SetActive(true);
            }
        }
    }

    public void ResetPreviewId()
    {
        CurPriviewGunId = SaveDataManager.Instance.EquipGunId;
    }

    private void AddBtnClick()
    {
        // AfterShow calls this on every show, and AddListener appends, so the old handlers are
        // removed first; otherwise one click would run OnBtnClick once for each earlier show.
        InteractiveBtnInfo.RemoveAllBtnHandle();
        BtnEquip.onClick.AddListener(() => { OnBtnClick(BtnEquip); });
        BtnUnlock.onClick.AddListener(() => { OnBtnClick(BtnUnlock); });
        BtnUpgrade.onClick.AddListener(() => { OnBtnClick(BtnUpgrade); });
    }

    private void OnBtnClick(MultiImageButton btn)
    {
        // The buttons are told apart by reference against the shared instances.
        if(btn == BtnEquip)
        {
            // Clicking Equip on the gun that is already equipped only plays a sound and logs;
            // otherwise the new equipped gun is saved, the player is informed and RoomDialog is
            // asked to refresh.
            if (SaveDataManager.Instance.EquipGunId == CurPriviewGunId)
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                Debug.Log("已经佩戴了！"); 
            } 
            else 
            { 
                SaveDataManager.Instance.EquipGun(CurPriviewGunId);
                InformDialog.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007048));
                RefreshRoomDialogInfo();
                UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog); 
            }
        }
        else if(btn == BtnUpgrade)
        {
            if (CurPreviewGunData.IsMaxLv)
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                Debug.Log("已经满级"); 
            }
            else 
            { 
                // RefreshRoomDialogInfo is passed as the success callback, so the room screen
                // refreshes only after an upgrade goes through in that dialog.
                UpgradeDialog.Instance.ShowUpgradePopUps(CurPriviewGunId, RefreshRoomDialogInfo); 
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            }
        }
        else if(btn == BtnUnlock)
        {
            // Unlock clicks on a gun that is already unlocked do nothing. When the gun cannot be
            // unlocked, a money shortfall opens the money prompt and any other reason shows a
            // plain message.
            if (!CurPreviewGunData.Unlock)
            {
                if (CurPreviewGunData.CanUnlock)
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
                    UnlockItemDialog.Instance.ShowUnlockGunInfo(CurPriviewGunId, RefreshRoomDialogInfo);
                }
                else
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2); 
                    if (CurPreviewGunData.UnlockIsMoneyNoEnough)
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
        // Serves as the callback for the upgrade and unlock dialogs and also runs after equipping,
        // so every change refreshes through RoomDialog.
        RoomDialog.Instance.RefreshPreviewGunInfo();
    }
}
