/*
 * Draws one muzzle-attachment card in a gun's attachment list. InitSetCom binds the part and the
 * gun, redraws the card and routes clicks to RoomDialog's preview. ShowInfo rebuilds the card from
 * the save data. It resets the overlays and then shows the unavailable, equipped and lock overlays
 * as the flags require. The name is split into a main part and a suffix. A locked part shows its
 * fragment count and one of two unlock icons. An unlocked part shows a localized type label.
 * OnPreviewChange moves the selection highlight to the card whose part is being previewed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuzzlePartsItemComponet : BaseComponet
{
    public MuzzlePartsItemComponet(UIComType type, Transform father)
        : base( type,  father)
    {
        // Children are looked up in the constructor rather than in Init, so ComTran must already
        // be set by the base constructor.
        _btn = ComTran.GetComponent<MultiImageButton>();
        _imgIcon = ComTran.Find("ImgContent/ImgItem").GetComponent<Image>();
        _txtName = ComTran.Find("TxtName").GetComponent<Text>();
        _txtSuffix = ComTran.Find("TxtName/TxtStyle").GetComponent<Text>();
        _txtParts = ComTran.Find("TxtParts").GetComponent<Text>();
        _txtType = ComTran.Find("TxtType").GetComponent<Text>();
        // _stateLock refers to the StateUnlocked child and is turned on only while the part is
        // locked.
        _stateLock = ComTran.Find("StateUnlocked").gameObject;
        _canUnlockTips = ComTran.Find("StateUnlocked/ImgIconOn").gameObject;
        _dontUnlockTips = ComTran.Find("StateUnlocked/ImgIconOff").gameObject;
        _stateSelect = ComTran.Find("UISelect").gameObject;
        _stateUnavailable = ComTran.Find("StateUnavailable").gameObject;
        _txtUnavailable = ComTran.Find("StateUnavailable/TxtUnavailable").GetComponent<Text>();
        _stateEquiped = ComTran.Find("StateEquiped").gameObject;
    }

    private MultiImageButton _btn;
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtSuffix;
    private Text _txtParts;
    private Text _txtType;
    private GameObject _stateLock;
    private GameObject _canUnlockTips;
    private GameObject _dontUnlockTips;
    private GameObject _stateUnavailable;
    private Text _txtUnavailable;
    private GameObject _stateEquiped;
    private GameObject _stateSelect;
    private MuzzlePartsData _data;
    private GunData _gunData;

    public void InitSetCom(MuzzlePartsData muzzlePartsData, GunData gunData)
    {
        _gunData = gunData;
        _data = muzzlePartsData;
        ShowInfo();
        // Clearing first keeps one click handler when the card is bound again to other data.
        _btn.onClick.RemoveAllListeners();
        _btn.onClick.AddListener(this.OnBtnClick);
    }


    public void ShowInfo()
    {
        // Overlays are reset first, so each redraw turns on only the overlays the current flags
        // call for.
        _txtParts.color = Color.white;
        _stateLock.gameObject.SetActive(false);
        _stateEquiped.gameObject.SetActive(false);
        // The unavailable overlay appears only for an unlocked part on a gun that cannot take
        // muzzle parts; a locked part shows the lock overlay instead.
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
        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(_data.MuzzlePartsId);
        // The count shown for a locked part is the saved quantity of this part's fragment item.
        ItemData itemData = SaveDataManager.Instance.FindItemData(muzzlePartsContent.FragmentItemId);
        ItemContent itemContent = UtilsTools.FindItemContent(itemData.ItemId);
        string itemNameStr = LanguageManager.Instance.GetValue(itemContent.NameId);
        string name;
        string suffix;
        // Splits the localized item name into a main name and a suffix for the two text fields.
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
            // A type not listed here leaves the previous label text in place.
            switch (muzzlePartsContent.MuzzlePartsType)
            {
            case MuzzlePartsType.Compensator:
                _txtType.text = LanguageManager.Instance.GetValue(1007035);
                break;
            case MuzzlePartsType.FlashHider:
                _txtType.text = LanguageManager.Instance.GetValue(1007034);
                break;
            case MuzzlePartsType.Silencer:
                _txtType.text = LanguageManager.Instance.GetValue(1007033);
                break;
            }
        }
    }

    public void RefreshInfo()
    {
        ShowInfo();
    }


    public void OnPreviewChange(int previewId)
    {
        // Only the card whose part id matches RoomDialog's preview id shows the highlight.
        if(previewId == _data.MuzzlePartsId)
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
        BaseDialog<RoomDialog>.Instance.PreviewMuzzleParts(_data.MuzzlePartsId);
    }


    private bool IsAvailable
    {
        get
        {
            return _gunData.CanEquipMuzzleParts;
        }
    }
}
