/*
 * Runs the loot box screen, where the player pages through every loot box type from the content
 * table, sees how many of each they own, and opens one. Init runs once: it finds the UI parts,
 * creates the exhibition object that draws the box, and wires the buttons. Each AfterShow gets a
 * temporary RenderTexture, gives it to both the RawImage and the exhibition object, and then fills
 * in the text. AfterHide hands that texture back. _lootBoxIndex and the lazily built ID list are
 * shared by paging, display and opening. Opening only takes the box and grants rewards once the
 * exhibition's open callback fires.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 奖励箱界面
/// </summary>
public class LootBoxDialog : BaseDialog<LootBoxDialog>
{
    /// <summary>
    /// 奖励箱展示预制体的路径
    /// </summary>
    private const string LOOT_BOX_EXHIBITION_PATH = "UIPrefab/OpenLootBoxes";

    #region 数值
    /// <summary>
    /// 入场动画名称
    /// </summary>
    private const string ANIM_NAME_IN = "UI_Room_In";

    /// <summary>
    /// 渲染的贴图与屏幕的比例
    /// </summary>
    private const float RENDER_TEX_RATIO_WITH_SCRREN = 0.6666667f;

    /// <summary>
    /// 渲染纹理的最小宽度
    /// </summary>
    private const int RENDER_TEX_WIDTH_LIMIT = 1280;
    #endregion

    #region 组件
    /// <summary>
    /// 标题
    /// </summary>
    private Text _txtTitle;
    /// <summary>
    /// 提示
    /// </summary>
    private Text _leftTips;
    /// <summary>
    /// 商店按钮
    /// </summary>
    private MultiImageButton _btnStroe;
    /// <summary>
    /// 商店按钮文本
    /// </summary>
    private Text _txtBtnStore;

    /// <summary>
    /// 前往关卡
    /// </summary>
    private MultiImageButton _btnLevel;
    /// <summary>
    /// 前往关卡文本
    /// </summary>
    private Text _txtBtnLevel;

    /// <summary>
    /// 切换至上一个奖励箱
    /// </summary>
    private MultiImageButton _btnLeft;
    /// <summary>
    /// 切换下一个奖励箱
    /// </summary>
    private MultiImageButton _btnRight;

    /// <summary>
    /// 奖励箱数量
    /// </summary>
    private Text _txtCount;
    /// <summary>
    /// 奖励箱名称
    /// </summary>
    private Text _txtBoxName;
    /// <summary>
    /// 提示
    /// </summary>
    private Text _txtBoxInfo;


    /// <summary>
    /// 开启按钮
    /// </summary>
    private MultiImageButton _btnOpen;
    /// <summary>
    /// 开启按钮文本
    /// </summary>
    private Text _txtBtnOpen;

    /// <summary>
    /// 返回菜单
    /// </summary>
    private UiTopMenu _uiTopMenu;

    /// <summary>
    /// Plays the entrance clip in CanvasShowLogic. Init rebuilds its clips through UtilsTools
    /// before the dialog is first shown.
    /// </summary>
    private Animation _anim;


    /// <summary>
    /// 奖励箱展览对象
    /// </summary>
    private LootBoxForExhibition _lootBoxForExhibition;
    /// <summary>
    /// 渲染出奖励箱图像的UI
    /// </summary>
    private RawImage _rawImgLootBox;
    /// <summary>
    /// 渲染正在显示的奖励箱的纹理
    /// </summary>
    private RenderTexture _lootBoxRenderTex;

    /// <summary>
    /// 当正在打开箱子的时候显示的黑幕
    /// </summary>
    private GameObject _openBoxBlock;
    #endregion


    #region 数据 
    /// <summary>
    /// Stays null until ListLootBoxId is first read. After that it is never rebuilt, so the list
    /// and _lootBoxIndex carry over between shows of the dialog.
    /// </summary>
    private List<int> _listLootBoxId;
    /// <summary>
    /// 可显示出来的奖励箱ID列表
    /// </summary>
    public List<int> ListLootBoxId
    {
        get
        {
            // The first read fills the list from the loot box content table and resets
            // _lootBoxIndex to 0. Later reads return the same list.
            if(_listLootBoxId == null)
            {
                InitListLootBoxId();
            }
            return _listLootBoxId;
        }
    }

    
    


    /// <summary>
    /// 当前显示到第几个奖励箱
    /// </summary>
    private int _lootBoxIndex;

    #endregion

    public override void Init()
    {
        base.Init();
        // These Find paths must match the prefab hierarchy. A missing child makes GetComponent
        // fail here, during Init.
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _leftTips = PanelTran.Find("Window/Content/Tips/TxtInfo").GetComponent<Text>();
        _btnStroe = PanelTran.Find("Window/Content/Tips/BtnStore").GetComponent<MultiImageButton>();
        _txtBtnStore = PanelTran.Find("Window/Content/Tips/BtnStore/TxtBth").GetComponent<Text>();
        _btnLevel = PanelTran.Find("Window/Content/Tips/BtnPlay").GetComponent<MultiImageButton>();
        _txtBtnLevel = PanelTran.Find("Window/Content/Tips/BtnPlay/TxtBth").GetComponent<Text>();
        _btnLeft = PanelTran.Find("Window/Content/BthPagingL").GetComponent<MultiImageButton>();
        _btnRight = PanelTran.Find("Window/Content/BthPagingR").GetComponent<MultiImageButton>();
        _txtCount = PanelTran.Find("Window/Content/Content/TxtNumber").GetComponent<Text>();
        _txtBoxName = PanelTran.Find("Window/Content/Content/TxtName").GetComponent<Text>();
        _btnOpen = PanelTran.Find("Window/Content/Content/BtnOpen").GetComponent<MultiImageButton>();
        _txtBtnOpen = PanelTran.Find("Window/Content/Content/BtnOpen/TxtBth").GetComponent<Text>();
        _txtBoxInfo = PanelTran.Find("Window/Content/Content/LootBoxesInfo/TxtInfo").GetComponent<Text>();
        _uiTopMenu = new UiTopMenu(PanelTran.Find("TopMenu"), OnBtnBackClick);
        _anim = PanelTran.GetComponent<Animation>();
        _openBoxBlock = PanelTran.Find("Window/Content/OpenBoxBlack").gameObject;
        _rawImgLootBox = PanelTran.Find("Window/Content/RenderTex").GetComponent<RawImage>();

        //创建奖励箱的展示对象
        InitCreateLootBoxForExhibition();

        // Every button goes through the one OnBtnClick override, which tells them apart by
        // reference.
        _btnLeft.onClick.AddListener(() => OnBtnClick(_btnLeft));
        _btnRight.onClick.AddListener(() => OnBtnClick(_btnRight));
        _btnLevel.onClick.AddListener(() => OnBtnClick(_btnLevel));
        _btnStroe.onClick.AddListener(() => OnBtnClick(_btnStroe));
        _btnOpen.onClick.AddListener(() => OnBtnClick(_btnOpen));
        UtilsTools.RebuildInstantiateAnimationClips(_anim);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void AfterShow()
    {
        base.AfterShow();
        UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog);
        _uiTopMenu.AfterShow();
        // The texture must exist before both the RawImage and the exhibition object are given it.
        // ShowLootBoxInfo then runs last, so the first box is drawn into a texture that is ready.
        GetRenderTexture();
        _rawImgLootBox.texture = _lootBoxRenderTex;
        _lootBoxForExhibition.AfterUIShow(_lootBoxRenderTex);
        _txtTitle.text = LanguageManager.Instance.GetValue(1002001);
        _leftTips.text = LanguageManager.Instance.GetValue(1002002);
        _txtBtnLevel.text = LanguageManager.Instance.GetValue(1002003);
        _txtBtnStore.text = LanguageManager.Instance.GetValue(1002004);
        _txtBtnOpen.text = LanguageManager.Instance.GetValue(1002005);
        ShowLootBoxInfo();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiTopMenu.AfterHide();
        _lootBoxForExhibition.AfterUIHide();
        // The RawImage is cleared before the texture is handed back. After that, nothing on screen
        // still points at the released texture.
        _rawImgLootBox.texture = null;
        ReleaseRenderTex();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnLeft)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            SelectLastLootBox();

        }
        else if (btn == _btnRight)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            SelectNextLootBox();
        }
        else if(btn == _btnLevel)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            Hide();
            BaseDialog<MainMenuDialog>.Instance.OpenSelectLevelDialog();
        }
        else if(btn == _btnOpen)
        {
            // No click sound plays here, because OpenLootBox picks its own sounds depending on
            // whether a box is owned.
            OpenLootBox();
        }
        else if(btn == _btnStroe)
        {
            Hide();
            BaseDialog<RandomStoreDialog>.Instance.Show();
        }
    }


    /// <summary>
    /// 返回按钮点击响应
    /// </summary>
    private void OnBtnBackClick()
    {
        UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
        Hide();
        BaseDialog<MainMenuDialog>.Instance.Show();
    }

    /// <summary>
    /// 获取一个渲染纹理
    /// </summary>
    private void GetRenderTexture()
    {
        //纹理宽度
        int texWidth = (int)(Screen.width * RENDER_TEX_RATIO_WITH_SCRREN);

        //矫正宽度
        texWidth = Mathf.Max(texWidth, RENDER_TEX_WIDTH_LIMIT);

        //纹理高度
        int texHeight = (int)(texWidth * _rawImgLootBox.rectTransform.sizeDelta.y / _rawImgLootBox.rectTransform.sizeDelta.x);

        //推算
        _lootBoxRenderTex = RenderTexture.GetTemporary(texWidth, texHeight, 16);
    }

    /// <summary>
    /// 释放渲染贴图
    /// </summary>
    private void ReleaseRenderTex()
    {
        // This pairs with GetTemporary in GetRenderTexture. Each AfterShow gets one texture and
        // each AfterHide returns it.
        RenderTexture.ReleaseTemporary(_lootBoxRenderTex);
    }

    /// <summary>
    /// 初始化创建奖励箱的展示对象
    /// </summary>
    private void InitCreateLootBoxForExhibition()
    {
        GameObject lootBoxForExhibition = UtilsTools.LoadGameObject(LOOT_BOX_EXHIBITION_PATH);
        // DontDestroyOnLoad keeps the exhibition object alive across scene loads, so
        // _lootBoxForExhibition stays valid as long as this dialog exists.
        DontDestroyOnLoad(lootBoxForExhibition);
        lootBoxForExhibition.SetActive(true);
        _lootBoxForExhibition = LootBoxForExhibition.BuildBind(lootBoxForExhibition);
    }



    /// <summary>
    /// 刷新显示奖励箱信息
    /// </summary>
    private void ShowLootBoxInfo()
    {
        // If the list is empty or the index is past its end, the box details are skipped. The
        // paging buttons are still refreshed and the black screen is still hidden.
        if (_lootBoxIndex < ListLootBoxId.Count)
        {
            int lootBoxId = ListLootBoxId[_lootBoxIndex];
            ItemData itemData = SaveDataManager.Instance.FindItemData(lootBoxId);
            LootBoxContent lootBoxContent = UtilsTools.FindLootBoxContentContent(lootBoxId);
            ItemContent itemContent = UtilsTools.FindItemContent(lootBoxId);

            // The count is read again from save data each time. That is how the number drops after
            // OpenLootBox takes a box and calls back into this method.
            _txtCount.text = itemData.Count.ToString();
            _txtBoxName.text = LanguageManager.Instance.GetValue(itemContent.NameId);
            _txtBoxInfo.text = LanguageManager.Instance.GetValue(lootBoxContent.UiTipsId);

            //使奖励箱在最上层。这样才不会被HORDE盖住
            _rawImgLootBox.transform.SetSiblingIndex(1);
            // SetSiblingIndex(1) puts the RawImage back near the bottom of its siblings.
            // OpenLootBox had moved it to the very end.
            _lootBoxForExhibition.ShowByChange(itemData);
        }
        RefreshSelectBtnShow();

        // This is also the callback after the rewards dialog, so the black screen shown while
        // opening is removed here.
        HideOpenLootBoxBlock();
    }

    /// <summary>
    /// 刷新左右按钮的显示
    /// </summary>
    private void RefreshSelectBtnShow()
    {
        // With three boxes, index 0 hides the left button and shows the right one, and index 2
        // does the opposite. With an empty list, Count - 1 is -1, so both buttons are hidden.
        if(_lootBoxIndex <= 0)
        {
            _btnLeft.gameObject.SetActive(false);
        }
        else
        {
            _btnLeft.gameObject.SetActive(true);
        }

        if(_lootBoxIndex >= ListLootBoxId.Count - 1)
        {
            _btnRight.gameObject.SetActive(false);
        }
        else
        {
            _btnRight.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 切换下一箱奖励箱
    /// </summary>
    private void SelectNextLootBox()
    {
        // These guards match the ones in RefreshSelectBtnShow, so the index stays within
        // 0..Count-1 even if a hidden button's click still arrives.
        if (_lootBoxIndex >= ListLootBoxId.Count - 1)
        {
            return;
        }
        _lootBoxIndex++;
        ShowLootBoxInfo();
    }
    /// <summary>
    /// 切换上一箱奖励箱
    /// </summary>
    private void SelectLastLootBox()
    {
        if(_lootBoxIndex <= 0)
        {
            return;
        }
        _lootBoxIndex--;
        ShowLootBoxInfo();
    }

    /// <summary>
    /// 初始化奖励箱的ID列表
    /// </summary>
    private void InitListLootBoxId()
    {
        _listLootBoxId = new List<int>();
        // The list keeps the table's order, so _lootBoxIndex points into that order.
        _listLootBoxId.Clear();
        List<LootBoxContent> lstLootBoxs = ContentManager.Instance.DataToList(ContentManager.Instance.DicLootBoxContents);
        for (int i = 0; i < lstLootBoxs.Count; i++)
        {
            _listLootBoxId.Add(lstLootBoxs[i].ItemId);
        }
        _lootBoxIndex = 0;
    }

    /// <summary>
    /// 开启奖励箱
    /// </summary>
    private void OpenLootBox()
    {
        int lootBoxId = ListLootBoxId[_lootBoxIndex];
        ItemData itemData = SaveDataManager.Instance.FindItemData(lootBoxId);
        // If none of this box is owned, the player gets a notice and nothing else changes. The
        // black screen is not shown and the exhibition object is not asked to open anything.
        if (itemData.Count <= 0)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1002006), false);
            return;
        }
        //消耗箱子放到开箱子的时候
        UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog);
        UISounds.Instance.PlaySound(UISounds.UISoundType.WaitAward);
        ShowOpenLootBoxBlock();
        //不让文字被遮挡
        _rawImgLootBox.transform.SetAsLastSibling();
        _lootBoxForExhibition.OpenBox(() =>
        {
            UISounds.Instance.StopSound(UISounds.UISoundType.WaitAward);
            UISounds.Instance.PlaySound(UISounds.UISoundType.BoxUnlocked);
            UISounds.Instance.PlaySound(UISounds.UISoundType.GetAward);
            // Rewards are rolled and added, and the box is taken, only inside the callback, once
            // the opening animation has finished. Closing the rewards dialog then calls
            // ShowLootBoxInfo, which updates the count and removes the black screen.
            List<DropReward> dropRewards = LootBoxDataManager.Instance.GetLootBoxRewards(lootBoxId);
            for (int i = 0; i < dropRewards.Count; i++)
            {
                SaveDataManager.Instance.AddItem(dropRewards[i].ItemId, dropRewards[i].Count);
            }
            SaveDataManager.Instance.CutItem(itemData.ItemId, 1);
            BaseDialog<GetPartsDialog>.Instance.ShowGetParts(dropRewards, ShowLootBoxInfo);
        });
    }

    /// <summary>
    /// 当正在打开奖池的时候要显示的黑幕
    /// </summary>
    private void ShowOpenLootBoxBlock()
    {
        _openBoxBlock.SetActive(true);
    }

    /// <summary>
    /// 隐藏正在打开奖池的时候要显示的界面
    /// </summary>
    private void HideOpenLootBoxBlock()
    {
        _openBoxBlock.SetActive(false);
    }
}
