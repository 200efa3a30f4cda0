using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Shared helpers: table lookups, resource loading, dates and times, text, layers and animation
/// clips.
/// </summary>
public static class UtilsTools
{
    /// <summary>
    /// Separates an equipment or item name from its suffix in the language table, e.g. "AWM|Magnum".
    /// </summary>
    private const char NAME_SUFFIX_SEPARATOR = '|';
    private const string TEST_MODE_TIP = "测试模式";

    /// <summary>
    /// The Unix epoch as local time, so a local time's timestamp is its Unix time in seconds.
    /// </summary>
    private static readonly DateTime _timeStampStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();

    #region 配置查找
    public static GunContent FindGunContent(int id)
    {
        return ContentManager.Instance.DicGunContents[id];
    }

    public static SightingContent FindSightingContent(int id)
    {
        return ContentManager.Instance.DicSightingContents[id];
    }

    public static MuzzlePartsContent FindMuzzlePartsContent(int id)
    {
        return ContentManager.Instance.DicMuzzlePartsContents[id];
    }

    public static ItemContent FindItemContent(int id)
    {
        return ContentManager.Instance.DicItemContents[id];
    }

    public static LevelContent FindLevelContent(int id)
    {
        return ContentManager.Instance.DicLevelContents[id];
    }

    public static LootBoxContent FindLootBoxContentContent(int id)
    {
        return ContentManager.Instance.DicLootBoxContents[id];
    }

    public static ExpContent FindExpContent(int id)
    {
        return ContentManager.Instance.DicExpContents[id];
    }

    public static RandomStoreContent FindRandomStoreContent(int id)
    {
        return ContentManager.Instance.DicRandomStoreContents[id];
    }

    public static SoundContent FindSoundContent(int id)
    {
        return ContentManager.Instance.DicSoundContents[id];
    }

    public static AnimalAttributeContent FindAnimalAttributeContent(int id)
    {
        return ContentManager.Instance.DicAnimalAttributeContents[id];
    }
    #endregion

