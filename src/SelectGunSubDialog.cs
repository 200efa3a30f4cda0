/*
 * Level-setup panel with a drop-down of the guns a chosen level allows. AfterShow caches the
 * content of each unlocked gun. ShowInfoByLevel filters those guns by the level's gun-type
 * restriction, then picks the equipped gun if it is allowed, or else the first allowed gun in sort
 * order. It then rebuilds the drop-down items. Every selection is written straight to save data as
 * the equipped gun, and _canSupport records whether a usable gun exists and gates opening the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectGunSubDialog : BaseSubDialog
{
    public enum GunListState
    {
        Open,
        Close
    }

    MultiImageButton _btnSelect;
    Text _txtNoGun;
    Text _txtName;
    Text _txtSufix;
    Image _imgIcon;

    GameObject _stateOpenList;
    GameObject _stateCloseList;

    GameObject _gunSelectList;

    Transform _gunSelecComContent;
    GameObject _stateEnable;
    GameObject _stateUnEnable;

    int _curSelectGunId;
    GunListState _gunListState;
    /// <summary>
    /// Compared by reference in ShowInfoByLevel and cleared on show and hide, so a level is
    /// processed again after the panel reopens.
    /// </summary>
    LevelContent _curLevelContent;
    bool _canSupport;

    List<GunContent> _listUnlockGunContent = new List<GunContent>();
    List<GunData> _listSupportGunDatas = new List<GunData>();
    List<GunSelectItemComponet> _listGunSelectCom = new List<GunSelectItemComponet>();

    public bool CanSupport
    {
        get { return _canSupport; }
    }

    public override void BindSubDialog(GameObject panelGo)
    {
        base.BindSubDialog(panelGo);
    }

    public override void Init()
    {
        base.Init();
        _btnSelect = PanelTran.Find("BtnGunSelect").GetComponent<MultiImageButton>();
        _txtNoGun = PanelTran.Find("BtnGunSelect/StateUnEnable/TxtUnUsed").GetComponent<Text>();
        _txtName = PanelTran.Find("BtnGunSelect/StateEnable/TxtName").GetComponent<Text>();
        _txtSufix = PanelTran.Find("BtnGunSelect/StateEnable/TxtStyle").GetComponent<Text>();
        _imgIcon = PanelTran.Find("BtnGunSelect/StateEnable/ImgItem").GetComponent<Image>();
        _stateOpenList = PanelTran.Find("BtnGunSelect/StateEnable/ImgIconOn").gameObject;
        _stateCloseList = PanelTran.Find("BtnGunSelect/StateEnable/ImgIconOff").gameObject;
        _gunSelectList = PanelTran.Find("GunList").gameObject;
        _gunSelecComContent = PanelTran.Find("GunList/Viewport/Content");
        _stateEnable = PanelTran.Find("BtnGunSelect/StateEnable").gameObject;
        _stateUnEnable = PanelTran.Find("BtnGunSelect/StateUnEnable").gameObject;

        // Registered once in Init, so the header button keeps a single listener across shows.
        _btnSelect.onClick.AddListener(() => { OnBtnClick(_btnSelect); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Without this reset, ShowInfoByLevel would skip a level it had already handled before the
        // panel was hidden.
        _curLevelContent = null;
        _canSupport = false;
        SwitchGunList(GunListState.Close);
        _listUnlockGunContent.Clear();
        // Only unlocked guns are candidates. The cache is rebuilt each show so newly unlocked guns
        // appear.
        List<GunData> listUnlockGunDatas = SaveDataManager.Instance.GetUnlockGunDataList();
        for (int i = 0; i < listUnlockGunDatas.Count; i++)
        {
            _listUnlockGunContent.Add(listUnlockGunDatas[i].GetGunContent());
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _curLevelContent = null;
    }

    public override void RecycleCom()
    {
        base.RecycleCom();
        for (int i = 0; i < _listGunSelectCom.Count; i++)
        {
            _listGunSelectCom[i].Recycle();
        }
        _listGunSelectCom.Clear();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnSelect)
        {
            // With no usable gun the header never opens the list; instead it plays the alternate
            // click sound and shows a fixed inform message.
            if (_canSupport)
            {
                //打开或者关闭
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
                switch (_gunListState)
                {
                    case GunListState.Close:
                        SwitchGunList(GunListState.Open);
                        break;
                    case GunListState.Open:
                        SwitchGunList(GunListState.Close);
                        break;
                }
            }
            else
            {
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                BaseDialog<InformDialog>.Instance.ShowInformOnly("无支持的枪械", false);
            }
        }
    }

    public void ShowInfoByLevel(LevelContent levelContent)
    {
        // The same level object again means nothing to redo, so the current selection and items
        // stay.
        if (_curLevelContent == levelContent)
        {
            return;
        }
        // Collapse first so a list from the previous level is not left open.
        SwitchGunList(GunListState.Close);
        _curLevelContent = levelContent;
        int equipGunId = SaveDataManager.Instance.EquipGunId;
        GunContent gunContent = UtilsTools.FindGunContent(equipGunId);
        // This must run before the fallback below, because TryGetBestSupportGun reads the sorted
        // list it fills.
        RefreshSupportGunList();
        // Example: if a level allows only one gun type and the equipped gun is that type, it stays
        // selected. Otherwise the first allowed unlocked gun by GunSelectSort is selected and
        // equipped.
        if (CheckGunCanSupportInLevel(_curLevelContent, gunContent))
        {
            SetSelectGun(equipGunId);
        }
        else
        {
            int bestSupportGunId;
            if (TryGetBestSupportGun(out bestSupportGunId))
            {
                //推荐友情使用支持的枪械
                SetSelectGun(bestSupportGunId);
            }
            else
            {
                //没有可用枪械
                NoSupportGun();
            }
        }
        // Items are rebuilt after the selection so that OnSelectGunIdChange can mark the chosen
        // one.
        RefreshGunSelectCom();
    }

    public void ChangeSelectGunId(int gunId)
    {
        // Equips the given gun at once and collapses the list.
        SetSelectGun(gunId);
        SwitchGunList(GunListState.Close);
    }

    void RefreshGunSelectCom()
    {
        // The previous level's items are recycled before one item is created per allowed gun.
        RecycleCom();
        for (int i = 0; i < _listSupportGunDatas.Count; i++)
        {
            GunSelectItemComponet com = new GunSelectItemComponet(UIComType.GunSelectItem, _gunSelecComContent);
            com.SetVisble(true);
            com.SetCom(_listSupportGunDatas[i].GetGunContent());
            _listGunSelectCom.Add(com);
        }
        OnSelectGunIdChange();
    }

    void OnSelectGunIdChange()
    {
        for (int i = 0; i < _listGunSelectCom.Count; i++)
        {
            _listGunSelectCom[i].OnSelectGunChange(_curSelectGunId);
        }
    }

    void SetSelectGun(int gunId)
    {
        // Selecting also equips the gun in save data, so the choice persists after the panel
        // closes.
        _curSelectGunId = gunId;
        
        //更新装备枪械信息
        SaveDataManager.Instance.EquipGun(_curSelectGunId);

        _canSupport = true;
        ShowCurGunInfo();
    }

    void NoSupportGun()
    {
        _canSupport = false;
        ShowCurGunInfo();
    }

    void ShowCurGunInfo()
    {
        // A usable gun shows its localized name split into prefix and suffix, plus its exhibition
        // icon. Otherwise the empty state is shown. Items are re-highlighted in both cases.
        if (_canSupport)
        {
            GunContent gunContent = UtilsTools.FindGunContent(_curSelectGunId);
            _stateUnEnable.SetActive(false);
            _stateEnable.SetActive(true);
            string prefix;
            string suffix;
            UtilsTools.FormatEquipNameStr(LanguageManager.Instance.GetValue(gunContent.NameId), out prefix, out suffix);
            _txtName.text = prefix;
            _txtSufix.text = suffix;
            _imgIcon.sprite = UtilsTools.LoadSprite(gunContent.ExhibitionIcon);
        }
        else
        {
            NoGunState();
        }
        OnSelectGunIdChange();
    }

    public void NoGunState()
    {
        SwitchGunList(GunListState.Close);
        _stateEnable.SetActive(false);
        _stateUnEnable.SetActive(true);
        _txtNoGun.text = LanguageManager.Instance.GetValue(1010011);
    }

    void SwitchGunList(GunListState state)
    {
        if (_gunListState != state)
        {
            _gunListState = state;
        }
        // The switch uses the stored state, so calling it with the current state re-applies that
        // look. AfterShow and ShowInfoByLevel use this to force the collapsed view.
        switch (_gunListState)
        {
            case GunListState.Close:
                CloseGunList();
                break;
            case GunListState.Open:
                OpenGunList();
                break;
        }
    }

    void CloseGunList()
    {
        _gunSelectList.SetActive(false);
        // While collapsed, the object held in _stateOpenList is the visible one; opening swaps the
        // two.
        _stateCloseList.SetActive(false);
        _stateOpenList.SetActive(true);
    }

    void OpenGunList()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.RefreshPage);
        _gunSelectList.SetActive(true);
        _stateCloseList.SetActive(true);
        _stateOpenList.SetActive(false);
    }

    bool CheckGunCanSupportInLevel(LevelContent levelContent, GunContent gunContent)
    {
        // With no restriction every gun passes. With one, the gun's type must appear in the
        // level's allowed type list, otherwise the result is false.
        if (levelContent.GunAstrictConfig.HaveAstrict)
        {
            List<GunType> astrictGuneTypes = levelContent.GunAstrictConfig.ListGunType;
            for (int i = 0; i < levelContent.GunAstrictConfig.ListGunType.Count; i++)
            {
                if (astrictGuneTypes[i] == gunContent.GunType)
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    void RefreshSupportGunList()
    {
        _listSupportGunDatas.Clear();
        for (int i = 0; i < _listUnlockGunContent.Count; i++)
        {
            if (CheckGunCanSupportInLevel(_curLevelContent, _listUnlockGunContent[i]))
            {
                // GunData is stored rather than content because GunSelectSort and
                // TryGetBestSupportGun work on the saved gun data.
                _listSupportGunDatas.Add(SaveDataManager.Instance.FindGunData(_listUnlockGunContent[i].Id));
            }
        }
        _listSupportGunDatas.Sort(new GunData.GunSelectSort());
    }
    
    bool TryGetBestSupportGun(out int gunId)
    {
        // gunId stays 0 when no gun is allowed, so callers must check the return value rather than
        // the id.
        gunId = 0;
        if (_listSupportGunDatas.Count > 0)
        {
            gunId = _listSupportGunDatas[0].GunId;
            return true;
        }
        return false;
    }
}
