/*
 * Keeps the player's save as a lazily created singleton, loads it from an AES-encrypted binary
 * file, migrates older save formats, and exposes the gameplay operations that change it. The first
 * Instance access runs Init, which creates the file if it is missing, reads it (upgrading when the
 * format number stored in PlayerPrefs differs), subscribes internal handlers and refreshes the
 * login day. Mutating methods change Data in memory, call SaveData to rewrite the whole file, and
 * raise matching change events. Energy and activeness changes also reach WhenEnergyReduce and
 * WhenActivenessFull through events that AddEvent subscribes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Root of the save-data chain; InitDataContent fills a freshly constructed save, while migrated
/// saves are filled through CopyData instead.
/// </summary>
[Serializable]
public abstract class BaseSaveDataContent : ISaveDataContent
{
    public abstract void InitDataContent();
}

public class SaveDataManager
{
    #region SaveData
    /// <summary>
    /// PlayerPrefs key holding the save's format number; it is read and written apart from the
    /// encrypted file.
    /// </summary>
    public const string SaveDataVersionKeyOfPlayerPrefs = "SaveDataVersion";
    public const string AES_KEY = "YOUR_AES_KEY_BASE64";
    public const string AES_IV = "YOUR_AES_IV_BASE64";
    /// <summary>
    /// Static and computed once from Unity's persistent data path, so every read and write targets
    /// the same single file.
    /// </summary>
    public static string PATH_DATA = Application.persistentDataPath + "/" + "SAVE" + ".dat";
    #endregion
    static SaveDataManager _instance = null;
    static readonly object _lock = new object();

    const int MoneyItemId = 1001001;
    const int EnergyItemId = 1001002;
    const int ActivenessRewardItemId = 3001001;
    const int MaxEnergy = 5;
    /// <summary>
    /// Seconds needed to recover one energy point, which is ten minutes.
    /// </summary>
    const int EnergyRecoverySeconds = 600;
    /// <summary>
    /// Seconds between random store refreshes, which is eight hours.
    /// </summary>
    const int RandomStoreRefreshSeconds = 28800;
    const int RandomStoreItemCount = 4;
    const int MaxPlayerLv = 50;
    const int MaxActiveness = 100;

    /// <summary>
    /// Typed as the current format; the newer format classes derive from it, so an object upgraded
    /// past it can still be held here.
    /// </summary>
    private DataVersion10.SaveDataContent _curDataContent;
    public const SaveDataVersion Version = SaveDataVersion.Version10;
    /// <summary>
    /// 构造函数为 公有。已间接解除单例中的两个重要约束
    /// </summary>
    /// 这里我们提供公共的静态属性，供接口调用
    public static SaveDataManager Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads from both building it. Init runs on the first build
            // only.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new SaveDataManager();
                        _instance.Init();
                    }
                }
            }
            return _instance;
        }
    }
    public delegate void OnLoginDayChangeEventHandle();
    public delegate void OnRefreshRandomStoreItemEventHandle();
    public event OnLoginDayChangeEventHandle OnLoginDayChangeEvent;
    public event OnValueChangeEventHandle OnMoneyValueChangeEvent;
    public event OnValueChangeEventHandle OnEnergyValueChangeEvent;
    public event OnValueChangeEventHandle EnergyReduceEvent;
    public event OnValueChangeEventHandle OnExpChangeEvent;
    public event OnValueChangeEventHandle OnPlayerLvChangeEvent;
    public event OnValueChangeEventHandle OnActivenessChangeEvent;
    public event OnValueChangeEventHandle OnActivenessFullEvent;
    /// <summary>
    /// 刷新商城事件
    /// </summary>
    public event OnRefreshRandomStoreItemEventHandle OnRandomStoreRefreshEvent;
    public delegate void SaveDataEventHandle();

    /// <summary>
    /// Called once from Init; a second call would subscribe each handler again and make it run
    /// twice per event.
    /// </summary>
    public void AddEvent()
    {
        EnergyReduceEvent += WhenEnergyReduce;
        OnActivenessFullEvent += WhenActivenessFull;
    }

    public DataVersion10.SaveDataContent Data
    {
        get
        {
            return _curDataContent;
        }
        private set
        {
            _curDataContent = value;
        }
    }
    static SaveDataVersion LocalSaveDataVersion
    {
        get
        {
            // With no stored key, the save is taken to be in the current format, so no migration
            // runs.
            return (SaveDataVersion)PlayerPrefs.GetInt(SaveDataVersionKeyOfPlayerPrefs, (int)SaveDataVersion.Version10);
        }
    }
    bool NeedUpdateSaveDataVersion
    {
        get
        {
            return LocalSaveDataVersion != Version;
        }
    }
    static void RecordSaveDateVersion(SaveDataVersion saveDataVersion)
    {
        PlayerPrefs.SetInt(SaveDataVersionKeyOfPlayerPrefs, (int)saveDataVersion);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Deserializes the file as the class matching the stored format number. Any unlisted value
    /// returns null, which then passes through migration unchanged.
    /// </summary>
    object ReadLocalData(SaveDataVersion localVersion)
    {
        switch (localVersion)
        {
            case SaveDataVersion.Version0:
                return ReadDataTo<DataVersion0.SaveDataContent>();
            case SaveDataVersion.Version10:
                return ReadDataTo<DataVersion10.SaveDataContent>();
            case SaveDataVersion.Version11:
                return ReadDataTo<DataVersion11.SaveDataContent>();
            case SaveDataVersion.Version12:
                return ReadDataTo<DataVersion12.SaveDataContent>();
            case SaveDataVersion.Version13:
                return ReadDataTo<DataVersion13.SaveDataContent>();
        }
        return null;
    }
    /// <summary>
    /// Upgrades one version per call and then recurses, so a Version0 save reaches 10. The
    /// recursion stops once localVersion reaches Version, or is past it (a newer type derives from
    /// Version10). A version with no next step leaves newData null and stops at VersionNone.
    /// </summary>
    object UpdateDataFrom(object data, SaveDataVersion localVersion)
    {
        if (localVersion >= Version || localVersion == SaveDataVersion.VersionNone)
        {
            return data;
        }
        object newData = null;
        SaveDataVersion localV = SaveDataVersion.VersionNone;
        switch (localVersion)
        {
            case SaveDataVersion.Version0:
                {
                    newData = CreateNextVersionData<DataVersion0.SaveDataContent, DataVersion10.SaveDataContent>(data as DataVersion0.SaveDataContent);
                    localV = SaveDataVersion.Version10;
                }
                break;
            case SaveDataVersion.Version10:
                {
                    newData = CreateNextVersionData<DataVersion10.SaveDataContent, DataVersion11.SaveDataContent>(data as DataVersion10.SaveDataContent);
                    localV = SaveDataVersion.Version11;
                }
                break;
            case SaveDataVersion.Version11:
                {
                    newData = CreateNextVersionData<DataVersion11.SaveDataContent, DataVersion12.SaveDataContent>(data as DataVersion11.SaveDataContent);
                    localV = SaveDataVersion.Version12;
                }
                break;
            case SaveDataVersion.Version12:
                {
                    newData = CreateNextVersionData<DataVersion12.SaveDataContent, DataVersion13.SaveDataContent>(data as DataVersion12.SaveDataContent);
                    localV = SaveDataVersion.Version13;
                }
                break;
            case SaveDataVersion.Version13:
                break;
        }
        return UpdateDataFrom(newData, localV);
    }
    /// <summary>
    /// On a match the file is read directly. Otherwise it is read in the old format, upgraded step
    /// by step, stored as the current type, and then the new format number and the rewritten file
    /// are both saved so the next launch takes the direct path.
    /// </summary>
    void ReadTryUpdateSaveData()
    {
        if (!NeedUpdateSaveDataVersion)
        {
            UnityEngine.Debug.Log("存档版本一致,版本号：" + Version);
            ReadData();
            return;
        }
        UnityEngine.Debug.Log("升级存档...本地版本：" + LocalSaveDataVersion + "      到.....目标版本:" + Version);
        SaveDataVersion localVersion = LocalSaveDataVersion;
        object localData = ReadLocalData(localVersion);
        object updateData = UpdateDataFrom(localData, localVersion);
        // The as-cast gives null if migration ended on something that is not this type or a
        // subclass of it.
        Data = updateData as DataVersion10.SaveDataContent;
        RecordSaveDateVersion(Version);
        SaveData();
    }

    /// <summary>
    /// The constraints require the new type to derive from the old one and to copy from it, so the
    /// result can be treated as the old type by the next step.
    /// </summary>
    TnewData CreateNextVersionData<ToldData, TnewData>(ToldData lastData) where TnewData : ICopyData<ToldData>, ToldData, new()
    {
        TnewData newData = new TnewData();
        newData.CopyData(lastData);
        return newData;
    }

    void ReadData()
    {
        Data = ReadDataTo<DataVersion10.SaveDataContent>();
    }
    /// <summary>
    /// Builds and fills a fresh save, records the current format number, and writes the file;
    /// Init's following read then loads it back from disk.
    /// </summary>
    void CreateData()
    {
        Data = new DataVersion10.SaveDataContent();
        Data.InitDataContent();
        RecordSaveDateVersion(Version);
        SaveData();
    }
    public void Build()
    {
    }
    /// <summary>
    /// The order matters: Data must exist before events are attached and before the login check
    /// reads LoginTime.
    /// </summary>
    void Init()
    {
        if (!File.Exists(PATH_DATA))
        {
            CreateData();
        }
        ReadTryUpdateSaveData();
        AddEvent();
        TryRefreshLoginInfo();
    }


    /// <summary>
    /// Serializes Data, encrypts it with the fixed AES key and IV, and overwrites the file, so
    /// every call costs a full write.
    /// </summary>
    void SaveData()
    {
        byte[] newdata = DatFileTools.Object2Bytes(Data);
        newdata = AesEncryptTools.AesEncrypt(newdata, AES_KEY, AES_IV);
        DatFileTools.SaveToDat(PATH_DATA, newdata);
    }
    /// <summary>
    /// Reads, decrypts and deserializes the file; the object made by new T() is replaced, and the
    /// cast throws InvalidCastException if the stored object is not a T.
    /// </summary>
    T ReadDataTo<T>() where T : new()
    {
        T t = new T();
        byte[] newdata = DatFileTools.ReadFormDat(PATH_DATA);
        newdata = AesEncryptTools.AesDecrypt(newdata, AES_KEY, AES_IV);
        t = (T)DatFileTools.Bytes2Object(newdata);
        return t;
    }
    public static void SaveDateInEditor()
    {
        UnityEngine.Debug.Log("保存存档成功");
        Instance.SaveData();
    }
    /// <summary>
    /// Clears the singleton so the next Instance access builds a new manager and runs Init again,
    /// rereading the file.
    /// </summary>
    public void SetNull()
    {
        _instance = null;
    }

    #region Find
    /// <summary>
    /// Each Find method throws instead of returning null when the id is missing from the save.
    /// </summary>
    public GunData FindGunData(int gunId)
    {
        GunData data;
        if (Data.GunDatas.TryGetValue(gunId, out data))
        {
            return data;
        }
        throw new Exception("不存在GunData数据条目:" + gunId);
    }
    public MuzzlePartsData FindMuzzlePartsData(int muzzlePartsId)
    {
        MuzzlePartsData data;
        if (Data.MuzzlePartsDatas.TryGetValue(muzzlePartsId, out data))
        {
            return data;
        }
        throw new Exception("不存在MuzzleParts数据条目:" + muzzlePartsId);
    }
    public SightData FindSightData(int sightId)
    {
        SightData data;
        if (Data.SightDatas.TryGetValue(sightId, out data))
        {
            return data;
        }
        throw new Exception("不存在SightData数据条目:" + sightId);
    }
    public ItemData FindItemData(int itemId)
    {
        ItemData data;
        if (Data.ItemDatas.TryGetValue(itemId, out data))
        {
            return data;
        }
        throw new Exception("不存在ItemData数据条目:" + itemId);
    }
    public LevelData FindLevelData(int levelId)
    {
        LevelData data;
        if (Data.LevelDatas.TryGetValue(levelId, out data))
        {
            return data;
        }
        throw new Exception("不存在LevelData数据条目:" + levelId);
    }
    public List<GunData> GetGunDataList()
    {
        return Data.GunDatas.Values.ToList();
    }
    /// <summary>
    /// Works on a copy of the values, so the dictionary is unchanged. It walks backwards so
    /// RemoveAt never shifts entries that have not been visited yet.
    /// </summary>
    public List<GunData> GetUnlockGunDataList()
    {
        List<GunData> list = Data.GunDatas.Values.ToList();
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (!list[i].Unlock)
            {
                list.RemoveAt(i);
            }
        }
        return list;
    }
    public List<MuzzlePartsData> GetMuzzlePartsDataList()
    {
        return Data.MuzzlePartsDatas.Values.ToList();
    }
    public List<SightData> GetSightDataList()
    {
        return Data.SightDatas.Values.ToList();
    }
    public List<LevelData> GetLevelDataList()
    {
        return Data.LevelDatas.Values.ToList();
    }
    #endregion

    #region Login
    /// <summary>
    /// Runs only when the stored login day is not today. It raises the day-change event, stamps
    /// LoginTime with today and saves, then passes that new LoginTime to the record, so the record
    /// compares its previous day against today.
    /// </summary>
    public void TryRefreshLoginInfo()
    {
        if (!UtilsTools.IsSameDay(Data.LoginTime, DateTime.Today))
        {
            if (OnLoginDayChangeEvent != null)
            {
                OnLoginDayChangeEvent();
            }
            UpdateLoginDay();
            if (Data.LoginRecord.CheckRecordNeedRefrsh(Data.LoginTime))
            {
                SaveData();
            }
        }
    }
    void UpdateLoginDay()
    {
        Data.LoginTime = DateTime.Today;
        SaveData();
    }
    /// <summary>
    /// Refreshes the login state first, so a value read just after midnight reflects the new day.
    /// </summary>
    public bool YesterDayHadLogin
    {
        get
        {
            TryRefreshLoginInfo();
            return Data.LoginRecord.YesterdayHadLogin;
        }
    }
    public DateTime FirstLoginTime
    {
        get
        {
            return Data.BuildDataTime;
        }
    }
    #endregion

    #region Item
    public void AddMoney(int count)
    {
        AddItem(MoneyItemId, count);
    }
    public void CutMoney(int count)
    {
        CutItem(MoneyItemId, count);
    }
    public void AddEnergy(int count)
    {
        AddItem(EnergyItemId, count);
    }
    public void CutEnergy(int count)
    {
        CutItem(EnergyItemId, count);
    }
    /// <summary>
    /// CutItem subtracts through this same path by passing a negative count, and the count is not
    /// bounded here; CheckCost is the separate test for whether there is enough. An unknown id
    /// throws before anything changes.
    /// </summary>
    public void AddItem(int itemId, int count)
    {
        ItemData data;
        if (Data.ItemDatas.TryGetValue(itemId, out data))
        {
            data.Count += count;
            InvokeOnItemValueChangeEvent(itemId, count);
            SaveData();
            return;
        }
        throw new Exception("存档不存在物品ID" + itemId);
    }
    public void CutItem(int itemId, int count)
    {
        AddItem(itemId, -count);
    }
    /// <summary>
    /// Each deduction saves and raises its event separately; an unknown id partway through leaves
    /// the earlier deductions applied.
    /// </summary>
    public void CutItemByCostInfo(params CostInfo[] costInfos)
    {
        for (int i = 0; i < costInfos.Length; i++)
        {
            CutItem(costInfos[i].Itemid, costInfos[i].Count);
        }
    }
    /// <summary>
    /// Writes the count directly and raises no change event, unlike AddItem.
    /// </summary>
    public void SetItem(int itemId, int value)
    {
        FindItemData(itemId).Count = value;
        SaveData();
    }
    /// <summary>
    /// Only money and energy have events. An energy decrease also raises EnergyReduceEvent, after
    /// the count has already changed, which is the order WhenEnergyReduce depends on.
    /// </summary>
    void InvokeOnItemValueChangeEvent(int itemId, int addValue)
    {
        if (itemId == MoneyItemId)
        {
            if (OnMoneyValueChangeEvent != null)
            {
                OnMoneyValueChangeEvent();
            }
        }
        else if (itemId == EnergyItemId)
        {
            if (OnEnergyValueChangeEvent != null)
            {
                OnEnergyValueChangeEvent();
            }
            if (addValue < 0 && EnergyReduceEvent != null)
            {
                EnergyReduceEvent();
            }
        }
    }
    public int Money
    {
        get
        {
            return FindItemData(MoneyItemId).Count;
        }
    }
    public int Energy
    {
        get
        {
            return FindItemData(EnergyItemId).Count;
        }
    }
    public int PlayerLv
    {
        get
        {
            return Data.PlayerLv;
        }
    }
    public float Exp
    {
        get
        {
            return Data.Exp;
        }
    }
    public int Activeness
    {
        get
        {
            return Data.Activeness;
        }
    }
    public bool IsFullEnergy
    {
        get
        {
            return Energy >= MaxEnergy;
        }
    }
    #endregion

    #region Level
    /// <summary>
    /// Sorts by level number and returns the first unlocked, unfinished level. If every unlocked
    /// level is finished, it returns the highest-numbered unlocked one, and it throws if none is
    /// unlocked.
    /// </summary>
    public int DefaultSelectLevelId
    {
        get
        {
            List<LevelData> levels = GetLevelDataList();
            levels.Sort(new LevelData.ComparerByLevelNum());
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Unlock && !levels[i].Finished)
                {
                    return levels[i].LevelId;
                }
            }
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                if (levels[i].Unlock)
                {
                    return levels[i].LevelId;
                }
            }
            throw new Exception("不存在有效的默认关卡ID");
        }
    }
    #endregion

    #region Gun
    public int EquipGunId
    {
        get
        {
            return Data.DefaultEquipGun;
        }
    }
    public void EquipGun(int gunId)
    {
        Data.DefaultEquipGun = gunId;
        SaveData();
    }
    /// <summary>
    /// If the gun cannot take a sight, nothing changes and nothing is saved.
    /// </summary>
    public void EquipSight(int gunId, int sightId)
    {
        GunData gunData = FindGunData(gunId);
        if (gunData.CanEquipSight)
        {
            gunData.EquipSightId = sightId;
            gunData.HaveEuipSight = true;
            SaveData();
        }
    }
    /// <summary>
    /// Unlike the sight setter, this clears the slot without any check and stores -1 as the empty
    /// marker.
    /// </summary>
    public void DischargeSight(int gunId)
    {
        GunData gunData = FindGunData(gunId);
        gunData.HaveEuipSight = false;
        gunData.EquipSightId = -1;
        SaveData();
    }
    public void EquipMuzzleparts(int gunId, int muzzlePartsId)
    {
        GunData gunData = FindGunData(gunId);
        if (gunData.CanEquipMuzzleParts)
        {
            gunData.EquipMuzzlePartsId = muzzlePartsId;
            gunData.HaveEquipMuzzleParts = true;
            SaveData();
        }
    }
    public void DischargeMuzzleParts(int gunId)
    {
        GunData gunData = FindGunData(gunId);
        gunData.HaveEquipMuzzleParts = false;
        gunData.EquipMuzzlePartsId = -1;
        SaveData();
    }
    /// <summary>
    /// Example: costs of 100 money and 3 fragments pass with 150 and 5 in stock, but fail with 150
    /// and 2. The first shortfall returns false, and an unknown item id throws.
    /// </summary>
    public bool CheckCost(CostInfo[] costInfos)
    {
        for (int i = 0; i < costInfos.Length; i++)
        {
            ItemData itemData = FindItemData(costInfos[i].Itemid);
            if (itemData.Count < costInfos[i].Count)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The cost is looked up for the current level before GunLv is increased. The file is saved
    /// even when the gun cannot be upgraded.
    /// </summary>
    public void UpgradeGun(int gunId)
    {
        GunData gunData = FindGunData(gunId);
        if (gunData.CheckCanUpgrade)
        {
            GunContent gunContent = UtilsTools.FindGunContent(gunData.GunId);
            CostInfo[] costInfos = gunContent.UpgradeCost.GetCostInfos(gunData.GunLv);
            CutItemByCostInfo(costInfos);
            gunData.GunLv++;
        }
        SaveData();
    }
    #endregion

    #region Unlock
    public void UnlockGun(int gunId)
    {
        GunData gunData = FindGunData(gunId);
        if (gunData.Unlock)
        {
            return;
        }
        gunData.Unlock = true;
        SaveData();
    }
    public void UnlockSight(int sightId)
    {
        SightData sightData = FindSightData(sightId);
        if (sightData.Unlock)
        {
            return;
        }
        sightData.Unlock = true;
        SaveData();
    }
    public void UnlockMuzzleParts(int muzzlePartsId)
    {
        MuzzlePartsData muzzlePartsData = FindMuzzlePartsData(muzzlePartsId);
        if (muzzlePartsData.Unlock)
        {
            return;
        }
        muzzlePartsData.Unlock = true;
        SaveData();
    }
    /// <summary>
    /// Deducts fragments and then money, each with its own save, and then UnlockGun sets the flag
    /// and saves again. An already unlocked gun returns before any cost is taken.
    /// </summary>
    public void CostUnlockGun(int gunId)
    {
        GunData gunData = FindGunData(gunId);
        if (gunData.Unlock)
        {
            return;
        }
        if (gunData.CanUnlock)
        {
            GunContent content = UtilsTools.FindGunContent(gunId);
            CutItem(content.FragmentItemId, content.UnlockCondition.CostFragment);
            CutItem(MoneyItemId, content.UnlockCondition.CostMoney);
            UnlockGun(gunId);
        }
    }
    public void CostUnlockSight(int sightId)
    {
        SightData sightData = FindSightData(sightId);
        if (sightData.Unlock)
        {
            return;
        }
        if (sightData.CanUnlock)
        {
            SightingContent content = UtilsTools.FindSightingContent(sightId);
            CutItem(content.FragmentItemId, content.UnlockCondition.CostFragment);
            CutItem(MoneyItemId, content.UnlockCondition.CostMoney);
            UnlockSight(sightId);
        }
    }
    public void CostUnlockMuzzleParts(int muzzlePartsId)
    {
        MuzzlePartsData muzzlePartsData = FindMuzzlePartsData(muzzlePartsId);
        if (muzzlePartsData.Unlock)
        {
            return;
        }
        if (muzzlePartsData.CanUnlock)
        {
            MuzzlePartsContent content = UtilsTools.FindMuzzlePartsContent(muzzlePartsId);
            CutItem(content.FragmentItemId, content.UnlockCondition.CostFragment);
            CutItem(MoneyItemId, content.UnlockCondition.CostMoney);
            UnlockMuzzleParts(muzzlePartsId);
        }
    }
    public void UnlockLevel(int levelId)
    {
        LevelData levelData = FindLevelData(levelId);
        levelData.Unlock = true;
        SaveData();
    }
    /// <summary>
    /// Unlocks the listed levels only when the content's UnlockVisble flag is set; each unlock
    /// saves separately.
    /// </summary>
    public void UnlockLevelByContent(LevelContent levelContent)
    {
        if (levelContent.FinishUnlockConfig.UnlockVisble)
        {
            List<int> unlockIds = levelContent.FinishUnlockConfig.ListUnlockId;
            for (int i = 0; i < unlockIds.Count; i++)
            {
                UnlockLevel(unlockIds[i]);
            }
        }
    }
    #endregion

    /// <summary>
    /// This method does not save by itself. On a win, the level's Finished and FinishTimes changes
    /// are written by the saves inside the calls that follow, and on a loss only activeness
    /// changes.
    /// </summary>
    public void SettleLevel(bool isWin, int levelId)
    {
        LevelData levelData = FindLevelData(levelId);
        LevelContent levelContent = UtilsTools.FindLevelContent(levelId);
        if (isWin)
        {
            levelData.Finished = true;
            levelData.FinishTimes++;
            UnlockLevelByContent(levelContent);
            AddMoney(levelContent.DropMoney);
            AddExp(levelContent.Exp);
            AddActiveness(levelContent.WinActiveness);
        }
        else
        {
            AddActiveness(levelContent.LostActiveness);
        }
    }
    /// <summary>
    /// Unlike AddPlayerLv, this raises no level-change event.
    /// </summary>
    public void AddLv(int count)
    {
        Data.PlayerLv += count;
        SaveData();
    }

    #region RandomStore
    public void CheckRandomStore()
    {
        if (RandomStoreCanRefresh())
        {
            RefreshRandomStoreItem();
        }
    }
    /// <summary>
    /// The span must be strictly more than eight hours; exactly 28800 seconds does not refresh yet.
    /// </summary>
    public bool RandomStoreCanRefresh()
    {
        DateTime lastRefreshTime = Data.RandomStoreLastRefreshTime;
        int spanSec = UtilsTools.CalculTimeSpanSec(lastRefreshTime, DateTime.Now);
        if (spanSec > RandomStoreRefreshSeconds)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Remaining seconds until the next refresh, held at 0 once a refresh is due.
    /// </summary>
    public int GetNextRefreshTime()
    {
        int spanSec = UtilsTools.CalculTimeSpanSec(Data.RandomStoreLastRefreshTime, DateTime.Now);
        int remain = RandomStoreRefreshSeconds - spanSec;
        if (remain < 0)
        {
            return 0;
        }
        return remain;
    }
    /// <summary>
    /// Clears the old list and then replaces it with a new one, stamps the refresh time, and raises
    /// the refresh event before saving.
    /// </summary>
    public void RefreshRandomStoreItem()
    {
        Data.RandomStoreItemDatas.Clear();
        Data.RandomStoreItemDatas = BaseSinglton<RandomStoreManager>.Instance.GetNewRandomStoreItemDatas(RandomStoreItemCount);
        Data.RandomStoreLastRefreshTime = DateTime.Now;
        if (OnRandomStoreRefreshEvent != null)
        {
            OnRandomStoreRefreshEvent();
        }
        SaveData();
    }
    /// <summary>
    /// Takes the money, grants the item and marks the entry purchased, with each step saving; the
    /// money balance is not checked here.
    /// </summary>
    public void BuyRandomStoreItem(RandomStoreItemData data)
    {
        RandomStoreContent content = UtilsTools.FindRandomStoreContent(data.ContentId);
        CutMoney(content.CostMoney);
        AddItem(content.ItemId, content.Count);
        data.Purchased = true;
        SaveData();
    }
    #endregion

    #region Energy
    /// <summary>
    /// Raises the energy event only when the value actually changes, but always saves.
    /// </summary>
    public void SetEnergy(int value)
    {
        if (value != Energy)
        {
            FindItemData(EnergyItemId).Count = value;
            if (OnEnergyValueChangeEvent != null)
            {
                OnEnergyValueChangeEvent();
            }
        }
        SaveData();
    }
    /// <summary>
    /// Example: last recovery 1500 s ago gives recoveryCount 2. With energy 2, the new total is 4,
    /// below the cap, so 2 points are added and the timestamp moves forward by 1200 s, which keeps
    /// the 300 s already accrued toward the next point. With energy 4, the total 6 reaches the cap,
    /// so energy is set to 5 and the timer restarts from now.
    /// </summary>
    public void CheckEnergyRecovery()
    {
        DateTime lastRecoveryTime = Data.LastRecoveryEnergyTime;
        int spanSec = UtilsTools.CalculTimeSpanSec(lastRecoveryTime, DateTime.Now);
        int recoveryCount = spanSec / EnergyRecoverySeconds;
        int newEnergy = Energy + recoveryCount;
        if (newEnergy >= MaxEnergy)
        {
            // Max keeps an energy count that is already above the cap, for example one granted
            // from items, instead of lowering it to 5.
            newEnergy = Mathf.Max(Energy, MaxEnergy);
            SetEnergy(newEnergy);
            Data.LastRecoveryEnergyTime = DateTime.Now;
            SaveData();
        }
        else
        {
            AddEnergy(recoveryCount);
            int timeStamp = (int)UtilsTools.ConvertDateTimeToTimeStamp(lastRecoveryTime) + recoveryCount * EnergyRecoverySeconds;
            lastRecoveryTime = UtilsTools.TimeStampToDateTime(timeStamp);
            Data.LastRecoveryEnergyTime = lastRecoveryTime;
            SaveData();
        }
    }
    /// <summary>
    /// Returns false at full energy. Otherwise it gives the seconds until the next point, and once
    /// that is overdue it reports 0 and applies the pending recovery.
    /// </summary>
    public bool TryGetNextRecoveryEnergyCutDownTime(out int cutDown)
    {
        cutDown = 0;
        if (Energy >= MaxEnergy)
        {
            return false;
        }
        int spanSec = UtilsTools.CalculTimeSpanSec(Data.LastRecoveryEnergyTime, DateTime.Now);
        cutDown = EnergyRecoverySeconds - spanSec;
        if (cutDown < 0)
        {
            cutDown = 0;
            CheckEnergyRecovery();
        }
        return true;
    }
    /// <summary>
    /// Runs after the count drops. Only a drop that lands exactly one below the cap, such as from 5
    /// to 4, restarts the recovery timer, so recovery is measured from when energy first fell below
    /// full.
    /// </summary>
    void WhenEnergyReduce()
    {
        if (Energy == MaxEnergy - 1)
        {
            Data.LastRecoveryEnergyTime = DateTime.Now;
        }
    }
    #endregion

    #region Exp
    /// <summary>
    /// At the level cap this returns 0 rather than a ratio; otherwise it divides current exp by the
    /// current level's requirement.
    /// </summary>
    public float GetExpPercent()
    {
        if (IsFullLv)
        {
            return 0f;
        }
        ExpContent expContent = UtilsTools.FindExpContent(PlayerLv);
        return Exp / expContent.UpLvExp;
    }
    public bool IsFullLv
    {
        get
        {
            return PlayerLv >= MaxPlayerLv;
        }
    }
    /// <summary>
    /// An unchanged value returns early, without an event or a save.
    /// </summary>
    public void SetExp(float value)
    {
        if (value == Exp)
        {
            return;
        }
        Data.Exp = value;
        if (OnExpChangeEvent != null)
        {
            OnExpChangeEvent();
        }
        SaveData();
    }
    /// <summary>
    /// Levels up one step per recursion and carries the overflow along. For example, at 80 of 100
    /// exp, adding 50 gives a level-up with 30 carried over. Each path saves, and leftover exp is
    /// dropped once the level cap is reached.
    /// </summary>
    public void AddExp(float value)
    {
        if (IsFullLv)
        {
            return;
        }
        float extraExp;
        if (CheckUpLv(value, out extraExp))
        {
            AddPlayerLv(1);
            SetExp(0f);
            AddExp(extraExp);
        }
        else
        {
            Data.Exp += value;
            if (OnExpChangeEvent != null)
            {
                OnExpChangeEvent();
            }
            SaveData();
        }
    }
    /// <summary>
    /// Compares the exp that would exist after adding against the current level's requirement;
    /// reaching it exactly counts as a level-up with 0 overflow.
    /// </summary>
    bool CheckUpLv(float exp, out float extraExp)
    {
        ExpContent expContent = UtilsTools.FindExpContent(PlayerLv);
        float totalExp = Exp + exp;
        extraExp = 0f;
        if (expContent.UpLvExp <= totalExp)
        {
            extraExp = totalExp - expContent.UpLvExp;
            return true;
        }
        return false;
    }
    public void AddPlayerLv(int value)
    {
        Data.PlayerLv += value;
        if (OnPlayerLvChangeEvent != null)
        {
            OnPlayerLvChangeEvent();
        }
        SaveData();
    }
    #endregion

    #region Activeness
    /// <summary>
    /// Example: at 90, adding 25 gives 115, so the full event fires (which grants the reward item),
    /// the bar resets to 0, and the recursion adds the remaining 15. A value of 0 returns without
    /// saving.
    /// </summary>
    public void AddActiveness(int value)
    {
        if (value == 0)
        {
            return;
        }
        int total = Activeness + value;
        int extraValue;
        if (CheckActivenessIsFull(total, out extraValue))
        {
            if (OnActivenessFullEvent != null)
            {
                OnActivenessFullEvent();
            }
            SetActiveness(0);
            AddActiveness(extraValue);
        }
        else
        {
            SetActiveness(total);
        }
        SaveData();
    }
    /// <summary>
    /// Raises the activeness event on every set, including the reset to 0 during overflow.
    /// </summary>
    void SetActiveness(int value)
    {
        Data.Activeness = value;
        if (OnActivenessChangeEvent != null)
        {
            OnActivenessChangeEvent();
        }
        SaveData();
    }
    /// <summary>
    /// Public so callers can test a total without changing it; the overflow above 100 is returned
    /// through extraValue.
    /// </summary>
    public bool CheckActivenessIsFull(int totalActive, out int extraValue)
    {
        extraValue = 0;
        if (totalActive >= MaxActiveness)
        {
            extraValue = totalActive - MaxActiveness;
            return true;
        }
        return false;
    }
    public float GetActivenessPercent()
    {
        return Activeness / (float)MaxActiveness;
    }
    /// <summary>
    /// Attached in AddEvent; grants one reward item each time the activeness bar fills.
    /// </summary>
    void WhenActivenessFull()
    {
        AddItem(ActivenessRewardItemId, 1);
    }
    #endregion
}


public class SaveDataTool
{
    /// <summary>
    /// Copies the public fields of the parent's runtime type onto the child, which works because
    /// the child derives from that type. Reference-type values such as the dictionaries are shared
    /// rather than duplicated, so the old and new save objects point at the same collections.
    /// </summary>
    public static void CopyFieldFrom<TParent, TChild>(TParent parent, TChild child) where TChild : TParent, new()
    {
        System.Reflection.FieldInfo[] parentFields = parent.GetType().GetFields();
        foreach (var item in parentFields)
        {
            item.SetValue(child, item.GetValue(parent));
        }
    }
}
