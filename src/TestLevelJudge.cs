/*
 * Empty test component; Start and Update do nothing.
 */
using UnityEngine;

public class TestLevelJudge : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
