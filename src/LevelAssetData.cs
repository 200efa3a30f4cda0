/*
 * Holds a level's scene references: spawn point, grass and hover areas, escape points and animal
 * AIs. An inspector button collects them from the object's own hierarchy, so it must be pressed in
 * the editor to fill the serialized lists. At runtime RandomEscapePoint picks from EscapePoints,
 * and Doploy detaches each listed animal and starts its behaviour tree.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// 关卡资源数据
/// </summary>
public class LevelAssetData : MonoBehaviour
{
    /// <summary>
    /// 玩家出现位置
    /// </summary>
    [FoldoutGroup("玩家出生点")]
    [Required]
    public GenericPoint GenericPoint;

    /// <summary>
    /// 玩家草地区域
    /// </summary>
    [FoldoutGroup("草地区域")]
    public GrassArea GrassArea;

    /// <summary>
    /// 徘徊点区域
    /// </summary>
    [FoldoutGroup("徘徊点区域")]
    public HoverArea HoverArea;

    /// <summary>
    /// 动物逃跑位置
    /// </summary>
    [FoldoutGroup("动物逃跑位置")]
    public List<Transform> EscapePoints = new List<Transform>();

    /// <summary>
    /// 动物资源
    /// </summary>
    [FoldoutGroup("动物资源部分")]
    public List<AnimalAi> AnimalAsset = new List<AnimalAi>();

    /// <summary>
    /// 读取动物资源
    /// </summary>
    [Button("读取关卡配置", ButtonSizes.Large)]
    private void InitAssetData()
    {
        // Clearing first means a second press replaces the list rather than appending, so no
        // duplicates build up.
        EscapePoints.Clear();
        var traEnviromentAsset = transform.Find("EnvironmentAsset");
        foreach (Transform child in traEnviromentAsset)
        {
            if (child.CompareTag("EscapePoint"))
            {
                EscapePoints.Add(child);
            }
        }

        GenericPoint = transform.GetComponentInChildren<GenericPoint>();
        GrassArea = transform.GetComponentInChildren<GrassArea>();
        HoverArea = transform.GetComponentInChildren<HoverArea>();
        AnimalAsset.Clear();
        AnimalAsset.AddRange(transform.GetComponentsInChildren<AnimalAi>());
        Debug.Log("加载关卡配置完成");
    }

    /// <summary>
    /// 随机选择逃跑点
    /// </summary>
    public Transform RandomEscapePoint()
    {
        if (EscapePoints.Count > 0)
        {
            // Random.Range with int bounds excludes the max, so with 3 points the index is 0, 1 or
            // 2.
            return EscapePoints[Random.Range(0, EscapePoints.Count)];
        }

        throw new System.Exception("不存在逃跑点！");
    }

    /// <summary>
    /// 部署资源
    /// </summary>
    public void Doploy()
    {
        DeployAnimalAsset();
    }

    /// <summary>
    /// 部置动物资源
    /// </summary>
    public void DeployAnimalAsset()
    {
        for (int i = 0; i < AnimalAsset.Count; i++)
        {
            // The animal is detached to the scene root before set-up, so it no longer moves with
            // the level asset hierarchy.
            AnimalAsset[i].transform.SetParent(null);
            AnimalAsset[i].InitSetCom();
            AnimalAsset[i].EnableBehaviorTree();
        }
    }
}
