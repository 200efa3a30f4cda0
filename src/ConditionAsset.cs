/*
 * Root component that builds two child holder objects, one for win and one for loss conditions,
 * and gives each a ConditionAddIt pointing back here; it also reads the conditions back from those
 * holders. BuildBind returns any existing ConditionAsset without rebuilding, so the holders are
 * created only once per GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class ConditionAsset : MonoBehaviour
{

    [ReadOnly]
    public LevelDecision LevelDecision;

    /// <summary>
    /// 胜利的条件载体
    /// </summary>
    [ReadOnly]
    public GameObject WinConditions;
    /// <summary>
    /// 失败的条件列表
    /// </summary>
    [ReadOnly]
    public GameObject LossConditions;
    /// <summary>
    /// 添加胜利条件
    /// </summary>
    [ReadOnly]
    public ConditionAddIt WinAddIt;
    /// <summary>
    /// 添加失败条件
    /// </summary>
    [ReadOnly]
    public ConditionAddIt LossAddIt;

    public static ConditionAsset BuildBind(GameObject obj, LevelDecision levelDecision)
    {
        var asset = obj.GetComponent<ConditionAsset>();
        if (asset != null) return asset;
        asset = obj.AddComponent<ConditionAsset>();
        asset.Init(levelDecision);
        return asset;
    }
    /// <summary>
    /// Both holders are parented to this object, so they move and are destroyed with it.
    /// </summary>
    private void Init(LevelDecision levelDecision)
    {
        this.LevelDecision = levelDecision;
        WinConditions = new GameObject("WinConditions");
        WinConditions.transform.SetParent(transform);
        WinAddIt = ConditionAddIt.BuildBind(WinConditions, ConditionAddIt.AdditType.WinCondition,this);
        LossConditions = new GameObject("LossConditions");
        LossConditions.transform.SetParent(transform);
        LossAddIt = ConditionAddIt.BuildBind(LossConditions, ConditionAddIt.AdditType.LossCondition,this);
    }

    /// <summary>
    /// 获取胜利条件列表
    /// </summary>
    public List<LevelDecisionCondition> GetWinConditions()
    {
        // GetComponentsInChildren covers the holder itself, where ConditionAddIt adds components,
        // plus its descendants; by default it skips components on inactive objects.
        return WinConditions.GetComponentsInChildren<LevelDecisionCondition>().ToList();
    }

    public List<LevelDecisionCondition> GetLossConditions()
    {
        return LossConditions.GetComponentsInChildren<LevelDecisionCondition>().ToList();
    }


}
