/*
 * Draws one card of the random store. Init resolves the child widgets and wires the buy button
 * once. SetCom binds a store entry, looks up its store content and item content by id, and redraws
 * the card. The redraw uses the normal layout for loot boxes and plain items and the parts layout
 * for fragments. Both layouts show the price and either the buy button or a purchased badge. A
 * click checks the player's money. If there is enough, it opens a confirmation dialog whose
 * callback buys the item and redraws the card. Otherwise it opens a not-enough-money tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCardItemComponet : BaseComponet
{
    public StoreCardItemComponet(UIComType type, Transform father) 
        :base( type,  father)
    {
    }

    private GameObject _typePartsItem;
    private GameObject _typeNormalItem;
    private Text _txtPartsName;
    private Text _txtPartsSuffix;
    private Image _imgPartsIcon;
    private Text _txtPartsCount;
    private Text _txtPartsType;
    private Text _txtNormalCountInfo;
    private Image _imgNoemalIcon;
    private MultiImageButton _btnBuy;
    private Text _txtCostMoney;
    private GameObject _statePurchased;
    private RandomStoreItemData _data;
    private RandomStoreContent _content;
    private ItemContent _itemContent;


    public override void Init()
    {
        base.Init();
        _typePartsItem = ComTran.Find("Content/ItemType/StorePartsComponet").gameObject;
        _typeNormalItem = ComTran.Find("Content/ItemType/LootBoxesComponet").gameObject;
        _txtPartsName = ComTran.Find("Content/ItemType/StorePartsComponet/TxtName").GetComponent<Text>();
        _txtPartsSuffix = ComTran.Find("Content/ItemType/StorePartsComponet/TxtName/TxtStyle").GetComponent<Text>();
        _imgPartsIcon = ComTran.Find("Content/ItemType/StorePartsComponet/ImgContent/ImgItem").GetComponent<Image>();
        _txtPartsCount = ComTran.Find("Content/ItemType/StorePartsComponet/ItemInfo/TxtParts").GetComponent<Text>();
        _txtPartsType = ComTran.Find("Content/ItemType/StorePartsComponet/TxtType").GetComponent<Text>();
        _txtNormalCountInfo = ComTran.Find("Content/ItemType/LootBoxesComponet/TxtType").GetComponent<Text>();
        _imgNoemalIcon = ComTran.Find("Content/ItemType/LootBoxesComponet/ImgIcon").GetComponent<Image>();
        _btnBuy = ComTran.Find("Content/BtnStore").GetComponent<MultiImageButton>();
        _txtCostMoney = ComTran.Find("Content/BtnStore/TxtValue").GetComponent<Text>();
        _statePurchased = ComTran.Find("Content/StatePurchased").gameObject;
        // The listener is attached once here, not in SetCom, so rebinding a card to new data keeps
        // the same single handler.
        _btnBuy.onClick.RemoveAllListeners();
        _btnBuy.onClick.AddListener(this.OnBtnClick);
    }


    public void SetCom(RandomStoreItemData randomStoreItemData)
    {
        _data = randomStoreItemData;
        // Both lookups must succeed before ShowInfo, which reads fields of _content and
        // _itemContent.
        _content = UtilsTools.FindRandomStoreContent(randomStoreItemData.ContentId);
        _itemContent = UtilsTools.FindItemContent(_content.ItemId);
        ShowInfo();
    }



    private void ShowInfo()
    {
        // LootBox and Normal share the normal layout and Fragment uses the parts layout; any other
        // type changes nothing and leaves the card as last drawn.
        switch (_itemContent.ItemType)
        {
        case ItemType.LootBox:
            ShowNormalItemInfo();
            break;
        case ItemType.Normal:
            ShowNormalItemInfo();
            break;
        case ItemType.Fragment:
            ShowPartsItemInfo();
            break;
        }
    }

    private void ShowNormalItemInfo()
    {
        _typeNormalItem.SetActive(true);
        _typePartsItem.SetActive(false);
        string normalName = LanguageManager.Instance.GetValue(_itemContent.NameId);
        // Format text 1011009 receives the localized name and the count; for example, a Count of 3
        // is passed as the string "3".
        _txtNormalCountInfo.text = LanguageManager.Instance.GetValueToFormat(1011009, normalName, _content.Count.ToString());
        _imgNoemalIcon.sprite = UtilsTools.LoadSprite(_itemContent.IconPath);
        _txtCostMoney.text = _content.CostMoney.ToString();
        // A purchased entry swaps the buy button for the purchased badge.
        if(_data.Purchased)
        {
            _statePurchased.SetActive(true);
            _btnBuy.gameObject.SetActive(false);
        }
        else
        {
            _statePurchased.SetActive(false);
            _btnBuy.gameObject.SetActive(true);
        }
    }

    private void ShowPartsItemInfo()
    {
        _typeNormalItem.SetActive(false);
        _typePartsItem.SetActive(true);
        string name;
        string suffix;
        UtilsTools.FormatEquipNameStr(LanguageManager.Instance.GetValue(_itemContent.NameId), out name, out suffix);
        _txtPartsName.text = name;
        _txtPartsSuffix.text = suffix;
        // The fragment count goes through its own format text, again passed as a string.
        _txtPartsCount.text = LanguageManager.Instance.GetValueToFormat(1011010, _content.Count.ToString());
        _imgPartsIcon.sprite = UtilsTools.LoadSprite(_itemContent.IconPath);
        // A subtype not listed here leaves the previous type label unchanged.
        switch (_itemContent.SubType)
        {
        case ItemSubType.GunFragment:
            _txtPartsType.text = LanguageManager.Instance.GetValue(1011011);
            break;
        case ItemSubType.MuzzlePartsFragment:
            _txtPartsType.text = LanguageManager.Instance.GetValue(1011013);
            break;
        case ItemSubType.SightFragment:
            _txtPartsType.text = LanguageManager.Instance.GetValue(1011012);
            break;
        }
        _txtCostMoney.text = _content.CostMoney.ToString();
        if(_data.Purchased)
        {
            _statePurchased.SetActive(true);
            _btnBuy.gameObject.SetActive(false);
        }
        else
        {
            _statePurchased.SetActive(false);
            _btnBuy.gameObject.SetActive(true);
        }
    }


    private void OnBtnClick()
    {
        // Money equal to the cost is enough: with 100 money and a cost of 100, the confirmation
        // opens.
        if(SaveDataManager.Instance.Money >= _content.CostMoney)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1, 0f);
            BaseDialog<BuyItemCheckDialog>.Instance.MakeSureBuy(_content,
                ()=>
                {
                    UISounds.Instance.PlaySound(UISounds.UISoundType.BuySuccess, 0f);
                    SaveDataManager.Instance.BuyRandomStoreItem(_data);   
                    ShowInfo();
                    BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1011015), false);
                }, null);
        }
        else
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2, 0f);
            // When money is short, a different click sound plays and the not-enough tip opens
            // instead of the confirmation.
            BaseDialog<NotEnoughTipsDialog>.Instance.ShowMoneyNotEnough();
        }
    }
}
