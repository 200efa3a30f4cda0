using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads every text table once, on first use, and keeps its rows by Id.
/// </summary>
public class ContentManager
{
    /// <summary>
    /// Tables live in Resources/Tables, one .txt per table.
    /// </summary>
    const string TABLE_FOLDER = "Tables/";
    static ContentManager _instance = null;
    static readonly object _lock = new object();

    public Dictionary<int, GunContent> DicGunContents;
    public Dictionary<int, SightingContent> DicSightingContents;
    public Dictionary<int, MuzzlePartsContent> DicMuzzlePartsContents;
    public Dictionary<int, ItemContent> DicItemContents;
    public Dictionary<int, LevelContent> DicLevelContents;
    public Dictionary<int, LootBoxContent> DicLootBoxContents;
    public Dictionary<int, LootBoxRewardContent> DicLootBoxRewardContents;
    public Dictionary<int, FxConfigContent> DicFxConfigContents;
    public Dictionary<int, ExpContent> DicExpContents;
    public Dictionary<int, RandomStoreContent> DicRandomStoreContents;
    public Dictionary<int, SoundContent> DicSoundContents;
    public Dictionary<int, AnimalAttributeContent> DicAnimalAttributeContents;

    public static ContentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        ContentManager manager = new ContentManager();
                        manager.Init();
                        _instance = manager;
                    }
                }
            }
            return _instance;
        }
    }

    void Init()
    {
        DicGunContents = LoadTable<GunContent>("Gun");
        DicSightingContents = LoadTable<SightingContent>("Sighting");
        DicMuzzlePartsContents = LoadTable<MuzzlePartsContent>("MuzzleParts");
        DicItemContents = LoadTable<ItemContent>("Item");
        DicLevelContents = LoadTable<LevelContent>("Level");
        DicLootBoxContents = LoadTable<LootBoxContent>("LootBox");
        DicLootBoxRewardContents = LoadTable<LootBoxRewardContent>("LootBoxReward");
        DicFxConfigContents = LoadTable<FxConfigContent>("FxConfig");
        DicExpContents = LoadTable<ExpContent>("Exp");
        DicRandomStoreContents = LoadTable<RandomStoreContent>("RandomStore");
        DicSoundContents = LoadTable<SoundContent>("Sound");
        DicAnimalAttributeContents = LoadTable<AnimalAttributeContent>("AnimalAttribute");
    }

    /// <summary>
    /// A repeated Id throws from Add, so every Id of a table must be unique.
    /// </summary>
    Dictionary<int, T> LoadTable<T>(string tableName) where T : BaseContent, new()
    {
        Dictionary<int, T> dic = new Dictionary<int, T>();
        List<List<string>> rows = ReadTable(tableName);
        for (int i = 0; i < rows.Count; i++)
        {
            T content = new T();
            content.FormatTxtData(rows[i]);
            dic.Add(content.Id, content);
        }
        return dic;
    }

    /// <summary>
    /// Splits a table into rows of tab-separated cells. The first line is the header and is
    /// skipped, and so are blank lines; empty cells are kept.
    /// </summary>
    public static List<List<string>> ReadTable(string tableName)
    {
        string[] lines = Resources.Load<TextAsset>(TABLE_FOLDER + tableName).text.Split('\n');
        List<List<string>> rows = new List<List<string>>();
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0)
            {
                continue;
            }
            rows.Add(new List<string>(line.Split('\t')));
        }
        return rows;
    }

    /// <summary>
    /// The rows in table order.
    /// </summary>
    public List<T> DataToList<T>(Dictionary<int, T> dic)
    {
        return new List<T>(dic.Values);
    }
}
