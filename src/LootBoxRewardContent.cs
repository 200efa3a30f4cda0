/*
 * Maps one reward row for a loot box: which item it gives, a list of possible counts and a weight.
 * Each read of DropReward picks one count at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LootBoxRewardContent : BaseContent
{
    //宝箱Id
    public int LootBoxId;
    //物品Id
    public int ItemId;
    //掉落数据
    public List<int> RandomCountList = new List<int>();
    //随机权重
    public int Weight;

    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        // Cell 1 is the box id; cell 2 is skipped.
        LootBoxId = int.Parse(rowData[1]);
        ItemId = int.Parse(rowData[3]);
        RandomCountList = ContentTools.FormatStringToIntList(rowData[4]);
        Weight = int.Parse(rowData[5]);
    }

    #region 返回掉落奖励

    //掉落奖励， 数据由配表决定
    public DropReward DropReward
    {
        get
        {
            // Each get rolls again. The integer Range excludes its max, so the index falls in
            // 0..Count-1; an empty list leaves index 0, and the indexer then throws.
            var randomIndex = UnityEngine.Random.Range(0, RandomCountList.Count);
            return new DropReward(ItemId, RandomCountList[randomIndex]);
        }
    }

    #endregion
}
