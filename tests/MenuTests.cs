/*
 * Checks the path from launch to the main menu and the menu's timed systems. These cover the
 * save's money, energy and player level as shown on the menu, the Escape key, energy recovery over
 * elapsed time, and how the login record moves on a new day. Tests that edit the save before
 * launch call NewWorld afterwards, so the game starts from the edited save.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Launch to the main menu: splash, loading, the menu's values, the back key, energy and daily login.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void StartReachesMainMenuWithTheSaveValues()
    {
        StartGame(1);
        // After one second the splash object is still up and the menu does not exist yet; five
        // more seconds reach the menu.
        Assert.NotNull(Device.Find("FirstIn"));
        Assert.Null(Device.Find("UIRoot/MainMenuDialog"));

        Engine.RunFor(5);
        string screen = Screen();
        Assert.Contains(MENU + "TopMenu/BtnMoney/TxtMoney \"0\"", screen);
        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy \"5/5\"", screen);
        Assert.Contains(MENU + "TopMenu/BtnLevel/TxtLevel \"等级 1\"", screen);
        Assert.DoesNotContain("TxtLevel/TxtMax", screen);
        AssertNoErrors();
    }

    [Fact]
    public void BackKeyReachesTheExitPrompt()
    {
        StartGame(6);
        Assert.Null(Device.Find("LorroFenAdManager"));
        Type("key Escape");
        Assert.NotNull(Device.Find("LorroFenAdManager"));
        Assert.NotNull(Device.Find("UIRoot/MainMenuDialog"));
        AssertNoErrors();
    }

    [Fact]
    public void EnergyRecoversWholePeriodsAndCarriesTheRest()
    {
        // The save starts at energy 2 with the last recovery 1250 seconds ago. The asserts expect
        // 4/5, so two whole periods were credited, and the recovery time moved forward so that
        // only the uncredited 49 to 60 seconds remain counted.
        Save.Data.LastRecoveryEnergyTime = DateTime.Now.AddSeconds(-1250);
        Save.SetEnergy(2);
        NewWorld();
        StartGame(6);

        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy \"4/5\"", Screen());
        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy/TxtTime \"09:", Screen());
        Assert.InRange((DateTime.Now - Save.Data.LastRecoveryEnergyTime).TotalSeconds, 49, 60);
    }

    [Fact]
    public void RecoveryNeverRaisesEnergyPastFive()
    {
        Save.SetEnergy(4);
        Save.Data.LastRecoveryEnergyTime = DateTime.Now.AddSeconds(-10000);
        // At the cap, the recovery time resets to now and no countdown is reported. Energy already
        // above five, here 7, is left as it is rather than lowered.
        Save.CheckEnergyRecovery();
        Assert.Equal(5, Save.Energy);
        Assert.InRange((DateTime.Now - Save.Data.LastRecoveryEnergyTime).TotalSeconds, 0, 2);
        Assert.False(Save.TryGetNextRecoveryEnergyCutDownTime(out _));

        Save.SetEnergy(7);
        Save.Data.LastRecoveryEnergyTime = DateTime.Now.AddSeconds(-10000);
        Save.CheckEnergyRecovery();
        Assert.Equal(7, Save.Energy);
    }

    [Theory]
    [InlineData(0, true, true)]
    [InlineData(1, false, true)]
    [InlineData(3, true, false)]
    public void FirstStartOfADayMovesTheLoginRecord(int daysAway, bool hadYesterday, bool expected)
    {
        // With daysAway 0 the record stays as set. With 1 day and hadYesterday false, the flag
        // becomes true because the last login was yesterday. With 3 days it becomes false. In
        // every case both dates move to today.
        Save.Data.LoginTime = DateTime.Today.AddDays(-daysAway);
        Save.Data.LoginRecord.RecordDate = DateTime.Today.AddDays(-daysAway);
        Save.Data.LoginRecord.YesterdayHadLogin = hadYesterday;
        // The edited save is written before NewWorld so that the next start reads these values.
        SaveDataManager.SaveDateInEditor();
        NewWorld();

        Assert.Equal(DateTime.Today, Save.Data.LoginTime);
        Assert.Equal(DateTime.Today, Save.Data.LoginRecord.RecordDate);
        Assert.Equal(expected, Save.Data.LoginRecord.YesterdayHadLogin);
    }
}
