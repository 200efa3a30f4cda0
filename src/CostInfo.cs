/*
 * Pairs an item id with a count, both set by the constructor.
 */
using UnityEngine;

public class CostInfo
{
    public int Itemid;
    public int Count;


    public CostInfo(int itemid, int count)
    {
        this.Itemid = itemid;
        this.Count = count;
    }
}
