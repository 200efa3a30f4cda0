/*
 * Waits a fixed or random time, counting down by frame time, then returns a configurable task
 * status; until then the task stays Running.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;


[TaskCategory("AnimalAi")]
[TaskIcon("{SkinColor}WaitIcon.png")]
public class ActionEnd : Action
{
    /// <summary>
    /// 需要等待时间
    /// </summary>
    public bool IsRandom = false;
    public float DelayTime = 1;     
    public float RandomDelayMin = 1;
    public float RandomDelayMax = 2;

    /// <summary>
    /// 等待后返回任务状态值
    /// </summary>
    public TaskStatus ReturnTaskStatus = TaskStatus.Success;


    private float _curWaitTime;

    public override void OnStart()
    {
        if (IsRandom)
        {
            // Float Random.Range includes both ends, so a min of 1 and a max of 2 give any wait
            // from 1 to 2 seconds, drawn again on each start.
            _curWaitTime = UnityEngine.Random.Range(RandomDelayMin, RandomDelayMax);

        }
        else
        {
            _curWaitTime = DelayTime;
        }
    }

    public override TaskStatus OnUpdate()
    {
        _curWaitTime -= Time.deltaTime;
        // The test is strictly below zero, so a DelayTime of 0 ends on the first update that has a
        // positive frame time.
        if (_curWaitTime<0)
        {
            return ReturnTaskStatus;
        }
        else
        {
            return TaskStatus.Running;
        }
    }
}
