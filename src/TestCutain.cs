/*
 * Keyboard test: A runs the curtain's BlackToWhite, S and D preload the game and main menu
 * dialogs, and E shows the main menu, each through BaseDialog<T>.Instance.
 */
using UnityEngine;


public class TestCutain : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            BaseDialog<CurtainDialog>.Instance.BlackToWhite();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            BaseDialog<GameDialog>.Instance.PreLoad();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            BaseDialog<MainMenuDialog>.Instance.PreLoad();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            BaseDialog<MainMenuDialog>.Instance.Show();
        }
    }
}
