using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Parses table cells. Lists are comma separated, for example "100,200,300"; an empty cell is an
/// empty list, and a malformed entry throws.
/// </summary>
public static class ContentTools
{
    const char LIST_SYMBOL = ',';

    /// <summary>
    /// "1" is true and "0" is false; anything else throws.
    /// </summary>
    public static bool FormatStringToBool(string str)
    {
        if (str == "1")
        {
            return true;
        }
        if (str == "0")
        {
            return false;
        }
        throw new FormatException("布尔值格式错误:" + str);
    }

    public static List<int> FormatStringToIntList(string str)
    {
        string[] array = FormatStringToStringArray(str);
        List<int> list = new List<int>();
        for (int i = 0; i < array.Length; i++)
        {
            list.Add(int.Parse(array[i]));
        }
        return list;
    }

    public static List<float> FormatStringToFloatList(string str)
    {
        string[] array = FormatStringToStringArray(str);
        List<float> list = new List<float>();
        for (int i = 0; i < array.Length; i++)
        {
            list.Add(float.Parse(array[i], CultureInfo.InvariantCulture));
        }
        return list;
    }

    public static string[] FormatStringToStringArray(string str)
    {
        return FormatStringToStringArrayBySymbol(LIST_SYMBOL, str);
    }

    /// <summary>
    /// An empty string gives an empty array; "0~" gives "0" and "".
    /// </summary>
    public static string[] FormatStringToStringArrayBySymbol(char symbol, string str)
    {
        if (str.Length == 0)
        {
            return new string[0];
        }
        return str.Split(symbol);
    }
}
