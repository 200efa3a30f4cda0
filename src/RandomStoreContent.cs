/*
 * Parses one random shop row: the item, how many, its gold price and a float weight; cell 1 is not
 * read.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 【M.商店管理】> 【自动创建商店数据】> 【随机商店页签数据】 
/// </summary>
public class RandomStoreContent : BaseContent
{
    //自动商店刷新表
    public int ItemId;
    public int Count;
    public int CostMoney;
    public float Weight;

    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        ItemId = int.Parse(rowData[2]);
        Count = int.Parse(rowData[3]);
        CostMoney = int.Parse(rowData[4]);
        // The weight is a float read with the invariant culture, unlike the integer weight on loot
        // rewards.
        Weight = float.Parse(rowData[5], CultureInfo.InvariantCulture);
    }
}