    #region 资源加载
    /// <summary>
    /// Instantiates the prefab at the Resources path.
    /// </summary>
    public static GameObject LoadGameObject(string path)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path));
    }

    /// <summary>
    /// Instantiates the prefab at the Resources path under parent, keeping its local pose.
    /// </summary>
    public static GameObject LoadGameObject(string path, Transform parent)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path), parent);
    }

    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static Texture LoadTexture(string path)
    {
        return Resources.Load<Texture>(path);
    }
    #endregion

    #region 时间
    /// <summary>
    /// Calendar days from start to end, e.g. 23:00 and the next day's 01:00 give 1.
    /// </summary>
    public static int CalculTimeSpanDay(DateTime start, DateTime end)
    {
        return (end.Date - start.Date).Days;
    }

    /// <summary>
    /// Whole seconds from start to end (negative when end is earlier).
    /// </summary>
    public static int CalculTimeSpanSec(DateTime start, DateTime end)
    {
        return (int)(end - start).TotalSeconds;
    }

    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// Whole seconds from the epoch to a local time; TimeStampToDateTime turns it back.
    /// </summary>
    public static long ConvertDateTimeToTimeStamp(DateTime time)
    {
        return (long)(time - _timeStampStart).TotalSeconds;
    }

    /// <summary>
    /// Local time of a timestamp made by ConvertDateTimeToTimeStamp.
    /// </summary>
    public static DateTime TimeStampToDateTime(int timeStamp)
    {
        return _timeStampStart.AddSeconds(timeStamp);
    }

    /// <summary>
    /// Splits seconds into minutes and seconds; minutes are not capped at 60.
    /// </summary>
    public static void FormatTimeStrToMS(int totalSecond, out int minute, out int second)
    {
        minute = totalSecond / 60;
        second = totalSecond % 60;
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds.
    /// </summary>
    public static void FormatTimeStrToHMS(int totalSecond, out int hour, out int minute, out int second)
    {
        hour = totalSecond / 3600;
        minute = totalSecond % 3600 / 60;
        second = totalSecond % 60;
    }
    #endregion

    #region 文本
    /// <summary>
    /// Splits an equipment name at its first '|': "AWM|Magnum" gives "AWM" and "Magnum"; with no
    /// '|' the whole text is the name and the suffix is empty.
    /// </summary>
    public static void FormatEquipNameStr(string str, out string name, out string suffix)
    {
        int index = str.IndexOf(NAME_SUFFIX_SEPARATOR);
        if (index < 0)
        {
            name = str;
            suffix = string.Empty;
            return;
        }
        name = str.Substring(0, index);
        suffix = str.Substring(index + 1);
    }

    /// <summary>
    /// Same split for any item: plain items (money, energy, boxes) have no suffix.
    /// </summary>
    public static void FormatItemNameStr(string str, out string name, out string suffix)
    {
        FormatEquipNameStr(str, out name, out suffix);
    }

    /// <summary>
    /// Wraps str in a rich-text colour tag, e.g. "#ff7f22ff".
    /// </summary>
    public static string SetTxtColor(string color, string str)
    {
        return "<color=" + color + ">" + str + "</color>";
    }

    /// <summary>
    /// Half-way mix with white, a soft tint for editor GUI colours.
    /// </summary>
    public static Color MixForGuiColor(Color color)
    {
        return new Color((color.r + 1f) * 0.5f, (color.g + 1f) * 0.5f, (color.b + 1f) * 0.5f, color.a);
    }

    /// <summary>
    /// Shows the test-mode note in the top-left corner; call from OnGUI.
    /// </summary>
    public static void DrawTestModeTip()
    {
        GUI.Label(new Rect(10, 10, 300, 40), TEST_MODE_TIP);
    }
    #endregion

    #region 数学
    /// <summary>
    /// Maps an angle into -180 to 180, e.g. 350 gives -10 and -200 gives 160.
    /// </summary>
    public static float GetAngleTo180(float angle)
    {
        angle = angle % 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle < -180f)
        {
            angle += 360f;
        }
        return angle;
    }

    /// <summary>
    /// +1 or -1 at random.
    /// </summary>
    public static int RandomPlusOrMinus
    {
        get { return Random.Range(0, 2) == 0 ? -1 : 1; }
    }

    /// <summary>
    /// Signed angle in degrees from one screen direction to another, positive clockwise (-180 to
    /// 180).
    /// </summary>
    public static float Vector2Angle(Vector2 from, Vector2 to)
    {
        return -Vector2.SignedAngle(from, to);
    }
    #endregion

    #region 物体
    /// <summary>
    /// Topmost ancestor of tran (tran itself when it has no parent).
    /// </summary>
    public static Transform FindRootParentTransform(this Transform tran)
    {
        while (tran.parent != null)
        {
            tran = tran.parent;
        }
        return tran;
    }

    /// <summary>
    /// Sets the layer of obj and all its children.
    /// </summary>
    public static void SetLayer(GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform child in obj.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }

    public static void SetTag(GameObject obj, string tag)
    {
        obj.tag = tag;
    }

    public static void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public static void ResumeGame()
    {
        Time.timeScale = 1f;
    }
    #endregion

    #region 动画
    public static AnimationClip[] GetAnimatorClips(Animator animator)
    {
        return animator.runtimeAnimatorController.animationClips;
    }

    /// <summary>
    /// The controller's clips by name; a repeated name keeps the last clip.
    /// </summary>
    public static Dictionary<string, AnimationClip> GetAnimatorClipsToDic(Animator animator)
    {
        Dictionary<string, AnimationClip> dic = new Dictionary<string, AnimationClip>();
        AnimationClip[] clips = GetAnimatorClips(animator);
        for (int i = 0; i < clips.Length; i++)
        {
            dic[clips[i].name] = clips[i];
        }
        return dic;
    }

    /// <summary>
    /// Whether a clip of that name is playing in the current state of the layer.
    /// </summary>
    public static bool IsPlayingAnimClip(Animator animator, string clipName, int layer)
    {
        AnimatorClipInfo[] infos = animator.GetCurrentAnimatorClipInfo(layer);
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].clip.name == clipName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives the Animation its own copies of its clips, under the same state and clip names, so
    /// events added to them do not reach other objects sharing the clip assets.
    /// </summary>
    public static void RebuildInstantiateAnimationClips(Animation anim)
    {
        List<AnimationState> states = new List<AnimationState>();
        foreach (AnimationState state in anim)
        {
            states.Add(state);
        }
        for (int i = 0; i < states.Count; i++)
        {
            string stateName = states[i].name;
            AnimationClip clip = states[i].clip;
            AnimationClip copy = Object.Instantiate(clip);
            copy.name = clip.name;
            bool isDefault = anim.clip == clip;
            anim.RemoveClip(stateName);
            anim.AddClip(copy, stateName);
            if (isDefault)
            {
                anim.clip = copy;
            }
        }
    }

    /// <summary>
    /// Gives the Animator its own copies of its controller's clips through an override controller,
    /// so events added to them do not reach other instances. The copies are named after the
    /// originals (or keep Unity's "(Clone)" name when keepClipName is false), plus nameSuffix.
    /// </summary>
    public static void RebuildInstantiateAnimatorClips(Animator animator, bool keepClipName = true, string nameSuffix = "")
    {
        AnimatorOverrideController overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        AnimationClip[] clips = overrideController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            AnimationClip copy = Object.Instantiate(clips[i]);
            copy.name = (keepClipName ? clips[i].name : copy.name) + nameSuffix;
            overrideController[clips[i]] = copy;
        }
        animator.runtimeAnimatorController = overrideController;
    }
    #endregion
}
