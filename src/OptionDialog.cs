/*
 * Lets the player edit music, sound and language settings and applies them only on Save. Init
 * looks up the UI, clones a hidden spot template once per supported language into
 * _listLanguageUiSpots and wires every button to OnBtnClick. AfterShow loads the stored settings
 * into the toggles and _tempSelectLanguageType, then refreshes the language label, spots and
 * arrows from that pending choice. The arrows step through the spot list, whose order fixes the
 * language order. Save writes back only changed values, Close drops pending edits, and both play
 * the out clip, whose event calls Hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionDialog : BaseDialog<OptionDialog>
{
    private const string NAME_CHINESE = "简体中文";
    private const string NAME_ENGLISH = "English";
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";

    private Text _txtTitle;
    private Text _txtAudioTitle;
    private Text _txtMusicTitle;
    private Text _txtSoundTitle;
    private MultiImageToggle _toggleMusic;
    private Text _txtMusicOn;
    private Text _txtMusicOff;
    private MultiImageToggle _toggleSound;
    private Text _txtSoundOn;
    private Text _txtSoundOff;
    private Text _txtOtherSettingTitle;
    private Text _txtLanguageTitle;
    private Text _txtCurLanguage;
    private MultiImageButton _btnSelectLanguageL;
    private MultiImageButton _btnSelectLanguageR;
    private GameObject _languageSpotPrefab;
    private Text _txtSaveTips;
    private MultiImageButton _btnAboutUs;
    private Text _txtBtnAboutUs;
    private MultiImageButton _btnExchange;
    private Text _txtBtnExchange;
    private MultiImageButton _btnSave;
    private Text _txtBtnSave;
    private MultiImageButton _btnClose;
    private Text _txtVersion;
    private Animation _anim;
    /// <summary>
    /// Pending language choice shown in the UI; it reaches LanguageManager only when Save is
    /// pressed.
    /// </summary>
    private LanguageType _tempSelectLanguageType;
    private Transform _languageSpotContent;
    /// <summary>
    /// Holds one entry per supported language, in the order added by InitBuildLanguageUISpot; the
    /// arrows move through the list index.
    /// </summary>
    private List<LanguageUiSpot> _listLanguageUiSpots = new List<LanguageUiSpot>();

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtAudioTitle = PanelTran.Find("Window/Content/AudioSettings/TxtTitle").GetComponent<Text>();
        _txtMusicTitle = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/TxtName").GetComponent<Text>();
        _txtSoundTitle = PanelTran.Find("Window/Content/AudioSettings/ItemSound/TxtName").GetComponent<Text>();
        _toggleMusic = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/ToggleMusic").GetComponent<MultiImageToggle>();
        _txtMusicOn = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/ToggleMusic/Background/StateOn/TxtBtn").GetComponent<Text>();
        _txtMusicOff = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/ToggleMusic/Background/StateOff/TxtBtn").GetComponent<Text>();
        _toggleSound = PanelTran.Find("Window/Content/AudioSettings/ItemSound/ToggleSound").GetComponent<MultiImageToggle>();
        _txtSoundOn = PanelTran.Find("Window/Content/AudioSettings/ItemSound/ToggleSound/Background/StateOn/TxtBtn").GetComponent<Text>();
        _txtSoundOff = PanelTran.Find("Window/Content/AudioSettings/ItemSound/ToggleSound/Background/StateOff/TxtBtn").GetComponent<Text>();
        _txtOtherSettingTitle = PanelTran.Find("Window/Content/OthersSettings/TxtTitle").GetComponent<Text>();
        _txtLanguageTitle = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/TxtName").GetComponent<Text>();
        _txtCurLanguage = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/TxtState").GetComponent<Text>();
        _btnSelectLanguageL = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/BtnArrowL").GetComponent<MultiImageButton>();
        _btnSelectLanguageR = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/BtnArrowR").GetComponent<MultiImageButton>();
        _txtSaveTips = PanelTran.Find("Window/Content/OthersSettings/UIParts/TxtTips").GetComponent<Text>();
        _btnAboutUs = PanelTran.Find("Window/BtnAboutUs").GetComponent<MultiImageButton>();
        _txtBtnAboutUs = PanelTran.Find("Window/BtnAboutUs/TxtBth").GetComponent<Text>();
        _btnExchange = PanelTran.Find("Window/BtnExchange").GetComponent<MultiImageButton>();
        _txtBtnExchange = PanelTran.Find("Window/BtnExchange/TxtBth").GetComponent<Text>();
        _btnSave = PanelTran.Find("Window/BtnSave").GetComponent<MultiImageButton>();
        _txtBtnSave = PanelTran.Find("Window/BtnSave/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _txtVersion = PanelTran.Find("Window/Content/OthersSettings/UIParts/TxtVersion").GetComponent<Text>();

        _languageSpotPrefab = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/StateSpot/Spot").gameObject;
        _languageSpotContent = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/StateSpot");
        // The template stays inactive so only its clones appear; CreateLanguageUiSpot activates
        // each clone itself.
        _languageSpotPrefab.SetActive(false);
        // Spots must exist before AfterShow, because RefreshLanaguageUIShow looks up the pending
        // language in this list and throws if it is absent.
        InitBuildLanguageUISpot();
        _anim = PanelTran.GetComponent<Animation>();

        _btnAboutUs.onClick.AddListener(() => OnBtnClick(_btnAboutUs));
        _btnClose.onClick.AddListener(() => OnBtnClick(_btnClose));
        _btnExchange.onClick.AddListener(() => OnBtnClick(_btnExchange));
        _btnSave.onClick.AddListener(() => OnBtnClick(_btnSave));
        _btnSelectLanguageL.onClick.AddListener(() => OnBtnClick(_btnSelectLanguageL));
        _btnSelectLanguageR.onClick.AddListener(() => OnBtnClick(_btnSelectLanguageR));
        var animLoader = AnimationEventLoader.BuildBind(_anim, true);
        animLoader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1.0f, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        if (_anim.isPlaying) { _anim.Stop(); }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1003001);
        _txtAudioTitle.text = LanguageManager.Instance.GetValue(1003002);
        _txtMusicTitle.text = LanguageManager.Instance.GetValue(1003003);
        _txtMusicOff.text = LanguageManager.Instance.GetValue(1003012);
        _txtMusicOn.text = LanguageManager.Instance.GetValue(1003013);
        _txtSoundTitle.text = LanguageManager.Instance.GetValue(1003004);
        _txtSoundOff.text = LanguageManager.Instance.GetValue(1003012);
        _txtSoundOn.text = LanguageManager.Instance.GetValue(1003013);
        _txtOtherSettingTitle.text = LanguageManager.Instance.GetValue(1003006);
        _txtLanguageTitle.text = LanguageManager.Instance.GetValue(1003005);
        _txtSaveTips.text = LanguageManager.Instance.GetValue(1003007);
        _txtBtnAboutUs.text = LanguageManager.Instance.GetValue(1003008);
        _txtBtnExchange.text = LanguageManager.Instance.GetValue(1003009);
        _txtBtnSave.text = LanguageManager.Instance.GetValue(1003010);
        // The application version is passed as the argument of the localized format text.
        _txtVersion.text = LanguageManager.Instance.GetValueToFormat(1003011, Application.version);
        // Starting from the live language discards any pending choice left by an earlier opening
        // that was closed without saving.
        _tempSelectLanguageType = LanguageManager.Instance.CurLanguageType;
        RefreshLanaguageUIShow();
        // Toggles are reloaded from stored prefs on every show, so toggle changes dropped by Close
        // do not carry into the next opening.
        _toggleMusic.isOn = PlayerPrefsTools.MusicSwitchIsOn;
        _toggleSound.isOn = PlayerPrefsTools.SoundSwitchIsOn;
        // The about button appears only when the ad manager's switch check returns true for this
        // key.
        if (LorroFenAdManager.Instance.CanShowSwich("kefu"))
        {
            _btnAboutUs.gameObject.SetActive(true);
        }
        else
        {
            _btnAboutUs.gameObject.SetActive(false);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnAboutUs)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            BaseDialog<AboutUsDialog>.Instance.Show(true, 0);
        }
        else if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2);
            // Close skips the save steps, so the pending language and toggle states are dropped.
            HideByAnim();
        }
        else if (btn == _btnExchange)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
        }
        else if (btn == _btnSave)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            // Each setting is written only when it differs from the stored value, so saving
            // unchanged settings calls no setters.
            if (_tempSelectLanguageType != LanguageManager.Instance.CurLanguageType)
            {
                LanguageManager.Instance.ChangeLanguageType(_tempSelectLanguageType);
            }

            if (PlayerPrefsTools.MusicSwitchIsOn != _toggleMusic.isOn)
            {
                PlayerPrefsTools.SetMusicSwitch(_toggleMusic.isOn);
            }

            if (PlayerPrefsTools.SoundSwitchIsOn != _toggleSound.isOn)
            {
                PlayerPrefsTools.SetSoundSwitch(_toggleSound.isOn);
            }
            HideByAnim();
        }
        else if (btn == _btnSelectLanguageL)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            SelectLastLanguageType();
        }
        else if (btn == _btnSelectLanguageR)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            SelectNextLanguageType();
        }
    }

    /// <summary>
    /// This only plays the out clip; Hide follows from the event registered in Init at position 1.0
    /// of that clip.
    /// </summary>
    private void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void RefreshLanaguageUIShow()
    {
        // Only Chinese and English have a label; any other type leaves the previous label text in
        // place.
        switch (_tempSelectLanguageType)
        {
            case LanguageType.Chinese:
                _txtCurLanguage.text = NAME_CHINESE;
                break;
            case LanguageType.English:
                _txtCurLanguage.text = NAME_ENGLISH;
                break;
        }

        for (int i = 0; i < _listLanguageUiSpots.Count; i++)
        {
            // The spot whose language equals the pending choice is coloured as active, and the
            // rest turn white.
            _listLanguageUiSpots[i].SetSpotActive(_listLanguageUiSpots[i].LanguageType == _tempSelectLanguageType);
        }
        SyncSelectLanguageBtnShow();
    }

    private void InitBuildLanguageUISpot()
    {
        CreateLanguageUiSpot(LanguageType.Chinese);
        CreateLanguageUiSpot(LanguageType.English);
    }

    private void CreateLanguageUiSpot(LanguageType languageType)
    {
        // Clones are parented under the spot container and named after the enum value, so the
        // Chinese spot's object is named Chinese.
        var languageSpotObj = GameObject.Instantiate<GameObject>(_languageSpotPrefab, _languageSpotContent);
        languageSpotObj.name = languageType.ToString();
        languageSpotObj.SetActive(true);
        LanguageUiSpot languageUiSpot = new LanguageUiSpot(languageSpotObj.transform, languageType);
        _listLanguageUiSpots.Add(languageUiSpot);
    }

    /// <summary>
    /// Linear search over the spots; it throws when the pending language has no spot, for example
    /// if CurLanguageType is neither Chinese nor English.
    /// </summary>
    private int GetCurLanguageTypeIndex()
    {
        for (int i = 0; i < _listLanguageUiSpots.Count; i++)
        {
            if (_tempSelectLanguageType == _listLanguageUiSpots[i].LanguageType)
            {
                return i;
            }
        }
        throw new Exception("_listLanguageUiSpots不存在对应语言类型条目");
    }

    /// <summary>
    /// 检查一下选择语言箭头是否可用
    /// </summary>
    private void SyncSelectLanguageBtnShow()
    {
        // With spots [Chinese, English] and Chinese pending, curIndex is 0, so the left arrow is
        // disabled and the right one enabled. With English pending, curIndex is 1, which equals
        // Count - 1, so only the left arrow works. With a single spot, both arrows would be
        // disabled.
        int curIndex = GetCurLanguageTypeIndex();
        _btnSelectLanguageL.interactable = true;
        _btnSelectLanguageR.interactable = true;
        if (curIndex == 0)
        {
            _btnSelectLanguageL.interactable = false;
        }
        if (curIndex == _listLanguageUiSpots.Count - 1)
        {
            _btnSelectLanguageR.interactable = false;
        }
    }

    private void SelectNextLanguageType()
    {
        int index = GetCurLanguageTypeIndex();
        // This bounds check mirrors the arrow state from SyncSelectLanguageBtnShow, so a click at
        // the last spot changes nothing.
        if (index >= _listLanguageUiSpots.Count - 1) { return; }
        var newIndex = index + 1;
        _tempSelectLanguageType = _listLanguageUiSpots[newIndex].LanguageType;
        RefreshLanaguageUIShow();
    }

    private void SelectLastLanguageType()
    {
        int index = GetCurLanguageTypeIndex();
        // The same guard applies at the first spot, index 0.
        if (index <= 0) { return; }
        var newIndex = index - 1;
        _tempSelectLanguageType = _listLanguageUiSpots[newIndex].LanguageType;
        RefreshLanaguageUIShow();
    }

    public class LanguageUiSpot
    {
        /// <summary>
        /// Components are written as 0-255 values divided by 255 because Unity's Color takes floats
        /// in the 0-1 range; alpha defaults to 1.
        /// </summary>
        private static Color ActiveColor = new Color(255f / 255f, 129f / 255f, 33f / 255f);
        private GameObject _obj;
        private Transform _root;
        private Image _imgSpot;
        private LanguageType _languageType;

        /// <summary>
        /// Wraps one cloned spot object and the language it stands for; the spot's Image is fetched
        /// once in Init.
        /// </summary>
        public LanguageUiSpot(Transform root, LanguageType languageType)
        {
            _languageType = languageType;
            _root = root;
            Init();
        }

        public LanguageType LanguageType { get { return _languageType; } }

        private void Init()
        {
            _obj = _root.gameObject;
            _imgSpot = _root.GetComponent<Image>();
        }

        /// <summary>
        /// Active spots take ActiveColor and inactive ones plain white; this is the only visual
        /// state the class changes.
        /// </summary>
        public void SetSpotActive(bool isActive)
        {
            if (isActive)
            {
                _imgSpot.color = ActiveColor;
            }
            else
            {
                _imgSpot.color = Color.white;
            }
        }
    }
}
