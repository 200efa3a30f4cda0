/*
 * Fills one sound configuration entry from a row of text columns; SoundManager reads the entry to
 * build an AudioSource.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 声音配置数据 
/// </summary>
public class SoundContent : BaseContent
{
    public string AudioPath;
    public SoundType SoundType;
    public bool IsPlayAwake;
    public bool IsLoop;
    public float Volume;

    public override void FormatTxtData(List<string> rowData)
    {
        Id = int.Parse(rowData[0]);
        // Column 1 is not read.
        AudioPath = rowData[2];
        SoundType = (SoundType)int.Parse(rowData[3]);
        IsPlayAwake = ContentTools.FormatStringToBool(rowData[4]);
        IsLoop = ContentTools.FormatStringToBool(rowData[5]);
        // Invariant culture makes "0.5" parse as one half even where the device locale uses a
        // comma as the decimal separator.
        Volume = float.Parse(rowData[6], CultureInfo.InvariantCulture);
    }
}
