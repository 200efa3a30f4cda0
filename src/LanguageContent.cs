/*
 * Builds one localized text entry from a table row.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageContent
{
    public int Key;
    public string Value;
    public LanguageContent(List<string> rowData, int index)
    {
        FormatLanguageData(rowData, index);
    }
    public void FormatLanguageData(List<string> rowData, int index)
    {
        // Column 0 must be an integer or int.Parse throws; literal backslash-n pairs in the chosen
        // column become real newlines.
        Key = int.Parse(rowData[0]);
        Value = rowData[index].Replace("\\n", "\n");
    }
}
