using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs callbacks at points of the clips an Animator plays. Each AddEvent puts an AnimationEvent on
/// the clip that calls back into this loader with the event's id, so the callback runs when the
/// clip reaches that point.
/// </summary>
public class AnimatorEventLoader : MonoBehaviour
{
    private const string EVENT_FUNCTION_NAME = "OnAnimatorEvent";

    /// <summary>
    /// One callback placed on a clip.
    /// </summary>
    public class EventHandle
    {
        public int Id;
        public AnimationClip Clip;
        public Action Callback;
    }

    /// <summary>
    /// Ids are unique across loaders, so a clip shared by several animators calls back only the
    /// loader that added the event.
    /// </summary>
    private static int _nextId;

    private Dictionary<int, EventHandle> _dicEventHandles = new Dictionary<int, EventHandle>();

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
    /// Runs callback when the clip reaches normalizedTime (0 its start, 1 its end).
    /// </summary>
    public EventHandle AddEvent(AnimationClip clip, float normalizedTime, Action callback)
    {
        EventHandle handle = new EventHandle();
        handle.Id = ++_nextId;
        handle.Clip = clip;
        handle.Callback = callback;

        AnimationEvent animEvent = new AnimationEvent();
        animEvent.time = normalizedTime * clip.length;
        animEvent.functionName = EVENT_FUNCTION_NAME;
        animEvent.intParameter = handle.Id;
        clip.AddEvent(animEvent);

        _dicEventHandles.Add(handle.Id, handle);
        return handle;
    }

    /// <summary>
    /// Takes the events this loader added to the clip off it.
    /// </summary>
    public void RemoveClipEvent(AnimationClip clip)
    {
        List<int> ids = new List<int>();
        foreach (EventHandle handle in _dicEventHandles.Values)
        {
            if (handle.Clip == clip)
            {
                ids.Add(handle.Id);
            }
        }

        List<AnimationEvent> events = new List<AnimationEvent>(clip.events);
        events.RemoveAll(e => e.functionName == EVENT_FUNCTION_NAME && ids.Contains(e.intParameter));
        clip.events = events.ToArray();
        for (int i = 0; i < ids.Count; i++)
        {
            _dicEventHandles.Remove(ids[i]);
        }
    }

    /// <summary>
    /// Called by the clips' animation events.
    /// </summary>
    private void OnAnimatorEvent(int id)
    {
        EventHandle handle;
        if (_dicEventHandles.TryGetValue(id, out handle))
        {
            handle.Callback();
        }
    }
}
