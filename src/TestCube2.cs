/*
 * Test script that rebuilds an Animator's clips, indexes them by name, and adds an event at 0.5 to
 * the clip named TestAnimSphereX.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestCube2 : MonoBehaviour
{
    public string ANIM_NAME = "TestAnimSphere";
    private Animator _animator;
    private Dictionary<string, AnimationClip> _dicClips = new Dictionary<string, AnimationClip>();

    void Start()
    {
        _animator = transform.GetComponent<Animator>();

        UtilsTools.RebuildInstantiateAnimatorClips(_animator);

        AnimationClip[] clips = UtilsTools.GetAnimatorClips(_animator);
        for (int i = 0; i < clips.Length; i++)
        {
            // Dictionary.Add throws if two clips share a name.
            _dicClips.Add(clips[i].name, clips[i]);
        }

        AnimatorEventLoader loader = AnimatorEventLoader.BuildBind(_animator);
        loader.AddEvent(GetAnimClip("TestAnimSphereX"), 0.5f, () =>
        {
            Debug.Log("触发事件！！");
        });
    }

    static AnimatorEventLoader.EventHandle _eventHandle;

    void Update()
    {

    }

    /// <summary>
    /// Looks up a clip by name; for a missing name it logs an error and returns null.
    /// </summary>
    AnimationClip GetAnimClip(string name)
    {
        AnimationClip clip;
        if (_dicClips.TryGetValue(name, out clip))
            return clip;

        Debug.LogError("不存在动画片段：" + name);
        return null;
    }
}
