/*
 * Inspector test for Odin attributes: the list is tinted with the colour returned from BoxColor,
 * which is derived from Colorpreview.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class TestGuiColor : MonoBehaviour
{
    [LabelText("颜色预览")]
    public Color Colorpreview = Color.white;

    /// <summary>
    /// GUIColor names the BoxColor member, so editing Colorpreview changes the list's tint.
    /// </summary>
    [GUIColor("BoxColor")]
    [FoldoutGroup("数据")]
    [LabelText("测试效果")]
    public List<int> List = new List<int>() {1,2,3,4,5,6 };

    #region 颜色选择器的重写
    [Range(0, 800)]
    public float ColorR1 = 0;
    [Range(0, 800)]
    public float ColorG1 = 0;
    [Range(0, 800)]
    public float ColorB1 = 0;

    /// <summary>
    /// 装饰盒的背景色
    /// </summary>
    public Color BoxColor
    {
        get
        {
            return UtilsTools.MixForGuiColor(Colorpreview);
        }
    }

    #endregion
}
