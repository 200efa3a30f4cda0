using System;
using UnityEngine;

/// <summary>
/// Animates the settlement activeness bar: PlayerEffect grows it to a percent, PlayFullEffect fills
/// it, plays the full-bar animation and then calls back. It runs between AfterShow and AfteHide.
/// </summary>
public class UiFullActivenessBarTips
{
    /// <summary>
    /// Bar fraction filled per second, so an empty bar fills in one second.
    /// </summary>
    private const float FILL_SPEED = 1f;

    private FilledHorizontalImgBar _bar;
    private Animation _anim;
    private bool _isFilling;
    private float _targetFill;
    private Action _onFull;

    public UiFullActivenessBarTips(FilledHorizontalImgBar bar, Animation anim)
    {
        _bar = bar;
        _anim = anim;
    }

    /// <summary>
    /// Paired with AfteHide, which stops the per-frame fill.
    /// </summary>
    public void AfterShow()
    {
        TimerManager.Instance.UpdateEvent += Update;
    }

    /// <summary>
    /// Stops any fill in progress; a pending full callback is dropped.
    /// </summary>
    public void AfteHide()
    {
        TimerManager.Instance.UpdateEvent -= Update;
        _isFilling = false;
        _onFull = null;
        _anim.Stop();
    }

    /// <summary>
    /// Grows (or shrinks) the bar from where it is to per.
    /// </summary>
    public void PlayerEffect(float per)
    {
        _targetFill = per;
        _onFull = null;
        _isFilling = true;
    }

    /// <summary>
    /// Fills the bar to full, then plays the full-bar animation and calls onFull once.
    /// </summary>
    public void PlayFullEffect(Action onFull)
    {
        _targetFill = 1f;
        _onFull = onFull;
        _isFilling = true;
    }

    private void Update()
    {
        if (!_isFilling)
        {
            return;
        }
        float fill = Mathf.MoveTowards(_bar.FillAmount, _targetFill, FILL_SPEED * Time.deltaTime);
        _bar.SetFillAmount(fill);
        if (fill != _targetFill)
        {
            return;
        }
        _isFilling = false;
        if (_onFull != null)
        {
            Action onFull = _onFull;
            _onFull = null;
            _anim.Stop();
            _anim.Play();
            onFull();
        }
    }
}
