/*
 * Shows a contact and version panel. Init runs once: it caches the UI nodes it finds by fixed
 * paths under PanelTran and sends the close, QQ, phone and email buttons into one click handler.
 * AfterShow refills every label each time the dialog is shown, taking texts from LanguageManager
 * by numeric id and formatting the version line from Application.version. OnBtnClick tells the
 * buttons apart by reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUsDialog : BaseDialog<AboutUsDialog>
{
    /// <summary>
    /// Each contact row holds a title label, a button and the label on that button. All of them are
    /// assigned in Init and stay null until it runs.
    /// </summary>
    private Text _txtTitle;

    private Text _txtOfficialAccountTitle;
    private MultiImageButton _btnOfficialAccount;
    private Text _txtBtnOfficialAccount;

    private Text _txtQQTitle;
    private Button _btnQQ;
    private Text _txtBtnQQ;

    private Text _txtTelTitle;
    private Button _btnTel;
    private Text _txtBtnTel;

    private Text _txtEmailTitle;
    private Button _btnEmail;
    private Text _txtBtnEmail;

    private Text _txtVersion;
    private Button _btnClose;

    public override void Init()
    {
        base.Init();

        // Transform.Find returns null for a path that is not in the panel, so GetComponent throws
        // here. These paths must match the prefab hierarchy exactly.
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();

        _txtOfficialAccountTitle = PanelTran.Find("Window/Content/TxtLorroFen").GetComponent<Text>();
        _btnOfficialAccount = PanelTran.Find("Window/Content/BtnLorroFen").GetComponent<MultiImageButton>();
        _txtBtnOfficialAccount = PanelTran.Find("Window/Content/BtnLorroFen/TxtBth").GetComponent<Text>();

        _txtQQTitle = PanelTran.Find("Window/Content/AboutQQ/TxtInfo").GetComponent<Text>();
        _btnQQ = PanelTran.Find("Window/Content/AboutQQ/BtnQQ").GetComponent<Button>();
        _txtBtnQQ = PanelTran.Find("Window/Content/AboutQQ/BtnQQ/TxtValue").GetComponent<Text>();

        _txtTelTitle = PanelTran.Find("Window/Content/AboutTel/TxtInfo").GetComponent<Text>();
        _btnTel = PanelTran.Find("Window/Content/AboutTel/BtnTel").GetComponent<Button>();
        _txtBtnTel = PanelTran.Find("Window/Content/AboutTel/BtnTel/TxtValue").GetComponent<Text>();

        _txtEmailTitle = PanelTran.Find("Window/Content/AboutEmail/TxtInfo").GetComponent<Text>();
        _btnEmail = PanelTran.Find("Window/Content/AboutEmail/BtnEmail").GetComponent<Button>();
        _txtBtnEmail = PanelTran.Find("Window/Content/AboutEmail/BtnEmail/TxtValue").GetComponent<Text>();

        _txtVersion = PanelTran.Find("Window/Content/TxtVersion").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<Button>();

        // Each listener captures its own button field and passes it to OnBtnClick. AddListener
        // adds another handler on every call, so running Init twice would fire each handler twice.
        _btnClose.onClick.AddListener(delegate() { OnBtnClick(_btnClose); });
        _btnQQ.onClick.AddListener(delegate() { OnBtnClick(_btnQQ); });
        _btnTel.onClick.AddListener(delegate() { OnBtnClick(_btnTel); });
        _btnEmail.onClick.AddListener(delegate() { OnBtnClick(_btnEmail); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // AfterShow runs on every show, so a language change made while the dialog was hidden
        // appears on the next open.
        _txtTitle.text = LanguageManager.Instance.GetValue(1020001);

        _txtOfficialAccountTitle.text = LanguageManager.Instance.GetValue(1020002);

        _txtQQTitle.text = LanguageManager.Instance.GetValue(1020003);

        _txtTelTitle.text = LanguageManager.Instance.GetValue(1020004);

        _txtEmailTitle.text = LanguageManager.Instance.GetValue(1020005);

        _txtBtnOfficialAccount.text = LanguageManager.Instance.GetValue(1020008);
        _txtBtnQQ.text = "100000000";
        _txtBtnTel.text = "000-00000000";
        _txtBtnEmail.text = "support@contact.example";
        // GetValueToFormat fills the localized pattern with the given strings. Here the only
        // argument is the build version reported by Application.version.
        _txtVersion.text = LanguageManager.Instance.GetValueToFormat(1020006, new string[] { Application.version });
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    private void OnBtnClick(Button btn)
    {

        // Only the exact button instances wired in Init can match. Close hides the dialog, and QQ
        // and email hand off to LorroFenAdManager.
        if (btn == _btnClose)
        {
            Hide();
        }
        else
        {
            if (btn == _btnQQ)
            {
                // This account number is written separately from the one shown on the QQ button in
                // AfterShow, so both places must change together.
                LorroFenAdManager.Instance.SkipQQ("100000000");
            }
            else if (btn == _btnEmail)
            {
                LorroFenAdManager.Instance.OpenEmail();
            }

        }
    }
}
