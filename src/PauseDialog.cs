/*
 * Runs the in-game pause menu, with resume, restart and give-up buttons driven by an Animator.
 * Init caches the widgets, maps the Animator's clips by name, and hooks Hide to the out clip, so
 * the dialog closes only when that clip reaches the event time. Showing plays the in animation,
 * pauses the game and sets the labels. Resume, a confirmed restart or a confirmed give-up each
 * play the out animation and resume the game; the animation event then hides the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : BaseDialog<PauseDialog>
{
    private const string ANIM_NAME_IN = "UI_Pause_In";
    private const string ANIM_NAME_OUT = "UI_Pause_Out";

    private const string ANIM_TRIGGER_IN = "Trigger_In";
    private const string ANIM_TRIGGER_OUT = "Trigger_Out";
    private const string ANIM_TRIGGER_STOP = "Stop";

    private Text _txtTitle;
    private MultiImageButton _btnResume;
    private Text _txtBtnResume;
    private MultiImageButton _btnReStart;
    private Text _txtBtnRestart;
    private MultiImageButton _btnGiveUp;
    private Text _txtBtnGiveUp;
    private Animator _anim;

    /// <summary>
    /// Filled in Init from the Animator's clips, keyed by clip name; GetClip reads from it, so any
    /// clip looked up must exist in the Animator.
    /// </summary>
    private Dictionary<string, AnimationClip> _dicAnimClips = new Dictionary<string, AnimationClip>();

    public override void Init()
    {
        base.Init();


        _txtTitle = PanelTran.Find("TxtTitle").GetComponent<Text>();
        _btnResume = PanelTran.Find("BottomMenu/BtnNext").GetComponent<MultiImageButton>();
        _txtBtnResume = PanelTran.Find("BottomMenu/BtnNext/TxtBth").GetComponent<Text>();
        _btnReStart = PanelTran.Find("BottomMenu/BtnRestart").GetComponent<MultiImageButton>();
        _txtBtnRestart = PanelTran.Find("BottomMenu/BtnRestart/TxtBth").GetComponent<Text>();
        _btnGiveUp = PanelTran.Find("BottomMenu/BtnExit").GetComponent<MultiImageButton>();
        _txtBtnGiveUp = PanelTran.Find("BottomMenu/BtnExit/TxtBth").GetComponent<Text>();
        _anim = PanelTran.GetComponent<Animator>();

        // Each listener passes its own button so that OnBtnClick can tell the buttons apart by
        // reference.
        _btnGiveUp.onClick.AddListener(() => { OnBtnClick(_btnGiveUp); });
        _btnReStart.onClick.AddListener(() => { OnBtnClick(_btnReStart); });
        _btnResume.onClick.AddListener(() => { OnBtnClick(_btnResume); });

        AnimatorEventLoader animEvtLoader = AnimatorEventLoader.BuildBind(_anim, true);
        // Must run before the GetClip call below, because the dictionary is empty until this line
        // fills it.
        _dicAnimClips = UtilsTools.GetAnimatorClipsToDic(_anim);
        // Hide is not called directly by the buttons; it runs from this event on the out clip at
        // time 1, once PlayOut has started that clip.
        animEvtLoader.AddEvent(GetClip(ANIM_NAME_OUT), 1f, Hide);

        // Unscaled time lets the in and out animations keep advancing whatever Time.timeScale is
        // while the game is paused.
        _anim.updateMode = AnimatorUpdateMode.UnscaledTime; 
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        PlayIn();
    }
    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        Stop();
    }
    public override void AfterShow()
    {
        base.AfterShow();
        // Pausing happens only after the show completes, and every path that plays the out
        // animation calls ResumeGame.
        UtilsTools.PauseGame();
        _txtTitle.text = LanguageManager.Instance.GetValue(1019001);
        _txtBtnGiveUp.text = LanguageManager.Instance.GetValue(1019002);
        _txtBtnRestart.text = LanguageManager.Instance.GetValue(1019003);
        _txtBtnResume.text = LanguageManager.Instance.GetValue(1019004);
        int costEnergy;
        // Restart is disabled rather than hidden when the level cannot be restarted; the cost
        // is not needed here.
        if (LevelManager.Instance.CanRestartLevel(out costEnergy))
        {
            _btnReStart.interactable = true;
        }
        else
        {
            _btnReStart.interactable = false;
        }

        // An interstitial is requested each time the pause menu finishes showing.
        LorroFenAdManager.Instance.ShowInterstitial("pause");
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnGiveUp)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            string str = LanguageManager.Instance.GetValue(1017003);
            // Give-up acts only through the confirmation callback; the null second callback means
            // cancelling leaves the game paused and the menu open.
            MakeSureDialog.Instance.ShowTips(str, delegate ()
            {
                LevelManager.Instance.GiveUpLevel();
                this.PlayOut();
                UtilsTools.ResumeGame();
            }, null);
        }
        else if (btn == _btnReStart)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            int costEnergy;
            // Checked again on click, and the energy cost returned fills the confirmation text.
            if (LevelManager.Instance.CanRestartLevel(out costEnergy))
            {
                // The energy cost returned by CanRestartLevel fills the confirmation text. If
                // restarting is not allowed, the click only plays the sound.
                string str = LanguageManager.Instance.GetValueToFormat(1017004, costEnergy.ToString());
                MakeSureDialog.Instance.ShowTips(str, delegate ()
                {
                    PlayOut();
                    LevelManager.Instance.RestartLevel();
                    UtilsTools.ResumeGame();
                }, null);
            }
        }
        else if (btn == _btnResume)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            // The dialog is not hidden here; the out clip's event calls Hide when the animation
            // reaches it.
            PlayOut();
            UtilsTools.ResumeGame();
        }
    }



    private AnimationClip GetClip(string name)
    {
        // The dictionary indexer throws KeyNotFoundException for a name the Animator has no clip
        // for.
        return _dicAnimClips[name];
    }

    private void PlayIn()
    {
        // Animator triggers stay set until a transition consumes them. Clearing all three first
        // stops a trigger left over from an earlier call from firing after this one. PlayOut and
        // Stop follow the same pattern.
        _anim.ResetTrigger(ANIM_TRIGGER_IN);
        _anim.ResetTrigger(ANIM_TRIGGER_OUT);
        _anim.ResetTrigger(ANIM_TRIGGER_STOP);
        _anim.SetTrigger(ANIM_TRIGGER_IN);
    }

    private void PlayOut()
    {
        _anim.ResetTrigger(ANIM_TRIGGER_IN);
        _anim.ResetTrigger(ANIM_TRIGGER_OUT);
        _anim.ResetTrigger(ANIM_TRIGGER_STOP);
        _anim.SetTrigger(ANIM_TRIGGER_OUT);
    }

    private void Stop()
    {
        _anim.ResetTrigger(ANIM_TRIGGER_IN);
        _anim.ResetTrigger(ANIM_TRIGGER_OUT);
        _anim.ResetTrigger(ANIM_TRIGGER_STOP);
        _anim.SetTrigger(ANIM_TRIGGER_STOP);
    }
}
