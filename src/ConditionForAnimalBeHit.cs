/*
 * Level condition met when the chosen Target transform is hit by an attacker of the selected kind;
 * it listens to LevelEventCenter's animal-hit event from initialize until StopDecide.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class ConditionForAnimalBeHit : LevelDecisionCondition
{
    public enum AttackerType
    {
        Player,
        Animal,
        All
    }

    /// <summary>
    /// 指定攻击者类型
    /// </summary>
    [LabelText("攻击者类型")]
    public AttackerType CheckAttackerType;

    [LabelText("受击目标")]
    public Transform Target;
    public ConditionForAnimalBeHit() : base()
    {
        this.ConditionType = LevelDecisionConditionType.AnimalBeHit;
    }
    /// <summary>
    /// StopDecide must undo this subscription, since the singleton keeps a reference to the
    /// handler.
    /// </summary>
    public override void initialize()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalBeHitEvent += WhenAnimalBeHit;
    }
    public override void StopDecide()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnAnimalBeHitEvent -= WhenAnimalBeHit;
    }
    private void WhenAnimalBeHit(AnimalAi animalAi, Transform attacker)
    {
        // Hits on other animals are ignored. Player means the attacker's tag is exactly "Player",
        // Animal accepts any other tag, and All accepts every attacker; a match calls Reached and
        // then End.
        if (Target == animalAi.transform)
        {
            switch (CheckAttackerType)
            {
                case AttackerType.Player:
                if(attacker.tag == "Player")
                    {
                        Reached();
                        End();
                    }
                    break;
                case AttackerType.Animal:
                if(attacker.tag != "Player")
                    {
                        Reached();
                        End();
                    }
                    break;
                case AttackerType.All:
                        Reached();
                        End();
                    break;
            }
        }
    }
}
