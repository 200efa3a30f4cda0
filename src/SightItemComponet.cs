/*
 * Draws one sight card in a gun's sight list. Init resolves the child widgets. InitSetCom binds
 * the sight and the gun, redraws the card and routes clicks to RoomDialog's sight preview.
 * ShowInfo rebuilds the card each time. It shows the unavailable, equipped and lock overlays from
 * the save flags, the split name, and either the fragment count with an unlock icon or a
 * focus-type label. OnPreviewChange highlights the card whose sight is being previewed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SightItemComponet : BaseComponet
{
    public SightItemComponet(UIComType type, Transform father)
        : base( type,  father)
    {
    }


    private MultiImageButton _btn;
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtSuffix;
    private Text _txtParts;
    private Text _txtType;
    private GameObject _stateLock;
    private GameObject _stateUnavailable;
    private GameObject _canUnlockTips;
    private GameObject _dontUnlockTips;
    private Text _txtUnavailable;
    private GameObject _stateSelect;
    private GameObject _stateEquiped;
    private SightData _data;
    private GunData _gunData;

    public override void Init()
    {
        base.Init();
        // Children are resolved here, so Init must run before InitSetCom or ShowInfo.
        _btn = ComTran.GetComponent<MultiImageButton>();
        _imgIcon = ComTran.Find("ImgContent/ImgItem").GetComponent<Image>();
        _txtName = ComTran.Find("TxtName").GetComponent<Text>();
        _txtSuffix = ComTran.Find("TxtName/TxtStyle").GetComponent<Text>();
        _txtParts = ComTran.Find("TxtParts").GetComponent<Text>();
        _txtType = ComTran.Find("TxtType").GetComponent<Text>();
        // _stateLock refers to the StateUnlocked child and is turned on only while the sight is
        // locked.
        _stateLock = ComTran.Find("StateUnlocked").gameObject;
        _canUnlockTips = ComTran.Find("StateUnlocked/ImgIconOn").gameObject;
        _dontUnlockTips = ComTran.Find("StateUnlocked/ImgIconOff").gameObject;
        _stateSelect = ComTran.Find("UISelect").gameObject;
        _stateUnavailable = ComTran.Find("StateUnavailable").gameObject;
        _txtUnavailable = ComTran.Find("StateUnavailable/TxtUnavailable").GetComponent<Text>();
        _stateEquiped = ComTran.Find("StateEquiped").gameObject;
    }

    public void InitSetCom(SightData sightData, GunData gunData)
    {
        _gunData = gunData;
        _data = sightData;
        ShowInfo();
        // Clearing first keeps one click handler when the card is bound to different data.
        _btn.onClick.RemoveAllListeners();
        _btn.onClick.AddListener(this.OnBtnClick);
    }


    public void ShowInfo()
    {
        // Overlays are reset before the checks, so a redraw after a state change only keeps what
        // the current flags turn on.
        _txtParts.color = Color.white;
        _stateLock.gameObject.SetActive(false);
        _stateEquiped.gameObject.SetActive(false);
        // The unavailable overlay appears only for an unlocked sight on a gun that cannot take
        // sights; a locked sight shows the lock overlay instead.
        if(IsAvailable)
        {
            _stateUnavailable.gameObject.SetActive(false);
        }
        else
        {
            if(_data.Unlock)
            {
                _stateUnavailable.gameObject.SetActive(true);
                _txtUnavailable.text = LanguageManager.Instance.GetValue(1007027);
            }
            else
            {
                _stateUnavailable.gameObject.SetActive(false);
            }
        }
        if(_data.CheckEquiped(_gunData))
        {
            _stateEquiped.SetActive(true);
        }
        SightingContent sightingContent = UtilsTools.FindSightingContent(_data.SightId);
        // A locked sight displays how many of its fragment item are saved.
        ItemData itemData = SaveDataManager.Instance.FindItemData(sightingContent.FragmentItemId);
        ItemContent itemContent = UtilsTools.FindItemContent(itemData.ItemId);
        string itemNameStr = LanguageManager.Instance.GetValue(itemContent.NameId);
        string name;
        string suffix;
        UtilsTools.FormatEquipNameStr(itemNameStr, out name, out suffix);
        _txtName.text = name;
        _txtSuffix.text = suffix;
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        if(!_data.Unlock)
        {
            _txtParts.gameObject.SetActive(true);
            _txtType.gameObject.SetActive(false);
            _txtParts.text = itemData.Count.ToString();
            _stateLock.gameObject.SetActive(true);
            // CanUnlock decides which of the two lock icons is visible.
            if(_data.CanUnlock)
            {
                _canUnlockTips.SetActive(true);
                _dontUnlockTips.SetActive(false);
            }
            else
            {
                _canUnlockTips.SetActive(false);
                _dontUnlockTips.SetActive(true);
            }
        }
        else
        {
            _txtParts.gameObject.SetActive(false);
            _txtType.gameObject.SetActive(true);
            // Unlocked sights show one label text for fixed-focus sights and another for all
            // others.
            if(sightingContent.IsFixedFocus)
            {
                _txtType.text = LanguageManager.Instance.GetValue(1007031);
            }
            else
            {
                _txtType.text = LanguageManager.Instance.GetValue(1007032);
            }
        }
    }


    public void RefreshInfo()
    {
        ShowInfo();
    }


    public void OnPreviewChange(int previewSightId)
    {
        // Only the card whose sight id matches the preview id shows the highlight.
        if(previewSightId == _data.SightId)
        {
            _stateSelect.gameObject.SetActive(true);
        }
        else
        {
            _stateSelect.gameObject.SetActive(false);
        }
    }


    private void OnBtnClick()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick3, 0f);
        // Clicking asks RoomDialog to preview this sight by its id.
        BaseDialog<RoomDialog>.Instance.PreviewSight(_data.SightId);
    }


    private bool IsAvailable
    {
        get
        {
            return _gunData.CanEquipSight;
        }
    }
}
