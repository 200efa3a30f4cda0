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
    private const string PLAY_TEXT = "UIRoot/MainMenuDialog/BtnPlay/TxtBth ";

    [Fact]
    public void LanguageSwitchChangesTheMenuAndLastsAcrossRestart()
    {
        StartGame(6);
        Type("tap UIRoot/MainMenuDialog/TopMenu/BtnOptions", "tap " + LANGUAGE + "BtnArrowR");
        Assert.Contains(LANGUAGE + "TxtState \"English\"", Screen());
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
        Type("tap UIRoot/MainMenuDialog/TopMenu/BtnOptions", "tap " + LANGUAGE + "BtnArrowR",
            "tap " + MUSIC, "tap " + SOUND, "tap " + OPTIONS + "BthClose", "wait 1");
        Assert.Null(Device.Find("UIRoot/OptionDialog"));
        Assert.Contains(PLAY_TEXT + "\"开始\"", Screen());
        Assert.True(PlayerPrefsTools.MusicSwitchIsOn);
        Assert.True(PlayerPrefsTools.SoundSwitchIsOn);

        Type("tap UIRoot/MainMenuDialog/TopMenu/BtnOptions");
        Assert.Contains(LANGUAGE + "TxtState \"简体中文\"", Screen());
        Assert.NotNull(Device.Find(MUSIC + "/Background/StateOn"));
        Assert.NotNull(Device.Find(SOUND + "/Background/StateOn"));
    }

    [Fact]
    public void SwitchesMuteOnlyTheirOwnPlayingSources()
    {
        StartGame(6);
        BgmSounds.Instance.PlayMainMenuBgm();
        AudioSource music = Device.Find("BgmSounds").GetComponent<SoundLoader>().GetAudioSource((int)SoundId.MainMenuBGM);
        AudioSource click = Device.Find("UISounds").GetComponent<SoundLoader>().GetAudioSource((int)SoundId.UI_Btn_Cick1);

        Type("tap UIRoot/MainMenuDialog/TopMenu/BtnOptions", "tap " + SOUND, "tap " + OPTIONS + "BtnSave", "wait 1");
        Assert.False(PlayerPrefsTools.SoundSwitchIsOn);
        Assert.True(click.mute);
        Assert.False(music.mute);

        Type("tap UIRoot/MainMenuDialog/TopMenu/BtnOptions");
        Assert.NotNull(Device.Find(SOUND + "/Background/StateOff"));
        Type("tap " + MUSIC, "tap " + OPTIONS + "BtnSave", "wait 1");
        Assert.True(music.isPlaying);
        Assert.True(music.mute);
    }

    [Fact]
    public void TestPanelMoneyButtonAddsToTheSave()
    {
        StartGame(6);
        TestModeManager.Instance.Build();
        Type("gui 改", "tap UIRoot/TestModeDialog/MoneyParts/GridLayout/BtnAdd");
        Assert.Equal(5000, SaveDataManager.Instance.Money);
        Assert.Contains("UIRoot/MainMenuDialog/TopMenu/BtnMoney/TxtMoney \"5000\"", Screen());

        NewWorld();
        Assert.Equal(5000, SaveDataManager.Instance.Money);
        AssertNoErrors();
    }
}
