/*
 * Indexes every MapPoint under this object's Map children by a numeric id. The index is built by
 * the InitMap context-menu action and serialized through Odin so the dictionary persists. InitMap
 * has each Map rebuild its points, then numbers all points consecutively from 1 across maps,
 * renames them and fills DicMapPoint. TryGetMapPoint reads from it at run time.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

public class MapConfig : SerializedMonoBehaviour
{
    public Dictionary<int, MapPoint> DicMapPoint = new Dictionary<int, MapPoint>();

    public List<MapPoint> PointsList
    {
        // Builds a new list on every access.
        get { return DicMapPoint.Values.ToList(); }
    }

    public MapPoint TryGetMapPoint(int mapPointId)
    {
        try
        {
            return DicMapPoint[mapPointId];
        }
        catch (System.Exception)
        {
            // A missing id surfaces as an exception whose message carries the requested id.
            throw new System.Exception("地图不存在配置点，MapPointId:" + mapPointId);
        }
    }

    [ContextMenu("初始化地图点")]
    private void InitMap()
    {
        DicMapPoint.Clear();

        Map[] maps = transform.GetComponentsInChildren<Map>();

        Debug.Log("自动生成地图点");
        for (int i = 0; i < maps.Length; i++)
        {
            maps[i].CreateMapPoint();
        }

        Debug.Log("整合所有地图点序号...");
        // Ids continue across maps instead of restarting, so the keys never collide after the
        // Clear above; for example, maps with 3 and 2 points get ids 1–3 and 4–5.
        int pointId = 0;
        for (int i = 0; i < maps.Length; i++)
        {
            var map = maps[i];

            for (int j = 0; j < map.MapPoints.Count; j++)
            {
                pointId += 1;
                map.MapPoints[j].PointId = pointId;

                map.MapPoints[j].name = "Point" + pointId;
                DicMapPoint.Add(pointId, map.MapPoints[j]);
            }
        }
        Debug.Log("完成！");
    }
}
