/*
 * Ejects a spent casing as a physics body. PushShell places it at a given transform, shows or
 * hides its warhead mesh, applies per-gun impulses and schedules a recycle after DEAD_TIME
 * seconds. Recyle freezes the body by making it kinematic and calls RecyleHandle so a pool can
 * take the casing back. OnDestroy cancels a recycle timer that is still pending, so the timer
 * never fires after the object is gone.
 */
using UnityEngine;

public class BulletForShellOut : MonoBehaviour
{
    public PoolObjRecyleHandle RecyleHandle;

    /// <summary>
    /// Seconds a casing stays in the world after PushShell before Recyle runs.
    /// </summary>
    const float DEAD_TIME = 5f;

    /// <summary>
    /// Returns an existing component untouched; only a freshly added one runs Init.
    /// </summary>
    public static BulletForShellOut BuildBind(GameObject obj)
    {
        BulletForShellOut comp = obj.GetComponent<BulletForShellOut>();
        if (comp != null)
        {
            return comp;
        }

        comp = obj.AddComponent<BulletForShellOut>();
        comp.Init();
        return comp;
    }
    Rigidbody _rigidbody;

    private void Init()
    {
        _rigidbody = transform.GetComponent<Rigidbody>();
        // A missing child with exactly this name makes this line throw; a missing Rigidbody makes
        // the next line throw.
        _renderWarHead = transform.Find("Bullet _Warhead").GetComponent<MeshRenderer>();

        // Starts kinematic so the casing does not fall under physics before its first PushShell.
        _rigidbody.isKinematic = true;
    }

    MeshRenderer _renderWarHead;
    public void PushShell(GunType gunType, Transform outTran, bool haveWarHead)
    {
        // Shows the warhead mesh only when the ejected casing should still carry its tip.
        if (haveWarHead)
        {
            _renderWarHead.enabled = true;
        }
        else
        {
            _renderWarHead.enabled = false;
        }

        // Placement happens while kinematic, so the move is a plain teleport rather than something
        // the body reacts to. Physics comes back on only after the casing sits at the ejection
        // point with its scale reset.
        _rigidbody.isKinematic = true;
        transform.position = outTran.position;
        transform.rotation = outTran.rotation;
        transform.localScale = Vector3.one;
        _rigidbody.isKinematic = false;

        // Any gun type without its own case uses the Awm impulses.
        switch (gunType)
        {
            case GunType.Awm:
                AwmShellOut();
                break;
            case GunType.Kar98k:
                Kar98kShellOut();
                break;
            case GunType.M24:
                M24ShellOut();
                break;
            case GunType.Vss:
                VssShellOut();
                break;
            default:
                AwmShellOut();
                break;
        }

        // Each PushShell starts a new timer and keeps its handle so OnDestroy can cancel it.
        _recyleDelayHandle = TimerManager.Instance.AddDelayInvoke(DEAD_TIME, Recyle);

    }

    TimerManager.DelayHandleInstance _recyleDelayHandle;
    void Recyle()
    {
        // Kinematic again so a recycled casing stops moving and ignores gravity while pooled.
        _rigidbody.isKinematic = true;
        if (RecyleHandle != null)
        {
            RecyleHandle.Invoke();
        }
        // Dropping the handle after it has fired keeps OnDestroy from clearing a timer that
        // already ran.
        _recyleDelayHandle = null;
    }

    #region 枪械个性化抛壳
    /// <summary>
    /// Both impulses act 0.3 units behind the casing's centre along its forward axis, so besides
    /// pushing it right and up they also set it spinning.
    /// </summary>
    void AwmShellOut()
    {
        _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
        _rigidbody.AddForceAtPosition(transform.up * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
    }

    /// <summary>
    /// Same point and sideways push as Awm, with a stronger upward impulse of 2 instead of 1.67.
    /// </summary>
    void Kar98kShellOut()
    {
        _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
        _rigidbody.AddForceAtPosition(transform.up * 2f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
    }

    /// <summary>
    /// Impulses identical to AwmShellOut.
    /// </summary>
    void M24ShellOut()
    {
        _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
        _rigidbody.AddForceAtPosition(transform.up * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
    }

    void VssShellOut()
    {
        // Random.Range with int bounds excludes the upper bound, so this yields 0 to 4 and picks
        // one of the five numbered cases with equal chance.
        int random = Random.Range(0, 5);

        switch (random)
        {
            case 0:
                // The cases vary the basic right-and-up kick. Cases 1 and 3 add a backward push of
                // 1, and cases 2 and 4 add a forward push of 1.67. Cases 3 and 4 raise the upward
                // push to 2, and case 4 also lowers the sideways push to 1.
                _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.up * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                break;
            case 1:
                _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.up * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(-transform.forward * 1f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                break;
            case 2:
                _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.up * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.forward * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                break;
            case 3:
                _rigidbody.AddForceAtPosition(transform.right * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.up * 2f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(-transform.forward * 1f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                break;
            case 4:
                _rigidbody.AddForceAtPosition(transform.right * 1f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.up * 2f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.forward * 1.67f, transform.position - transform.forward * 0.3f, ForceMode.Impulse);
                break;
            default:
                _rigidbody.AddForceAtPosition(transform.right * 2f, transform.position - transform.forward * 0.1f, ForceMode.Impulse);
                _rigidbody.AddForceAtPosition(transform.up * 1.67f, transform.position - transform.forward * 0.2f, ForceMode.Impulse);
                break;
        }

    }
    #endregion

    private void OnDestroy()
    {
        // The handle is non-null only while a recycle is still pending.
        if(_recyleDelayHandle != null)
        {
            _recyleDelayHandle.ClearHandle();
        }
    }
}
