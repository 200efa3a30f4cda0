/*
 * Base animation controller in which every clip-playing hook is a virtual no-op, with shared
 * helpers that look up clips by name and check what the animator is playing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimalAnimController : MonoBehaviour {

    [SerializeField]
    protected Animator _animator;

    /// <summary>
    /// Protected, so only this class or a derived controller can fill it, and its keys are clip
    /// names such as the AnimalClipName constants.
    /// </summary>
    protected Dictionary<string, AnimationClip> _dicClip = new Dictionary<string, AnimationClip>();
    AnimatorEventLoader _animEventLoader;

    public AnimatorEventLoader EventLoader
    {
        get
        {
            return _animEventLoader;
        }

        protected set
        {
            _animEventLoader = value;
        }
    }

    public virtual void InitSetCom()
    {

    }

    public virtual void Idle()
    { }

    public virtual void Idle2()
    { }

    public virtual void Run()
    { }

    public virtual void Walk()
    { }

    public virtual void InjuredWalk()
    { }

    public virtual void Attack()
    { }

    public virtual void BeHit()
    { }

    public virtual void Die()
    { }


    public virtual void Eat()
    { }


    public virtual void Alert()
    { }


    public AnimationClip GetAnimationClip(string clipName)
    {
        AnimationClip clip = null;
        // A missing name throws instead of returning null, so callers such as Alert.OnAwake fail
        // at once when a clip is not registered.
        if (_dicClip.TryGetValue(clipName, out clip))
        {
            return clip;
        }
        else
        {
            throw new Exception("存在动画：" + clipName + "的片段！");
        }
    }

    public bool IsPlaying(string clipName)
    {
        // Checks animator layer 0 only.
        return UtilsTools.IsPlayingAnimClip(_animator, clipName, 0);
    }
}
