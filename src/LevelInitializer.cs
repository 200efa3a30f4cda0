/*
 * Wires a level's three parts together: Initalize binds the asset data to PlayerData, deploys the
 * animals, initializes the decision conditions and then builds progress from them. A context-menu
 * action fills the three references from child components.
 */
using UnityEngine;

/// <summary>
/// 关卡初始化
/// </summary>
public class LevelInitializer : MonoBehaviour
{
    /// <summary>
    /// 关卡资源数据
    /// </summary>
    public LevelAssetData LevelAssetData;

    /// <summary>
    /// 关卡决策
    /// </summary>
    public LevelDecision LevelDecision;

    /// <summary>
    /// 关卡过程
    /// </summary>
    public LevelProcess LevelProcess;


    /// <summary>
    /// 初始化关卡，部署关卡资源，初始化关卡判定，初始化关卡判定UI
    /// </summary>
    public void Initalize()
    {
        PlayerData.Instance.BindLevelAssetData(LevelAssetData);
        LevelAssetData.Doploy();
        LevelDecision.Initialize();
        // This runs after the decision is initialized and reads its process conditions from the
        // win list.
        LevelProcess.Initialize(LevelDecision);
    }

    /// <summary>
    /// 在编辑器中添加关卡组件
    /// </summary>
    [ContextMenu("获取组件")]
    private void InitInEditor()
    {
        LevelAssetData = transform.GetComponentInChildren<LevelAssetData>();
        LevelDecision = transform.GetComponentInChildren<LevelDecision>();
        LevelProcess = transform.GetComponentInChildren<LevelProcess>();
    }
}
