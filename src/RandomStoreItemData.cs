/*
 * Serializable record of one random-store entry, keyed by content id and starting as not
 * purchased.
 */
using UnityEngine;
[System.Serializable]
public class RandomStoreItemData
{
    public int ContentId;
    public bool Purchased;

    public RandomStoreItemData(RandomStoreContent content)
    {
        ContentId = content.Id;
        Purchased = false;
    }

}
