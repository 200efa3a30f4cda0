/*
 * Runs the level-failure screen. ShowSettleInfo shows the dialog, writes the level title and
 * summary, sets the activeness bar to the stored percentage, then calls
 * SaveDataManager.SettleLevel and plays the bar effect. While the dialog is visible it counts
 * activeness-full events in _fullTipsTimes. ShowSettleEffect and ShowGetLootBoxTip then take
 * turns, playing one full-bar effect per counted event and resetting the bar each time, before a
 * final normal fill. Both buttons load the MainMenu scene.
 */
using UnityEngine.UI;
using UnityEngine;

public class FailDiaog : BaseDialog<FailDiaog>
{
	/// <summary>
	/// Rich-text colour applied to the level summary that is appended after the title.
	/// </summary>
	private const string COLOR_LEVEL_SUMMARY = "#ff7f22ff";
	private const string ANIM_NAME_IN = "UI_SettlementFail_In";

	private Text _txtTitle;
	private Text _txtLevelInfo;
	private MultiImageButton _btnClose;
	private Text _txtBtnClose;
	private MultiImageButton _btnVideo;
	private Text _txtBtnVideo;
	private Text _txtAwardTitle;
	private Text _txtActivenessTitle;
	private Text _txtGetBoxTip;
	private CanvasGroup _canvasGroupGetTip;
	private FilledHorizontalImgBar _barActiveness;
	private UiFullActivenessBarTips _uiActivenessFullTips;
	private Text _txtDes;
	private Animation _anim;
	/// <summary>
	/// Counts activeness-full events that have not yet been shown as an effect. ShowSettleInfo
	/// resets it, OnFullActivenessFull raises it and ShowGetLootBoxTip lowers it.
	/// </summary>
	private int _fullTipsTimes;
	private CanvasGroup _canvasGroupBtnClose;

    public override void Init()
    {
        base.Init();

		_txtTitle = PanelTran.Find("Content/TxtTitle").GetComponent<Text>();
		_txtLevelInfo = PanelTran.Find("Content/TxtLevelName").GetComponent<Text>();
		_btnClose = PanelTran.Find("Content/ButtonList/BtnNext").GetComponent<MultiImageButton>();
		_txtBtnClose = PanelTran.Find("Content/ButtonList/BtnNext/TxtBth").GetComponent<Text>();
		_btnVideo = PanelTran.Find("Content/ButtonList/BtnVideo").GetComponent<MultiImageButton>();
		_txtBtnVideo = PanelTran.Find("Content/ButtonList/BtnVideo/TxtBth").GetComponent<Text>();
		_anim = PanelTran.GetComponent<Animation>();

        _txtAwardTitle = PanelTran.Find("Content/TxtInfo").GetComponent<Text>();

        _txtActivenessTitle = PanelTran.Find("Content/TxtActive").GetComponent<Text>();
        _txtGetBoxTip = PanelTran.Find("Content/TxtActive/TxtMax").GetComponent<Text>();
        _canvasGroupGetTip = PanelTran.Find("Content/TxtActive/TxtMax").GetComponent<CanvasGroup>();

        Image imgContent = PanelTran.Find("Content/TxtActive/UIProgress/Value").GetComponent<Image>();
        // The bar's full length is taken from the fill image's width as laid out in the prefab.
        _barActiveness = new FilledHorizontalImgBar(imgContent, imgContent.rectTransform.sizeDelta.x, 22);

        Animation activenessFullAni = PanelTran.Find("Content/TxtActive").GetComponent<Animation>();
        _uiActivenessFullTips = new UiFullActivenessBarTips(_barActiveness, activenessFullAni);

        _txtDes = PanelTran.Find("Content/TxtTips").GetComponent<Text>();

        _canvasGroupBtnClose = PanelTran.Find("Content/ButtonList/BtnNext").GetComponent<CanvasGroup>();


        _btnClose.onClick.AddListener(delegate () { OnBtnClick(_btnClose); });
		_btnVideo.onClick.AddListener(delegate () { OnBtnClick(_btnVideo); });

	}

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void AfterShow()
    {
        base.AfterShow();

        _uiActivenessFullTips.AfterShow();
        // The handler is added on every show and removed in AfterHide, so full events are counted
        // only while the dialog is open.
        SaveDataManager.Instance.OnActivenessFullEvent += OnFullActivenessFull;

        _txtTitle.text = LanguageManager.Instance.GetValue(1013001);
        _txtAwardTitle.text = LanguageManager.Instance.GetValue(1013009);
        _txtActivenessTitle.text = LanguageManager.Instance.GetValue(1013005);
        _txtGetBoxTip.text = LanguageManager.Instance.GetValue(1013004);
        _txtBtnVideo.text = LanguageManager.Instance.GetValue(1013008);
        _txtBtnClose.text = LanguageManager.Instance.GetValue(1013007);
        _txtDes.text = LanguageManager.Instance.GetValue(1013006);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiActivenessFullTips.AfteHide();

        SaveDataManager.Instance.OnActivenessFullEvent -= OnFullActivenessFull;
    }

