/*
 * Asks the player to confirm a purchase from the random store. MakeSureBuy shows the dialog,
 * stores the caller's yes and no callbacks, subscribes to RandomStoreDialog's goods-refresh event
 * and fills the item panel through ShowInfo. Either button runs its stored callback and then
 * starts the out animation, whose end event, registered in Init, calls Hide. AfterHide then drops
 * the refresh subscription. If the store refreshes while the dialog is open, OnGoodsChange shows a
 * notice, clears both callbacks and closes without running them.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemCheckDialog : BaseDialog<BuyItemCheckDialog>
{
    /// <summary>
    /// These names must match clips on the panel's Animation component. The out clip also carries
    /// the event that hides the dialog.
    /// </summary>
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";
    

    /// <summary>
    /// Set by each MakeSureBuy call, replacing earlier values, and cleared by OnGoodsChange. A null
    /// handler means its button only closes the dialog.
    /// </summary>
    private OnBtnClickHandle _onBtnYesHandle;
    private OnBtnClickHandle _onBtnNoHnadle;
    private OnValueChangeEventHandle _onGoodsChange;

    /// <summary>
    /// These are two alternative layouts. ShowNormalItemInfo and ShowPartsItemInfo each activate
    /// one and deactivate the other.
    /// </summary>
    private GameObject _typePartsItem;
    private GameObject _typeNormalItem;

    private Text _txtTitle;
    private Text _txtDes;

    private Text _txtPartsName;
    private Text _txtPartsSuffix;
    private Image _imgPartsIcon;
    private Text _txtPartsCount;
    private Text _txtPartsType;

    private Text _txtNormalCountInfo;
    private Image _imgNoemalIcon;

    private MultiImageButton _btnYes;
    private Text _txtBtnYes;
    private MultiImageButton _btnClose;

    private Animation _anim;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();

        _typePartsItem = PanelTran.Find("Window/Content/ItemInfo/StorePartsComponet").gameObject;
        _typeNormalItem = PanelTran.Find("Window/Content/ItemInfo/LootBoxesComponet").gameObject;

        _txtPartsName = PanelTran.Find("Window/Content/ItemInfo/StorePartsComponet/TxtName").GetComponent<Text>();
        _txtPartsSuffix = PanelTran.Find("Window/Content/ItemInfo/StorePartsComponet/TxtName/TxtStyle").GetComponent<Text>();
        _imgPartsIcon = PanelTran.Find("Window/Content/ItemInfo/StorePartsComponet/ImgContent/ImgItem").GetComponent<Image>();
        _txtPartsCount = PanelTran.Find("Window/Content/ItemInfo/StorePartsComponet/ItemInfo/TxtParts").GetComponent<Text>();
        _txtPartsType = PanelTran.Find("Window/Content/ItemInfo/StorePartsComponet/TxtType").GetComponent<Text>();

        _txtNormalCountInfo = PanelTran.Find("Window/Content/ItemInfo/LootBoxesComponet/TxtType").GetComponent<Text>();
        _imgNoemalIcon = PanelTran.Find("Window/Content/ItemInfo/LootBoxesComponet/ImgIcon").GetComponent<Image>();

        _btnYes = PanelTran.Find("Window/BtnBuy").GetComponent<MultiImageButton>();
        _txtBtnYes = PanelTran.Find("Window/BtnBuy/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnYes.onClick.AddListener(delegate() { this.OnBtnClick(_btnYes); });
        _btnClose.onClick.AddListener(delegate() { this.OnBtnClick(_btnClose); });

        // The event at time 1f of the out clip calls Hide. Closing through HideByAnim therefore
        // only finishes when the clip reaches that point.
        AnimationEventLoader anim_load = AnimationEventLoader.BuildBind(_anim, true);
        anim_load.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, this.Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stopping the clip on hide keeps a half-played in or out animation from continuing on the
        // hidden canvas.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        UISounds.Instance.PlaySound(UISounds.UISoundType.RefreshPage);
        _txtTitle.text = LanguageManager.Instance.GetValue(1014005);
        _txtBtnYes.text = LanguageManager.Instance.GetValue(1014007);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        // This pairs with the subscription in MakeSureBuy, so a store refresh after the dialog has
        // closed no longer reaches OnGoodsChange.
        BaseDialog<RandomStoreDialog>.Instance.OnGoodsRefreshEvent -= this.OnGoodsChange;
    }

    public void MakeSureBuy(RandomStoreContent content, OnBtnClickHandle yesHandle = null, OnBtnClickHandle noHandle = null)
    {

        // Show is skipped when the dialog is already visible. A second call while it is open just
        // replaces the callbacks and the item info.
        if (!IsVisble)
        {
            Show();
        }

        // Removing before adding leaves exactly one subscription, even when MakeSureBuy is called
        // repeatedly without a hide in between. Removing a handler that is not subscribed does
        // nothing.
        BaseDialog<RandomStoreDialog>.Instance.OnGoodsRefreshEvent -= this.OnGoodsChange;
        BaseDialog<RandomStoreDialog>.Instance.OnGoodsRefreshEvent += this.OnGoodsChange;

        _onBtnYesHandle = yesHandle;
        _onBtnNoHnadle = noHandle;

        ShowInfo(content);
    }

    //订阅了两个按钮的回调函数，如果按钮调用的话，会将引用清除
    //如果别的UI，调用了购买界面的回调刷新购买按钮计数，引用会被清除
    private void OnGoodsChange()
    {
        BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1014008), false);
        // The callbacks are cleared before HideByAnim, so neither the yes nor the no handler runs
        // for the offer that was on screen before the refresh.
        _onBtnYesHandle = null;
        _onBtnNoHnadle = null;
        HideByAnim();
    }

    private void ShowInfo(RandomStoreContent content)
    {
        // The name, icon, type and sub-type all come from the ItemContent looked up by the store
        // entry's ItemId.
        ItemContent icontent = UtilsTools.FindItemContent(content.ItemId);
        // An item type other than LootBox, Normal or Fragment matches no case. Both layouts then
        // stay as the previous call left them, while the price line below is still updated.
        switch (icontent.ItemType)
        {
            case ItemType.LootBox:
            case ItemType.Normal:
                ShowNormalItemInfo(icontent, content.Count);
                break;
            case ItemType.Fragment:
                ShowPartsItemInfo(icontent, content.Count);
                break;
        }

        // The price is the single format argument. For example, a CostMoney of 50 is passed as
        // "50".
        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1014006, new string[] { content.CostMoney.ToString() });
    }

    private void ShowNormalItemInfo(ItemContent itemContent, int count)
    {
        _typeNormalItem.SetActive(true);
        _typePartsItem.SetActive(false);

        string itemName = LanguageManager.Instance.GetValue(itemContent.NameId);
        // The localized name and the count are two format arguments, in that order; a count of 3
        // is passed as "3".
        _txtNormalCountInfo.text = LanguageManager.Instance.GetValueToFormat(1011009, new string[] { itemName, count.ToString() });
        _imgNoemalIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
    }

    private void ShowPartsItemInfo(ItemContent itemContent, int count)
    {
        _typeNormalItem.SetActive(false);
        _typePartsItem.SetActive(true);

        string nameStr, suffixStr;
        // FormatEquipNameStr splits the localized name into a main part and a suffix, which are
        // shown in separate labels.
        UtilsTools.FormatEquipNameStr(LanguageManager.Instance.GetValue(itemContent.NameId), out nameStr, out suffixStr);
        _txtPartsName.text = nameStr;
        _txtPartsSuffix.text = suffixStr;

        _txtPartsCount.text = LanguageManager.Instance.GetValueToFormat(1014001, new string[] { count.ToString() });

        _imgPartsIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        // A sub-type other than these three leaves the type label with whatever text it held
        // before.
        switch (itemContent.SubType)
        {
            case ItemSubType.GunFragment:
                _txtPartsType.text = LanguageManager.Instance.GetValue(1014002);
                break;
            case ItemSubType.MuzzlePartsFragment:
                _txtPartsType.text = LanguageManager.Instance.GetValue(1014004);
                break;
            case ItemSubType.SightFragment:
                _txtPartsType.text = LanguageManager.Instance.GetValue(1014003);
                break;
        }
    }

    private void HideByAnim()
    {
        // This does not hide the dialog itself. Hide runs from the clip event registered in Init
        // when the out animation reaches it.
        _anim.Play(ANIM_NAME_OUT);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        // The yes callback runs before the out animation starts, so it has finished before Hide
        // and AfterHide run.
        if (btn == _btnYes)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            if (_onBtnYesHandle != null)
            {
                _onBtnYesHandle();
            }

            //刷新Store回调，会将引用清掉
            HideByAnim();
        }
        else if (btn == _btnClose)
        {
            // Close runs the no callback if one is set, then animates out the same way as the yes
            // branch.
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
            if (_onBtnNoHnadle != null)
            {
                _onBtnNoHnadle();
            }
            HideByAnim();
        }
    }
}
