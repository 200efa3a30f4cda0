/*
 * Singleton whose OnGUI draws the test-mode tip and a 50-pixel bottom-left button that opens the
 * test-mode dialog.
 */
using UnityEngine;

public class TestModeManager : BaseSinglton<TestModeManager>
{
    public override void Init()
    {
        base.Init();
    }

    public override void Build()
    {
        base.Build();
    }

    public void OnGUI()
    {
        UtilsTools.DrawTestModeTip();
        if (GUI.Button(new Rect(0, Screen.height - 50, 50, 50), "改"))
        {
            BaseDialog<TestModeDialog>.Instance.Show();
        }
    }
}
