/*
 * Reveals a list of drop rewards one at a time. ShowGetParts builds one hidden component per
 * reward, schedules each to appear in turn, and schedules the Next button after the last one. The
 * delay handles are kept so that RecycleCom can cancel pending reveals before the components are
 * recycled. Clicking Next plays the exit animation, whose end event calls Hide, and immediately
 * invokes the caller's handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GetPartsDialog : BaseDialog<GetPartsDialog>
{
    /// <summary>
    /// Reward i appears after i * 0.8 and the button 1.2 after the last reward; with three rewards
    /// they appear at 0, 0.8 and 1.6, and the button at 2.8.
    /// </summary>
    private float DELAY_SHOW_NEXT_TIME = 0.8f;
    private float WAIT_TO_SHOW_BTN_TIME = 1.2f;
    private string ANIM_NAME_IN = "UI_GetPartsWindow_In";
    private string ANIM_NAME_OUT = "UI_GetPartsWindow_Out";

    private OnBtnClickHandle _btnNextHandle;

    private List<GetPartsComponet> _listGetPartsComponets = new List<GetPartsComponet>();
    private List<TimerManager.DelayHandleInstance> _listDelayHandles = new List<TimerManager.DelayHandleInstance>();

    private Text _txtTitle;
    private MultiImageButton _btnNext;
    private Text _txtBtnNext;
    private Animation _anim;

    private Transform _getPartsComContent;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("TxtInfo").GetComponent<Text>();
        _btnNext = PanelTran.Find("BtnNext").GetComponent<MultiImageButton>();
        _txtBtnNext = PanelTran.Find("BtnNext/TxtBth").GetComponent<Text>();
        _getPartsComContent = PanelTran.Find("Content");
        _anim = PanelTran.GetComponent<Animation>();
        _btnNext.onClick.AddListener(delegate { OnBtnClick(_btnNext); });
        AnimationEventLoader animEventLoader = AnimationEventLoader.BuildBind(_anim, true);
        // Hide is attached at offset 1 of the exit clip, so the dialog closes after its exit
        // animation rather than when Next is clicked.
        animEventLoader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }


    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        if (_anim.isPlaying) _anim.Stop();
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1006005);
        _txtBtnNext.text = LanguageManager.Instance.GetValue(1006006);
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }


    /// <summary>
    /// Pending reveals are cancelled before recycling, so no delayed callback acts on a component
    /// that has already been recycled.
    /// </summary>
    public override void RecycleCom()
    {
        base.RecycleCom();
        ClearDelayHandle();
        for (int i = 0; i < _listGetPartsComponets.Count; i++)
        {
            _listGetPartsComponets[i].Recycle();
        }
        _listGetPartsComponets.Clear();
    }

    public void ShowGetParts(List<DropReward> listRewards, OnBtnClickHandle btnNextHandle = null)
    {
        // If the dialog is already open, the previous rewards and pending timers are cleared
        // before the new list is built.
        if (!IsVisble) Show();
        else
        {
            RecycleCom();
        }
        // The button stays hidden until its scheduled callback; with an empty reward list no
        // callback is scheduled, so it stays hidden.
        _btnNext.gameObject.SetActive(false);
        _btnNextHandle = btnNextHandle;
        for (int i = 0; i < listRewards.Count; i++)
        {
            GetPartsComponet com = new GetPartsComponet(UIComType.GetPartsComponet, _getPartsComContent);
            com.SetCom(listRewards[i]);
            _listGetPartsComponets.Add(com);
            // Each component is created hidden and only appears when its delayed ActiveShow runs.
            com.Hide();
        }

        for (int i = 0; i < _listGetPartsComponets.Count; i++)
        {
            float delayTime = i * DELAY_SHOW_NEXT_TIME;
            // Declaring com inside the loop gives each closure its own component instead of the
            // shared loop index.
            var com = _listGetPartsComponets[i];
            TimerManager.DelayHandleInstance handle = TimerManager.Instance.AddDelayInvoke(delayTime, () =>
            {
                com.ActiveShow();
            });
            _listDelayHandles.Add(handle);
            if (i == _listGetPartsComponets.Count - 1)
            {
                handle = TimerManager.Instance.AddDelayInvoke(delayTime + WAIT_TO_SHOW_BTN_TIME, () =>
                {
                    _btnNext.gameObject.SetActive(true);
                });
                _listDelayHandles.Add(handle);
            }
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnNext)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.BtnClick1);
            HideByAnim();
            // The handler runs at once, while the exit animation is still playing.
            if (_btnNextHandle != null) _btnNextHandle();
        }
    }

    private void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void ClearDelayHandle()
    {
        for (int i = 0; i < _listDelayHandles.Count; i++)
        {
            _listDelayHandles[i].ClearHandle();
        }
        _listDelayHandles.Clear();
    }




    /// <summary>
    /// Five reward components are preloaded before the dialog is first used.
    /// </summary>
    public override void PreLoad()
    {
        base.PreLoad();
        UIManager.Instance.PreloadCom(UIComType.GetPartsComponet, 5);
    }
}
