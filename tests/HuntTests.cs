/*
 * Plays hunts in a level built in code. Enter registers the kill camera, starts the game,
 * registers the level with the M24 and a fill callback, and enters it. The tests then put a deer's
 * part on the sight's centre ray with HuntLevel.Aim and fire through the HUD button. Results are
 * read from the animal's state and attribute, from the save through Save, and from the screen
 * lines that Device prints. DyingDeer pairs each deer, whose tree runs Die once it is dead, with a
 * win condition, so win, loss and the settle follow from shots alone.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Hitting animals in a level built in code and played through StartIn.TestMode: damage by body
/// part, the deer's reactions, win and loss, and the settle's rewards.
/// </summary>
public class HuntTests : GameTest
{
    private const string Fire = "tap UIRoot/GameDialog/ControlGun/BtnShoot";
    private const string Settle = "UIRoot/SettleDialog/Content/";
    private const string Fail = "UIRoot/FailDiaog/Content/";
    /// <summary>
    /// Gun item id passed to TestLevel.Register, so every level here is played with this gun.
    /// </summary>
    private const int M24 = 100301;

    /// <summary>
    /// Starts the game and enters the test level with the M24, filled by fill.
    /// </summary>
    private void Enter(System.Action<LevelInitializer> fill)
    {
        // StartGame follows, so the kill camera's prefab is in place before the game first needs
        // it.
        HuntLevel.RegisterKillCamera();
        StartGame(6f);
        // The tests read values set inside fill once Enter has returned, so they expect fill to
        // have run by then.
        TestLevel.Register(M24, fill);
        TestLevel.Enter();
    }

    /// <summary>
    /// A deer whose tree runs Die once it is dead; its death is a win condition.
    /// </summary>
    private static AnimalAi DyingDeer(LevelInitializer level, string name, float x, LogicType logic = LogicType.And)
    {
        // UntilAnimalState keeps returning Running until the deer's state is Die, so the Die task
        // runs only after a shot has killed it.
        AnimalAi deer = HuntLevel.Deer(level, name, new Vector3(x, 0f, 8f), new UntilAnimalState { State = AnimalState.Die }, new Die());
        // IsProcess true puts the condition in the win list; logic is the And or Or it joins the
        // other win conditions with.
        HuntLevel.Condition<ConditionForAnimalDie>(level, true, logic).Target = deer.transform;
        return deer;
    }

    /// <summary>
    /// Enters with one dying deer; loss, when asked, is its scare.
    /// </summary>
    private AnimalAi EnterWithDeer(bool lossOnScare = false)
    {
        AnimalAi deer = null;
        Enter(level =>
        {
            deer = DyingDeer(level, "Deer", 0f);
            if (lossOnScare)
            {
                // IsProcess false puts this one in the loss list, so the deer's scare alone ends
                // the level in failure.
                HuntLevel.Condition<ConditionForAnimalScare>(level, false).Target = deer.transform;
            }
        });
        return deer;
    }

    /// <summary>
    /// Aims at the part and fires through the HUD's fire button, then lets the shot play out.
    /// </summary>
    private void Shoot(AnimalAi deer, string part, float distance)
    {
        HuntLevel.Aim(deer, part, distance);
        Type(Fire);
        // Type has already run one frame for the tap; the extra 0.1 s lets the hit, damage and
        // state change go through before the asserts.
        Engine.RunFor(0.1f);
    }

    [Fact]
    public void AHeadShotKillsTheDeerWinsTheLevelAndTheSettleRewards()
    {
        AnimalAi deer = EnterWithDeer();
        // The asserts expect 50 plus the settle's 60 exp, which is 110, to end as level 2 with 10
        // exp left.
        Save.AddExp(50f);
        Save.AddActiveness(70);
        HuntLevel.Aim(deer, Tags.Head, 5f);
        // One frame after aiming with no shot fired, the HUD names the target under the sight and
        // shows progress 0 of 1.
        Engine.Frame();
        string screen = Screen();
        Assert.Contains("UIRoot/GameDialog/HitInfo/TxtInfo \"鹿（目标）\"", screen);
        Assert.Contains("TxtProcess \"进度 0/1\"", screen);
        deer.HaveKillShot = true;
        // HaveKillShot makes the kill shot available while the deer lives; after its death
        // TriggerKillShot gives false.
        Assert.True(deer.TriggerKillShot());

        Type(Fire, "wait 1.5");
        Assert.Equal(AnimalState.Die, deer.AnimalState);
        Assert.False(deer.TriggerKillShot());
        Assert.True(deer.AnimController.IsPlaying(AnimalClipName.Die));
        CameraWin cameraWin = CameraManageer.Instance.CameraWin;
        Assert.True(cameraWin.gameObject.activeSelf);
        // By now the kill camera has flown to the dead deer, to within CameraWin.CHECK_DIS of it.
        Assert.True(Vector3.Distance(cameraWin.transform.position, deer.transform.position) < CameraWin.CHECK_DIS);

        screen = Screen();
        Assert.DoesNotContain("UIRoot/GameDialog", screen);
        Assert.Contains(Settle + "TxtTitle \"狩猎成功\"", screen);
        Assert.Contains(Settle + "TxtMoney/TxtNumber \"300\"", screen);
        Assert.Contains(Settle + "TxtExp/TxtNumber \"60\"", screen);
        Assert.Equal(300, Save.Money);
        Assert.Equal(2, Save.PlayerLv);
        Assert.Equal(10f, Save.Exp);
        Assert.Equal(10, Save.Activeness);
        Assert.Equal(1, Save.FindItemData(3001001).Count);
        Assert.True(Save.FindLevelData(1001).Finished);
        Assert.True(Save.FindLevelData(1002).Unlock);
        Assert.False(Save.FindLevelData(1003).Unlock);

        // BtnNext takes no tap in its first two seconds.
        Assert.Contains(Settle + "ButtonList/BtnNext [disabled]", screen);
        // This tap comes too soon and is ignored, so the settle's title is still on screen half a
        // second later.
        Type("tap " + Settle + "ButtonList/BtnNext", "wait 0.5");
        Assert.Contains(Settle + "TxtTitle", Screen());
        // This later tap is taken; six seconds later the main menu shows the 300 money and no line
        // names the level's map.
        Type("wait 1", "tap " + Settle + "ButtonList/BtnNext", "wait 6");
        screen = Screen();
        Assert.Contains(MENU + "TopMenu/BtnMoney/TxtMoney \"300\"", screen);
        Assert.DoesNotContain("Map_Forest", screen);
        AssertNoErrors();
    }

    [Fact]
    public void AHornShotOnlyScaresTheDeer()
    {
        AnimalAi deer = EnterWithDeer();
        Shoot(deer, Tags.Horn, 5f);
        // The horn does 0 damage, so the line shows -0 and CurHp stays at the full 100.
        Assert.Contains("UIRoot/HitInfoDialog/HitInfoItem \"鹿角 -0\"", Screen());
        Assert.Equal(100f, deer.Attribute.CurHp);
        Assert.Equal(AnimalState.Scare, deer.AnimalState);
        Assert.False(deer.AnimController.IsPlaying(AnimalClipName.BeHit));
        // Wary from the gun's noise, not the full alert of a hit.
        Assert.InRange(deer.Attribute.AlertValue, AnimalAttribute.ALERT_TO_VIGILANCE_VALUE, AnimalAttribute.ALERT_FULL_VALUE - 1f);
        Assert.DoesNotContain("UIRoot/SettleDialog", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void TerrainTakesTheShotWithoutDamage()
    {
        GameObject block = null;
        AnimalAi deer = null;
        Enter(level =>
        {
            deer = HuntLevel.Deer(level, "Deer", new Vector3(0f, 0f, 12f));
            // The block stands on the line between the sight and the deer, 4 m out where the deer
            // is 12 m out, so the ray meets it first.
            block = HuntLevel.Terrain(level, Tags.Mountain, new Vector3(0f, 0f, 4f), new Vector3(3f, 3f, 0.5f));
        });

        Shoot(deer, Tags.Body, 12f);
        Assert.Equal(Tags.Mountain, ShootDamageJudge.Instance.HitTargetInfo.HitTag);
        Engine.RunFor(2f);
        Assert.Equal(100f, deer.Attribute.CurHp);
        Assert.Equal(AnimalState.General, deer.AnimalState);
        Assert.DoesNotContain("UIRoot/HitInfoDialog", Screen());
        // A shot that only hits terrain leaves no cached target, shows no hit line and leaves the
        // deer in General.
        Assert.Null(PlayerData.Instance.CacheShootTarget);

        // With the block switched off, the same shot reaches the body and takes life.
        block.SetActive(false);
        Shoot(deer, Tags.Body, 12f);
        Assert.True(deer.Attribute.CurHp < 100f);
        AssertNoErrors();
    }

    [Fact]
    public void DamageIsThePartsMultiplierTimesTheGunsPower()
    {
        AnimalAi deer = EnterWithDeer();
        List<AnimalAiEventType> events = new List<AnimalAiEventType>();
        deer.RegisterSubscribeRecevieEvent(events.Add);
        float power = PlayerData.Instance.CurGunProperty.Power;
        Assert.Equal(80f, power);

        Shoot(deer, Tags.Body, 5f);
        float body = 100f - deer.Attribute.CurHp;
        // With power 80 the body takes 64 to 80, that is 0.8 to 1 times the power.
        Assert.InRange(body, 0.8f * power, power);
        Assert.Contains("UIRoot/HitInfoDialog/HitInfoItem \"身体 -" + body.ToString("F0") + "\"", Screen());
        Assert.Equal(AnimalAttribute.ALERT_FULL_VALUE, deer.Attribute.AlertValue);
        Assert.True(deer.AnimController.IsPlaying(AnimalClipName.BeHit));
        Assert.Equal(AnimalState.BeInjured, deer.AnimalState);
        Engine.RunFor(2f);
        // Vigilance events are filtered out, so the list pins only the pair of hit events, start
        // before end.
        Assert.Equal(new[] { AnimalAiEventType.StartBeHit, AnimalAiEventType.EndBeHit }, events.FindAll(e => e != AnimalAiEventType.Vigilance));

        Shoot(deer, Tags.Leg, 5f);
        float leg = 100f - body - deer.Attribute.CurHp;
        // The leg's 0.6 share gives 38.4 to 48. Even the lowest total, 64 + 38.4 = 102.4, is above
        // the deer's 100 life, so this second shot kills it.
        Assert.InRange(leg, 0.6f * 0.8f * power, 0.6f * power);
        Assert.Equal(AnimalState.Die, deer.AnimalState);
        AssertNoErrors();
    }

    [Fact]
    public void TheDeerWantsToEscapeBelowItsShareOfLife()
    {
        AnimalAi deer = EnterWithDeer();
        deer.Attribute.CutHp(AnimalPartsType.Body, 85f);
        // 85 taken leaves 15 life, still above the escape share.
        Assert.False(deer.Attribute.WantEscape);
        deer.Attribute.CutHp(AnimalPartsType.Body, 10f);
        // 10 more leaves 5, so the share lies between 5 and 15 life.
        Assert.True(deer.Attribute.WantEscape);
    }

    [Fact]
    public void ABearWithNoCharacterEntersAndTakesAShot()
    {
        AnimalAi bear = null;
        Enter(level =>
        {
            bear = HuntLevel.Deer(level, "Bear", new Vector3(0f, 0f, 8f));
            // The type is changed after HuntLevel.Deer has built a deer's body, so the shot hits
            // the same tagged parts under another animal type.
            bear.AnimalType = AnimalType.Bear;
        });
        Shoot(bear, Tags.Body, 5f);
        Assert.True(bear.Attribute.CurHp < 100f);
        AssertNoErrors();
    }

    [Fact]
    public void ALossConditionOpensTheFailScreenAndAddsOnlyTheLosingActiveness()
    {
        AnimalAi deer = EnterWithDeer(true);
        // A leg shot here leaves the deer alive and scared, which meets the loss condition before
        // any win.
        Shoot(deer, Tags.Leg, 5f);
        Assert.Equal(AnimalState.Scare, deer.AnimalState);

        string screen = Screen();
        Assert.Contains(Fail + "TxtTitle \"狩猎失败\"", screen);
        Assert.DoesNotContain("UIRoot/SettleDialog", screen);
        // Only the losing activeness of 10 is added. Money, exp and the level data stay as in a
        // new save.
        Assert.Equal(10, Save.Activeness);
        Assert.Equal(0, Save.Money);
        Assert.Equal(0f, Save.Exp);
        Assert.False(Save.FindLevelData(1001).Finished);
        Assert.False(Save.FindLevelData(1002).Unlock);

        // The fail screen's BtnNext is tapped after 2 s and leads back to the main menu.
        Type("wait 2", "tap " + Fail + "ButtonList/BtnNext", "wait 6");
        Assert.Contains(MENU, Screen());
        AssertNoErrors();
    }

    [Theory]
    [InlineData(LogicType.And)]
    [InlineData(LogicType.Or)]
    public void TwoDeathConditionsCombineWithAndOr(LogicType logic)
    {
        AnimalAi first = null;
        AnimalAi second = null;
        Enter(level =>
        {
            first = DyingDeer(level, "DeerA", -4f);
            // Only the second deer's condition takes logic; the first is always added with And.
            second = DyingDeer(level, "DeerB", 4f, logic);
        });

        Shoot(first, Tags.Head, 6f);
        Engine.RunFor(3f);
        Assert.Equal(AnimalState.Die, first.AnimalState);
        // With Or the first death alone wins the level. With And the HUD shows 1 of 2 and there is
        // no settle until the second deer dies.
        if (logic == LogicType.Or)
        {
            Assert.Contains(Settle + "TxtTitle", Screen());
            return;
        }
        Assert.Contains("TxtProcess \"进度 1/2\"", Screen());
        Assert.DoesNotContain("UIRoot/SettleDialog", Screen());

        Shoot(second, Tags.Head, 5f);
        Engine.RunFor(3f);
        Assert.Equal(AnimalState.Die, second.AnimalState);
        Assert.Contains(Settle + "TxtTitle", Screen());
        AssertNoErrors();
    }
}
