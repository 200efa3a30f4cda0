/*
 * Keeps the music and sound on/off switches in PlayerPrefs. The properties read them, and each
 * setter writes its key, saves, then raises its own event so listeners can read the new state.
 */
using System;
using UnityEngine;

/// <summary>
/// The music and sound switches, kept in PlayerPrefs (1 on, 0 off; on when never set).
/// </summary>
public static class PlayerPrefsTools
{
    const string MUSIC_SWITCH_KEY = "MusicSwitch";
    const string SOUND_SWITCH_KEY = "SoundSwitch";

    public static event Action ChangeMusicSwitchEvent;
    public static event Action ChangeSoundSwitchEvent;

    public static bool MusicSwitchIsOn
    {
        // A key never set reads as 1, so on; any stored value other than 1 reads as off.
        get { return PlayerPrefs.GetInt(MUSIC_SWITCH_KEY, 1) == 1; }
    }

    public static bool SoundSwitchIsOn
    {
        get { return PlayerPrefs.GetInt(SOUND_SWITCH_KEY, 1) == 1; }
    }

    public static void SetMusicSwitch(bool isOn)
    {
        PlayerPrefs.SetInt(MUSIC_SWITCH_KEY, isOn ? 1 : 0);
        PlayerPrefs.Save();
        // The event fires even when the value did not change.
        if (ChangeMusicSwitchEvent != null)
        {
            ChangeMusicSwitchEvent();
        }
    }

    public static void SetSoundSwitch(bool isOn)
    {
        PlayerPrefs.SetInt(SOUND_SWITCH_KEY, isOn ? 1 : 0);
        PlayerPrefs.Save();
        if (ChangeSoundSwitchEvent != null)
        {
            ChangeSoundSwitchEvent();
        }
    }
}
