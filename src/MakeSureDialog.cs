/*
 * Shows a confirmation window with a caller-supplied message and optional callbacks for its OK and
 * close buttons. ShowTips opens the panel, stores both callbacks and sets the message; the show
 * hook then plays the in animation, and AfterShow fills the localized title and OK label. Either
 * button plays a sound, starts the out animation and runs its callback. The actual Hide comes
 * later, from an animation event registered on the out clip. The Animator is driven only by
 * triggers, and all three are reset before one is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MakeSureDialog : BaseDialog<MakeSureDialog>
{
    private OnBtnClickHandle _btnOkHandle;
    private OnBtnClickHandle _btnCloseHandle;

    private const string ANIM_NAME_IN = "UI_DefaultWindow_In_AC";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out_AC";

    private const string ANIM_TRIGGER_IN = "Trigger_In";
    private const string ANIM_TRIGGER_OUT = "Trigger_Out";
    private const string ANIM_TRIGGER_STOP = "Stop";

    private Text _txtTitle;
    private Text _txtDes;
    private MultiImageButton _btnOk;
    private Text _txtBtnOk;
    private MultiImageButton _btnClose;

    private Animator _anim;
    /// <summary>
    /// Filled in Init from the Animator's clips; GetClip indexes it directly, so a missing key
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, AnimationClip> _dicAnimClips = new Dictionary<string, AnimationClip>();

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _btnOk = PanelTran.Find("Window/BtnOk").GetComponent<MultiImageButton>();
        _txtBtnOk = PanelTran.Find("Window/BtnOk/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animator>();
        _btnClose.onClick.AddListener(() => OnBtnClick(_btnClose));
        _btnOk.onClick.AddListener(() => OnBtnClick(_btnOk));
        var animatorLoader = AnimatorEventLoader.BuildBind(_anim, true);
        // The clip dictionary must be built before GetClip runs on the next line, or that lookup
        // fails.
        _dicAnimClips = UtilsTools.GetAnimatorClipsToDic(_anim);
        animatorLoader.AddEvent(GetClip(ANIM_NAME_OUT), 1.0f, Hide);
        // Unscaled time keeps the in and out animations running even while Time.timeScale is zero.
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
        UISounds.Instance.PlaySound(UISounds.UISoundType.RefreshPage, 0);
        _txtTitle.text = LanguageManager.Instance.GetValue(1005001);
        _txtBtnOk.text = LanguageManager.Instance.GetValue(1005002);
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick2, 0);
            PlayOut();
            if (_btnCloseHandle != null)
            {
                _btnCloseHandle();
            }
        }
        else if (btn == _btnOk)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1, 0);
            PlayOut();
            if (_btnOkHandle != null)
            {
                _btnOkHandle();
            }
        }
    }

    /// <summary>
    /// Each call replaces both callbacks, so passing null clears a callback left over from an
    /// earlier call.
    /// </summary>
    public void ShowTips(string des, OnBtnClickHandle okHandle = null, OnBtnClickHandle closeHande = null)
    {
        Show(true, 0);
        _btnOkHandle = okHandle;
        _btnCloseHandle = closeHande;
        _txtDes.text = des;
    }

    private AnimationClip GetClip(string name)
    {
        return _dicAnimClips[name];
    }

    private void PlayIn()
    {
        // All three triggers are cleared first because an unconsumed trigger stays set and could
        // fire a second transition after the one requested here.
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
