using System;
using UnityEngine;

/// <summary>
/// A small level built in code and played through the game's own StartIn.TestMode. Register makes
/// Map_Forest build it, so entering the level from the menu, Restart and Enter all load it.
/// </summary>
public static class TestLevel
{
    /// <summary>
    /// Call after the game is started (GameScenes.Register). The scene root holds StartIn (TestMode,
    /// gunId, levelId) and a child "Level" with LevelInitializer, LevelAssetData, LevelDecision,
    /// LevelProcess and the spawn GenericPoint "Spawn" at the origin facing +z, with LeftEdge and
    /// RightEdge 5 m to each side. fill adds to the level (animals, conditions) before it starts.
    /// </summary>
    public static void Register(int gunId, int levelId = 1001, Action<LevelInitializer> fill = null)
    {
        Engine.RegisterScene(SceneNames.MapForest, () => Build(gunId, levelId, fill));
    }

    /// <summary>
    /// Enters the level through the game's own call (the level select's Start: energy cost, loading
    /// scene) and lets the given seconds pass.
    /// </summary>
    public static void Enter(int levelId = 1001, float seconds = 5f)
    {
        LevelManager.Instance.CostEnterLevel(UtilsTools.FindLevelContent(levelId));
        Engine.RunFor(seconds);
    }

    private static void Build(int gunId, int levelId, Action<LevelInitializer> fill)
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
        startIn.LevelId = levelId;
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
