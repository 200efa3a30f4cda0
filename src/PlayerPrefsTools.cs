using System;
using UnityEngine;

/// <summary>
/// The music and sound switches, kept in PlayerPrefs (1 on, 0 off; on when never set).
/// </summary>
public static class PlayerPrefsTools
{
    const string MusicSwitchKey = "MusicSwitch";
    const string SoundSwitchKey = "SoundSwitch";

    public static event Action ChangeMusicSwitchEvent;
    public static event Action ChangeSoundSwitchEvent;

    public static bool MusicSwitchIsOn
    {
        get { return PlayerPrefs.GetInt(MusicSwitchKey, 1) == 1; }
    }

    public static bool SoundSwitchIsOn
    {
        get { return PlayerPrefs.GetInt(SoundSwitchKey, 1) == 1; }
    }

    public static void SetMusicSwitch(bool isOn)
    {
        PlayerPrefs.SetInt(MusicSwitchKey, isOn ? 1 : 0);
        PlayerPrefs.Save();
        if (ChangeMusicSwitchEvent != null)
        {
            ChangeMusicSwitchEvent();
        }
    }

    public static void SetSoundSwitch(bool isOn)
    {
        PlayerPrefs.SetInt(SoundSwitchKey, isOn ? 1 : 0);
        PlayerPrefs.Save();
        if (ChangeSoundSwitchEvent != null)
        {
            ChangeSoundSwitchEvent();
        }
    }
}
