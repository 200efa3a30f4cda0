/*
 * Keeps one background music loader that survives scene loads and switches between the main menu
 * track and the mission track.
 */
using UnityEngine;

/// <Summary>
/// 背景音效管理类
/// </Summary>
public class BgmSounds : BaseSinglton<BgmSounds>
{
    private SoundLoader _soundLoader;
    public BgmSounds()
    {

    }
    public override void Init()
    {
        base.Init();
        GameObject.DontDestroyOnLoad(gameObject);
        _soundLoader = SoundLoader.BuildBind(gameObject);
    }
    public override void Build()
    {
        base.Build();
    }

    /// <summary>
    /// 播放主菜单音乐
    /// </summary>
    public void PlayMainMenuBgm()
    {
        // Each method clears the other track's data before ordering and playing its own, so
        // switching drops the previous track. Init orders nothing, so no music plays until one of
        // them is called.
        _soundLoader.ClearSoundData(2001002);
        _soundLoader.OrderSound((int)SoundId.MainMenuBGM);
        _soundLoader.Play((int)SoundId.MainMenuBGM);
    }
    /// <summary>
    /// 播放战斗音乐
    /// </summary>
    public void PlayMissionBgm()
    {
        _soundLoader.ClearSoundData((int)SoundId.MainMenuBGM);
        _soundLoader.OrderSound(2001002);
        _soundLoader.Play(2001002);
    }
}
