/*
 * Floating damage text for a hit on an animal part: ShowInfo fills the localized text, places it
 * over the hit point on the UI and starts a per-frame drift that fades and shrinks it over one
 * second. IsUsed is true from ShowInfo until the drift ends, so a caller can tell which instances
 * are free. Update runs from TimerManager's UpdateEvent and is unsubscribed when the drift ends or
 * the item is recycled.
 */
using UnityEngine;

public class HitInfoItemComponet : BaseComponet
{
    public bool IsUsed
    {
        get { return _isUsed; }
    }

    /// <summary>
    /// Horizontal nudge in UI units, applied in the direction of the random horizontal drift so
    /// texts spread left or right.
    /// </summary>
    private float HOR_OFFSET = 50;
    private float RANDOM_HOR_PEED_MIN = 200;
    private float RANDOM_HOR_PEED_MAX = 500;

    private float RANDOM_VER_SPERED_MIN = 300;
    private float RANDOM_VER_SPERED_MAX = 600;

    /// <summary>
    /// Vertical speed moves from +v to -1.5v over the drift: the text rises, stops at 40% of the
    /// time, then falls.
    /// </summary>
    private float VER_SPEED_LERP_COFF = -1.5f;

    /// <summary>
    /// Alpha runs from 2 down to 0, so it is at or above 1 for the first half of the drift.
    /// </summary>
    private float ALPHA_LERP_COFF = 2f;

    private bool _isUsed;
    private float _verSpeed;
    private float _horSpeed;

    private float _lerpTime;

    private float SCALE_LERP_COFF = 0.8f;

    private UnityEngine.UI.Text _txtHitInfo;
    private CanvasGroup _canvasGroup;

    private float LERP_TIME = 1f;

    public HitInfoItemComponet(UIComType type, Transform father) : base(type, father)
    {
    }

    public override void Init()
    {
        base.Init();
        this._isUsed = false;
        _txtHitInfo = ComTran.GetComponent<UnityEngine.UI.Text>();
        _canvasGroup = ComTran.GetComponent<CanvasGroup>();
    }

    /// <summary>
    ///     显示Arrow的伤害信息
    /// </summary>
    /// <param name="hitPos"></param>
    /// <param name="damge"></param>
    public void ShowInfo(AnimalPartsType partsType, float damge, Vector3 hitPos)
    {
        this._isUsed = true;

        switch (partsType)
        {
            case AnimalPartsType.Body:
                // Damage is rounded to a whole number, e.g. 37.6 shows as 38; part types not
                // listed keep the previous text.
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018001, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Ear:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018002, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Eye:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018003, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Head:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018004, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Horn:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018005, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Leg:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018006, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Mouth:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018007, new string[] { damge.ToString("F0") });
                break;
            case AnimalPartsType.Neck:
                _txtHitInfo.text = LanguageManager.Instance.GetValueToFormat(1018008, new string[] { damge.ToString("F0") });
                break;
        }

        // Projects the hit point to screen space with the shooting camera, then back to world
        // space with the UI camera so the text sits over the hit.
        Vector3 screenPos = BaseSinglton<CameraManageer>.Instance.CameraShoot.Camera.WorldToScreenPoint(hitPos);
        Vector3 uiPos = UIManager.Instance.UiCamera.ScreenToWorldPoint(screenPos);
        _txtHitInfo.transform.position = uiPos;

        OpenDropEffect();

        // Last sibling draws above earlier hit texts under the same parent.
        _txtHitInfo.rectTransform.SetAsLastSibling();
    }

    private void OpenDropEffect()
    {
        _verSpeed = Random.Range(RANDOM_VER_SPERED_MIN, RANDOM_VER_SPERED_MAX);
        _horSpeed = Random.Range(RANDOM_HOR_PEED_MIN, RANDOM_HOR_PEED_MAX);
        // The random sign sends the drift left or right; magnitudes fall between 200 and 500
        // horizontally and between 300 and 600 vertically.
        _horSpeed *= UtilsTools.RandomPlusOrMinus;

        if (_horSpeed > 0f)
        {
            _txtHitInfo.rectTransform.anchoredPosition += new Vector2(HOR_OFFSET, 0);
        }
        else
        {
            _txtHitInfo.rectTransform.anchoredPosition += new Vector2(-HOR_OFFSET,0);
        }

        _txtHitInfo.transform.localScale = Vector3.one;
        _canvasGroup.alpha = 1f;
        _lerpTime = 0f;
        // Removing before adding keeps Update subscribed once even when an instance is reused
        // mid-drift.
        TimerManager.Instance.UpdateEvent -= this.Update;
        TimerManager.Instance.UpdateEvent += this.Update;
    }

    private void CompleteShow()
    {
        TimerManager.Instance.UpdateEvent -= this.Update;
        _canvasGroup.alpha = 0f;
        this._isUsed = false;
    }

    private void Update()
    {
        _lerpTime += Time.deltaTime;
        //-> 计算时间比例:
        float timeRate = _lerpTime / LERP_TIME;

        //-> 限制时间比例
        if (timeRate > 1)
        {
            timeRate = 1;
        }

        float curHorSpeed = Mathf.Lerp(_horSpeed, 0, timeRate);
        // Example with v = 400: vertical speed is 400 at start, 0 at timeRate 0.4, -100 at 0.5 and
        // -600 at the end.
        float curVerSpeed = Mathf.Lerp(_verSpeed, _verSpeed * VER_SPEED_LERP_COFF, timeRate);

        _txtHitInfo.rectTransform.anchoredPosition +=
            new Vector2(curHorSpeed * Time.deltaTime, curVerSpeed * Time.deltaTime);
        _canvasGroup.alpha = Mathf.Lerp(ALPHA_LERP_COFF, 0, timeRate);

        // Uses _lerpTime directly; with LERP_TIME at 1 this matches timeRate, shrinking from 1 to
        // 0.8, and Mathf.Lerp clamps so the scale stays at 0.8 after one second.
        float curScale = Mathf.Lerp(1, SCALE_LERP_COFF, _lerpTime);
        _txtHitInfo.transform.localScale = new Vector3(curScale, curScale, 1);
        // timeRate was clamped to exactly 1 above, so this test is met on the first frame past one
        // second.
        if (timeRate == 1)
        {
            CompleteShow();
        }
    }

    public override void Recycle()
    {
        base.Recycle();
        // Drops the per-frame callback so a recycled item is not moved any further.
        TimerManager.Instance.UpdateEvent -= this.Update;
    }
}
