/*
 * Verifies that content tables load into ContentManager with the values of their tab-separated
 * files, that the cell parsers accept good cells and throw on bad ones, and that missing ids
 * throw. Row and Check read the files from Resources/Tables under the test output directory. In
 * each file the first line is a header of column names, and the first column is the id. BadRow
 * takes a real row through ContentManager.ReadTable, replaces one cell, and returns the exception
 * that parsing it throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class TablesTests : GameTest
{
    [Fact]
    public void EveryTableLoadsAtStartWithTheValuesOfItsFile()
    {
        // On a system whose culture writes decimals with a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under de-DE the decimal separator is a comma, so any load that parses with the current
        // culture would misread cells such as "1.5".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            StartGame(6f);
        }
        finally
        {
            // The culture is restored in finally, before any assertion, so a failed start cannot
            // leave de-DE set for later tests.
            CultureInfo.CurrentCulture = culture;
        }
        AssertNoErrors();
        ContentManager c = ContentManager.Instance;
        // Each check picks one table, a row id and a column. For example, the DefaultSightId cell
        // of Gun row 100301 must equal the loaded value.
        Check("Gun", c.DicGunContents, 100301, "DefaultSightId", r => r.DefaultSightId);
        Check("Sighting", c.DicSightingContents, 200301, "MaxEnlargementFactor", r => r.MaxEnlargementFactor);
        Check("MuzzleParts", c.DicMuzzlePartsContents, 300101, "FragmentItemId", r => r.FragmentItemId);
        Check("Item", c.DicItemContents, 1001002, "IconPath", r => r.IconPath);
        Check("Level", c.DicLevelContents, 1001, "DropMoney", r => r.DropMoney);
        Check("LootBox", c.DicLootBoxContents, 3001002, "UiTipsId", r => r.UiTipsId);
        Check("LootBoxReward", c.DicLootBoxRewardContents, 10, "Weight", r => r.Weight);
        Check("FxConfig", c.DicFxConfigContents, 1002, "Path", r => r.Path);
        Check("Exp", c.DicExpContents, 49, "UpLvExp", r => r.UpLvExp);
        Check("RandomStore", c.DicRandomStoreContents, 9, "CostMoney", r => r.CostMoney);
        Check("Sound", c.DicSoundContents, 1001003, "AudioPath", r => r.AudioPath);
        Check("AnimalAttribute", c.DicAnimalAttributeContents, 101, "EscapeHp", r => r.EscapeHp);
        // Column 1 of the Language row is the text GetValue must return.
        Assert.Equal(Row("Language", 1004001)[1], LanguageManager.Instance.GetValue(1004001));
    }

    [Fact]
    public void ContentToolsParseCellsAndThrowOnBadOnes()
    {
        Assert.True(ContentTools.FormatStringToBool("1"));
        Assert.False(ContentTools.FormatStringToBool("0"));
        // Only "1" and "0" are accepted; other text throws FormatException.
        Assert.Throws<FormatException>(() => ContentTools.FormatStringToBool("true"));

        Assert.Equal(new List<int> { 100, 200, 300 }, ContentTools.FormatStringToIntList("100,200,300"));
        // An empty cell gives an empty list, but an empty element between commas throws.
        Assert.Empty(ContentTools.FormatStringToIntList(""));
        Assert.Throws<FormatException>(() => ContentTools.FormatStringToIntList("1,,2"));
        Assert.Equal(new List<float> { 1.5f, 2f }, ContentTools.FormatStringToFloatList("1.5,2"));
    }

    [Fact]
    public void NestedCellsParseAndABadOneNamesItsTableAndId()
    {
        // The flag before "~" turns the restriction on, and the ids after it are expected to give
        // Awm and Vss; "0~" turns it off with an empty list.
        LevelContent.GunAstrict astrict = new LevelContent.GunAstrict(1003, "1~1,4");
        Assert.True(astrict.HaveAstrict);
        Assert.Equal(new List<GunType> { GunType.Awm, GunType.Vss }, astrict.ListGunType);
        astrict = new LevelContent.GunAstrict(1001, "0~");
        Assert.False(astrict.HaveAstrict);
        Assert.Empty(astrict.ListGunType);

        LevelContent.FinishUnlock unlock = new LevelContent.FinishUnlock(1001, "1~1002,1003");
        Assert.True(unlock.UnlockVisble);
        Assert.Equal(new List<int> { 1002, 1003 }, unlock.ListUnlockId);

        // "500,10" gives 500 money and 10 fragments.
        SightingUnlcokCondition condition = new SightingUnlcokCondition("500,10", 200201);
        Assert.Equal(500, condition.CostMoney);
        Assert.Equal(10, condition.CostFragment);

        // A bad cell in a real row fails with the message that names the table and the id.
        Assert.Contains("Level表,Id:1003", BadRow<LevelContent>("Level", 1003, 13, "1").Message);
        // Each parser words its message differently, including full-width punctuation here, so
        // each assertion matches its own text.
        Assert.Contains("Level表，ID：1001", BadRow<LevelContent>("Level", 1001, 15, "1~x").Message);
        Assert.Contains("Sighting,id200201", BadRow<SightingContent>("Sighting", 200201, 4, "2000,10,1").Message);
    }

    [Fact]
    public void AMissingIdFailsLoudly()
    {
        // Assert.Throws requires the exact type, so GetValue must throw a plain Exception rather
        // than a subclass.
        Exception e = Assert.Throws<Exception>(() => LanguageManager.Instance.GetValue(1));
        Assert.EndsWith("Id:1", e.Message);
        Assert.Throws<KeyNotFoundException>(() => UtilsTools.FindLevelContent(9999));
    }

    private static Exception BadRow<T>(string table, int id, int column, string cell) where T : BaseContent, new()
    {
        // Single throws if the id matches no row or more than one.
        List<string> row = ContentManager.ReadTable(table).Single(r => r[0] == id.ToString());
        row[column] = cell;
        // ThrowsAny accepts any exception type, since the failing parsers throw different ones.
        return Assert.ThrowsAny<Exception>(() => new T().FormatTxtData(row));
    }

    private static string[] Row(string table, int id)
    {
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Tables", table + ".txt"))
            .Select(l => l.Split('\t')).Single(r => r[0] == id.ToString());
    }

    private static void Check<T>(string table, Dictionary<int, T> dic, int id, string column, Func<T, object> value)
    {
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Tables", table + ".txt"));
        // Non-blank lines after the header must match the dictionary size, so skipped or merged
        // rows fail.
        Assert.Equal(lines.Skip(1).Count(l => l.Trim().Length > 0), dic.Count);
        // The column is found by its header name. An unknown name gives −1, and indexing with it
        // throws.
        string cell = Row(table, id)[Array.IndexOf(lines[0].Split('\t'), column)];
        // The loaded value is formatted with the invariant culture so a float prints as "1.5",
        // like the file.
        Assert.Equal(cell, Convert.ToString(value(dic[id]), CultureInfo.InvariantCulture));
    }
}
