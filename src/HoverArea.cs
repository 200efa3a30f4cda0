using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the points animals wander between, loaded and grounded in the editor the same way as
/// GrassArea.
/// </summary>
public class HoverArea : MonoBehaviour
{
    public List<Transform> HoverPointList = new List<Transform>();
    [ValueDropdown("GroudTags")]
    public string GroundTag = Tags.Mountain;
    [HideInInspector]
    public string[] GroudTags = new string[] { Tags.Mountain };
    [Range(0, 100)]
    public int RayHeight = 100;

    public Transform TryGetHoverPoint()
    {
        // Unlike the grass lookups, an empty list throws instead of returning false.
        if(HoverPointList.Count>0)
        {
            return HoverPointList[Random.Range(0, HoverPointList.Count)];
        }
        throw new System.Exception("徘徊点列表为0！，无法取得徘徊点");
    }

    /// <summary>
    /// 加载徘徊点
    /// </summary>
    [Button("初始化徘徊点", ButtonSizes.Large)]
    public void LoadHoverPoint()
    {
        Debug.Log("加载徘徊点....");
        HoverPointList.Clear();
        foreach (Transform item in this.transform)
        {
            HoverPointList.Add(item);
            item.name = "HoverPoint";
        }
        Debug.Log("加载徘徊点完毕！");
    }

    /// <summary>
    /// 初始化徘徊点位置
    /// </summary>
    [Button("定位徘徊点位置", ButtonSizes.Large)]
    public void InitPos()
    {
        Debug.Log("定位草地点位置...");
        // Iterating from the end keeps indices valid while failed points are removed and
        // destroyed.
        for (int i = HoverPointList.Count - 1; i >= 0; i--)
        {
            Vector3 rayPoint = HoverPointList[i].position + Vector3.up * RayHeight;
            RaycastHit[] raycastHits = Physics.RaycastAll(rayPoint, Vector3.down);
            bool rayHaveMountain = false;
            for (int j = 0; j < raycastHits.Length; j++)
            {
                if (raycastHits[j].transform.CompareTag(GroundTag))
                {
                    HoverPointList[i].transform.position = raycastHits[j].point;
                    rayHaveMountain = true;
                    break;
                }
            }
            if (!rayHaveMountain)
            {
                GameObject hoverPoint = HoverPointList[i].gameObject;
                HoverPointList.RemoveAt(i);
                DestroyImmediate(hoverPoint);
            }
        }
        Debug.Log("徘徊点定位完毕!");
    }
}
