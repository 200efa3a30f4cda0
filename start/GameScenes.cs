using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the scenes: one builder per scene name, each making the scene's root and the
/// game component that starts it. Prefabs and art are missing, so each root is a blank placeholder.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Spacing of the map points along the level-select camera's x axis.
    /// </summary>
    private const float POINT_SPACING = 1f;

    public static void Register()
    {
        Engine.RegisterScene(SceneNames.FirstIn, () => CreateRoot<FirstIn>(SceneNames.FirstIn));
        Engine.RegisterScene(SceneNames.Loading, () => CreateRoot<LoadingScene>(SceneNames.Loading));
        Engine.RegisterScene(SceneNames.MainMenu, BuildMainMenu);
        Engine.RegisterScene(SceneNames.MapForest, () => CreateRoot<StartIn>(SceneNames.MapForest));
        GameControllers.Register();
    }

    /// <summary>
    /// Registers the scenes and loads the first one, as the player's start does.
    /// </summary>
    public static void Start()
    {
        Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneNames.FirstIn);
    }

    private static T CreateRoot<T>(string sceneName) where T : Component
    {
        return Engine.Blank(sceneName).AddComponent<T>();
    }

    /// <summary>
    /// The map config holds one point for each map point that the Level table names, in a row
    /// in front of the level-select camera.
    /// </summary>
    private static void BuildMainMenu()
    {
        MainMenuStartIn startIn = CreateRoot<MainMenuStartIn>(SceneNames.MainMenu);
        SortedSet<int> pointIds = new SortedSet<int>();
        foreach (LevelContent level in ContentManager.Instance.DicLevelContents.Values)
        {
            pointIds.Add(level.MapPointId);
        }

        int index = 0;
        foreach (int pointId in pointIds)
        {
            GameObject pointGo = new GameObject("Point" + pointId);
            pointGo.transform.SetParent(startIn.MapConfig.transform, false);
            pointGo.transform.position = new Vector3(index * POINT_SPACING - 4f, 0f, 10f);
            MapPoint point = MapPoint.BuildBind(pointGo);
            point.PointId = pointId;
            startIn.MapConfig.DicMapPoint.Add(pointId, point);
            index++;
        }
    }
}
