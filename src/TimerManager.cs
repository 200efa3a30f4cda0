using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame clock kept across scenes: raises UpdateEvent and LateUpdateEvent every frame and runs
/// delayed calls once their game time (scaled, so a paused game holds them) has passed.
/// </summary>
public class TimerManager : BaseSinglton<TimerManager>
{
    /// <summary>
    /// One pending delayed call; ClearHandle cancels it if it has not run yet.
    /// </summary>
    public class DelayHandleInstance
    {
        private float _invokeTime;
        private Action _callback;
        private bool _isCleared;

        public DelayHandleInstance(float invokeTime, Action callback)
        {
            _invokeTime = invokeTime;
            _callback = callback;
        }

        public float InvokeTime
        {
            get { return _invokeTime; }
        }

        public bool IsCleared
        {
            get { return _isCleared; }
        }

        public void Invoke()
        {
            _callback();
        }

        public void ClearHandle()
        {
            _isCleared = true;
        }
    }

    public event Action UpdateEvent;
    public event Action LateUpdateEvent;

    private List<DelayHandleInstance> _listDelayHandles = new List<DelayHandleInstance>();

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Runs the callback once, delayTime seconds of game time from now.
    /// </summary>
    public DelayHandleInstance AddDelayInvoke(float delayTime, Action callback)
    {
        DelayHandleInstance handle = new DelayHandleInstance(Time.time + delayTime, callback);
        _listDelayHandles.Add(handle);
        return handle;
    }

    private void Update()
    {
        // A callback may add or clear handles, so the due ones are taken out before any runs.
        float now = Time.time;
        List<DelayHandleInstance> dueHandles = _listDelayHandles.FindAll(h => h.InvokeTime <= now);
        _listDelayHandles.RemoveAll(h => h.InvokeTime <= now);
        for (int i = 0; i < dueHandles.Count; i++)
        {
            if (!dueHandles[i].IsCleared)
            {
                dueHandles[i].Invoke();
            }
        }

        if (UpdateEvent != null)
        {
            UpdateEvent();
        }
    }

    private void LateUpdate()
    {
        if (LateUpdateEvent != null)
        {
            LateUpdateEvent();
        }
    }
}
