/*
 * Each frame snaps this object to Target and turns Camera towards it.
 */
using UnityEngine;

/// <summary>
/// 测试LookAt
/// </summary>
public class TestLookAt : MonoBehaviour
{
    public Transform Target;

    public Camera Camera;

    void Start()
    {

    }

    void Update()
    {
        // Camera must be assigned whenever Target is.
        if(Target!=null)
        {
            transform.position = Target.position;
            Camera.transform.LookAt(Target);
        }
    }
}
