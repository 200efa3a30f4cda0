/*
 * Provides a test panel whose buttons edit the saved player state directly through
 * SaveDataManager: adding or zeroing money, energy and loot boxes, raising the player level, and
 * unlocking the guns, sights and muzzle parts in the save data lists. Init looks up the buttons by
 * their paths under PanelTran and routes their clicks to the shared OnBtnClick. OnBtnClick tells
 * the buttons apart by reference and follows each change with a short InformDialog notice. The
 * close button hides the dialog.
 */
using System.Collections.Generic;
using UnityEngine.UI;
public class TestModeDialog : BaseDialog<TestModeDialog>
{
    private Button _btnAddMoney;
    private Button _btnCutMoney;

    private Button _btnAddEnergy;
    private Button _btnCutEnergy;

    private Button _btnAddPlayerLv;
    private Button _btnCutPlayerLv;

    private Button _btnAddLootBoxBasic;
    private Button _btnAddLootBoxSpecial;
    private Button _btnClearLootBox;

    private Button _btnUnlockAll;

    private Button _btnClose;
    /// <summary>
    /// The Find paths must match the panel hierarchy. When a child is missing, Find returns null
    /// and the chained GetComponent call throws, so Init fails before any listener is attached.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _btnAddMoney = PanelTran.Find("MoneyParts/GridLayout/BtnAdd").GetComponent<Button>();
        _btnCutMoney = PanelTran.Find("MoneyParts/GridLayout/BtnCut").GetComponent<Button>();
        _btnAddEnergy = PanelTran.Find("EnergyParts/GridLayout/BtnAdd").GetComponent<Button>();
        _btnCutEnergy = PanelTran.Find("EnergyParts/GridLayout/BtnCut").GetComponent<Button>();
        _btnAddPlayerLv = PanelTran.Find("LvParts/GridLayout/BtnAdd").GetComponent<Button>();
        _btnCutPlayerLv = PanelTran.Find("LvParts/GridLayout/BtnCut").GetComponent<Button>();
        _btnAddLootBoxBasic = PanelTran.Find("LootBoxParts/GridLayout/BtnAddLootBasic").GetComponent<Button>();
        _btnAddLootBoxSpecial = PanelTran.Find("LootBoxParts/GridLayout/BtnAddLootSpecial").GetComponent<Button>();
        _btnClearLootBox = PanelTran.Find("LootBoxParts/GridLayout/BtnClear").GetComponent<Button>();
        _btnUnlockAll = PanelTran.Find("OtherParts/GridLayout/BtnUnLockAll").GetComponent<Button>();
        _btnClose = PanelTran.Find("BtnClose").GetComponent<Button>();

        // Each lambda passes its own button field, so OnBtnClick can match it by reference. The
        // fields are assigned above, before any of these closures can run.
        _btnAddMoney.onClick.AddListener((() => { OnBtnClick(_btnAddMoney); }));
        _btnCutMoney.onClick.AddListener((() => { OnBtnClick(_btnCutMoney); }));
        _btnAddEnergy.onClick.AddListener((() => { OnBtnClick(_btnAddEnergy); }));
        _btnCutEnergy.onClick.AddListener((() => { OnBtnClick(_btnCutEnergy); }));
        _btnAddPlayerLv.onClick.AddListener((() => { OnBtnClick(_btnAddPlayerLv); }));
        _btnCutPlayerLv.onClick.AddListener((() => { OnBtnClick(_btnCutPlayerLv); }));
        _btnAddLootBoxBasic.onClick.AddListener((() => { OnBtnClick(_btnAddLootBoxBasic); }));
        _btnAddLootBoxSpecial.onClick.AddListener((() => { OnBtnClick(_btnAddLootBoxSpecial); }));
        _btnClearLootBox.onClick.AddListener((() => { OnBtnClick(_btnClearLootBox); }));
        _btnUnlockAll.onClick.AddListener((() => { OnBtnClick(_btnUnlockAll); }));
        _btnClose.onClick.AddListener((() => { OnBtnClick(_btnClose); }));
    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        // The branches compare the clicked button by reference against the fields set in Init, and
        // the first match wins.
        if (btn == _btnAddMoney)
        {
            // Adds a fixed 5000 per click, so repeated clicks accumulate.
            SaveDataManager.Instance.AddMoney(5000);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("+5000金钱！");
        }
        else if (btn == _btnCutMoney)
        {
            // The cut buttons do not subtract. SetItem writes 0 to the item count, which zeroes
            // the balance in a single click whatever its previous value.
            SaveDataManager.Instance.SetItem(SpecialItemId.Money,0);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("清空金钱！");
        }
        else if (btn == _btnAddEnergy)
        {
            // Energy goes up by one per click.
            SaveDataManager.Instance.AddEnergy(1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("+1能量！");
        }
        else if (btn == _btnCutEnergy)
        {
            SaveDataManager.Instance.SetItem(SpecialItemId.Enery,0);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("清空能量！");
        }
        else if (btn == _btnAddPlayerLv)
        {
            // Raises the player level by one per click through AddLv.
            SaveDataManager.Instance.AddLv(1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("等级+1！");
        }

        else if (btn == _btnAddLootBoxBasic)
        {
            // Loot boxes are stored as items keyed by SpecialItemId. Each add button gives one box
            // of its kind per click, and the clear button below zeroes both kinds together.
            SaveDataManager.Instance.AddItem(SpecialItemId.BasicLootBox,1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("+1普通补给箱！");
        }
        else if (btn == _btnAddLootBoxSpecial)
        {
            SaveDataManager.Instance.AddItem(SpecialItemId.SuperiorLootBox, 1);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("+1高级补给箱！");
        }
        else if (btn == _btnClearLootBox)
        {
            SaveDataManager.Instance.SetItem(SpecialItemId.BasicLootBox,0);
            SaveDataManager.Instance.SetItem(SpecialItemId.SuperiorLootBox, 0);
            BaseDialog<InformDialog>.Instance.ShowInformOnly("补给箱清空！");
        }

        else if (btn == _btnUnlockAll)
        {
            // Walks the gun, sight and muzzle-part lists from the save data and unlocks each entry
            // by its id. Anything present in those lists ends up unlocked, and a single notice is
            // shown after all three loops finish.
            List<GunData> gunDatas = SaveDataManager.Instance.GetGunDataList();
            for (int i = 0; i < gunDatas.Count; i++)
            {
                SaveDataManager.Instance.UnlockGun(gunDatas[i].GunId);
            }
            List<SightData> sightDatas = SaveDataManager.Instance.GetSightDataList();
            for (int i = 0; i < sightDatas.Count; i++)
            {
                SaveDataManager.Instance.UnlockSight(sightDatas[i].SightId);
            }
            List<MuzzlePartsData> muzzlePartsDatas = SaveDataManager.Instance.GetMuzzlePartsDataList();
            for (int i = 0; i < muzzlePartsDatas.Count; i++)
            {
                SaveDataManager.Instance.UnlockMuzzleParts(muzzlePartsDatas[i].MuzzlePartsId);
            }
            BaseDialog<InformDialog>.Instance.ShowInformOnly("道具全解锁");
        }

        else if (btn == _btnClose)
        {
            // Closing hides the panel at once, with no animation.
            Hide();
        }
    }
}
