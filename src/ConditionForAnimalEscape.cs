/*
 * Level condition for animal escapes, chosen by AssayType: it is met either when one specific
 * Target escapes or once enough animals of one AnimalType have escaped. The category count lives
 * in _cumulative, which initialize resets, so each start of listening counts from zero.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class ConditionForAnimalEscape : LevelDecisionCondition
{
    /// <summary>
    /// 是对比对象还是对比类别
    /// </summary>
    [LabelText("判定类别")]
    public AnimalAssayType AssayType;

    /// <summary>
    /// 跑出去的目标
    /// </summary>
    [LabelText("逃跑目标")]
    [ShowIf("AssayType", AnimalAssayType.Target)]
    public Transform Target;

    /// <summary>
    /// 动物类型
    /// </summary>
    [LabelText("动物类别")]
    [ShowIf("AssayType", AnimalAssayType.Category)]
    public AnimalType Category;

    /// <summary>
    /// 动物数量
    /// </summary>
    [LabelText("数量")]
    [ShowIf("AssayType", AnimalAssayType.Category)]
    public int Count = 1;

    /// <summary>
    /// 触发累计
    /// </summary>
    private int _cumulative;

    public ConditionForAnimalEscape():base()
    {
        this.ConditionType = LevelDecisionConditionType.AnimalEscape;
    }
    public override void initialize()
    {
        _cumulative = 0;
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalEscapeEvent += WhenAnimalEscape;
    }

    public override void StopDecide()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalEscapeEvent -= WhenAnimalEscape;
    }

    private void WhenAnimalEscape(AnimalAi animalAi)
    {
        switch (AssayType)
        {
            case AnimalAssayType.Target:
                if(animalAi.transform == Target)
                {
                    Reached();
                    End();
                }
                break;
            // The threshold test runs on every escape event, even one of another type. Example
            // with Count 2: the first matching escape makes _cumulative 1 and nothing happens, and
            // the second makes it 2 and meets the condition. With Count at zero or below, the
            // first escape of any type meets it.
            case AnimalAssayType.Category:
                if(animalAi.AnimalType == Category)
                {
                    _cumulative++;
                }
                if(_cumulative >= Count)
                {
                    Reached();
                    End();
                }
                    break;
        }
    }

    public override void End()
    {
        base.End();
    }
}
