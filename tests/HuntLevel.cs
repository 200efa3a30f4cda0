using System.Reflection;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Animals and terrain for a level built in code (TestLevel): a deer with the components its prefab
/// holds, part colliders tagged for PartsDataHelper, its Animator controller and a behaviour tree
/// given the game's tasks.
/// </summary>
public static class HuntLevel
{
    /// <summary>
    /// Layers in ShootDamageJudge's ray mask (8, 10, 11); UiShootTarget names animals on 11.
    /// </summary>
    public const int AnimalLayer = 11;
    public const int TerrainLayer = 8;

    /// <summary>
    /// The kill camera's prefab, blank otherwise, holds its Camera on a child: CameraWin flies the
    /// root to the target and drifts the child. Register before the game starts.
    /// </summary>
    public static void RegisterKillCamera()
    {
        Engine.RegisterPrefab("Camera/CameraWin", go => new GameObject("Camera").AddComponent<Camera>().transform.SetParent(go.transform, false));
    }

    /// <summary>
    /// A deer of attribute 101 at position facing the spawn (-z); its tree runs tasks in order.
    /// </summary>
    public static AnimalAi Deer(LevelInitializer level, string name, Vector3 position, params Task[] tasks)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        go.AddComponent<Animator>().runtimeAnimatorController = DeerController();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<BehaviorTree>().Tasks.AddRange(tasks);
        go.AddComponent<AnimalAttribute>();
        go.AddComponent<DeerAnimController>().InitInEditor();
        AnimalAi ai = go.AddComponent<AnimalAi>();
        ai.AttributeId = 101;
        ai.AnimalType = AnimalType.Deer;
        ai.IsLevelTarget = true;
        ai.InitInEditor();

        Part(go.transform, Tags.Body, new Vector3(0f, 1f, 0f), new Vector3(0.6f, 0.6f, 1.4f));
        Part(go.transform, Tags.Leg, new Vector3(0f, 0.35f, 0.5f), new Vector3(0.6f, 0.7f, 0.2f));
        Part(go.transform, Tags.Neck, new Vector3(0f, 1.4f, 0.7f), new Vector3(0.25f, 0.4f, 0.25f));
        Part(go.transform, Tags.Head, new Vector3(0f, 1.75f, 0.85f), new Vector3(0.3f, 0.3f, 0.4f));
        Part(go.transform, Tags.Horn, new Vector3(0f, 2.15f, 0.8f), new Vector3(0.5f, 0.5f, 0.1f));
        // The designer's editor button that reads the tagged colliders into the attribute's parts.
        typeof(AnimalAttribute).GetMethod("InitPartsData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ai.Attribute, null);

        go.transform.SetParent(level.LevelAssetData.transform, true);
        level.LevelAssetData.AnimalAsset.Add(ai);
        return ai;
    }

    /// <summary>
    /// A terrain block (tag Mountain, Wood or Rock) in the level.
    /// </summary>
    public static GameObject Terrain(LevelInitializer level, string tag, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        go.layer = TerrainLayer;
        go.transform.SetParent(level.transform, false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// Moves the animal so that the centre of its part tagged tag lies on the shoot camera's centre
    /// ray (the sight's centre), distance metres ahead.
    /// </summary>
    public static void Aim(AnimalAi ai, string tag, float distance)
    {
        Transform cam = CameraManageer.Instance.CameraShoot.Camera.transform;
        ai.transform.position += cam.position + cam.rotation * Vector3.forward * distance - ai.transform.Find(tag).position;
    }

    /// <summary>
    /// Adds a condition on the deer to the win or loss list.
    /// </summary>
    public static T Condition<T>(LevelInitializer level, bool win, LogicType logic = LogicType.And) where T : LevelDecisionCondition
    {
        T condition = level.LevelDecision.gameObject.AddComponent<T>();
        condition.LogicType = logic;
        condition.IsProcess = win;
        (win ? level.LevelDecision.WinConditionList : level.LevelDecision.LossConditionList).Add(condition);
        return condition;
    }

    private static void Part(Transform deer, string tag, Vector3 localPosition, Vector3 size)
    {
        GameObject part = new GameObject(tag);
        part.tag = tag;
        part.layer = AnimalLayer;
        part.transform.SetParent(deer, false);
        part.transform.localPosition = localPosition;
        part.AddComponent<BoxCollider>().size = size;
    }

    /// <summary>
    /// The deer's Animator controller as DeerAnimController drives it: the one-shot triggers from
    /// Idle and back, Die from any state, clips under AnimalClipName's names.
    /// </summary>
    private static RuntimeAnimatorController DeerController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        AnimatorState idle = c.AddState(AnimalClipName.Idle, new AnimationClip { name = AnimalClipName.Idle, length = 2f, wrapMode = WrapMode.Loop });
        c.defaultState = idle;
        OneShot(c, idle, AnimalClipName.BeHit, "T_BeHit", 0.5f);
        OneShot(c, idle, AnimalClipName.Alert, "T_Alert", 1f);
        OneShot(c, idle, AnimalClipName.Graze, "T_Eat", 2f);
        OneShot(c, idle, AnimalClipName.Attack, "T_Atk", 1f);
        AnimatorState die = c.AddState(AnimalClipName.Die, new AnimationClip { name = AnimalClipName.Die, length = 1f });
        c.AddAnyStateTransition(die).AddCondition(AnimatorConditionMode.If, 0f, "T_Die");
        return c;
    }

    private static void OneShot(RuntimeAnimatorController c, AnimatorState idle, string clip, string trigger, float length)
    {
        AnimatorState state = c.AddState(clip, new AnimationClip { name = clip, length = length });
        idle.AddTransition(state).AddCondition(AnimatorConditionMode.If, 0f, trigger);
        state.AddTransition(idle, true);
    }
}

/// <summary>
/// A designer's tree branch: runs until the animal is in State, then lets the next task run.
/// </summary>
public class UntilAnimalState : Action
{
    public AnimalState State;

    public override TaskStatus OnUpdate()
    {
        return transform.GetComponent<AnimalAi>().AnimalState == State ? TaskStatus.Success : TaskStatus.Running;
    }
}
