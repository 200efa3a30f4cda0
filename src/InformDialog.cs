using UnityEngine.UI;

/// <summary>
/// Short note over the other dialogs. It hides itself a while after the last message; a new
/// message replaces the shown one and restarts that time.
/// </summary>
public class InformDialog : BaseDialog<InformDialog>
{
    private const float SHOW_TIME = 2f;

    private Text _txtInfo;
    private TimerManager.DelayHandleInstance _hideHandle;

    public override void Init()
    {
        base.Init();
        _txtInfo = PanelTran.Find("TxtInfo").GetComponent<Text>();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        ClearHideHandle();
    }

    /// <summary>
    /// Shows the message. isPlaySound plays the bubble sound; callers that have just played their
    /// own click sound pass false.
    /// </summary>
    public void ShowInformOnly(string msg, bool isPlaySound = true)
    {
        Show(true);
        _txtInfo.text = msg;
        if (isPlaySound)
        {
            UISounds.Instance.PlaySound(UISounds.UISoundType.Bubble);
        }
        ClearHideHandle();
        _hideHandle = TimerManager.Instance.AddDelayInvoke(SHOW_TIME, Hide);
    }

    private void ClearHideHandle()
    {
        if (_hideHandle != null)
        {
            _hideHandle.ClearHandle();
            _hideHandle = null;
        }
    }
}
