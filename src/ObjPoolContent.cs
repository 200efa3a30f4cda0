/*
 * One row of the object-pool table, filled from text columns 0, 2, 3 and 4. Column 1 is skipped,
 * and int.Parse throws on non-numeric cells.
 */
using System.Collections.Generic;

/*
 * 
 * 静态表_对象池表
 * 
 */

public class ObjPoolContent : BaseContent
{
    public string Path;

    public int MinSize;

    public int SelfCheckDelay;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        Path = rowData[2];
        MinSize = int.Parse(rowData[3]);
        SelfCheckDelay = int.Parse(rowData[4]);
    }
}
