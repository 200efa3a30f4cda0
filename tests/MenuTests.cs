using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Launch to the main menu: splash, loading, the menu's values and buttons, energy and daily login.
/// </summary>
public class MenuTests : GameTest
{
    private const string MENU = "UIRoot/MainMenuDialog/";

    [Fact]
    public void StartReachesMainMenuWithTheSaveValues()
    {
        StartGame(1);
        Assert.NotNull(Device.Find("FirstIn"));
        Assert.Null(Device.Find("UIRoot/MainMenuDialog"));

        Engine.RunFor(5);
        string screen = Screen();
        Assert.Contains(MENU + "TopMenu/BtnMoney/TxtMoney \"0\"", screen);
        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy \"5/5\"", screen);
        Assert.Contains(MENU + "TopMenu/BtnLevel/TxtLevel \"等级 1\"", screen);
        Assert.DoesNotContain("TxtLevel/TxtMax", screen);
        Assert.Equal(5, SaveDataManager.Instance.Energy);
        AssertNoErrors();
    }

    [Theory]
    [InlineData("BtnPlay", "SelectLevelDialog")]
    [InlineData("BtnRoom", "RoomDialog")]
    [InlineData("BtnLootBoxes", "LootBoxDialog")]
    [InlineData("BtnStore", "RandomStoreDialog")]
    [InlineData("TopMenu/BtnOptions", "OptionDialog")]
    [InlineData("TopMenu/BtnEnergy", "RechargeDialog")]
    [InlineData("TopMenu/BtnMoney", "RechargeDialog")]
    public void MenuButtonOpensItsScreen(string button, string dialog)
    {
        StartGame(6);
        Type("tap " + MENU + button, "wait 1");
        Assert.NotNull(Device.Find("UIRoot/" + dialog));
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
        SaveDataManager save = SaveDataManager.Instance;
        save.Data.LastRecoveryEnergyTime = DateTime.Now.AddSeconds(-1250);
        save.SetEnergy(2);
        NewWorld();
        StartGame(6);

        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy \"4/5\"", Screen());
        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy/TxtTime \"09:", Screen());
        save = SaveDataManager.Instance;
        Assert.InRange((DateTime.Now - save.Data.LastRecoveryEnergyTime).TotalSeconds, 49, 60);
    }

    [Fact]
    public void RecoveryNeverRaisesEnergyPastFive()
    {
        SaveDataManager save = SaveDataManager.Instance;
        save.SetEnergy(4);
        save.Data.LastRecoveryEnergyTime = DateTime.Now.AddSeconds(-10000);
        save.CheckEnergyRecovery();
        Assert.Equal(5, save.Energy);
        Assert.InRange((DateTime.Now - save.Data.LastRecoveryEnergyTime).TotalSeconds, 0, 2);
        int cutDown;
        Assert.False(save.TryGetNextRecoveryEnergyCutDownTime(out cutDown));

        save.SetEnergy(7);
        save.Data.LastRecoveryEnergyTime = DateTime.Now.AddSeconds(-10000);
        save.CheckEnergyRecovery();
        Assert.Equal(7, save.Energy);
    }

    [Theory]
    [InlineData(0, true, true)]
    [InlineData(1, false, true)]
    [InlineData(3, true, false)]
    public void FirstStartOfADayMovesTheLoginRecord(int daysAway, bool hadYesterday, bool expected)
    {
        SaveDataManager save = SaveDataManager.Instance;
        save.Data.LoginTime = DateTime.Today.AddDays(-daysAway);
        save.Data.LoginRecord.RecordDate = DateTime.Today.AddDays(-daysAway);
        save.Data.LoginRecord.YesterdayHadLogin = hadYesterday;
        SaveDataManager.SaveDateInEditor();
        NewWorld();

        save = SaveDataManager.Instance;
        Assert.Equal(DateTime.Today, save.Data.LoginTime);
        Assert.Equal(DateTime.Today, save.Data.LoginRecord.RecordDate);
        Assert.Equal(expected, save.Data.LoginRecord.YesterdayHadLogin);
    }
}
