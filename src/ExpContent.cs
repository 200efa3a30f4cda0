/*
 * Maps one table row to the experience needed to level up, with cell 1 read as an
 * invariant-culture float.
 */
using System.Collections.Generic;
using System.Globalization;

public class ExpContent : BaseContent
{
    //配置数据
    //升级所需经验值
    public float UpLvExp;

    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        // Cell 1 is used here, unlike most row types, which skip it.
        UpLvExp = float.Parse(rowData[1], CultureInfo.InvariantCulture);
    }
}
