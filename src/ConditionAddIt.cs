/*
 * Editor component on a condition holder object that adds condition components when a button is
 * pressed and registers them with the level decision. ConditionAsset creates one of these per
 * holder through BuildBind, which fixes whether it serves win or loss conditions and which asset
 * it uses. Each Odin button calls AddConditionToList with one condition type. That method picks
 * the holder object from the asset, adds the matching LevelDecisionCondition subclass there, and
 * appends it to the LevelDecision's win or loss list.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ConditionAddIt : MonoBehaviour
{
    public enum AdditType
    {
        WinCondition,
        LossCondition
    }
    /// <summary>
    /// Init sets this once; it selects both the holder object and the LevelDecision list that new
    /// conditions go to.
    /// </summary>
    [ReadOnly]
    public AdditType CurAdditType;

    /// <summary>
    /// 挂载这些条件的条件载体
    /// </summary>
    [ReadOnly]
    public ConditionAsset ConditionAsset;


    /// <summary>
    /// An existing ConditionAddIt on obj is returned unchanged without calling Init, so a second
    /// call cannot switch its type or asset; only a newly added component is initialized.
    /// </summary>
    public static ConditionAddIt BuildBind(GameObject obj, AdditType additType,ConditionAsset asset)
    {
        var addIt = obj.GetComponent<ConditionAddIt>();
        if (addIt != null) return addIt;
        addIt = obj.AddComponent<ConditionAddIt>();
        addIt.Init(additType,asset);
        return addIt;
    }
    private void Init(AdditType additType, ConditionAsset conditionAsset)
    {
        CurAdditType = additType;
        this.ConditionAsset = conditionAsset;
    }
    #region GUI按钮部分
    /// <summary>
    /// Odin's GUIColor attribute finds this property by its name string, so renaming it breaks the
    /// button colouring.
    /// </summary>
    private Color BtnColor
    {
        get
        {
            return UtilsTools.MixForGuiColor(Color.yellow);
        }
    }
    //按钮触发添加
    [FoldoutGroup("条件列表")]
    [GUIColor("BtnColor")]
    [Button("角色死亡", ButtonSizes.Medium)]
    private void AddConditionPlayerDie()
    {
        AddConditionToList(LevelDecisionConditionType.PlayerDie);
    }
    [FoldoutGroup("条件列表")]
    [GUIColor("BtnColor")]
    [Button("动物死亡", ButtonSizes.Medium)]
    private void AddConditionAnimalDie()
    {
        AddConditionToList(LevelDecisionConditionType.AnimalDie);
    }
    [FoldoutGroup("条件列表")]
    [GUIColor("BtnColor")]
    [Button("动物受到攻击", ButtonSizes.Medium)]
    private void AddConditionAnimalBeHitl()
    {
        AddConditionToList(LevelDecisionConditionType.AnimalBeHit);
    }
    [FoldoutGroup("条件列表")]
    [GUIColor("BtnColor")]
    [Button("动物逃离", ButtonSizes.Medium)]
    private void AddConditionAnimalEscape()
    {
        AddConditionToList(LevelDecisionConditionType.AnimalEscape);
    }
    [FoldoutGroup("条件列表")]
    [GUIColor("BtnColor")]
    [Button("动物受伤", ButtonSizes.Medium)]
    private void AddConditionAnimalHurt()
    {
        AddConditionToList(LevelDecisionConditionType.AnimalHurt);
    }
    [FoldoutGroup("条件列表")]
    [GUIColor("BtnColor")]
    [Button("动物受惊吓", ButtonSizes.Medium)]
    private void AddConditionAnimalScare()
    {
        AddConditionToList(LevelDecisionConditionType.AnimalScare);
    }
    #endregion

    /// <summary>
    /// Heading text for the current type; any value outside the two enum members falls through to
    /// the fixed last string.
    /// </summary>
    private string InfoMess
    {
        get
        {
            switch (CurAdditType)
            {
                case AdditType.WinCondition:
                    return "胜利条件编辑器";
                case AdditType.LossCondition:
                    return "失败条件编辑器";
            }
            return "######";
        }
    }

    /// <summary>
    /// Needs ConditionAsset and its LevelDecision to be set, as Init does. Each call adds a new
    /// component, so pressing the same button twice gives two conditions of that type on the holder
    /// and two list entries.
    /// </summary>
    public void AddConditionToList(LevelDecisionConditionType conditionType)
    {

        LevelDecisionCondition condition = null;
        GameObject obj = null;
        switch (CurAdditType)
        {
            case AdditType.WinCondition:
                obj = ConditionAsset.WinConditions;
                break;
            case AdditType.LossCondition:
                obj = ConditionAsset.LossConditions;
                break;
            // Reached only for a value outside the two members; such a value takes the win holder
            // but matches no case in the registration switch below, so the component is added
            // without being listed.
            default:
                obj = ConditionAsset.WinConditions;
                break;
        }
        // A condition type with no case leaves condition null, so nothing is added or registered.
        switch (conditionType)
        {
            case LevelDecisionConditionType.PlayerDie:
                condition = obj.AddComponent<ConditionForPlayerDie>();
                break;
            case LevelDecisionConditionType.AnimalBeHit:
                condition = obj.AddComponent<ConditionForAnimalBeHit>();
                break;
            case LevelDecisionConditionType.AnimalDie:
                condition = obj.AddComponent<ConditionForAnimalDie>();
                break;
            case LevelDecisionConditionType.AnimalEscape:
                condition = obj.AddComponent<ConditionForAnimalEscape>();
                break;
            case LevelDecisionConditionType.AnimalHurt:
                condition = obj.AddComponent<ConditionForAnimalHurt>();
                break;
            case LevelDecisionConditionType.AnimalScare:
                condition = obj.AddComponent<ConditionForAnimalScare>();
                break;
        }
        if (condition != null)
        {
            // The component stays on the holder GameObject, where GetWinConditions or
            // GetLossConditions also find it, in addition to being appended to the LevelDecision
            // list.
            switch (CurAdditType)
            {
                case AdditType.WinCondition:
                    ConditionAsset.LevelDecision.WinConditionList.Add(condition);
                    break;
                case AdditType.LossCondition:
                    ConditionAsset.LevelDecision.LossConditionList.Add(condition);
                    break;
            }
        }
    }


}
