/*
 * Marks a scene object as a map point with a global id and a depth rank. It supplies a comparer
 * that orders points by world z, and can test whether its screen position lies within a widened
 * horizontal band of the level-selection camera's view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapPoint : MonoBehaviour
{
    public int PointId;
    /// <summary>
    /// 深度，越大越靠近屏幕前方
    /// </summary>
    public int Depth;

    const float SIZE_EDGE_COEF = 0.5f;

    /// <summary>
    /// Adds the component only when absent; no further setup runs.
    /// </summary>
    public static MapPoint BuildBind(GameObject obj)
    {
        MapPoint comp = obj.GetComponent<MapPoint>();
        if (comp != null)
        {
            return comp;
        }

        comp = obj.AddComponent<MapPoint>();
        return comp;
    }

    public class ZValueCompare : IComparer<MapPoint>
    {
        public ZValueCompare()
        { }

        public int Compare(MapPoint x, MapPoint y)
        {
            // Ascending z, so the point with the smallest z sorts first.
            return x.transform.position.z.CompareTo(y.transform.position.z);
        }
    }

    #region deprecated

    private Vector3 SceenPos
    {
        // Projected through the level-selection camera on every read.
        get { return BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.Camera.WorldToScreenPoint(this.transform.position); }
    }

    public bool CheckInCameraView(out Vector3 screenPos)
    {
        screenPos = this.SceenPos;

        // The band extends half a screen width past each side. On a 1000-pixel-wide screen a point
        // counts as in view when its x lies strictly between -500 and 1500; y and depth are not
        // tested.
        var leftedge = -SIZE_EDGE_COEF * Screen.width;
        var rightedge = Screen.width + SIZE_EDGE_COEF * Screen.width;


        if (screenPos.x > leftedge) //在x方向方向不超过左边
        {
            if (this.SceenPos.x < rightedge)//在x方向不超过右边
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
