/*
 * Turns each direct child into a tagged MapPoint and ranks their Depth by world z.
 */
using System.Collections.Generic;
using UnityEngine;


public class Map : MonoBehaviour
{
    public List<MapPoint> MapPoints = new List<MapPoint>();

    [ContextMenu("创建地图点")]
    public void CreateMapPoint()
    {
        MapPoints.Clear();

        foreach (Transform item in transform)
        {
            UtilsTools.SetTag(item.gameObject, "MapPoint");
            MapPoint point = MapPoint.BuildBind(item.gameObject);

            MapPoints.Add(point);
        }

        // Sorting a copy leaves MapPoints in child order while Depth follows ascending z; for
        // example, children at z 3, 1, 2 get Depth 2, 0, 1.
        var newMapPoints = new List<MapPoint>(MapPoints);

        newMapPoints.Sort(new MapPoint.ZValueCompare());
        for (int i = 0; i < newMapPoints.Count; i++)
        {
            newMapPoints[i].Depth = i;
        }
    }
}
