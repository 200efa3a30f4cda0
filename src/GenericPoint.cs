using UnityEngine;

/// <summary>
/// 点生成装置
/// </summary>
public class GenericPoint : MonoBehaviour
{
    /// <summary>
    /// 左侧边缘
    /// </summary>
    public Transform LeftEdge;

    /// <summary>
    /// 右侧边缘
    /// </summary>
    public Transform RightEdge;

    /// <summary>
    /// 自旋旋转时，是绕着自己转圈，还是绕着LeftEdge转圈
    /// </summary>
    public bool IsFixationMove = true;

    /// <summary>
    /// 是否有旋转角度限制
    /// </summary>
    public bool HaveRotaLimit = true;

    /// <summary>
    /// 最大旋转角度
    /// </summary>
    [Range(30, 80)]
    public float MaxRotaAngle = 70;

    /// <summary>
    /// Finds direct children named exactly LeftEdge and RightEdge. Transform.Find returns null for
    /// either one that is absent.
    /// </summary>
    [ContextMenu("获取组件")]
    private void InitInEditor()
    {
        LeftEdge = transform.Find("LeftEdge");
        RightEdge = transform.Find("RightEdge");

    }
}
