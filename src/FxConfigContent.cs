/*
 * Reads one effect-config row. Columns 2 to 5 give the resource path, the loop flag, the pool
 * limit and whether the pool may grow. int.Parse throws on a non-numeric limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxConfigContent : BaseContent
{
    public string Path;
    public bool IsLoop;
    public int MaxCount;
    public bool CanExpand;

    public FxConfigContent() { }
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        Path = rowData[2];
        IsLoop = ContentTools.FormatStringToBool(rowData[3]);
        MaxCount = int.Parse(rowData[4]);
        CanExpand = ContentTools.FormatStringToBool(rowData[5]);
    }
}
