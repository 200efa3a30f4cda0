using UnityEngine;
using Xunit;

public class HuntTests : GameTest
{
    private const string Fire = "tap UIRoot/GameDialog/ControlGun/BtnShoot";

    [Fact]
    public void Probe()
    {
        StartGame(6f);
        AnimalAi deer = null;
        TestLevel.Register(100301, 1001, level =>
        {
            deer = HuntLevel.Deer(level, "Deer", new Vector3(0f, 0f, 8f), new UntilAnimalState { State = AnimalState.Die }, new Die());
            ConditionForAnimalDie win = level.LevelDecision.gameObject.AddComponent<ConditionForAnimalDie>();
            win.Target = deer.transform;
            win.IsProcess = true;
            level.LevelDecision.WinConditionList.Add(win);
        });
        TestLevel.Enter();
        HuntLevel.Aim(deer, Tags.Leg, 5f);
        float mx = 0, my = 0;
        for (int i = 0; i < 300; i++)
        {
            Vector3 sp = GameDialog.Instance.FrontSight.ShootScreenPos;
            mx = Mathf.Max(mx, Mathf.Abs(sp.x - 960)); my = Mathf.Max(my, Mathf.Abs(sp.y - 540));
        }
        Log.Add("spread px " + mx + "," + my + " range " + GameDialog.Instance.FrontSight.CurSightRange + " centre " + GameDialog.Instance.FrontSight.ShootCenterScreenPos);
        Type(Fire);
        Log.Add(Screen());Engine.RunFor(1f);
        Log.Add("hit " + ShootDamageJudge.Instance.HitTargetInfo.HitSuccess + " hp " + deer.Attribute.CurHp + " state " + deer.AnimalState + " alert " + deer.Attribute.AlertValue);
        Engine.RunFor(5f);
        Log.Add(Screen());
        System.IO.File.WriteAllText("/tmp/h14/probe.txt", string.Join("\n", Log));
    }
}
