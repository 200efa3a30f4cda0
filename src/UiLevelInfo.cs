/*
 * Drives a level-details panel. The constructor binds child Text and button components under a
 * root transform by fixed paths and routes both buttons to one click handler. ShowInfo then stores
 * a LevelContent and fills every label from localized strings and level numbers. The stored level
 * is shared state that the click handler and the check methods read later, so ShowInfo must run
 * before any button is clicked. Both buttons are enabled only when the player's level and owned
 * guns meet the level's limits. The play button enters by paying energy, while the video button
 * enters for free after an incentive video.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLevelInfo
{
    #region 字段

    /// <summary>
    /// Root of the panel; every Find path in Init is relative to it.
    /// </summary>
    private Transform _root;
    private Text _txtTitle;                 // 标题
    private Text _txtSummary;               // 描述1
    private Text _txtWarn;                  // 描述2
    private Text _txtPlayerLv;              // 提示要求等级不足
    private Text _txtDetiled;               // 提示
    private Text _txtAwardTitle;            // 收获的标题
    private Text _txtDropMoneyTitle;        // 掉落碎片的标题
    private Text _txtDropMoeny;             // 掉落碎片的数量
    private Text _txtExpTitle;              // 掉落经验的标题
    private Text _txtExp;                   // 掉落经验的数量
    private MultiImageButton _btnPlay;      // 开始游戏按钮
    private Text _txtBtnPlay;               // 开始游戏按钮的文字
    private MultiImageButton _btnVideo;     // 视频游戏按钮
    private Text _txtBtnVideo;              // 视频游戏按钮的文字
    private Text _txtCostEnergy;            // 消耗体力

    /// <summary>
    /// Level currently shown. It is set by ShowInfo(LevelContent) and read by the click handler and
    /// every check, so it is null until ShowInfo has run.
    /// </summary>
    private LevelContent _levelContent;     // 关卡内容（数据相关）

    #endregion

    #region 方法

    public UiLevelInfo(Transform root)
    {
        _root = root;
        // Init must run here because ShowInfo and the button listeners use the fields it fills.
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Each Find uses a fixed child path. If a path is missing from the prefab, Find returns
        // null and GetComponent throws, so renaming a child in the prefab means updating the path
        // here.
        _txtTitle = _root.Find("TxtTitle").GetComponent<Text>();
        _txtSummary = _root.Find("TxtLevelInfo1").GetComponent<Text>();
        _txtWarn = _root.Find("TxtLevelInfo2").GetComponent<Text>();
        _txtPlayerLv = _root.Find("TxtPlayerLv").GetComponent<Text>();
        _txtDetiled = _root.Find("TxtTips").GetComponent<Text>();
        _txtAwardTitle = _root.Find("TxtAward").GetComponent<Text>();
        _txtDropMoneyTitle = _root.Find("TxtMoney").GetComponent<Text>();
        _txtDropMoeny = _root.Find("TxtMoney/TxtNumber").GetComponent<Text>();
        _txtExpTitle = _root.Find("TxtExp").GetComponent<Text>();
        _txtExp = _root.Find("TxtExp/TxtNumber").GetComponent<Text>();
        _btnPlay = _root.Find("ButtonList/BtnStart").GetComponent<MultiImageButton>();
        _txtBtnPlay = _root.Find("ButtonList/BtnStart/TxtBth").GetComponent<Text>();
        _btnVideo = _root.Find("ButtonList/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideo = _root.Find("ButtonList/BtnVideo/TxtBth").GetComponent<Text>();
        // The energy cost label sits under the start button's text icon, so it shows and hides
        // with that button.
        _txtCostEnergy = _root.Find("ButtonList/BtnStart/TxtBth/ImgIcon/TxtValue").GetComponent<Text>();

        // Both listeners go to the same handler, which tells the buttons apart by reference.
        _btnPlay.onClick.AddListener(() => { OnBtnClick(_btnPlay); });
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
    }

    /// <summary>
    /// 展示关卡信息
    /// </summary>
    /// <param name="levelContent"></param>
    public void ShowInfo(LevelContent levelContent)
    {
        // The level is stored before the refresh so the later click and check methods see the same
        // level that was displayed.
        _levelContent = levelContent;
        ShowInfo();
    }

    /// <summary>
    /// 展示
    /// </summary>
    private void ShowInfo()
    {
        // 设置标题
        _txtTitle.text = LanguageManager.Instance.GetValue(_levelContent.TitleId);
        _txtSummary.text = LanguageManager.Instance.GetValue(_levelContent.SummaryId);

        // 设置提示
        string warn = LanguageManager.Instance.GetValue(_levelContent.WarnId);
        // The second description line is hidden when the localized warning text is empty, instead
        // of showing a blank line.
        if (warn != string.Empty)
        {
            _txtWarn.gameObject.SetActive(true);
            _txtWarn.text = warn;
        }
        else
        {
            _txtWarn.gameObject.SetActive(false);
        }

        // 玩家等级限制
        if (SaveDataManager.Instance.PlayerLv < _levelContent.PlayerLvAstrict)
        {
            // Shown only when the player's level is below the requirement. For example, level 4
            // against a requirement of 5 shows the formatted value 5, while level 5 hides it,
            // matching the >= test in CheckPlayerLv.
            _txtPlayerLv.gameObject.SetActive(true);
            _txtPlayerLv.text = LanguageManager.Instance.GetValueToFormat(1010001, _levelContent.PlayerLvAstrict.ToString());
        }
        else
        {
            _txtPlayerLv.gameObject.SetActive(false);
        }

        // 细节描述
        _txtDetiled.text = LanguageManager.Instance.GetValue(_levelContent.Detailed);

        // 设置掉落金钱
        _txtDropMoneyTitle.text = LanguageManager.Instance.GetValue(1010003);
        // Money and experience rewards are shown as plain integers taken straight from the level
        // data.
        _txtDropMoeny.text = _levelContent.DropMoney.ToString();

        // 设置掉落经验
        _txtExpTitle.text = LanguageManager.Instance.GetValue(1010004);
        _txtExp.text = _levelContent.Exp.ToString();

        // 设置按钮文本
        _txtBtnPlay.text = LanguageManager.Instance.GetValue(1010005);
        _txtBtnVideo.text = LanguageManager.Instance.GetValue(1010006);
        _txtAwardTitle.text = LanguageManager.Instance.GetValue(1010002);

        // 设置消耗体力文本
        _txtCostEnergy.text = LanguageManager.Instance.GetValueToFormat(1010007, _levelContent.CostEnery.ToString());

        // 设置按钮可否点击
        if (CheckEnterAstrict())
        {
            // Both buttons share one gate, so a level that fails the level or gun limit cannot be
            // entered by either the paid or the video path. Energy is not part of this gate and is
            // checked only on click.
            _btnPlay.interactable = true;
            _btnVideo.interactable = true;
        }
        else
        {
            _btnPlay.interactable = false;
            _btnVideo.interactable = false;
        }

        // 设置视频游戏按钮可见
        if(LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
        {
            // Visibility is separate from interactable. The video button is hidden entirely when
            // no incentive video is available for the "main" placement; otherwise it is shown but
            // may still be disabled by the gate above.
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            _btnVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    /// <param name="btn"></param>
    private void OnBtnClick(Button btn)
    {
        // Buttons are compared by reference against the fields captured in Init.
        if(btn == _btnPlay)
        {
            // With too little energy, the click does not enter. It opens a not-enough-energy
            // dialog whose callback enters the level for free instead.
            if(!CheckEnergy())
            {
                // 播放比较陈旧的关闭弹窗音效
                UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
                BaseDialog<NotEnoughTipsDialog>.Instance.ShowEnergyNotEnoughForEnterLevel(() =>
                {
                    FreeEnterLevel(_levelContent);
                });
                // Returning here stops the paid entry below from also running.
                return;
            }

            // 播放提示音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.OpenDialog);
            // Paid entry path, reached only after the energy check has passed.
            BaseSinglton<LevelManager>.Instance.CostEnterLevel(_levelContent);
        }
        else if(btn == _btnVideo)
        {
            // 播放关闭弹窗音效
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            // Video availability is checked again at click time, because the panel may have been
            // filled earlier. The callback enters the level for free without reading the result
            // value.
            if (LorroFenAdManager.Instance.HaveIncentiveVideo("main"))
            {
                LorroFenAdManager.Instance.PlayLorroFenVideo(1, "main", (result) =>
                {
                    FreeEnterLevel(_levelContent);
                });
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// 检测枪支限制
    /// </summary>
    private bool CheckGunAstrict()
    {
        // 如果存在枪支限制
        if (_levelContent.GunAstrictConfig.HaveAstrict)
        {
            // Passes as soon as any unlocked gun's type appears in the level's allowed type list.
            // For example, allowed types {A, B} with owned guns of types C then B returns true at
            // the second gun.
            var ownGunList = SaveDataManager.Instance.GetUnlockGunDataList();
            var gunTypeList = _levelContent.GunAstrictConfig.ListGunType;

            for (int i = 0; i < ownGunList.Count; i++)
            {
                var gunContent = ownGunList[i].GetGunContent();

                for(int j = 0; j < gunTypeList.Count; j++)
                {
                    if(gunTypeList[j] == gunContent.GunType)
                    {
                        return true;
                    }
                }
            }

            // No match means the limit fails, and that includes having no unlocked guns or an
            // empty type list.
            return false;
        }
        else
        {
            // Levels without a gun limit always pass.
            return true;
        }
    }

    /// <summary>
    /// 检测进入限制
    /// </summary>
    /// <returns></returns>
    private bool CheckEnterAstrict()
    {
        // 如果等级限制
        if (!CheckPlayerLv())
        {
            // Level is checked before guns, so the gun scan is skipped when the level requirement
            // already fails.
            return false;
        }        
        // 如果枪不满足限制
        if(!CheckGunAstrict())
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// 检测玩家等级
    /// </summary>
    /// <returns></returns>
    private bool CheckPlayerLv()
    {
        return SaveDataManager.Instance.PlayerLv >= _levelContent.PlayerLvAstrict;
    }

    /// <summary>
    /// 检测体力值
    /// </summary>
    /// <returns></returns>
    private bool CheckEnergy()
    {
        // Equal energy counts as enough; for example, energy 5 against a cost of 5 passes.
        if (SaveDataManager.Instance.Energy >= _levelContent.CostEnery)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 免费进入关卡
    /// </summary>
    /// <param name="levelContent"></param>
    private void FreeEnterLevel(LevelContent levelContent)
    {
        // 进入关卡
        BaseSinglton<LevelManager>.Instance.FreeEnterLevel(levelContent);
    }


    /// <summary>
    /// Names the three things that can block entry: energy, player level and gun.
    /// </summary>
    private enum ImpedeEnterType
    {
        /// <summary> 能量不足 </summary>
        Enery,
        /// <summary> 等级不足 </summary>
        PlayerLv,
        /// <summary> 枪不足 </summary>
        Gun
    }

    #endregion
}
