/*
 * One entry in a gun-selection list: SetCom stores a gun table entry and shows its split name and
 * display icon and binds the click. A click plays a sound and passes the gun id to the
 * select-level dialog's gun sub-dialog, while OnSelectGunChange shows the selection mark only on
 * the entry whose id matches. Init must run before SetCom.
 */
using UnityEngine;

public class GunSelectItemComponet : BaseComponet
{
    private UnityEngine.UI.Text _txtName;
    private UnityEngine.UI.Text _txtSuffix;
    private UnityEngine.UI.Image _imgIcon;
    private MultiImageButton _btnSelect;
    private GameObject _stateSelect;

    private GunContent _data = null;

    public GunSelectItemComponet(UIComType type, Transform father) : base(type, father)
    {
    }

    public override void Init()
    {
        base.Init();
        this._txtName = this.ComTran.Find("TxtName").GetComponent<UnityEngine.UI.Text>();
        this._txtSuffix = this.ComTran.Find("TxtStyle").GetComponent<UnityEngine.UI.Text>();
        this._imgIcon = this.ComTran.Find("ImgItem").GetComponent<UnityEngine.UI.Image>();
        this._stateSelect = this.ComTran.Find("StateSelect").gameObject;
        this._btnSelect = this.ComTran.GetComponent<MultiImageButton>();
    }

    public void SetCom(GunContent gunContent)
    {
        this._data = gunContent;
        ShowInfo();
    }

    private void ShowInfo()
    {
        string nameStr, suffixStr;
        UtilsTools.FormatEquipNameStr(LanguageManager.Instance.GetValue(this._data.NameId), out nameStr,
            out suffixStr);
        this._txtName.text = nameStr;
        this._txtSuffix.text = suffixStr;

        // Clearing before adding leaves exactly one click handler however often SetCom is called.
        this._btnSelect.onClick.RemoveAllListeners();
        this._btnSelect.onClick.AddListener(this.OnBtnClick);

        this._imgIcon.sprite = UtilsTools.LoadSprite(this._data.ExhibitionIcon);
    }

    private void OnBtnClick()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.SelectGun);
        // Only reports the id; the mark itself changes when OnSelectGunChange is called on the
        // entries.
        BaseDialog<SelectLevelDialog>.Instance.SelectGunSubDialog.ChangeSelectGunId(this._data.Id);
    }

    public void OnSelectGunChange(int curSelectGunId)
    {
        if (this._data.Id == curSelectGunId)
        {
            this._stateSelect.SetActive(true);
        }
        else
        {
            this._stateSelect.SetActive(false);
        }
    }
}
