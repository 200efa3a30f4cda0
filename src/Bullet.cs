/*
 * Drives a pooled projectile each physics step, either easing toward a given hit point or moving
 * straight along its facing, with its tail particles playing while it flies. A caller gets it
 * through BuildBind, sets RecyleHandle, then calls one FlyTo overload. Both overloads place and
 * aim the bullet from the muzzle transform and set _flying, which FixedUpdate reads. Dead clears
 * _flying, stops the tail and invokes RecyleHandle. It is reached on arrival at the hit point in
 * targeted mode, or by a two-second timer in straight mode.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public PoolObjRecyleHandle RecyleHandle;
    ParticleSystem _fxTail;
    /// <summary>
    /// An existing component is returned as is; only a newly added one runs Init, so the child
    /// lookup and the tail stop happen once per object.
    /// </summary>
    public static Bullet BuildBind(GameObject obj)
    {
        Bullet comp = obj.GetComponent<Bullet>();
        if (comp != null)
        {
            return comp;
        }

        comp = obj.AddComponent<Bullet>();
        comp.Init();
        return comp;
    }

    bool _flying;

    private void Init()
    {
        // Needs a child named BulletTail with a ParticleSystem; if the child is absent, Find
        // returns null and this line throws.
        _fxTail = transform.Find("BulletTail").GetComponent<ParticleSystem>();
        _fxTail.Stop();
    
        _flying = false;
    }

    #region FIXE

    Vector3 _hitPos;
    float _flySpeed;

    /// <summary>
    /// Chooses FixedUpdate's mode: true eases to _hitPos and ends on arrival, false moves forward
    /// with no arrival check.
    /// </summary>
    bool _haveHitTarget = false;
    private void FixedUpdate()
    {
        if (_flying)
        {
            if (_haveHitTarget)
            {
                // Each step closes the fraction fixedDeltaTime * _flySpeed of the remaining gap,
                // so the bullet slows as it nears the point. With speed 10 and a 0.02 s step it
                // covers 20% of the gap per step until it is within 0.01 units.
                transform.position = Vector3.Lerp(transform.position, _hitPos, Time.fixedDeltaTime * _flySpeed);

                if (Vector3.Distance(transform.position, _hitPos) <= 0.01f)
                {
                    Dead();
                }
            }
            else
            {
                // Constant speed along the facing copied from the muzzle rotation in FlyTo.
                transform.position += transform.forward * Time.fixedDeltaTime * _flySpeed;
            }
        }
    }
    #endregion


    public void FlyTo(Transform bulletOutPos, float flySpeed, Vector3 hitPos)
    {
        _haveHitTarget = true;
        _flySpeed = flySpeed;
        _hitPos = hitPos;
        transform.position = bulletOutPos.position;
        // Only orients the bullet; the movement itself eases along the straight line to _hitPos.
        transform.LookAt(hitPos);


        _fxTail.Play();

        OpenFly();
    }
    public void FlyTo(Transform bulletOutPos, float flySpeed)
    {
        _haveHitTarget = false;
        _flySpeed = flySpeed;
        transform.position = bulletOutPos.position;
        transform.rotation = bulletOutPos.rotation;

        _fxTail.Play();

        OpenFly();

        // The handle is kept so OnDestroy can cancel the pending Dead.
        _deadDelayHandle = TimerManager.Instance.AddDelayInvoke(2f, Dead);
    }

    TimerManager.DelayHandleInstance _deadDelayHandle;
    void OpenFly()
    {
        _flying = true;
    }

    void CloseFly()
    {
        _flying = false;
    }

    void Dead()
    {     
        CloseFly();
        _fxTail.Stop();
        Recyle();
    }

    /// <summary>
    /// Invokes the pool's callback when one is assigned; with none set the bullet just stays where
    /// it stopped.
    /// </summary>
    void Recyle()
    {
        if (RecyleHandle != null)
        {
            RecyleHandle();
        }
    }

    /// <summary>
    /// Cancels the pending Dead so the timer does not call into a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        if (_deadDelayHandle != null)
        {
            _deadDelayHandle.ClearHandle();
        }
    }
}
