/*
 * Parses one item row: cell 0 is Id, and cells 2 to 6 hold the name id, icon path, description id
 * and two enum codes; cell 1 is not read.
 */
using System.Collections.Generic;

public class ItemContent : BaseContent
{
    //配置数据
    public int NameId; //名字描述
    public string IconPath;
    public int DesId; //描述ID
    public ItemType ItemType;
    public ItemSubType SubType;

    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        NameId = int.Parse(rowData[2]);
        IconPath = rowData[3];
        DesId = int.Parse(rowData[4]);
        // Enum casts accept any integer, whether or not it names a member.
        ItemType = (ItemType)int.Parse(rowData[5]);
        SubType = (ItemSubType)int.Parse(rowData[6]);
    }
}
