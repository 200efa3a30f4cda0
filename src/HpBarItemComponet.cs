/*
 * Shows a health bar that follows a world-space target and plays a two-stage effect. First the
 * trailing fill slides from the previous health fraction to the current one, then the whole bar
 * fades out and marks itself free. ShowInfo sets both fills, hooks Update and LateUpdate onto
 * TimerManager's events and places the bar at once. Update drives the slide and then the fade.
 * LateUpdate keeps the bar over the target after movement. Recycle and the end of the fade both
 * remove the hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpBarItemComponet : BaseComponet
{
    public HpBarItemComponet(UIComType type, Transform father) 
        :base( type,  father)
    {
    }

    private RectTransform _rectTransform;
    /// <summary>
    /// Durations in seconds: HP_LERP_TIME for the trailing fill to catch up, then LERP_TIME for the
    /// fade that follows it.
    /// </summary>
    private const float HP_LERP_TIME = 1f;
    private const float LERP_TIME = 1f;
    /// <summary>
    /// The fade runs from 3 to 0 over LERP_TIME, so the lerped value stays at or above 1 until two
    /// thirds of the fade has passed; for example, t1 of 0.5 gives 1.5.
    /// </summary>
    private const float ALPHA_VALUE = 3f;
    /// <summary>
    /// World-space drop below the target's position where the bar is anchored.
    /// </summary>
    private const float HP_OFFSET = 0.3f;

    private Image _imgHp;
    private Image _imgHpLerp;

    private Transform _target;
    private CanvasGroup _canvasGroup;
    private float _hpLerpTime;
    private float _lastHpPer;
    private float _curHpPer;
    private float _lerpTime;
    /// <summary>
    /// True from ShowInfo until the fade finishes, so an owner can tell whether this bar is free.
    /// </summary>
    private bool _isUsed;

    public bool IsUsed
    {
        get
        {
            return _isUsed;
        }
    }

    public Transform Target
    {
        get
        {
            return _target;
        }
    }

    public override void Init()
    {
        base.Init();
        _imgHp = ComTran.Find("ImgHp").GetComponent<Image>();
        _imgHpLerp = ComTran.Find("ImgHpLerp").GetComponent<Image>();  
        _canvasGroup = ComTran.GetComponent<CanvasGroup>();
        _rectTransform = ComTran.GetComponent<RectTransform>();
        _target = null;
        _isUsed = false;
    }


    public override void Recycle()
    {
        base.Recycle();
        TimerManager.Instance.LateUpdateEvent -= LateUpdate;  
        TimerManager.Instance.UpdateEvent -= Update;

    }

    public void ShowInfo(AnimalAi animalAi, float lastPer, float curPer)
    {
        _target = animalAi.transform;
        _curHpPer = curPer;
        _lastHpPer = lastPer;
        _imgHp.fillAmount = _curHpPer;
        _imgHpLerp.fillAmount = _lastHpPer;
        OpenLerpEfffect();
        SyncHpPosition();
        _isUsed = true;
    }

    private void OpenLerpEfffect()
    {
        _hpLerpTime = 0f;
        _lerpTime = 0f;
        _canvasGroup.alpha = 1f;
        // Removing before adding keeps exactly one handler when ShowInfo runs again during an
        // effect, and removing an absent handler does nothing.
        TimerManager.Instance.LateUpdateEvent -= LateUpdate;
        TimerManager.Instance.LateUpdateEvent += LateUpdate;  
        TimerManager.Instance.UpdateEvent -= Update;
        TimerManager.Instance.UpdateEvent += Update;
    }

    private void CompleteEffect()
    {
        _target = null;
        _isUsed = false;
        TimerManager.Instance.LateUpdateEvent -= LateUpdate;  
        TimerManager.Instance.UpdateEvent -= Update;
    }

    private void Update()
    {
        // First stage: with last 0.8 and current 0.4, after 0.25 s t is 0.25 and the trailing fill
        // shows 0.7.
        _hpLerpTime += Time.deltaTime;
        float t = _hpLerpTime / HP_LERP_TIME;
        if(t>1f)
        {
            t = 1f;
        }
        _imgHpLerp.fillAmount = Mathf.Lerp(_lastHpPer, _curHpPer, t);
        // The fade only starts advancing once the trailing fill has reached the current value.
        if(t>=1f)
        {
            _lerpTime += Time.deltaTime;
            float t1 = _lerpTime / LERP_TIME;
            if(t1>1f)
            {
                t1 = 1f;
            }
            _canvasGroup.alpha = Mathf.Lerp(ALPHA_VALUE, 0, t1);
            if(t1>=1f)
            {
                // LateUpdate is removed in the same call that clears _target, because
                // SyncHpPosition dereferences the target.
                CompleteEffect();
            }
        }

    }

    private void LateUpdate()
    {
        SyncHpPosition();
    }

    private void SyncHpPosition()
    {
        // Projects through the game camera to screen space, then back into the UI camera's world
        // space, so the bar sits over the target on the canvas.
        Vector3 wp = _target.position - (Vector3.up * HP_OFFSET);
        Vector3 sp = BaseSinglton<CameraManageer>.Instance.CameraShoot.Camera.WorldToScreenPoint(wp);
        Vector3 np = UIManager.Instance.UiCamera.ScreenToWorldPoint(sp);
        ComTran.position = np;
    } 
}
