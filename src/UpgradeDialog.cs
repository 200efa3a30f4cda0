/*
 * Shows a popup for upgrading one gun: the gun's name split into name and suffix, its level stars,
 * its next-level stats and the upgrade cost, and it performs the upgrade when asked.
 * ShowUpgradePopUps stores the gun id and an optional success callback, shows the dialog if it is
 * hidden, and fills the widgets; Init must have run first to find them. Closing plays an out
 * animation whose clip event calls Hide, so both the close button and a successful upgrade leave
 * through HideByAnim.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeDialog : BaseDialog<UpgradeDialog>
{
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out"; 

    private Text _txtName;     //枪械系列名字
    private Text _txtSuffix;   //枪械系列后缀
    private Text _txtInfo;     //详细信息

    private Text _txtTitle; 

    private MultiImageButton _btnUpgrade;
    private Text _txtBtnUpgrade;

    private MultiImageButton _btnClose;

    private int _upgradeGunId; 

    private OnBtnClickHandle _upgradeSuccessHandle;

    private List<UiGunPropertyInfo> _listPrepertyInfo = new List<UiGunPropertyInfo>();
    private List<UpgradeStar> _listUpgradeStars = new List<UpgradeStar>();

    private Animation _anim; 

    public override void Init()
    {
        base.Init();
        _txtName = PanelTran.Find("Window/Content/ItemInfo/TxtName").GetComponent<Text>();
        _txtSuffix = PanelTran.Find("Window/Content/ItemInfo/TxtStyle").GetComponent<Text>();
        _txtInfo = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _btnUpgrade = PanelTran.Find("Window/BtnUpgrade").GetComponent<MultiImageButton>();
        _txtBtnUpgrade = PanelTran.Find("Window/BtnUpgrade/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>(); 
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _anim = PanelTran.GetComponent<Animation>(); 
         
        // One star per child of the star list, numbered from 1 in child order, so the first child
        // stands for level 1.
        Transform starsRoot = PanelTran.Find("Window/Content/ItemInfo/LevelStar/LevelStarList");
        for(int i = 0; i < starsRoot.childCount; i++)
        {
            int lv = i + 1;
            UpgradeStar upgradeStar = new UpgradeStar(starsRoot.GetChild(i), lv);
            _listUpgradeStars.Add(upgradeStar);
        }
        // Seven stat rows, each bound to a fixed child path and property type; RefreshInfo updates
        // them in this order.
        UiGunPropertyInfo upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/PowerValue"), UiGunPropertyType.Power);
        _listPrepertyInfo.Add(upgradeInfo);
        upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/AccurateValue"), UiGunPropertyType.Accurate);
        _listPrepertyInfo.Add(upgradeInfo);
        upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/StabilityValue"), UiGunPropertyType.Stability);
        _listPrepertyInfo.Add(upgradeInfo);
        upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/SpeedValue"), UiGunPropertyType.FiringRate);
        _listPrepertyInfo.Add(upgradeInfo);
        upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/NoiseValue"), UiGunPropertyType.Noise);
        _listPrepertyInfo.Add(upgradeInfo);
        upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/SightValue"), UiGunPropertyType.SightRange);
        _listPrepertyInfo.Add(upgradeInfo);
        upgradeInfo = new UiGunPropertyInfo(PanelTran.Find("Window/Content/ItemInfo/AttributeList/MagazineValue"), UiGunPropertyType.MagazineSize);
        _listPrepertyInfo.Add(upgradeInfo);

        _btnUpgrade.onClick.AddListener(()=>{ OnBtnClick(_btnUpgrade); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        // An event on the out clip calls Hide, so the panel hides only when the out animation
        // reaches that event, not when HideByAnim starts the clip.
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim, true);
        loader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);   
    } 

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);   
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic(); 
        // Stops any animation still running when the canvas hides.
        if (_anim.isPlaying)
            _anim.Stop(); 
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

        if(btn == _btnUpgrade)
        { 
            // The gun data is fetched again at click time, so the check uses the current save
            // state rather than what was shown when the popup opened.
            GunData curGunData = SaveDataManager.Instance.FindGunData(_upgradeGunId);
            if(!curGunData.CheckCanUpgrade)
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                // A failed check plays a sound, then shows the money prompt or, for any other
                // reason, a plain message.
                if (curGunData.UpgradeIsMoneyNotEnough)
                {
                    NotEnoughTipsDialog.Instance.ShowMoneyNotEnough(); 
                }
                else
                {
                    InformDialog.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1008005));
                }
            }
            else 
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);  
                UISounds.Instance.PlaySound(UISounds.UISoundType.UpgradeSuccess);
                SaveDataManager.Instance.UpgradeGun(_upgradeGunId);
                // The button is disabled right after the upgrade is saved, so a second click
                // during the out animation cannot upgrade again; ShowUpgradePopUps turns it back
                // on.
                _btnUpgrade.interactable = false; 
                // The callback is optional and runs only after a successful upgrade, before the
                // dialog starts hiding.
                if (null != _upgradeSuccessHandle)
                    _upgradeSuccessHandle();
                InformDialog.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1008004));
                HideByAnim(); 
            }
            
        } 
        else if(btn == _btnClose)
        {
            HideByAnim();
        } 
    }

    public void ShowUpgradePopUps(int gunId, OnBtnClickHandle upgradeSuccessHandle = null)
    {
        _upgradeGunId = gunId;
        // Show is skipped when the dialog is already visible, so a call while it is open just
        // switches to the new gun, replaces the callback and refreshes.
        if (!IsVisble)
            Show(true); 
        _btnUpgrade.interactable = true;
        _upgradeSuccessHandle = upgradeSuccessHandle; 
        RefreshInfo(); 
    } 

    private void RefreshInfo()
    {
        _txtTitle.text = LanguageManager.Instance.GetValue(1008003); 
        _txtBtnUpgrade.text = LanguageManager.Instance.GetValue(1008001); 

        GunContent gunContent = UtilsTools.FindGunContent(_upgradeGunId);
        GunData curGunData = SaveDataManager.Instance.FindGunData(_upgradeGunId);

        string gunNameStr = LanguageManager.Instance.GetValue(gunContent.NameId);
        string suffix;
        string name; 
        // The localized gun name is split into a main name and a suffix, which go on two separate
        // labels.
        UtilsTools.FormatEquipNameStr(gunNameStr, out name, out suffix);
        _txtName.text = name;
        _txtSuffix.text = suffix; 

        for(int i = 0; i < _listUpgradeStars.Count; i++)
        {
            _listUpgradeStars[i].ShowStar(curGunData); 
        }
        for(int i = 0; i < _listPrepertyInfo.Count; i++)
        {
            _listPrepertyInfo[i].ShowNextGunLvInfo(curGunData);
        }

        // Both costs are looked up by the gun's current level; for example GunLv 2 passes 2 to
        // GetMoneyCost and to GetFragmentItemCost.
        int moneyNeed = gunContent.UpgradeCost.GetMoneyCost(curGunData.GunLv);
        int gunFragmentNeed = gunContent.UpgradeCost.GetFragmentItemCost(curGunData.GunLv);

        _txtInfo.text = LanguageManager.Instance.GetValueToFormat(1008002, new string[]{
            moneyNeed.ToString(), gunFragmentNeed.ToString() 
        }); 
    }

    private void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private class UpgradeStar
    {
        private const string ANIM_NAME = "UI_LevelStar_Twinkle"; 

        private Transform _root; 

        private Animation _anim;
        private Image _imgStar;

        private int _lv;

        public UpgradeStar(Transform root, int lv)
        {
            _root = root;
            _lv = lv;

            Init();
        }

        private void Init()
        {
            _anim = _root.GetComponent<Animation>();
            _imgStar = _root.GetComponent<Image>();
        }

        public void ShowStar(GunData curGunData)
        { 
            // Example with GunLv 2 and five stars: stars 1 and 2 are white and still, star 3 is
            // white and twinkles as the next level, and stars 4 and 5 are black.
            if (curGunData.GunLv >= _lv)
            {
                _imgStar.color = Color.white; 
                // Stopping here ends a twinkle left over from an earlier refresh once that level
                // has been reached.
                _anim.Stop(); 
            }
            else if (curGunData.GunLv + 1 == _lv)
            {
                _imgStar.color = Color.white; 
                _anim.Play(ANIM_NAME);
            }
            else
            {
                _anim.Stop(); 
                _imgStar.color = Color.black; 
            }
        } 
         
    }
}
