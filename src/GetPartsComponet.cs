/*
 * Drives one reward card: Init caches the card's child widgets and ties sounds and a follow-up
 * clip to points on the entry animation, SetCom fills the widgets from an item id and count, and
 * ActiveShow and Hide start or stop the card. Init must run before the other methods, since they
 * all use the cached references. When the entry clip reaches its last event, the card switches to
 * the standby clip.
 */
using UnityEngine;

public class GetPartsComponet : BaseComponet
{
    const string ANIM_NAME_IN = "UI_ItemComponet_In";
    const string ANIM_NAME_STANDBY = "UI_ItemComponet_Standby";

    private Animation _anim;
    private UnityEngine.UI.Image _imgIcon;
    private UnityEngine.UI.Text _txtName;
    private UnityEngine.UI.Text _txtSuffix;
    private UnityEngine.UI.Text _txtItemNum;
    private UnityEngine.UI.Text _txtCurrencyNum;
    private UnityEngine.UI.Text _txtType;
    private GameObject _itemInfo;
    private GameObject _currencyInfo;

    public GetPartsComponet(UIComType type, Transform father) : base(type, father)
    {
    }

    public override void Init()
    {
        base.Init();
        this._anim = this.ComTran.GetComponent<Animation>();
        this._imgIcon = this.ComTran.Find("Content/ImgContent/ImgItem").GetComponent<UnityEngine.UI.Image>();
        this._txtName = this.ComTran.Find("Content/NameInfo/TxtName").GetComponent<UnityEngine.UI.Text>();
        this._txtSuffix = this.ComTran.Find("Content/NameInfo/TxtStyle").GetComponent<UnityEngine.UI.Text>();
        this._txtItemNum = this.ComTran.Find("Content/ItemInfo/TxtParts").GetComponent<UnityEngine.UI.Text>();
        this._txtType = this.ComTran.Find("Content/TxtType").GetComponent<UnityEngine.UI.Text>();
        this._txtCurrencyNum = this.ComTran.Find("Content/CurrencyInfo/TxtParts").GetComponent<UnityEngine.UI.Text>();
        this._itemInfo = this.ComTran.Find("Content/ItemInfo").gameObject;
        this._currencyInfo = this.ComTran.Find("Content/CurrencyInfo").gameObject;
        SetVisble(true);

        AnimationEventLoader animLoader = AnimationEventLoader.BuildBind(this._anim, true);
        // Clears events already bound to this animation, so after Init the entry clip carries only
        // the three callbacks added below.
        animLoader.RemoveAllEvent();
        // Events fire at 0.1, 0.75 and 1 on the entry clip: pop-up sound, card-flip sound, then
        // the switch to standby.
        animLoader.AddEvent(this._anim.GetClip(ANIM_NAME_IN), 0.1f, this.OnCardPopUp);
        animLoader.AddEvent(this._anim.GetClip(ANIM_NAME_IN), 0.75f, this.OnCardTurnOver);
        animLoader.AddEvent(this._anim.GetClip(ANIM_NAME_IN), 1f, this.OnAnimInEnd);
    }

    public void SetCom(DropReward dropReward)
    {
        SetCom(dropReward.ItemId, dropReward.Count);
    }

    public void SetCom(int itemId, int count)
    {
        // itemId must resolve to an item entry; its icon, name, sub-type and type drive every
        // widget set below.
        ItemContent itemContent = UtilsTools.FindItemContent(itemId);
        this._imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);

        string name = LanguageManager.Instance.GetValue(itemContent.NameId);
        string nameStr = string.Empty;
        string suffixStr = string.Empty;
        // Splits the localized name into main name and suffix; an empty suffix hides the suffix
        // label rather than showing an empty box.
        UtilsTools.FormatItemNameStr(name, out nameStr, out suffixStr);

        this._txtName.text = nameStr;
        if (suffixStr == string.Empty)
        {
            this._txtSuffix.gameObject.SetActive(false);
        }
        else
        {
            this._txtSuffix.text = suffixStr;
            this._txtSuffix.gameObject.SetActive(true);
        }

        // Both count labels get the same text; the ItemType switch below decides which panel is
        // seen.
        this._txtItemNum.text = LanguageManager.Instance.GetValueToFormat(1006004, new string[] {count.ToString()});
        this._txtCurrencyNum.text = LanguageManager.Instance.GetValueToFormat(1006004, new string[] {count.ToString()});

        // Sub-types not listed here leave the type label with whatever text it had before.
        switch (itemContent.SubType)
        {
            case ItemSubType.None:
                this._txtType.text = LanguageManager.Instance.GetValue(1006007);
                break;
            case ItemSubType.SightFragment:
                this._txtType.text = LanguageManager.Instance.GetValue(1006003);
                break;
            case ItemSubType.MuzzlePartsFragment:
                this._txtType.text = LanguageManager.Instance.GetValue(1006002);
                break;
            case ItemSubType.GunFragment:
                this._txtType.text = LanguageManager.Instance.GetValue(1006001);
                break;
        }

        // Normal items show the currency panel and Fragment items the item panel; any other type
        // leaves both panels as they were.
        switch (itemContent.ItemType)
        {
            case ItemType.Normal:
                this._currencyInfo.SetActive(true);
                this._itemInfo.SetActive(false);
                break;
            case ItemType.Fragment:
                this._currencyInfo.SetActive(false);
                this._itemInfo.SetActive(true);

                break;
        }
    }

    private void OnAnimInEnd()
    {
        this._anim.Play(ANIM_NAME_STANDBY);
    }

    private void OnCardPopUp()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick3);
    }

    private void OnCardTurnOver()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.CardTurnOver);
    }

    public void ActiveShow()
    {
        SetVisble(true);
        // Stopping first rewinds, so the entry clip and its events replay from the start even if
        // it was already playing.
        this._anim.Stop();
        this._anim.Play(ANIM_NAME_IN);
    }

    public void Hide()
    {
        // Stopping also keeps the remaining entry-clip events from firing on a hidden card.
        SetVisble(false);
        this._anim.Stop();
    }
}
