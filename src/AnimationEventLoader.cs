using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs callbacks at points of an Animation's clips. Each AddEvent puts an AnimationEvent on the
/// clip that calls back into this loader with the event's id, so the callback runs when the clip
/// reaches that point.
/// </summary>
public class AnimationEventLoader : MonoBehaviour
{
    private const string EVENT_FUNCTION_NAME = "OnAnimationEvent";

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
    /// Ids are unique across loaders, so a clip shared by several objects calls back only the
    /// loader that added the event.
    /// </summary>
    private static int _nextId;

    private Dictionary<int, EventHandle> _dicEventHandles = new Dictionary<int, EventHandle>();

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
    /// Takes every event this loader added off its clips.
    /// </summary>
    public void RemoveAllEvent()
    {
        foreach (EventHandle handle in _dicEventHandles.Values)
        {
            List<AnimationEvent> events = new List<AnimationEvent>(handle.Clip.events);
            events.RemoveAll(e => e.functionName == EVENT_FUNCTION_NAME && e.intParameter == handle.Id);
            handle.Clip.events = events.ToArray();
        }
        _dicEventHandles.Clear();
    }

    /// <summary>
    /// Called by the clips' animation events.
    /// </summary>
    private void OnAnimationEvent(int id)
    {
        EventHandle handle;
        if (_dicEventHandles.TryGetValue(id, out handle))
        {
            handle.Callback();
        }
    }
}
