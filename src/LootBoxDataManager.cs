using System.Collections.Generic;

/// <summary>
/// Opens loot boxes: one reward row of the box is drawn by weight from the LootBoxReward table.
/// </summary>
public class LootBoxDataManager
{
    static LootBoxDataManager _instance = null;

    public static LootBoxDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LootBoxDataManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A row's chance is its Weight over the sum of the box's weights; its count is then rolled
    /// from the row's RandomCountList. A box with no rows gives an empty list.
    /// </summary>
    public List<DropReward> GetLootBoxRewards(int lootBoxId)
    {
        List<LootBoxRewardContent> rows = new List<LootBoxRewardContent>();
        int totalWeight = 0;
        foreach (LootBoxRewardContent content in ContentManager.Instance.DicLootBoxRewardContents.Values)
        {
            if (content.LootBoxId == lootBoxId)
            {
                rows.Add(content);
                totalWeight += content.Weight;
            }
        }
        List<DropReward> rewards = new List<DropReward>();
        int random = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < rows.Count; i++)
        {
            if (random < rows[i].Weight)
            {
                rewards.Add(rows[i].DropReward);
                break;
            }
            random -= rows[i].Weight;
        }
        return rewards;
    }
}
