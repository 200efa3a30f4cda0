/*
 * Root of every row type; FormatTxtData reads cell 0 as the integer Id.
 */
using System.Collections.Generic;

public abstract class BaseContent
{
    //配置数据
    //表的Id
    public int Id;


    public virtual void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
    }
}
