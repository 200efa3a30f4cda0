using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs callbacks at points of clips. Each AddEvent puts an AnimationEvent on the clip that calls
/// back into this loader with the event's id, so the callback runs when the clip reaches that
/// point. AnimationEventLoader and AnimatorEventLoader bind it to an Animation or an Animator.
/// </summary>
public class ClipEventLoader : MonoBehaviour
{
    private const string EVENT_FUNCTION_NAME = "OnClipEvent";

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
    /// Takes the events this loader added off their clips, for the handles that match.
    /// </summary>
    protected void RemoveEvents(Predicate<EventHandle> match)
    {
        List<EventHandle> handles = new List<EventHandle>(_dicEventHandles.Values);
        foreach (EventHandle handle in handles)
        {
            if (match(handle))
            {
                List<AnimationEvent> events = new List<AnimationEvent>(handle.Clip.events);
                events.RemoveAll(e => e.functionName == EVENT_FUNCTION_NAME && e.intParameter == handle.Id);
                handle.Clip.events = events.ToArray();
                _dicEventHandles.Remove(handle.Id);
            }
        }
    }

    /// <summary>
    /// Called by the clips' animation events.
    /// </summary>
    protected void OnClipEvent(int id)
    {
        EventHandle handle;
        if (_dicEventHandles.TryGetValue(id, out handle))
        {
            handle.Callback();
        }
    }
}
