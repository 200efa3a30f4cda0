/*
 * Level condition met when an animal is scared: either the one whose transform equals Target, or
 * in Category mode the first scared animal of the chosen AnimalType. It listens to
 * LevelEventCenter's scare event from initialize until StopDecide.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ConditionForAnimalScare : LevelDecisionCondition
{
    /// <summary>
    /// 指定产生影响的类型，行为，对象
    /// </summary>
    [LabelText("判定类型")]
    public AnimalAssayType AssayType;

    /// <summary>
    /// 针对影响目标
    /// </summary>
    [LabelText("惊动目标")]
    [ShowIf("AssayType", AnimalAssayType.Target)]
    public Transform Target;

    /// <summary>
    /// 具体惊扰对象类别
    /// </summary>
    [LabelText("动物类别")]
    [ShowIf("AssayType", AnimalAssayType.Category)]
    public AnimalType Category;

    public ConditionForAnimalScare() : base()
    {
        this.ConditionType = LevelDecisionConditionType.AnimalScare;
    }
    public override void initialize()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalScareEvent += WhenAnimalScare;
    }
    public override void StopDecide()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalScareEvent -= WhenAnimalScare;
    }

    /// <summary>
    /// There is no counter here: a single matching scare calls Reached and End, and any other
    /// AssayType value matches nothing.
    /// </summary>
    private void WhenAnimalScare(AnimalAi animalAi)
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
            case AnimalAssayType.Category:
                if(animalAi.AnimalType == Category)
                {
                    Reached();
                    End();
                }
                break;

        }
    }
}
