using System;
using UnityEngine;

/// <summary>
/// A small level built in code and played through the game's own StartIn.TestMode. Register makes
/// Map_Forest build it, so entering the level from the menu, Restart and Enter all load it.
/// </summary>
public static class TestLevel
{
    /// <summary>
    /// Call after the game is started. Level 1001 with StartIn (TestMode, gunId) over a child "Level"
    /// whose spawn point is at the origin facing +z, edges 5 m to each side; fill adds animals and
    /// conditions before it starts.
    /// </summary>
    public static void Register(int gunId, Action<LevelInitializer> fill = null)
    {
        Engine.RegisterScene(SceneNames.MapForest, () => Build(gunId, fill));
    }

    /// <summary>
    /// Enters the level through the level select's own call (energy cost, loading scene).
    /// </summary>
    public static void Enter()
    {
        LevelManager.Instance.CostEnterLevel(UtilsTools.FindLevelContent(1001));
        Engine.RunFor(5f);
    }

    private static void Build(int gunId, Action<LevelInitializer> fill)
    {
        GameObject root = new GameObject(SceneNames.MapForest);
        Transform level = Child(root.transform, "Level", Vector3.zero);
        LevelInitializer initializer = level.gameObject.AddComponent<LevelInitializer>();
        initializer.LevelAssetData = level.gameObject.AddComponent<LevelAssetData>();
        initializer.LevelDecision = level.gameObject.AddComponent<LevelDecision>();
        initializer.LevelProcess = level.gameObject.AddComponent<LevelProcess>();

        GenericPoint spawn = Child(level, "Spawn", Vector3.zero).gameObject.AddComponent<GenericPoint>();
        spawn.LeftEdge = Child(spawn.transform, "LeftEdge", new Vector3(-5f, 0f, 0f));
        spawn.RightEdge = Child(spawn.transform, "RightEdge", new Vector3(5f, 0f, 0f));
        initializer.LevelAssetData.GenericPoint = spawn;
        fill?.Invoke(initializer);

        StartIn startIn = root.AddComponent<StartIn>();
        startIn.TestMode = true;
        startIn.GunId = gunId;
        startIn.LevelId = 1001;
        startIn.LevelAssetData = level;
    }

    private static Transform Child(Transform parent, string name, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        child.localPosition = localPosition;
        return child;
    }
}
