using System;
using UnityEngine;

/// <summary>
/// Full-screen black curtain over the other dialogs, used to open a scene.
/// </summary>
public class CurtainDialog : BaseDialog<CurtainDialog>
{
    private const float FADE_TIME = 1f;

    private CanvasGroup _canvasGroup;
    private float _fadeTime;
    private Action _onFadeEnd;

    public override void Init()
    {
        base.Init();
        _canvasGroup = PanelTran.GetComponent<CanvasGroup>();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        TimerManager.Instance.UpdateEvent -= Update;
    }

    /// <summary>
    /// Shows the curtain black, fades it to clear over FADE_TIME, hides it, then calls onEnd.
    /// </summary>
    public void BlackToWhite(Action onEnd = null)
    {
        Show(true);
        _onFadeEnd = onEnd;
        _fadeTime = 0f;
        _canvasGroup.alpha = 1f;
        TimerManager.Instance.UpdateEvent -= Update;
        TimerManager.Instance.UpdateEvent += Update;
    }

    public override void Update()
    {
        base.Update();
        _fadeTime += Time.deltaTime;
        _canvasGroup.alpha = Mathf.Lerp(1f, 0f, _fadeTime / FADE_TIME);
        if (_fadeTime >= FADE_TIME)
        {
            Action onFadeEnd = _onFadeEnd;
            _onFadeEnd = null;
            Hide();
            if (onFadeEnd != null)
            {
                onFadeEnd();
            }
        }
    }
}
