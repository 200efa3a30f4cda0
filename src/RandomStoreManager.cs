using System.Collections.Generic;

/// <summary>
/// Fills the random store: each slot is drawn by weight from the whole RandomStore table.
/// </summary>
public class RandomStoreManager : BaseSinglton<RandomStoreManager>
{
    /// <summary>
    /// Each item is its own draw, so the same row can fill more than one slot.
    /// </summary>
    public List<RandomStoreItemData> GetNewRandomStoreItemDatas(int count)
    {
        List<RandomStoreContent> rows = ContentManager.Instance.DataToList(ContentManager.Instance.DicRandomStoreContents);
        float totalWeight = 0;
        for (int i = 0; i < rows.Count; i++)
        {
            totalWeight += rows[i].Weight;
        }
        List<RandomStoreItemData> datas = new List<RandomStoreItemData>();
        for (int n = 0; n < count; n++)
        {
            float random = UnityEngine.Random.Range(0f, totalWeight);
            // Random.Range with floats can return its maximum, which then falls to the last row.
            RandomStoreContent picked = rows[rows.Count - 1];
            for (int i = 0; i < rows.Count; i++)
            {
                if (random < rows[i].Weight)
                {
                    picked = rows[i];
                    break;
                }
                random -= rows[i].Weight;
            }
            datas.Add(new RandomStoreItemData(picked));
        }
        return datas;
    }
}
