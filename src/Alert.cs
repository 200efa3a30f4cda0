/*
 * Behavior tree action that halts navigation, plays the alert animation and stays Running until an
 * event on the alert clip clears a waiting flag, then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("AnimalAi")]
public class Alert : Action
{
    VoidHandle _onAlertAnimEnd;
    bool _waitingAnimEnd;

    AnimalAi _animalAi;

    AnimalAnimController AnimController
    {
        get
        {
            return _animalAi.AnimController;
        }
    }

    AnimatorEventLoader EventLoader
    {
        get
        {
            return AnimController.EventLoader;
        }
    }


    public override void OnAwake()
    {
        _animalAi = transform.GetComponent<AnimalAi>();

        var clip = AnimController.GetAnimationClip(AnimalClipName.Alert);
        // Registered once at awake, and each firing goes through InvokeAlertEndHandle, which acts
        // only after OnStart has set a callback.
        EventLoader.AddEvent(clip, 1, InvokeAlertEndHandle);
    }

    public override void OnStart()
    {
        _animalAi.NavAgent.isStopped = true;
        _animalAi.AnimController.Alert();

        _waitingAnimEnd = true;
        // A fresh one-shot callback is set on each start, and InvokeAlertEndHandle nulls it after
        // one call, so extra firings do nothing until the next start.
        _onAlertAnimEnd = () => { _waitingAnimEnd = false; };
    }

    public override TaskStatus OnUpdate()
    {
        if (_waitingAnimEnd)
        {
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }

    void InvokeAlertEndHandle()
    {
        if (_onAlertAnimEnd != null)
        {
            _onAlertAnimEnd();
            _onAlertAnimEnd = null;
        }
    }
}
