/*
 * Binds the equip, unlock, store and upgrade buttons of a room panel, along with their texts and
 * tip markers, and exposes them through getters so the owning dialog can attach its own listeners.
 * Only the store button is handled here. Its click hides the room dialog, then opens the loot box
 * dialog when the player holds either key item, and otherwise opens the main menu and recharge
 * dialogs. ResetInfo chooses which buttons show from the unlock state and tab type and hides both
 * tips, while SwitchState sets visibility from the tab type alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiRoomInteractiveBtnInfo
{
    #region 字段
    
    /// <summary>
    /// Root of the button group; the Find paths in Init are relative to it.
    /// </summary>
    private Transform _root;

    private MultiImageButton _btnUnlock;        // 解锁按钮
    private Text _txtBtnUnlock;                 //解锁按钮的文本
    /// <summary>
    /// Tip marker under the unlock button. ResetInfo hides it, and the UnlockTips getter exposes
    /// it.
    /// </summary>
    private GameObject _unlockTips;             // 解锁小灯泡按钮
    private MultiImageButton _btnUpgrade;       // 升级按钮
    private Text _txtBtnUpgrade;                // 升级按钮的文本
    private GameObject _upgradeTips;            // 升级小灯泡按钮
    private MultiImageButton _btnStore;        // 购买枪支面板–>武器商城购买枪零件和装饰
    private Text _txtBtnStore;                 
    private MultiImageButton _btnEquip;         // 装备按钮
    private Text _txtBtnEquip;                  // 装备按钮的文本

    #endregion

    #region 属性

    /// <summary> 解锁按钮的文本 </summary> 
    public Text TxtBtnUnlock
    {
        get
        {
            return _txtBtnUnlock;
        }
    }

    /// <summary> 解锁图标的提示按钮 </summary> 
    public GameObject UnlockTips
    {
        get
        {
            return _unlockTips;
        }
    }

    /// <summary> 升级按钮的文本 </summary> 
    public Text TxtBtnUpgrade
    {
        get
        {
            return _txtBtnUpgrade;
        }
    }

    /// <summary> 升级图标的提示按钮 </summary> 
    public GameObject UpgradeTips
    {
        get
        {
            return _upgradeTips;
        }
    }

    /// <summary> 装备按钮的文本 </summary> 
    public Text TxtBtnEquip
    {
        get
        {
            return _txtBtnEquip;
        }
    }

    /// <summary> 解锁按钮 </summary> 
    public MultiImageButton BtnUnlock
    {
        get
        {
            return _btnUnlock;
        }
    }

    /// <summary> 升级按钮 </summary> 
    public MultiImageButton BtnUpgrade
    {
        get
        {
            return _btnUpgrade;
        }
    }

    /// <summary> 购买按钮 </summary> 
    public MultiImageButton BtnStore
    {
        get
        {
            return _btnStore;
        }
    }

    /// <summary> 装备按钮 </summary> 
    public MultiImageButton BtnEquip
    {
        get
        {
            return _btnEquip;
        }
    }

    //购买按钮的文本
    public Text TxtBtnStore
    {
        get
        {
            return _txtBtnStore;
        }
    }

    /// <summary>
    /// Returns the same button as BtnStore.
    /// </summary>
    public MultiImageButton BtnStore1
    {
        get
        {
            return _btnStore;
        }
    }

    #endregion

    #region 方法

    public UiRoomInteractiveBtnInfo(Transform root)
    {
        _root = root;
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Paths are fixed. The unlock button is the child named BtnBuy and the equip button is the
        // child named BtnUse.
        _btnEquip = _root.Find("BtnUse").GetComponent<MultiImageButton>();
        _txtBtnEquip = _root.Find("BtnUse/TxtBth").GetComponent<Text>();
        _btnUnlock = _root.Find("BtnBuy").GetComponent<MultiImageButton>();
        _txtBtnUnlock = _root.Find("BtnBuy/TxtBth").GetComponent<Text>();
        _btnStore = _root.Find("BtnStore").GetComponent<MultiImageButton>();
        _txtBtnStore = _root.Find("BtnStore/TxtBth").GetComponent<Text>();
        _btnUpgrade = _root.Find("BtnUpgrade").GetComponent<MultiImageButton>();
        _txtBtnUpgrade = _root.Find("BtnUpgrade/TxtBth").GetComponent<Text>();
        _unlockTips = _root.Find("BtnBuy/LightTips").gameObject;
        _upgradeTips = _root.Find("BtnUpgrade/LightTips").gameObject;
        // Only the store button gets a listener here; the other buttons are reached through the
        // public getters.
        _btnStore.onClick.AddListener(() => { OnBtnClick(_btnStore); });        
    }

    /// <summary>
    /// 移除所有按钮的监听
    /// </summary>
    public void RemoveAllBtnHandle()
    {
        // The store button is not cleared, so the listener added in Init survives this call.
        _btnEquip.onClick.RemoveAllListeners();
        _btnUnlock.onClick.RemoveAllListeners();
        _btnUpgrade.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 重置信息（当处于不同的标签状态时，按钮不同）
    /// </summary>
    public void ResetInfo(bool stateUnlock, RoomSubDialogType subDialogType)
    {
        // 设置按钮文字
        _txtBtnStore.text = LanguageManager.Instance.GetValue(1007036);        
        // Both tips are hidden on every reset, and nothing in this class shows them again.
        _unlockTips.gameObject.SetActive(false);
        _upgradeTips.gameObject.SetActive(false);
        // The store button is visible in every state.
        BtnStore.gameObject.SetActive(true);

        if (stateUnlock)
        {
            // Unlocked items show equip instead of unlock, and upgrade appears only on the gun
            // tab. For example, an unlocked sight shows equip and store, while a locked gun shows
            // unlock and store.
            BtnUnlock.gameObject.SetActive(false);
            BtnEquip.gameObject.SetActive(true);

            if (subDialogType == RoomSubDialogType.Gun)
            {
                BtnUpgrade.gameObject.SetActive(true);
            }
            else
            {
                BtnUpgrade.gameObject.SetActive(false);
            }
        }
        else
        {
            BtnEquip.gameObject.SetActive(false);
            BtnUpgrade.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    /// <param name="btn"></param>
    private void OnBtnClick(Button btn)
    {
        // Reference comparison against the field set in Init.
        if (_btnStore == btn)
        {
            //打开商城（直接购买物品而不是通过钥匙） 				
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            //如果玩家拥有钥匙（开守卫宝箱为3001001 开普通宝箱为3001002）
            if (SaveDataManager.Instance.FindItemData(3001001).Count > 0 || SaveDataManager.Instance.FindItemData(3001002).Count > 0)
            {
                // The room dialog is hidden first in both branches, before the next dialog opens.
                BaseDialog<RoomDialog>.Instance.Hide();
                BaseDialog<LootBoxDialog>.Instance.Show(true);
            }
            else
            {
                BaseDialog<RoomDialog>.Instance.Hide();
                BaseDialog<MainMenuDialog>.Instance.Show(true);
                // The main menu dialog is shown before the recharge dialog.
                BaseDialog<RechargeDialog>.Instance.Show(true);
                Debug.Log("打开商店");
            }
        }
    }
    /// <summary>
    /// 切换按钮的状态
    /// </summary>
    public void SwitchState(RoomSubDialogType subDialogType)
    {
        // Unlike ResetInfo, this ignores the unlock state and shows unlock and equip together. Tab
        // types not listed in the switch change nothing.
        switch (subDialogType)
        {
            case RoomSubDialogType.Gun:
                _btnEquip.gameObject.SetActive(true);
                _btnStore.gameObject.SetActive(true);
                _btnUpgrade.gameObject.SetActive(true);
                _btnUnlock.gameObject.SetActive(true);
                break;
            case RoomSubDialogType.MuzzleParts:
            case RoomSubDialogType.Sight:
                _btnEquip.gameObject.SetActive(true);
                _btnStore.gameObject.SetActive(true);
                _btnUpgrade.gameObject.SetActive(false);
                _btnUnlock.gameObject.SetActive(true);
                break;
        }        
    }

    #endregion
}
