/*
 * Provides random destination points on grass for animals. In the editor, its buttons collect the
 * child transforms as points and drop each one onto ground with the chosen tag. A point under
 * which no such ground is found gets destroyed. Returned positions get a random horizontal offset
 * of up to GrassRange.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 草地范围
/// </summary>
public class GrassArea : MonoBehaviour
{
    [Range(5, 10)]
    public float GrassRange = 5;
    public bool HaveGrass { get { return GrassList.Count > 0; } }
    public List<Transform> GrassList = new List<Transform>();
    [ValueDropdown("GroudTags")]
    public string GroundTag = Tags.Mountain;
    [HideInInspector]
    public string[] GroudTags = new string[] {Tags.Mountain };
    /// <summary>
    /// Each read draws a new value, so the x and z offsets differ. With GrassRange 5, both fall in
    /// [-5, 5], and y is left unchanged.
    /// </summary>
    private float RandomOffset { get { return Random.Range(-GrassRange, GrassRange); } }

    [Range(0, 100)]
    public int RayHeight = 100;
    /// <summary>
    /// 随机得到一个草地点
    /// </summary>
    /// <param name="grassPos"></param>
    /// <returns></returns>
    public bool TryGetGrassPoint(out Vector3 grassPos)
    {
        grassPos = Vector3.zero;
        if (HaveGrass)
        {
            // The integer overload of Random.Range excludes its upper bound, so any index from 0
            // to Count - 1 can come out.
            int index = Random.Range(0, GrassList.Count);
            grassPos = GrassList[index].position + new Vector3(RandomOffset, 0, RandomOffset);
            return true;
        }
        return false;
    }

    public bool TryGetNearestGrassPoint(out Vector3 grassPos,Transform animal)
    {
        Transform nearestGrassPoint = null;
        grassPos = Vector3.zero;
        if (HaveGrass)
        {
            float nearesDis = float.MaxValue;
            for (int i = 0; i < GrassList.Count; i++)
            {
                float disTemp = Vector3.Distance(animal.position, GrassList[i].position);
                // The strict less-than keeps the earlier point when two are at the same distance.
                if(disTemp< nearesDis)
                {
                    nearestGrassPoint = GrassList[i];
                    nearesDis = disTemp;
                }
            }
            grassPos = nearestGrassPoint.position + new Vector3(RandomOffset, 0, RandomOffset);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 加载草地点
    /// </summary>
    [Button("初始化草地点", ButtonSizes.Large)]
    public void LoadGrassPoint()
    {
        Debug.Log("加载草地点....");
        GrassList.Clear();
        // Every direct child is added and renamed, whatever it was called before.
        foreach (Transform item in this.transform)
        {
            GrassList.Add(item);
            item.name = "Grass";
        }
        Debug.Log("加载草地点完毕！");
    }

    /// <summary>
    /// 初始化草地点位置
    /// </summary>
    [Button("定位草地点位置", ButtonSizes.Large)]
    public void InitPos()
    {
        Debug.Log("定位草地点位置...");
        // Walks backwards so that RemoveAt does not shift points that have not been visited yet.
        for (int i = GrassList.Count - 1; i >= 0; i--)
        {
            Vector3 rayPoint = GrassList[i].position + Vector3.up * RayHeight;
            // RaycastAll does not sort its hits, so the matching hit is the first in array order,
            // not necessarily the highest.
            RaycastHit[] raycastHits = Physics.RaycastAll(rayPoint, Vector3.down);
            bool rayHaveMountain = false;
            for (int j = 0; j < raycastHits.Length; j++)
            {
                if (raycastHits[j].transform.CompareTag(GroundTag))
                {
                    GrassList[i].transform.position = raycastHits[j].point;
                    rayHaveMountain = true;
                    break;
                }
            }
            if (!rayHaveMountain)
            {
                GameObject grass = GrassList[i].gameObject;
                GrassList.RemoveAt(i);
                DestroyImmediate(grass);
            }
        }
        Debug.Log("草地点定位完毕!");
    }
}
