/*
 * Plays the fight scene's music and effects, and keeps the crowd screaming while the scene
 * atmosphere is on. The Instance getter creates the object and runs Init, which binds the sound
 * loader and orders the ids. PlaySound and StopSound turn each BattleSoundType into the same id.
 * Update, switched on and off by OpenSceneAtmosphere and CloseSceneAtmosphere, replays the scream
 * after a random pause.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 实战音效管理类
/// </summary>
public class BattleSounds : MonoBehaviour
{
    /// <summary>
    /// 噪音暂停时间最小值
    /// </summary>
    private const float TIME_NOSIE_DELAY_TIME_MIN = 5f;
    /// <summary>
    /// 噪音暂停时间最大值
    /// </summary>
    private const float TIME_NOSIE_DELAY_TIME_MAX = 10f;
    /// <summary>
    /// 惨叫暂停时间最小值
    /// </summary>
    private const float TIME_SCREAM_DELAY_TIME_MIN = 5f;
    /// <summary>
    /// 惨叫暂停时间最大值
    /// </summary>
    private const float TIME_SCREAM_DELAY_TIME_MAX = 10f;

    /// <summary>
    /// Created lazily by Instance; the lock and the second null check stop two threads from each
    /// creating an object at the same moment.
    /// </summary>
    private static BattleSounds _instance = null;
    private static readonly object _lock = new object();
    public static BattleSounds Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Init is private and is called only here, so only the object made by this
                        // getter gets a sound loader.
                        GameObject go = new GameObject("BattleSounds");
                        _instance = go.AddComponent<BattleSounds>();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }
    private SoundLoader _soundLoader;
    /// <summary>
    ///  是否打开了比赛场现场音效
    /// </summary>
    private bool _isOpenSceneAtmosphere;
    /// <summary>
    /// 噪音播放间隔
    /// </summary>
    private float _noiseDelayTime;
    /// <summary>
    /// 惨叫播放间隔
    /// </summary>
    private float _screamDelayTime;

    /// <summary>
    /// 战斗音效类型
    /// </summary>
    public enum BattleSoundType
    {
        /// <summary>
        /// 最终结算界面背景音乐
        /// </summary>
        BGM_Settle,
        /// <summary>
        /// 回合结束背景音乐
        /// </summary>
        BGM_RoundEnd,
        /// <summary>
        /// 观众惨叫声
        /// </summary>
        SFX_AudiencesScream,
        /// <summary>
        /// 观众噪音声
        /// </summary>
        SFX_AudienceNoise,
        /// <summary>
        ///观众失望的声音
        /// </summary>
        SFX_AudienceLose,
        /// <summary>
        /// 进入比赛场景音效
        /// </summary>
        SFX_BattleSceneIn,
        /// <summary>
        /// 玩家胜利的欢呼声
        /// </summary>
        SFX_Cheer,
        /// <summary>
        /// 拳拳到肉的声效
        /// </summary>
        SFX_CrossHit,
        /// <summary>
        /// 勾拳到肉的声效
        /// </summary>
        SFX_HookHit,
        /// <summary>
        /// 弱击中的声效
        /// </summary>
        SFX_WeakHit,
        /// <summary>
        /// 守住时的声效
        /// </summary>
        SFX_GuardSuccess,
    }

    public void Build()
    {
    }

    /// <summary>
    /// Orders every id that PlaySound and StopSound use before anything plays; the atmosphere
    /// starts off, so Update schedules no screams until OpenSceneAtmosphere is called.
    /// </summary>
    private void Init()
    {
        _soundLoader = SoundLoader.BuildBind(gameObject);
        _soundLoader.OrderSound(2001002);
        _soundLoader.OrderSound(2001003);
        _soundLoader.OrderSound(1001024);
        _soundLoader.OrderSound(1001025);
        _soundLoader.OrderSound(1001015);
        _soundLoader.OrderSound(1001016);
        _soundLoader.OrderSound(1001027);
        _soundLoader.OrderSound(1001017);
        _soundLoader.OrderSound(1001018);
        _soundLoader.OrderSound(1001019);
        _soundLoader.OrderSound(1001023);
        _soundLoader.OrderSound(2001004);
        _isOpenSceneAtmosphere = false;
    }
    /// <summary>
    /// Each of the eleven enum values has a case, and delay is passed to the loader unchanged; a
    /// value cast from outside the enum plays nothing.
    /// </summary>
    public void PlaySound(BattleSoundType battleSoundType, float delay = 0)
    {
        switch (battleSoundType)
        {
            case BattleSoundType.BGM_RoundEnd:
                _soundLoader.Play(2001003, delay);
                break;
            case BattleSoundType.BGM_Settle:
                _soundLoader.Play(2001002, delay);
                break;
            case BattleSoundType.SFX_AudienceLose:
                _soundLoader.Play(1001015, delay);
                break;
            case BattleSoundType.SFX_AudienceNoise:
                _soundLoader.Play(1001024, delay);
                break;
            case BattleSoundType.SFX_AudiencesScream:
                _soundLoader.Play(1001025, delay);
                break;
            case BattleSoundType.SFX_BattleSceneIn:
                _soundLoader.Play(1001016, delay);
                break;
            case BattleSoundType.SFX_Cheer:
                _soundLoader.Play(1001027, delay);
                break;
            case BattleSoundType.SFX_CrossHit:
                _soundLoader.Play(1001017, delay);
                break;
            case BattleSoundType.SFX_HookHit:
                _soundLoader.Play(1001018, delay);
                break;
            case BattleSoundType.SFX_GuardSuccess:
                _soundLoader.Play(1001019, delay);
                break;
            case BattleSoundType.SFX_WeakHit:
                _soundLoader.Play(1001023, delay);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Uses the same value-to-id mapping as PlaySound, so a change to one switch must also be made
    /// in the other, or Stop will target a different sound than the one Play started.
    /// </summary>
    public void StopSound(BattleSoundType battleSoundType)
    {
        switch (battleSoundType)
        {
            case BattleSoundType.BGM_RoundEnd:
                _soundLoader.Stop(2001003);
                break;
            case BattleSoundType.BGM_Settle:
                _soundLoader.Stop(2001002);
                break;
            case BattleSoundType.SFX_AudienceLose:
                _soundLoader.Stop(1001015);
                break;
            case BattleSoundType.SFX_AudienceNoise:
                _soundLoader.Stop(1001024);
                break;
            case BattleSoundType.SFX_AudiencesScream:
                _soundLoader.Stop(1001025);
                break;
            case BattleSoundType.SFX_BattleSceneIn:
                _soundLoader.Stop(1001016);
                break;
            case BattleSoundType.SFX_Cheer:
                _soundLoader.Stop(1001027);
                break;
            case BattleSoundType.SFX_CrossHit:
                _soundLoader.Stop(1001017);
                break;
            case BattleSoundType.SFX_HookHit:
                _soundLoader.Stop(1001018);
                break;
            case BattleSoundType.SFX_GuardSuccess:
                _soundLoader.Stop(1001019);
                break;
            case BattleSoundType.SFX_WeakHit:
                _soundLoader.Stop(1001023);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Screams repeat only while the atmosphere is on. The countdown runs only on frames where the
    /// scream's source is not playing, so each pause is measured from the end of the last scream:
    /// with a drawn value of 7.3, about 7.3 seconds without a scream pass before the next one.
    /// </summary>
    private void Update()
    {
        if (_isOpenSceneAtmosphere)
        {
            if (!_soundLoader.GetAudioSource(1001025).isPlaying)
            {
                _screamDelayTime -= Time.deltaTime;
                // _screamDelayTime is not set before the first open, so it starts at 0 and the
                // first scream plays on the first frame after OpenSceneAtmosphere on which the
                // scream source is not playing.
                if (_screamDelayTime <= 0)
                {
                    this.PlaySound(BattleSoundType.SFX_AudiencesScream);
                    // The next pause is drawn right after the scream is played, so the countdown
                    // restarts from a fresh value.
                    RandomNextScreamDelayTime();
                }
            }
        }
    }
    /// <summary>
    /// 随机噪音间隔
    /// </summary>
    private void RandomNextNosieDelayTime()
    {
        _noiseDelayTime = Random.Range(TIME_NOSIE_DELAY_TIME_MIN, TIME_NOSIE_DELAY_TIME_MAX);
    }
    /// <summary>
    /// 重置惨叫间隔
    /// </summary>
    private void RandomNextScreamDelayTime()
    {
        // Unity's float Random.Range includes both ends, so the pause lies between 5 and 10
        // seconds inclusive.
        _screamDelayTime = Random.Range(TIME_SCREAM_DELAY_TIME_MIN, TIME_SCREAM_DELAY_TIME_MAX);
    }
    /// <summary>
    /// 打开比赛场环境音
    /// </summary>
    public void OpenSceneAtmosphere()
    {
        // Leaves _screamDelayTime as it is, so reopening after a close resumes the countdown where
        // it stopped.
        _isOpenSceneAtmosphere = true;
    }
    /// <summary>
    /// 关闭比赛场环音
    /// </summary>
    public void CloseSceneAtmosphere()
    {
        // Only stops new screams from being scheduled; a scream that is already playing is not
        // stopped here.
        _isOpenSceneAtmosphere = false;
    }
}
