/*
 * Abstract base for a level win or loss condition, kept as a component so Odin can show its type
 * and logic in a titled box. Subclasses implement initialize and StopDecide and call Reached or
 * UnReached. Each of those sets IsReached, then invokes the single registered state-change
 * callback, then raises OnProcessCompleteEvent with true or false, but only for IsProcess
 * conditions.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 关卡决策判断条件
/// </summary>
[Serializable]
public abstract class LevelDecisionCondition : MonoBehaviour, IDecisionCondition
{
    /// <summary>
    /// Assigned, not combined, so each registration replaces the previous handler.
    /// </summary>
    private OnConditionStateChangedHandle _onStateChangeHandle;
    public event OnProcessChangeHandle OnProcessCompleteEvent;

    /// <summary>
    /// 是否已经达成
    /// </summary>
    [ReadOnly]
    public bool IsReached;

    /// <summary>
    /// 是否为过程中的逻辑
    /// </summary>
    [GUIColor(2f, 1f, 1f)]
    [LabelText("是否为关卡进度")]
    public bool IsProcess;

    /// <summary>
    /// 决策类型
    /// </summary>
    [GUIColor(146f / 255, 1f, 0)]
    [ReadOnly]
    [BoxGroup("$ConditionTypeStr")]
    [LabelText("条件类型")]
    [LabelWidth(80)]
    public LevelDecisionConditionType ConditionType;

    /// <summary>
    /// 逻辑类型
    /// </summary>
    [BoxGroup("$ConditionTypeStr")]
    [LabelText("逻辑类型")]
    [LabelWidth(80)]
    [GUIColor(255f / 255, 227f / 255, 0)]
    public LogicType LogicType;

    /// <summary>
    /// 条件内容字符串
    /// </summary>
    public string ConditionTypeStr
    {
        // Builds the box title shown above ConditionType and LogicType: a label for the condition
        // type followed by the logic type; an enum value without a case leaves its part empty, so
        // AnimalDie with Or gives 动物死亡 followed by '   逻辑类型：Or'.
        get
        {
            string str = string.Empty;
            switch (ConditionType)
            {
                case LevelDecisionConditionType.PlayerDie:
                    str = "角色死亡";
                    break;
                case LevelDecisionConditionType.AnimalDie:
                    str = "动物死亡";
                    break;
                case LevelDecisionConditionType.AnimalEscape:
                    str = "动物逃跑";
                    break;
                case LevelDecisionConditionType.AnimalBeHit:
                    str = "动物被击中";
                    break;
                case LevelDecisionConditionType.AnimalHurt:
                    str = "动物受伤";
                    break;
                case LevelDecisionConditionType.AnimalScare:
                    str = "动物受惊";
                    break;
            }

            switch (LogicType)
            {
                case (LogicType.And):
                    str += "   逻辑类型：And";
                    break;
                case (LogicType.Or):
                    str += "   逻辑类型：Or";
                    break;
            }

            return str;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public abstract void initialize();

    /// <summary>
    /// 停止判断,关闭监听
    /// </summary>
    public abstract void StopDecide();

    /// <summary>
    /// 注册条件状态发生变化时通知
    /// </summary>
    /// <param name="onStateChangedHandle">通知事件</param>
    public virtual void RegisterStateChangeHandle(OnConditionStateChangedHandle onStateChangedHandle)
    {
        this._onStateChangeHandle = onStateChangedHandle;
    }

    /// <summary>
    /// 条件达成
    /// </summary>
    public virtual void Reached()
    {
        // IsReached is set before the callback, so a TryDecision run from it already sees the new
        // value.
        IsReached = true;
        if (_onStateChangeHandle != null)
        {
            _onStateChangeHandle();
        }

        // Progress is raised after the state callback, so even if that callback ends the level,
        // the progress listener still fires afterwards.
        ReachedProcess();
    }

    /// <summary>
    /// 条件未达成
    /// </summary>
    public virtual void UnReached()
    {
        IsReached = false;
        if (_onStateChangeHandle != null)
        {
            _onStateChangeHandle();
        }
        UnReachedProcess();
    }
    /// <summary>
    /// 已经达成过程
    /// </summary>
    public virtual void ReachedProcess()
    {
        // Non-progress conditions return here, so OnProcessCompleteEvent listeners get nothing
        // from them.
        if (!IsProcess)
        {
            return;
        }

        if (OnProcessCompleteEvent != null)
        {
            OnProcessCompleteEvent(true);
        }
        
    }
    /// <summary>
    /// 未达成过程
    /// </summary>
    public virtual void UnReachedProcess()
    {
        if (!IsProcess)
        {
            return;
        }

        if (OnProcessCompleteEvent != null)
        {
            OnProcessCompleteEvent(false);
        }
        
    }

    public virtual  void End()
    {
        // End adds nothing of its own; it is StopDecide unless a subclass overrides it.
        StopDecide();
    }
}
