using UnityEngine;

/// <summary>
/// Runs callbacks at points of the clips an Animator plays.
/// </summary>
public class AnimatorEventLoader : ClipEventLoader
{
    /// <summary>
    /// Gives the loader of the animator's object, adding it on first use. isRebuildClips first
    /// gives the animator its own copies of its clips, so events added here stay off clips that
    /// other animators play; callers that rebuilt the clips themselves pass false.
    /// </summary>
    public static AnimatorEventLoader BuildBind(Animator animator, bool isRebuildClips = false)
    {
        AnimatorEventLoader loader = animator.GetComponent<AnimatorEventLoader>();
        if (loader == null)
        {
            if (isRebuildClips)
            {
                UtilsTools.RebuildInstantiateAnimatorClips(animator);
            }
            loader = animator.gameObject.AddComponent<AnimatorEventLoader>();
        }
        return loader;
    }

    /// <summary>
    /// Takes the events this loader added to the clip off it.
    /// </summary>
    public void RemoveClipEvent(AnimationClip clip)
    {
        RemoveEvents(handle => handle.Clip == clip);
    }
}
