/*
 * Parses a loot box row into a UI tips id and a texture path, and exposes the row Id again as the
 * box's item id.
 */
using System.Collections.Generic;

/// <summary>
/// 【N.战斗数值】> 【生成战斗掉落数据】
/// </summary>
public class LootBoxContent : BaseContent
{
    public int UiTipsId; //这个物品能看的提示
    public string TexturePath;

    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        UiTipsId = int.Parse(rowData[2]);
        TexturePath = rowData[3];
    }

    //掉落奖励掉落数据
    public int ItemId
    {
        // No separate column: the box's item id is its own row Id.
        get { return Id; }
    }
}
