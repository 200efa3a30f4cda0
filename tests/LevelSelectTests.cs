/*
 * Drives the main-menu level-select dialog through typed input commands, then checks the rendered
 * screen text and the save after each step. Each test starts the game and opens the dialog with
 * OpenLevelSelect. Widget paths are built from the Dialog prefix, so these constants and Marker
 * must match the dialog's hierarchy. The tests cover the energy cost of starting a level, refusal
 * at zero energy, locked levels, the player-level gate, and how the gun picker chooses and keeps
 * the equipped gun.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Level select on the main menu's map and entering a level (issue 12).
/// </summary>
public class LevelSelectTests : GameTest
{
    private const string Dialog = "UIRoot/SelectLevelDialog/";
    private const string Items = Dialog + "LevelItemsList/Viewport/Content/";
    private const string BtnStart = Dialog + "LevelInfo/ButtonList/BtnStart";
    private const string GunPicker = Dialog + "GunSelectSubDialog/BtnGunSelect";

    private static string Marker(int index)
    {
        // The first list item has the bare name and later ones carry a bracketed index. For
        // example, Marker(3) yields ...LevelItem[3]/StateUnlock/Bottom, the element tapped to pick
        // that level.
        return Items + (index == 1 ? "LevelItem" : "LevelItem[" + index + "]") + "/StateUnlock/Bottom";
    }

    private void OpenLevelSelect()
    {
        // The one-second wait lets the dialog open before the next step reads the screen.
        Type("tap " + MENU + "BtnPlay", "wait 1");
    }

    private static string Title(int levelId)
    {
        // Resolves the title through the level's content row and the language manager, so
        // assertions follow the current language instead of a fixed string.
        return LanguageManager.Instance.GetValue(UtilsTools.FindLevelContent(levelId).TitleId);
    }

    [Fact]
    public void EnteringALevelCutsItsEnergyAndShowsTheHud()
    {
        StartGame(6f);
        OpenLevelSelect();
        // A fresh save shows 5 of 5 energy; the later check of 4 shows that starting costs exactly
        // one.
        Assert.Contains("TxtEnergy \"5/5\"", Screen());
        // The six-second wait gives the level scene time to load before the screen is read.
        Type("tap " + Marker(1), "tap " + BtnStart, "wait 6");

        string screen = Screen();
        Assert.Contains("UIRoot/GameDialog", screen);
        Assert.DoesNotContain("UIRoot/SelectLevelDialog", screen);
        Assert.Equal(1001, LevelManager.Instance.LevelId);
        Assert.Equal(4, Save.Energy);
        AssertNoErrors();
    }

    [Fact]
    public void TooLittleEnergyOpensTheNotEnoughDialogAndCutsNothing()
    {
        StartGame(6f);
        // With energy set to zero, the start tap must be refused before any scene change.
        Save.SetItem(SpecialItemId.Enery, 0);
        OpenLevelSelect();
        // No level is tapped, so the start button acts on whichever level the dialog preselects.
        Type("tap " + BtnStart, "wait 1");

        string screen = Screen();
        Assert.Contains("UIRoot/NotEnoughTipsDialog", screen);
        Assert.Contains(Dialog + "LevelInfo", screen);
        // The absence of the forest map on screen shows that no level scene was loaded.
        Assert.DoesNotContain("Map_Forest", screen);
        Assert.Equal(0, Save.Energy);
        AssertNoErrors();
    }

    [Fact]
    public void ALockedLevelIgnoresTapsAndTheFirstUnfinishedLevelIsSelected()
    {
        StartGame(6f);
        // Settling level 1001 as won makes 1002 the first unfinished level, which the dialog
        // selects on open.
        Save.SettleLevel(true, 1001);
        OpenLevelSelect();
        Assert.Contains("LevelInfo/TxtTitle \"" + Title(1002) + "\"", Screen());

        // Device.Tap reports false for the third marker, a locked level. The extra frame lets any
        // delayed handling run before the title is checked again.
        Assert.False(Device.Tap(Marker(3)));
        Engine.Frame();
        Assert.Contains("LevelInfo/TxtTitle \"" + Title(1002) + "\"", Screen());

        Type("tap " + Marker(1));
        Assert.Contains("LevelInfo/TxtTitle \"" + Title(1001) + "\"", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void ALevelAboveThePlayerLevelCannotBeStarted()
    {
        StartGame(6f);
        // Unlocking 1004 without raising the player level lets it be selected but not started.
        Save.UnlockLevel(1004);
        OpenLevelSelect();
        Type("tap " + Marker(4));
        string screen = Screen();
        Assert.Contains("LevelInfo/TxtTitle \"" + Title(1004) + "\"", screen);
        Assert.Contains("LevelInfo/TxtPlayerLv", screen);
        Assert.Contains(BtnStart + " [disabled]", screen);

        Type("tap " + BtnStart, "wait 2");
        Assert.DoesNotContain("Map_Forest", Screen());
        // Energy stays at 5 because the disabled start button cost nothing.
        Assert.Equal(5, Save.Energy);

        // Adding four player levels, then leaving and reopening the dialog, rebuilds the level
        // info so the start button becomes interactable.
        Save.AddLv(4);
        Type("tap " + Dialog + "TopMenu/BtnBack");
        OpenLevelSelect();
        Type("tap " + Marker(4));
        Assert.Contains(BtnStart + " [interactable]", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void TheGunPickerSuggestsAnAllowedGunWhenTheEquippedOneIsNot()
    {
        StartGame(6f);
        // Level 1003 is unlocked while only the default gun 100301 is owned, so the picker shows
        // its not-usable text and start is disabled.
        Save.UnlockLevel(1003);
        OpenLevelSelect();
        Type("tap " + Marker(3));
        string screen = Screen();
        Assert.Contains(GunPicker + "/StateUnEnable/TxtUnUsed \"" + LanguageManager.Instance.GetValue(1010011) + "\"", screen);
        Assert.Contains(BtnStart + " [disabled]", screen);
        Assert.Equal(100301, Save.EquipGunId);

        // After two more guns are unlocked and the dialog is reopened, the picker switches the
        // equipped gun to 100101 on its own.
        Save.UnlockGun(100401);
        Save.UnlockGun(100101);
        Type("tap " + Dialog + "TopMenu/BtnBack");
        OpenLevelSelect();
        Type("tap " + Marker(3));
        Assert.Contains(GunPicker + "/StateEnable/TxtName \"AWM\"", Screen());
        Assert.Equal(100101, Save.EquipGunId);

        // Picking the second entry of the gun list equips 100401.
        Type("tap " + GunPicker, "tap " + Dialog + "GunSelectSubDialog/GunList/Viewport/Content/GunSelectItem[2]");
        Assert.Contains(GunPicker + "/StateEnable/TxtName \"VSS\"", Screen());
        Assert.Equal(100401, Save.EquipGunId);

        // Selecting level 1 afterwards keeps the manual gun choice instead of suggesting another.
        Type("tap " + Marker(1));
        Assert.Equal(100401, Save.EquipGunId);
        AssertNoErrors();
    }
}
