/*
 * Maps deer actions onto Animator parameters. Looping locomotion is the MoveState integer: 0 idle,
 * 1 walk, 2 run, 3 injured walk. One-shot actions first set MoveState to 0 and then fire their
 * trigger, so the trigger fires with locomotion stopped.
 */
using UnityEngine;

public class DeerAnimController : AnimalAnimController {
    private const string MOVE_STATE = "MoveState";
    private const string EAT = "T_Eat";
    private const string BE_HIT = "T_BeHit";
    private const string ATK = "T_Atk";
    private const string DIE = "T_Die";
    private const string ALERT = "T_Alert";

    public override void InitSetCom() {
        // Binds the animator's event loader and caches its clips in _dicClip, so _animator must
        // already be assigned.
        EventLoader = AnimatorEventLoader.BuildBind(_animator, true);
        _dicClip = UtilsTools.GetAnimatorClipsToDic(_animator);
    }

    public override void Idle() {
        _animator.SetInteger(MOVE_STATE, 0);
    }

    public override void Eat() {
        _animator.SetInteger(MOVE_STATE, 0);
        _animator.SetTrigger(EAT);
    }

    public override void Run() {
        _animator.SetInteger(MOVE_STATE, 2);
    }

    public override void Walk() {
        _animator.SetInteger(MOVE_STATE, 1);
    }

    public override void InjuredWalk() {
        _animator.SetInteger(MOVE_STATE, 3);
    }

    public override void Attack() {
        _animator.SetInteger(MOVE_STATE, 0);
        _animator.SetTrigger(ATK);
    }

    public override void BeHit() {
        _animator.SetInteger(MOVE_STATE, 0);
        _animator.SetTrigger(BE_HIT);
    }

    public override void Die() {
        _animator.SetInteger(MOVE_STATE, 0);
        _animator.SetTrigger(DIE);
    }

    public override void Alert() {
        _animator.SetInteger(MOVE_STATE, 0);
        _animator.SetTrigger(ALERT);
    }

    [ContextMenu("初始化组价")]
    public void InitInEditor() {
        // Editor context-menu helper that fills _animator from this object.
        _animator = transform.GetComponent<Animator>();
    }
}
