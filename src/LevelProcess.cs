/*
 * Tracks level progress as a count of completed progress conditions out of a total taken from the
 * decision's win list. The count updates on each condition's progress event, after which the game
 * dialog is asked to refresh. GetProcessStr formats the current and total counts through a
 * localized string, or returns empty when the level has no progress conditions.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// 关卡进度相关
/// </summary>
public class LevelProcess : MonoBehaviour
{
    /// <summary>
    /// 总进度数量
    /// </summary>
    [LabelText("总进度数量")]
    public int TotalProcess;

    /// <summary>
    /// 当前进度
    /// </summary>
    [LabelText("当前进度")]
    public int CurProcess;

    /// <summary>
    /// 进度条件
    /// </summary>
    [LabelText("进度条件")]
    public List<LevelDecisionCondition> ProcessConditions = new List<LevelDecisionCondition>();

    /// <summary>
    /// 初始化进度，绑定进度条件监听
    /// </summary>
    /// <param name="levelDecision">关卡决策</param>
    public void Initialize(LevelDecision levelDecision)
    {
        // Progress is rebuilt from scratch: the list is replaced and the count reset to 0.
        ProcessConditions = levelDecision.GetProcessCondition();
        TotalProcess = ProcessConditions.Count;
        CurProcess = 0;
        for (int i = 0; i < ProcessConditions.Count; i++)
        {
            ProcessConditions[i].OnProcessCompleteEvent += WhenProcessChange;
        }
    }

    /// <summary>
    /// 进度目标完成
    /// </summary>
    /// <param name="isComplete">是否完成</param>
    private void WhenProcessChange(bool isComplete)
    {
        if (isComplete)
        {
            // Each true raises the count by one and each false lowers it by one, so two conditions
            // reached and then one lost leaves 1.
            CurProcess++;
        }
        else
        {
            CurProcess--;
        }
        SyncProcessToUI();
    }

    /// <summary>
    /// 同步进度至 UI
    /// </summary>
    private void SyncProcessToUI()
    {
        GameDialog.Instance.SyncProcessInfo();

    }

    /// <summary>
    /// 获得进度 字符串
    /// </summary>
    /// <returns></returns>
    public string GetProcessStr()
    {
        if (TotalProcess == 0)
        {
            return string.Empty;
        }
        return LanguageManager.Instance.GetValueToFormat(1000003,CurProcess.ToString() , TotalProcess.ToString());
    }
}
