/*
 * Test script that rebuilds the clips of a legacy Animation, optionally attaches an event to one
 * clip, and plays it; pressing A switches to a second clip and then logs every state on each
 * physics step.
 */
using UnityEngine;

public class TestCube : MonoBehaviour
{
    private Animation _anim;

    const string ANIM_NAME1 = "TestAnimSphere2";
    const string ANIM_NAME2 = "TestAnimSphere3";

    public bool IsInit = false;


    public bool inTest = false;
    void Start()
    {
        _anim = transform.GetComponent<Animation>();

        // Rebuilding comes before BuildBind and GetClip, so both work on the clip set that
        // results.
        UtilsTools.RebuildInstantiateAnimationClips(_anim);

        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim);
        if (IsInit)
        {
            loader.AddEvent(_anim.GetClip(ANIM_NAME1), 0.8f, () =>
            {
                Debug.Log("事件1");
            });
        }
        _anim.Play(ANIM_NAME1);
    }

    static AnimationEventLoader.EventHandle _eventHandle;

    #region 测试替换clip播放
    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            foreach (AnimationState item in _anim)
            {
                // normalizedTime % 1 is the position within the current loop; for example, 2.3
                // logs 0.3.
                Debug.Log(item.name + ":" + item.normalizedTime % 1 + "Enable:" + item.enabled);
            }
            Debug.Log("-----------------------------------------------------------");
            _anim.Play(ANIM_NAME2);
            // Once set, inTest stays true, so logging continues on every fixed step.
            inTest = true;
        }
        if (inTest)
        {
            foreach (AnimationState item in _anim)
            {
                Debug.Log(item.name + ":" + item.normalizedTime % 1 + "Enable:" + item.enabled);
            }
        }

    }
    #endregion
}
