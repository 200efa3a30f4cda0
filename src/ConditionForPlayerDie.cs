/// <summary>
/// Level condition met by the first player death: initialize subscribes WhenPlayerDie to
/// LevelEventCenter, that handler calls Reached then End, and StopDecide unsubscribes it.
/// </summary>
[System.Serializable]
public class ConditionForPlayerDie : LevelDecisionCondition
{
    public ConditionForPlayerDie()
    {
        this.ConditionType = LevelDecisionConditionType.PlayerDie;
    }
    public override void initialize()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnPlayerDieEvent += WhenPlayerDie;
    }
    public override void StopDecide()
    {
        BaseSinglton<LevelEventCenter>.Instance.OnPlayerDieEvent -= WhenPlayerDie;
    }

    public void WhenPlayerDie()
    {
        Reached();
        End();
    }

}
