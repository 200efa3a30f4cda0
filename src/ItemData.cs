/*
 * Serializable record of one item id and how many are held; InitData takes the id from content and
 * starts the count at zero.
 */
using UnityEngine;
[System.Serializable]
public class ItemData
{
    public int ItemId;
    public int Count;

    public ItemData()
    {

    }

    public void InitData(ItemContent content)
    {
        this.ItemId = content.Id;
        this.Count = 0;
     
    }
    

}
