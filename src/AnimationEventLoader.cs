using UnityEngine;

/// <summary>
/// Runs callbacks at points of an Animation's clips.
/// </summary>
public class AnimationEventLoader : ClipEventLoader
{
    /// <summary>
    /// Gives the loader of the animation's object, adding it on first use. isRebuildClips first
    /// gives the animation its own copies of its clips, so events added here stay off clips that
    /// other objects play; callers that rebuilt the clips themselves pass false.
    /// </summary>
    public static AnimationEventLoader BuildBind(Animation anim, bool isRebuildClips = false)
    {
        AnimationEventLoader loader = anim.GetComponent<AnimationEventLoader>();
        if (loader == null)
        {
            if (isRebuildClips)
            {
                UtilsTools.RebuildInstantiateAnimationClips(anim);
            }
            loader = anim.gameObject.AddComponent<AnimationEventLoader>();
        }
        return loader;
    }

    /// <summary>
    /// Takes every event this loader added off its clips.
    /// </summary>
    public void RemoveAllEvent()
    {
        RemoveEvents(handle => true);
    }
}
