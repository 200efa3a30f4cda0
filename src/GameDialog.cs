/*
 * Runs the in-game HUD. Init finds the child widgets under the panel and hooks up the pause button
 * and the animation events. AfterShow resets the view to the front sight, subscribes the bullet
 * display and a per-tick Update to shared singletons, and fills in the level text; AfterHide
 * removes those subscriptions. Switching to and from the scope is driven by animation:
 * PlayAnimSightIn/Out only start a clip. Event callbacks at offsets 0 and 0.7 of that clip then
 * swap which sight is open, toggle movement input and finally reveal the sight graphic.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameDialog : BaseDialog<GameDialog>
{
    /// <summary>
    /// These names are passed to Play and GetClip, so they must match clips on the panel's
    /// Animation component.
    /// </summary>
    private const string ANIM_NAME_IN = "UI_Game_In";
    private const string ANIM_SIGHTING_IN = "UI_Game_Sighting_In";
    private const string ANIM_SIGHTING_OUT = "UI_Game_Sighting_Out";

    private Animation _anim;

    private Sighting _sighting;
    private FrontSight _frontSight;
    private ShootViewControl _shootViewControl;

    private MoveControl _moveControl;
    private ShootControl _shootControl;
    private ReloadControl _reloadControl;
    private SightingControl _sightingControl;

    private UIBulletInfo _uiBulletInfo;

    private MultiImageButton _btnPause;

    private UiAlertInfo _uiAlertInfo;

    private UiShootTarget _uiShootTarget;

    private Text _txtLevelInfo;
    private Text _txtProcess;

    /// <summary>
    /// Stays null until BindLevelProcess is called; while null, SyncProcessInfo leaves the progress
    /// text as it is.
    /// </summary>
    private LevelProcess _levelProcess;

    public Sighting Sighting { get { return _sighting; } }
    public FrontSight FrontSight { get { return _frontSight; } }
    public ReloadControl ReloadControl { get { return _reloadControl; } }
    public ShootControl ShootControl { get { return _shootControl; } }

    public override void Init()
    {
        base.Init();
        // The global:: prefix resolves the type itself rather than this class's property of the
        // same name.
        _sighting = global::Sighting.BuildBind(PanelTran.Find("UISighting").gameObject);
        _frontSight = global::FrontSight.BuildBind(PanelTran.Find("UIFrontSight").gameObject);
        _shootViewControl = ShootViewControl.BuildBind(PanelTran.Find("ShootViewControl").gameObject);
        _moveControl = MoveControl.BuildBind(PanelTran.Find("ControlMove").gameObject);
        _shootControl = global::ShootControl.BuildBind(PanelTran.Find("ControlGun/BtnShoot").gameObject);
        _reloadControl = global::ReloadControl.BuildBind(PanelTran.Find("ControlGun/BtnReload").gameObject);
        _sightingControl = SightingControl.BuildBind(PanelTran.Find("ControlGun/BtnSighting").gameObject);

        _uiBulletInfo = new UIBulletInfo(PanelTran.Find("BulletInfo"));


        _anim = PanelTran.GetComponent<Animation>();
        _btnPause = PanelTran.Find("BtnPause").GetComponent<MultiImageButton>();

        _uiAlertInfo = UiAlertInfo.BuildBind(PanelTran.Find("GuardInfo").gameObject);

        _uiShootTarget = UiShootTarget.BuildBind(PanelTran.Find("HitInfo").gameObject);

        _txtLevelInfo = PanelTran.Find("LevelInfo/TxtLevelInfo").GetComponent<Text>();
        _txtProcess = PanelTran.Find("LevelInfo/TxtLevelInfo/TxtProcess").GetComponent<Text>();

        // Each sighting clip gets two events: at offset 0 the sights are swapped and at 0.7 the
        // new sight graphic is revealed, so the graphic appears only after most of the transition
        // has played.
        AnimationEventLoader animLoader = AnimationEventLoader.BuildBind(_anim, false);
        animLoader.AddEvent(_anim.GetClip(ANIM_SIGHTING_IN), 0f, OnSightInStart);
        animLoader.AddEvent(_anim.GetClip(ANIM_SIGHTING_IN), 0.7f, OnSightInEnd);
        animLoader.AddEvent(_anim.GetClip(ANIM_SIGHTING_OUT), 0f, OnSightOutStart);
        animLoader.AddEvent(_anim.GetClip(ANIM_SIGHTING_OUT), 0.7f, OnSightOutEnd);

        // The click is routed through OnBtnClick, so the base handling runs before the pause
        // logic.
        _btnPause.onClick.AddListener(delegate { OnBtnClick(_btnPause); });
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // A clip still running, such as a sighting transition, is stopped first so the intro clip
        // starts cleanly.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
        _anim.Play(ANIM_NAME_IN);
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Every show starts in the unscoped state: scope closed, front sight open with its graphic
        // visible, movement input enabled.
        Sighting.Close();
        FrontSight.Open();
        FrontSight.SetSightVisble(true);
        _moveControl.OpenInput();
        _uiBulletInfo.RefreshShow();
        _shootControl.AfterShow();
        _uiAlertInfo.AfterShow();
        _uiShootTarget.AfterShow();
        // These two subscriptions are removed in AfterHide, so each AfterShow must be paired with
        // an AfterHide or the handlers are added again.
        PlayerData.Instance.BulletInfo.OnBulletInfoChange += _uiBulletInfo.RefreshShow;
        TimerManager.Instance.UpdateEvent += Update;
        // Looks up the current level's content by LevelManager's id; SummaryId is then resolved to
        // display text through LanguageManager.
        LevelContent levelContent = UtilsTools.FindLevelContent(LevelManager.Instance.LevelId);
        _txtLevelInfo.text = LanguageManager.Instance.GetValue(levelContent.SummaryId);
        SyncProcessInfo();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiAlertInfo.AfterHide();
        _uiShootTarget.AfterHide();
        PlayerData.Instance.BulletInfo.OnBulletInfoChange -= _uiBulletInfo.RefreshShow;
        TimerManager.Instance.UpdateEvent -= Update;
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnPause)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            PauseDialog.Instance.Show();
        }
    }

    /// <summary>
    /// Runs every tick through TimerManager.UpdateEvent, but only between AfterShow and AfterHide.
    /// </summary>
    public override void Update()
    {
        SyncAlertValue();
    }

    public void PlayAnimSightIn()
    {
        // Does nothing while hidden, so no clip plays and its events cannot toggle the sights or
        // movement input.
        if (!IsVisble) return;
        _anim.Play(ANIM_SIGHTING_IN);
    }

    public void PlayAnimSightOut()
    {
        if (!IsVisble) return;
        _anim.Play(ANIM_SIGHTING_OUT);
    }

    /// <summary>
    /// Fires at the start of the scope-in clip: the front sight is swapped for the scope and
    /// movement input is blocked. The scope's graphic is only made visible later, in OnSightInEnd.
    /// </summary>
    private void OnSightInStart()
    {
        FrontSight.Close();
        Sighting.Open();
        _moveControl.CloseInput();
    }
    private void OnSightInEnd()
    {
        Sighting.SetSightVisble(true);
    }

    /// <summary>
    /// Mirrors OnSightInStart when leaving the scope: movement input is restored and the front
    /// sight's graphic is revealed later, in OnSightOutEnd.
    /// </summary>
    private void OnSightOutStart()
    {
        Sighting.Close();
        FrontSight.Open();
        _moveControl.OpenInput();
    }
    private void OnSightOutEnd()
    {
        FrontSight.SetSightVisble(true);
    }

    /// <summary>
    /// The scope button is enabled only when the gun has a sight, but both sight views load the
    /// gun's configuration either way.
    /// </summary>
    public void LoadGunConfig(GunInfo gunInfo)
    {
        _sightingControl.SetBtnActive(gunInfo.HaveSight);
        Sighting.LoadConfig(gunInfo);
        FrontSight.LoadConfig(gunInfo);
    }

    private void SyncAlertValue()
    {
        // The alert bar shows the highest alert percentage among the animals AnimalMonitor tracks.
        _uiAlertInfo.SetFillAmount(AnimalMonitor.Instance.GetMaxAlertPercentInAnimals());
    }

    public void TryShowTargetHpEffect(AnimalAi animalAi, float lastHpPer, float curHpPer)
    {
        _uiShootTarget.ShowHpEffect(animalAi, lastHpPer, curHpPer);
    }

    public void BindLevelProcess(LevelProcess process)
    {
        _levelProcess = process;
    }

    /// <summary>
    /// Called at the end of AfterShow, and public so that callers can refresh the progress text
    /// when it changes.
    /// </summary>
    public void SyncProcessInfo()
    {
        if (_levelProcess != null)
        {
            _txtProcess.text = _levelProcess.GetProcessStr();
        }
    }
}

/// <summary>
/// Wraps the ammo texts under the given root; RefreshShow is subscribed to OnBulletInfoChange while
/// the game dialog is shown.
/// </summary>
public class UIBulletInfo
{
    private Text _txtCurBulletCount;
    private Text _txtBulletCount;

    private Transform _root;

    public UIBulletInfo(Transform root)
    {
        _root = root;
        Init();
    }

    private void Init()
    {
        _txtCurBulletCount = _root.Find("TxtCurBullet").GetComponent<Text>();
        _txtBulletCount = _root.Find("TxtCurBullet/TxtBullet").GetComponent<Text>();
    }

    public void RefreshShow()
    {
        // Both branches write the same current count; only the colour differs, red when the
        // magazine is empty and white otherwise.
        if (PlayerData.Instance.BulletInfo.BulletIsEmpty)
        {
            _txtCurBulletCount.text = PlayerData.Instance.BulletInfo.CurCount.ToString();
            _txtCurBulletCount.color = Color.red;
        }
        else
        {
            _txtCurBulletCount.text = PlayerData.Instance.BulletInfo.CurCount.ToString();
            _txtCurBulletCount.color = Color.white;
        }
        // The second text is a language entry formatted with the maximum count.
        _txtBulletCount.text = LanguageManager.Instance.GetValueToFormat(1001001, PlayerData.Instance.BulletInfo.MaxCount.ToString());
    }
}
