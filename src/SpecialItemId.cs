/// <summary>
/// 用于转成对应的名称(用于多语言)
/// </summary>
public class SpecialItemId
{
    public const int Money = 1001001;
    public const int Enery = 1001002;
    public const int BasicLootBox = 3001001;
    public const int SuperiorLootBox = 3001002;

    /// <summary>
    /// Each access looks up the item's name id and asks LanguageManager for the text, so the name
    /// follows the current language.
    /// </summary>
    public static string MoneyName
    {
        get { return LanguageManager.Instance.GetValue(UtilsTools.FindItemContent(Money).NameId); }
    }

    public static string EnergyName
    {
        get { return LanguageManager.Instance.GetValue(UtilsTools.FindItemContent(Enery).NameId); }
    }
}
