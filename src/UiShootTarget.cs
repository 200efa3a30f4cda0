/*
 * Shows information on whatever the player is aiming at. While enabled, each frame casts a ray
 * from the shooting camera through the active sight's screen centre. A layer 11 hit with a
 * PartsCollider shows that animal's description and health bars, and a miss hides them.
 * ShowHpEffect runs a timed animation of a trailing health bar. While that animation runs, hits
 * and misses are ignored so the bar stays on screen. Visibility uses CanvasGroup alpha, so the
 * object stays active while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class UiShootTarget : MonoBehaviour
{
    #region 属性
    /// <summary>
    /// The last transform hit; comparing against it skips repeated component lookups while the ray
    /// stays on the same collider.
    /// </summary>
    public Transform CacheTarget;
    private const float MAX_RAY_DIS = 1000;
    #endregion

    #region 组件
    private Text _txtTarget;
    private CanvasGroup _canvasGroup;
    private bool _openRay;
    private AnimalAi _animalAi;
    #endregion

    #region 血条动画
    /// <summary>
    /// The trailing bar takes 0.5 s to move from the old health value to the new one.
    /// </summary>
    private const float HP_LERP_TIME = 0.5f;

    private const float LERP_TIME = 0.5f;
    private const float ALPHA_VALUE = 3f;

    private Image _imgHp;
    private Image _imgHpLerp;
    private float _hpLerpTime;
    private float _lastHpPer;
    private float _curHpPer;
    private float _lerpTime;
    private bool _isLerpHpEffect;

    #endregion

    /// <summary>
    /// A component already present is returned without running Init again.
    /// </summary>
    public static UiShootTarget BuildBind(GameObject obj)
    {
        UiShootTarget showComp = obj.GetComponent<UiShootTarget>();
        if (showComp != null)
        {
            return showComp;
        }
        showComp = obj.AddComponent<UiShootTarget>();
        showComp.Init();
        return showComp;
    }

    private void Init()
    {
        _txtTarget = transform.Find("TxtInfo").GetComponent<Text>();

        _imgHp = transform.Find("UIProgress/ImgHp").GetComponent<Image>();
        _imgHpLerp = transform.Find("UIProgress/ImgHpLerp").GetComponent<Image>();
        _canvasGroup = transform.GetComponent<CanvasGroup>();

        CacheTarget = null;
    }

    public void AfterShow()
    {
        _txtTarget.text = LanguageManager.Instance.GetValue(1001003);
        OpenHitRay();
    }

    public void AfterHide()
    {
        CloseHitRay();
    }

    /// <summary>
    /// Clearing the cached target and animal forces the first hit after opening to read description
    /// and health afresh.
    /// </summary>
    private void OpenHitRay()
    {
        HideInfo();
        CacheTarget = null;
        _animalAi = null;
        _openRay = true;
        gameObject.SetActive(true);
    }

    private void CloseHitRay()
    {
        CacheTarget = null;
        _animalAi = null;
        _openRay = false;
        gameObject.SetActive(false);
        HideInfo();

    }
    /// <summary>
    /// Only the FrontSight and Sighting views raycast, and only while that sight reports it is
    /// visible; otherwise the last shown state stays.
    /// </summary>
    private void Update()
    {
        if (_openRay)
        {
            switch (PlayerData.Instance.CurGunViewType)
            {
                case GunViewType.FrontSight:
                    if (GameDialog.Instance.FrontSight.SightIsVisble)
                    {
                        RefreshHitTarget(GameDialog.Instance.FrontSight.ShootCenterScreenPos);
                    }
                    break;
                case GunViewType.Sighting:
                    if (GameDialog.Instance.Sighting.SightIsVisble)
                    {
                        RefreshHitTarget(GameDialog.Instance.Sighting.ShootCenterScreenPos);
                    }
                    break;
                default:
                    break;
            }
        }

        // The health animation runs independently of the ray, so it finishes even while the ray is
        // closed.
        if (_isLerpHpEffect)
        {
            HpLerpEffectLogic();
        }
    }

    private void RefreshHitTarget(Vector3 sightPos)
    {
        // The mask is 256 + 1024 + 2048 = 3328, so only layers 8, 10 and 11 can be hit, and
        // objects on other layers are passed through.
        Ray ray = CameraManageer.Instance.CameraShoot.Camera.ScreenPointToRay(sightPos);
        RaycastHit rayHit;
        if (Physics.Raycast(ray, out rayHit, MAX_RAY_DIS, 1 << 8 | 1 << 10 | 1 << 11))
        {
            // Ignoring hits during the health animation keeps the bar from being hidden or
            // retargeted before it finishes.
            if (_isLerpHpEffect)
            {
                return;
            }

            TrySetCacheTarget(rayHit.transform);
        }
        else
        {
            if (_isLerpHpEffect)
            {
                return;
            }

            HideInfo();
            CacheTarget = null;
        }
    }

    /// <summary>
    /// Only layer 11 shows information. The PartsCollider lookup and text update run only when the
    /// hit transform changes. A layer 11 hit without a PartsCollider still becomes the cached
    /// target, but the previous text stays.
    /// </summary>
    private void TrySetCacheTarget(Transform target)
    {
        if (target.gameObject.layer == 11)
        {
            ShowInfo();
            if (target != CacheTarget)
            {
                PartsCollider partsCollider = target.GetComponent<PartsCollider>();

                if (partsCollider != null)
                {
                    ChangeAnimalTarget(partsCollider.AnimalAi);
                    // Reads the description from the animal assigned just above; it is refreshed
                    // even when ChangeAnimalTarget returned early for the same animal.
                    _txtTarget.text = _animalAi.Description();
                }

                CacheTarget = target;
            }
        }
        else
        {
            if (_isLerpHpEffect)
            {
                return;
            }

            HideInfo();
            CacheTarget = target;
        }
    }

    private void ShowInfo()
    {
        _canvasGroup.alpha = 1;
    }

    /// <summary>
    /// Hiding also cancels any health animation, so the animation never continues behind an
    /// invisible panel.
    /// </summary>
    private void HideInfo()
    {
        _canvasGroup.alpha = 0;
        _isLerpHpEffect = false;
    }

    /// <summary>
    /// A new animal cancels any running animation and loads its current health into both bars, so
    /// no trailing bar from the previous animal remains.
    /// </summary>
    private void ChangeAnimalTarget(AnimalAi animalAi)
    {
        if (_animalAi == animalAi)
        {
            return;
        }
        _animalAi = animalAi;
        CompleteHpEffect();
        ReadHpInfo();
    }

    /// <summary>
    /// Calls for any animal other than the current target are ignored. The main bar jumps to curPer
    /// at once, and the trailing bar animates down from lastPer: with 0.8 and 0.5, after 0.25 s the
    /// trailing bar is at 0.65.
    /// </summary>
    public void ShowHpEffect(AnimalAi animalAi, float lastPer, float curPer)
    {
        if (animalAi != _animalAi)
        {
            return;
        }

        _curHpPer = curPer;
        _lastHpPer = lastPer;

        _imgHp.fillAmount = _curHpPer;
        _imgHpLerp.fillAmount = _lastHpPer;

        OpenLerpHpEfffect();
    }

    private void HpLerpEffectLogic()
    {
        _hpLerpTime += Time.deltaTime;

        float ratio = _hpLerpTime / HP_LERP_TIME;
        if (ratio > 1)
        {
            ratio = 1;
        }

        float hp = Mathf.Lerp(_lastHpPer, _curHpPer, ratio);
        _imgHpLerp.fillAmount = hp;

        if (ratio >= 1)
        {
            CompleteHpEffect();
        }
    }

    /// <summary>
    /// Forces the panel visible even if it was hidden, so the damage animation is always seen.
    /// </summary>
    private void OpenLerpHpEfffect()
    {
        _hpLerpTime = 0;
        _lerpTime = 0;
        _canvasGroup.alpha = 1;
        _isLerpHpEffect = true;
    }

    private void CompleteHpEffect()
    {
        _isLerpHpEffect = false;
    }

    /// <summary>
    /// Both bars get the same value, so no trailing segment appears.
    /// </summary>
    private void ReadHpInfo()
    {
        float hp = _animalAi.Attribute.GetCurHpPercent();
        _imgHp.fillAmount = hp;
        _imgHpLerp.fillAmount = hp;
    }
}
