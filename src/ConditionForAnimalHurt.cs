/*
 * Carries the AnimalHurt condition type, but its own code subscribes to no event and never calls
 * Reached.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ConditionForAnimalHurt : LevelDecisionCondition
{
    public ConditionForAnimalHurt():base()
    {
        this.ConditionType = LevelDecisionConditionType.AnimalHurt;
    }
    public override void initialize()
    {
        
    }
    public override void StopDecide()
    {
        
    }
}