    public void ShowSettleInfo(int levelId)
    {
        if (!IsVisble)
        {
            Show();
        }

        LevelContent content = UtilsTools.FindLevelContent(levelId);
        // The count is reset before SettleLevel, so only full events raised by this settlement are
        // replayed.
        _fullTipsTimes = 0;

        string titleStr = LanguageManager.Instance.GetValue(content.TitleId);
        string summaryStr = LanguageManager.Instance.GetValue(content.SummaryId);
        // Title and summary are joined into one rich-text string, with only the summary wrapped in
        // COLOR_LEVEL_SUMMARY by SetTxtColor.
        titleStr = titleStr + UtilsTools.SetTxtColor(COLOR_LEVEL_SUMMARY, summaryStr);
        _txtLevelInfo.text = titleStr;
        // The percentage is read here before SettleLevel runs and read again in ShowSettleEffect
        // after it.
        _barActiveness.SetFillAmount(SaveDataManager.Instance.GetActivenessPercent());
        _txtGetBoxTip.gameObject.SetActive(false);

        // Any activeness-full events raised during this call increment _fullTipsTimes, which
        // ShowSettleEffect reads on the next line.
        SaveDataManager.Instance.SettleLevel(false, levelId);
        ShowSettleEffect();

        //防止快速点击
        _canvasGroupBtnClose.interactable = false;
        // The delayed lambda restores interactable on the next button's CanvasGroup after 2
        // seconds.
        TimerManager.Instance.AddDelayInvoke(2f, () => { _canvasGroupBtnClose.interactable = true; });
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

		// Both branches leave by scene name, so "MainMenu" must match a scene that SceneManager
		// can load.
		if (btn == _btnClose)
        {
            SceneMoudle.SceneManager.Instance.LoadSceneBySceneName("MainMenu");
        }
		else if(btn == _btnVideo)
		{
           SceneMoudle.SceneManager.Instance.LoadSceneBySceneName("MainMenu");
        }
    }

	private void OnFullActivenessFull()
	{
		_fullTipsTimes++;
	}

	private void ShowSettleEffect()
    {
        // Trace with two full events. The first call plays a full effect, and its callback lowers
        // the count to 1 and resets the bar to 0. The second full effect follows the same way.
        // With the count at 0, the normal effect fills the bar to the current percentage.
        if (_fullTipsTimes <= 0)
            _uiActivenessFullTips.PlayerEffect(SaveDataManager.Instance.GetActivenessPercent());

        if (_fullTipsTimes > 0)
            _uiActivenessFullTips.PlayFullEffect(ShowGetLootBoxTip);
    }


	private void ShowGetLootBoxTip()
	{
        // The tip's alpha is set to 0 only when it is first activated. Later full events skip this
        // step because the object is already active.
        if (!_txtGetBoxTip.gameObject.activeSelf)
        {
            _canvasGroupGetTip.alpha = 0;
            _txtGetBoxTip.gameObject.SetActive(true);
        }
			
		// The count must drop before the recursive ShowSettleEffect call, or the full effect would
		// repeat without end.
		_fullTipsTimes--;
		_barActiveness.SetFillAmount(0f);
		ShowSettleEffect();
	}
}
