using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the texts of the current language from the Language table (column 0 the Id, then one
/// column per LanguageType, Chinese first). The choice is kept in PlayerPrefs.
/// </summary>
public class LanguageManager
{
    const string LANGUAGE_TABLE_NAME = "Language";
    const string LANGUAGE_TYPE_KEY = "LanguageType";
    const LanguageType DEFAULT_LANGUAGE_TYPE = LanguageType.Chinese;
    static LanguageManager _instance = null;
    static readonly object _lock = new object();

    private LanguageType _curLanguageType;
    private Dictionary<int, string> _dicValues = new Dictionary<int, string>();

    public event Action OnLanguageTypeChange;

    public static LanguageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        LanguageManager manager = new LanguageManager();
                        manager.LoadSavedLanguage();
                        _instance = manager;
                    }
                }
            }
            return _instance;
        }
    }

    public LanguageType CurLanguageType
    {
        get { return _curLanguageType; }
    }

    /// <summary>
    /// Loads the saved language; 0 means none was saved, which gives the default.
    /// </summary>
    public void LoadSavedLanguage()
    {
        int saved = PlayerPrefs.GetInt(LANGUAGE_TYPE_KEY, 0);
        LoadLanguage(saved == 0 ? DEFAULT_LANGUAGE_TYPE : (LanguageType)saved);
    }

    /// <summary>
    /// Saves the choice, reloads the texts, then tells the listeners to refresh theirs.
    /// </summary>
    public void ChangeLanguageType(LanguageType languageType)
    {
        PlayerPrefs.SetInt(LANGUAGE_TYPE_KEY, (int)languageType);
        PlayerPrefs.Save();
        LoadLanguage(languageType);
        if (OnLanguageTypeChange != null)
        {
            OnLanguageTypeChange();
        }
    }

    /// <summary>
    /// The column of a language is its LanguageType value.
    /// </summary>
    void LoadLanguage(LanguageType languageType)
    {
        List<List<string>> rows = ContentManager.ReadTable(LANGUAGE_TABLE_NAME);
        Dictionary<int, string> dicValues = new Dictionary<int, string>();
        for (int i = 0; i < rows.Count; i++)
        {
            LanguageContent content = new LanguageContent(rows[i], (int)languageType);
            dicValues.Add(content.Key, content.Value);
        }
        _dicValues = dicValues;
        _curLanguageType = languageType;
    }

    /// <summary>
    /// A missing Id throws, so a text never silently shows as blank.
    /// </summary>
    public string GetValue(int id)
    {
        string value;
        if (_dicValues.TryGetValue(id, out value))
        {
            return value;
        }
        throw new Exception("Language表不存在Id:" + id);
    }

    /// <summary>
    /// Fills the {0}, {1}... places of the text with the values in order.
    /// </summary>
    public string GetValueToFormat(int id, params string[] values)
    {
        return string.Format(GetValue(id), values);
    }
}
