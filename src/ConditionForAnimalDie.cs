/*
 * Level condition met when the animal whose transform equals Target dies; it subscribes to
 * LevelEventCenter's death event in initialize and unsubscribes in StopDecide.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class ConditionForAnimalDie : LevelDecisionCondition
{

    [LabelText("死亡目标")]
    public Transform Target;
    public ConditionForAnimalDie():base()
    {
        this.ConditionType = LevelDecisionConditionType.AnimalDie;
    }
    public override void initialize()
    {

        BaseSinglton<LevelEventCenter>.Instance.OnAnimalDieEvent += WhenAnimalDie;
    }
    public override void StopDecide()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalDieEvent -= WhenAnimalDie;
    }
    private void WhenAnimalDie(AnimalAi animalAi)
    {
        // A null Target never equals a live animal's transform.
        if (animalAi.transform == Target)
        {
            Reached();
            End();
        }
    }
}
