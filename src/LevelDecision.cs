/*
 * Decides a level's win or loss from two inspector lists of condition components. In the editor,
 * Odin attributes colour and group the lists, one button creates the ConditionAsset child when
 * none exists, and another prunes null entries and destroys the asset's conditions that the lists
 * no longer hold. At runtime Initialize must run first: it initializes every condition and
 * registers TryDecision as its state-change callback, so each condition change re-evaluates both
 * lists. A met loss takes priority over a win. Either outcome stops all conditions before the
 * settle or fail dialog is shown.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡胜败利判断
/// </summary>
public class LevelDecision : MonoBehaviour
{
    [Required("无条件资源，请按下方的“创建条件资源”添加")]
    public ConditionAsset ConditionAsset;
    
    /// <summary>
    /// Mirrors whether ConditionAsset is empty; it is refreshed on each inspector draw and drives
    /// the ShowIf on the create button.
    /// </summary>
    [HideInInspector]
    public bool NoAsset;

    /// <summary>
    /// 胜利区域颜色
    /// </summary>
    [Space(10)]
    [HorizontalGroup]
    [LabelWidth(100)]
    [LabelText("背景色-胜利区域")]
    public Color ColorWin = Color.white;

    /// <summary>
    /// 输的界面颜色
    /// </summary>
    [Space(10)]
    [HorizontalGroup]
    [LabelWidth(100)]
    [LabelText("背景色-失败区域")]
    public Color ColorLoss = Color.white;

    /// <summary>
    /// 胜利条件列表
    /// </summary>
    [GUIColor("WinAreaColor")]
    [LabelText("条目:")]
    [TabGroup("Tab1", "胜利条件")]
    [ListDrawerSettings(HideAddButton = true, HideRemoveButton = true, Expanded = true)]
    [SerializeField]
    public List<LevelDecisionCondition> WinConditionList = new List<LevelDecisionCondition>();

    /// <summary>
    /// 失败条件列表
    /// </summary>
    [LabelText("条目:")]
    [TabGroup("Tab1", "失败条件")]
    [GUIColor("LossAreaColor")]
    [SerializeField]
    [ListDrawerSettings(HideAddButton = true, HideRemoveButton = true, Expanded = true)]
    public List<LevelDecisionCondition> LossConditionList = new List<LevelDecisionCondition>();

    /// <summary>
    /// 是否有条件资源更新
    /// </summary>
    [OnInspectorGUI("SyncConditionAsset", true)]
    private void SyncConditionAsset()
    {
        NoAsset=this.ConditionAsset==null?true:false;
    }
    
    
    /// <summary>
    /// 编辑器创建条件资源
    /// </summary>
    [Button("创建条件资源", ButtonSizes.Large)]
    [ShowIf("NoAsset", true)]
    [GUIColor("GuiBtnColorYellow")]
    private void CreateConditionAsset()
    {
        if (ConditionAsset == null)
        {
            GameObject obj=new GameObject("ConditionAsset");
            // The GameObject is built first so BuildBind has something to attach to, then parented
            // under this object at zero local position and rotation.
            ConditionAsset = global::ConditionAsset.BuildBind(obj, this);
            obj.transform.SetParent(transform);
            obj.transform.localPosition=Vector3.zero;
            obj.transform.localEulerAngles=Vector3.zero;
        }
        else
        {
            Debug.Log("已存在条件资源，创建失败！");
        }
    }

    /// <summary>
    /// 按钮黄色
    /// </summary>
    private Color GuiBtnColorYellow
    {
        get { return UtilsTools.MixForGuiColor(Color.yellow); }
    }

    /// <summary>
    /// 胜利区域颜色
    /// </summary>
    public Color WinAreaColor
    {
        get { return UtilsTools.MixForGuiColor(ColorWin); }
    }

    /// <summary>
    /// 失败区域颜色
    /// </summary>
    public Color LossAreaColor
    {
        get { return UtilsTools.MixForGuiColor(ColorLoss); }
    }

    /// <summary>
    /// 同步胜利条件至列表，同时将失效的条件移除(dev)
    /// </summary>
    private void SyncWinConditionList()
    {
        if (ConditionAsset == null)
        {
            return;
        }
        
        // Walking backwards lets RemoveAt run without skipping the element that shifts into the
        // freed slot; with nulls at 1 and 2, a forward loop would miss index 2.
        for (int i = WinConditionList.Count - 1; i >= 0; i--)
        {
            if (WinConditionList[i] == null)
            {
                WinConditionList.RemoveAt(i);
            }
        }
        
        // Each win condition the asset returns that is absent from WinConditionList is destroyed
        // with DestroyImmediate, which works in edit mode, where Destroy is not allowed.
        List<LevelDecisionCondition> conditionAssets = ConditionAsset.GetWinConditions();
        for (int i = conditionAssets.Count - 1; i >= 0; i--)
        {
            if (WinConditionList.Contains(conditionAssets[i]))
            {
                continue;
            }

            DestroyImmediate(conditionAssets[i]);
        }
    }

    /// <summary>
    /// 同步失败条件至列表，同时将失效的条件移除(dev)
    /// </summary>
    private void SyncLossConditionList()
    {
        // Unlike the win variant, nulls are pruned here even when ConditionAsset is missing; the
        // asset check only guards the destroy pass.
        for (int i = LossConditionList.Count - 1; i >= 0; i--)
        {
            if (LossConditionList[i] == null)
            {
                LossConditionList.RemoveAt(i);
            }
        }
        
        if (ConditionAsset == null)
        {
            return;
        }
        Debug.Log("列表变化，校验内容");
        List<LevelDecisionCondition> conditionAssets = ConditionAsset.GetLossConditions()
;        for (int i = conditionAssets.Count - 1; i >= 0; i--)
        {
            if (LossConditionList.Contains(conditionAssets[i]))
            {
                continue;
            }

            DestroyImmediate(conditionAssets[i]);
        }
    }

    /// <summary>
    /// 读显示出的条件
    /// </summary>
    [Button("读取，同步条件", ButtonSizes.Large)]
    private void RefreshConditionList()
    {
        SyncWinConditionList();
        SyncLossConditionList();
    }
    
    
    /// <summary>
    /// 胜利条件
    /// </summary>
     [Button("编辑胜利条件", ButtonSizes.Large)]
     [GUIColor("WinAreaColor")]
     [TabGroup("Tab1", "胜利条件")]
    private void EditorWinConditions()
    {
        if (ConditionAsset != null)
        {
        }
    }
    
    /// <summary>
    /// 失败条件
    /// </summary>
    [TabGroup("Tab1", "失败条件")]
    [Button("编辑失败条件", ButtonSizes.Large)]
    [GUIColor("LossAreaColor")]
    private void EditorLossConditions()
    {
        if (ConditionAsset != null)
        {
        }
    }

    /// <summary>
    /// 初始化，条件监听绑定，资源初始化
    /// </summary>
    public void Initialize()
    {
        // Each condition is initialized before its callback is attached. The base
        // RegisterStateChangeHandle keeps a single handler, so calling Initialize again replaces
        // TryDecision rather than adding it twice.
        for (int i = 0; i < WinConditionList.Count; i++)
        {
            WinConditionList[i].initialize();
            WinConditionList[i].RegisterStateChangeHandle(TryDecision);
        }

        for (int i = 0; i < LossConditionList.Count; i++)
        {
            LossConditionList[i].initialize();
            LossConditionList[i].RegisterStateChangeHandle(TryDecision);
        }
    }

    /// <summary>
    /// 尝试进行胜负判定
    /// </summary>
    public void TryDecision()
    {
        // Both results start false, so an empty list never decides the level; with no loss
        // conditions, only the win list can end it.
        bool winResult = false;
        bool lossResult = false;

        if (WinConditionList.Count > 0)
        {
            // The fold is seeded with the first entry's IsReached and then combines every entry,
            // the first included, using that entry's LogicType; entries [true And, false Or, true
            // And] give true&true=true, true|false=true, true&true=true.
            bool curResult = WinConditionList[0].IsReached;
            for (int i = 0; i < WinConditionList.Count; i++)
            {
                curResult = OperationResult(curResult, WinConditionList[i].IsReached, WinConditionList[i].LogicType);
            }

            winResult = curResult;
        }
      
        if (LossConditionList.Count > 0)
        {
            bool curResult = LossConditionList[0].IsReached;
            for (int i = 0; i < LossConditionList.Count; i++)
            {
                curResult = OperationResult(curResult, LossConditionList[i].IsReached, LossConditionList[i].LogicType);
            }

            lossResult = curResult;
        }

        // Loss is checked first, so when both lists evaluate true in the same call the level is
        // lost.
        if (lossResult)
        {
            Loss();
        }
        else if (winResult)
        {
            Win();
        }
    }

    /// <summary>
    /// Any LogicType other than And or Or falls through to And.
    /// </summary>
    public bool OperationResult(bool curResult, bool isReached, LogicType logicType)
    {
        switch (logicType)
        {
            case LogicType.And:
                return curResult & isReached;
            case LogicType.Or:
                return curResult | isReached;
        }

        return curResult & isReached;
    }

    /// <summary>
    /// 胜利
    /// </summary>
    public void Win()
    {
        DecisionComplete();
        Debug.Log("胜利！");
        Transform target = PlayerData.Instance.CacheShootTarget;
        // This is read before the target check, so CurCharacterData and its PlayerController must
        // be set even when no shot target was cached.
        Vector3 effectPos = PlayerData.Instance.CurCharacterData.PlayerController.SilencerPos.position;

        // With a cached shot target, the win camera plays its effect from the target to the
        // silencer point and the settle dialog opens only in its completion callback; without one,
        // the settle dialog opens at once.
        if (target != null)
        {
            HitInfoDialog.Instance.Hide();        
            GameDialog.Instance.Hide();
            CameraManageer.Instance.DisableAllCamera();
            CameraManageer.Instance.CameraWin.OpenRender();
            CameraManageer.Instance.CameraWin.SetVisble(true);
            CameraManageer.Instance.CameraWin.OpenEffect(target, effectPos, () => { SettleDialog.Instance.ShowSettleInfo(LevelManager.Instance.LevelId); });
        }
        else
        {
            SettleDialog.Instance.ShowSettleInfo(LevelManager.Instance.LevelId);
        }
    }

    /// <summary>
    /// 失败
    /// </summary>
    public void Loss()
    {
        DecisionComplete();
        Debug.Log("失败！");
        HitInfoDialog.Instance.Hide();
        FailDiaog.Instance.ShowSettleInfo(LevelManager.Instance.LevelId);
    }

    /// <summary>
    /// 完成判定，关闭所有进度监听，和条件监听
    /// </summary>
    public void DecisionComplete()
    {
        for (int i = 0; i < WinConditionList.Count; i++)
        {
            WinConditionList[i].StopDecide();
        }

        for (int i = 0; i < LossConditionList.Count; i++)
        {
            LossConditionList[i].StopDecide();
        }
    }

    /// <summary>
    /// 过程条件
    /// </summary>
    public List<LevelDecisionCondition> GetProcessCondition()
    {
        // Only win conditions are scanned; loss conditions flagged IsProcess are never returned,
        // so LevelProcess counts progress from the win list alone.
        List<LevelDecisionCondition> processConditions = new List<LevelDecisionCondition>();

        for (int i = 0; i < WinConditionList.Count; i++)
        {
            if (WinConditionList[i].IsProcess)
            {
                processConditions.Add(WinConditionList[i]);
            }
        }

        return processConditions;
    }
}
