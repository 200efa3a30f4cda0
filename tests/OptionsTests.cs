/*
 * Exercises the options dialog opened from the main menu: the language, music and sound switches,
 * saving versus closing, and the test-mode panel. Changes made in the dialog stay pending until
 * BtnSave. The tests check that BthClose discards them, that a saved language persists across
 * NewWorld, and that each switch mutes only its own audio source.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Options (music, sound, language) from the main menu, and the test panel.
/// </summary>
public class OptionsTests : GameTest
{
    private const string OPTIONS = "UIRoot/OptionDialog/Window/";
    private const string LANGUAGE = OPTIONS + "Content/OthersSettings/ItemLanguage/StateSelect/";
    private const string MUSIC = OPTIONS + "Content/AudioSettings/ItemMusic/ToggleMusic";
    private const string SOUND = OPTIONS + "Content/AudioSettings/ItemSound/ToggleSound";
    private const string OPEN = "tap " + MENU + "TopMenu/BtnOptions";
    /// <summary>
    /// Prefix for the play button's text; the tests append the expected quoted label.
    /// </summary>
    private const string PLAY_TEXT = MENU + "BtnPlay/TxtBth ";

    [Fact]
    public void LanguageSwitchChangesTheMenuAndLastsAcrossRestart()
    {
        StartGame(6);
        Type(OPEN, "tap " + LANGUAGE + "BtnArrowR");
        Assert.Contains(LANGUAGE + "TxtState \"English\"", Screen());
        // The dialog already shows the next language, but the menu keeps its old text until the
        // change is saved.
        Assert.Contains(PLAY_TEXT + "\"开始\"", Screen());

        Type("tap " + OPTIONS + "BtnSave", "wait 1");
        Assert.Contains(PLAY_TEXT + "\"Play\"", Screen());
        Assert.Null(Device.Find("UIRoot/OptionDialog"));

        NewWorld();
        StartGame(6);
        Assert.Contains(PLAY_TEXT + "\"Play\"", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void CloseDropsTheChanges()
    {
        StartGame(6);
        // Language, music and sound are all changed and then discarded by closing.
        Type(OPEN, "tap " + LANGUAGE + "BtnArrowR",
            "tap " + MUSIC, "tap " + SOUND, "tap " + OPTIONS + "BthClose", "wait 1");
        Assert.Null(Device.Find("UIRoot/OptionDialog"));
        Assert.Contains(PLAY_TEXT + "\"开始\"", Screen());
        // Both switches still read as on after closing.
        Assert.True(PlayerPrefsTools.MusicSwitchIsOn);
        Assert.True(PlayerPrefsTools.SoundSwitchIsOn);

        Type(OPEN);
        Assert.Contains(LANGUAGE + "TxtState \"简体中文\"", Screen());
        Assert.NotNull(Device.Find(MUSIC + "/Background/StateOn"));
        Assert.NotNull(Device.Find(SOUND + "/Background/StateOn"));
    }

    [Fact]
    public void SwitchesMuteOnlyTheirOwnPlayingSources()
    {
        StartGame(6);
        // The sources are fetched before toggling so the same objects can be checked for mute
        // afterwards.
        AudioSource music = Device.Find("BgmSounds").GetComponent<SoundLoader>().GetAudioSource((int)SoundId.MainMenuBGM);
        AudioSource click = Device.Find("UISounds").GetComponent<SoundLoader>().GetAudioSource((int)SoundId.UI_Btn_Cick1);

        Type(OPEN, "tap " + SOUND, "tap " + OPTIONS + "BtnSave", "wait 1");
        Assert.False(PlayerPrefsTools.SoundSwitchIsOn);
        Assert.True(click.mute);
        // Turning sound off mutes only the UI click source; the menu music keeps playing unmuted.
        Assert.True(music.isPlaying);
        Assert.False(music.mute);

        Type(OPEN);
        Assert.NotNull(Device.Find(SOUND + "/Background/StateOff"));
        Type("tap " + MUSIC, "tap " + OPTIONS + "BtnSave", "wait 1");
        Assert.True(music.isPlaying);
        // Turning music off mutes the source without stopping it.
        Assert.True(music.mute);
    }

    [Fact]
    public void TestPanelMoneyButtonAddsToTheSave()
    {
        StartGame(6);
        // The test-mode panel is built by hand and opened through its on-screen GUI button before
        // its add-money button is tapped; one tap gives 5000.
        TestModeManager.Instance.Build();
        Type("gui 改", "tap UIRoot/TestModeDialog/MoneyParts/GridLayout/BtnAdd");
        Assert.Equal(5000, Save.Money);
        Assert.Contains(MENU + "TopMenu/BtnMoney/TxtMoney \"5000\"", Screen());
        AssertNoErrors();
    }
}
