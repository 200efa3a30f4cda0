/*
 * Shows the game dialog and resets its sighting on start.
 */
using UnityEngine;

public class TestStart : MonoBehaviour
{
    public PlayerController Controller;
    void Start()
    {
        BaseDialog<GameDialog>.Instance.Show();
        BaseDialog<GameDialog>.Instance.Sighting.ResetSighting();
        // Lerp clamps t to 0..1, so t = 5 logs 16.
        Debug.Log(Mathf.Lerp(1, 16, 5));
    }
}
