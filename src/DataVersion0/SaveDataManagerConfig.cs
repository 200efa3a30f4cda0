/*
 * Defines a chain of serializable save-data classes, one per save format, where each newer class
 * derives from the one before it. Calling InitDataContent on the newest type runs every level's
 * setup from the base upward through base calls, so a fresh save gets all fields. For migration,
 * each newer type's CopyData copies an older object's public fields by reflection and then runs
 * only its own level's setup. LoginRecord keeps the last recorded login day and whether the login
 * before it came exactly one day earlier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataVersion0
{
    [Serializable]
    public class SaveDataContent:BaseSaveDataContent
    {
        /// <summary>
        /// Set only when a fresh save is built; the manager exposes it as FirstLoginTime.
        /// </summary>
        public DateTime BuildDataTime;
        public DateTime LoginTime;
        public LoginRecord LoginRecord;
        public SaveDataContent()
        {

        }
        /// <summary>
        /// Each level keeps its setup in a private non-virtual InitOwnData, so InitDataContent and
        /// CopyData can run just that level's setup without also running a subclass's.
        /// </summary>
        public override void InitDataContent()
        {
            InitOwnData();
        }
        void InitOwnData()
        {
            BuildDataTime = DateTime.Now;
            LoginTime = DateTime.Now;
            LoginRecord = new LoginRecord();
            UnityEngine.Debug.Log("初始化V_0");
        }
    }

    [Serializable]
    public class LoginRecord
    {
        /// <summary>
        /// The last day this record was updated to; the login check compares against it.
        /// </summary>
        public DateTime RecordDate;
        public bool YesterdayHadLogin;

        public LoginRecord()
        {
            RecordDate = DateTime.Today;
            YesterdayHadLogin = false;
        }
        /// <summary>
        /// 是否需要刷新数据
        /// </summary>
        /// <param name="loginDate"></param>
        /// <returns>是否需要刷新</returns>
        public bool CheckRecordNeedRefrsh(DateTime loginDate)
        {
            // Worked case: RecordDate is Monday. A Monday login returns false and changes nothing.
            // A Tuesday login gives a span of 1, so YesterdayHadLogin becomes true. A Thursday
            // login gives 3, so it becomes false. In both of those cases RecordDate moves to the
            // login date and true is returned so the caller saves, and a second call on the same
            // day then returns false.
            if (UtilsTools.IsSameDay(RecordDate, loginDate))
            {
                return false;
            }
            int spanDay = UtilsTools.CalculTimeSpanDay(RecordDate, loginDate);
            if (spanDay == 1)
            {
                YesterdayHadLogin = true;
            }
            else
            {
                YesterdayHadLogin = false;
            }
            RecordDate = loginDate;
            return true;
        }
    }
}
namespace DataVersion10
{
    /// <summary>
    /// Adds player progression and equipment state on top of the base save, and can be built from a
    /// base-format save through CopyData.
    /// </summary>
    [Serializable]
    public class SaveDataContent : DataVersion0.SaveDataContent, ICopyData<DataVersion0.SaveDataContent>
    {
        public DateTime RandomStoreLastRefreshTime;//随机商店刷新时间
        public DateTime LastRecoveryEnergyTime;//上次回复体力时间

        public int DefaultEquipGun;
        public int PlayerLv;
        public float Exp;
        public int Activeness;


        /// <summary>
        /// Field initializers give each new instance empty collections, which InitOwnData then
        /// fills both on a fresh build and after migration.
        /// </summary>
        public Dictionary<int, GunData> GunDatas = new Dictionary<int, GunData>();
        public Dictionary<int, SightData> SightDatas = new Dictionary<int, SightData>();
        public Dictionary<int, MuzzlePartsData> MuzzlePartsDatas = new Dictionary<int, MuzzlePartsData>();
        public Dictionary<int, ItemData> ItemDatas = new Dictionary<int, ItemData>();
        public Dictionary<int, LevelData> LevelDatas = new Dictionary<int, LevelData>();
        public List<RandomStoreItemData> RandomStoreItemDatas = new List<RandomStoreItemData>();

        public SaveDataContent()
        {

        }
        public override void InitDataContent()
        {
            base.InitDataContent();
            InitOwnData();
        }
        void InitOwnData()
        {
            CreataGunData();
            CreateSightData();
            CreateMuzzlePartsData();
            CreateItemData();
            CreateLevelData();
            // Must follow CreataGunData. The indexer throws KeyNotFoundException if the gun
            // content table has no row with this id.
            GunDatas[100301].UnlockGun();
            DefaultEquipGun = 100301;
            PlayerLv = 1;
            Exp = 0;
            Activeness = 0;
            // A time far in the past, so the first store and energy checks measure a long span
            // since the last refresh or recovery.
            RandomStoreLastRefreshTime = new DateTime(1970, 01, 01);
            LastRecoveryEnergyTime = new DateTime(1970, 01, 01);
            UnityEngine.Debug.Log("初始化V1_0");
        }
        /// <summary>
        /// Only the base-format fields exist on the parent, so those are copied; every field this
        /// level adds comes from InitOwnData, which means a migrated save starts with default
        /// progression.
        /// </summary>
        public void CopyData(DataVersion0.SaveDataContent parent)
        {
            SaveDataTool.CopyFieldFrom(parent, this);
            InitOwnData();
        }
        /// <summary>
        /// Creates one entry per content row, keyed by that row's id. Dictionary.Add throws
        /// ArgumentException on a repeated id, so this must run only once per object.
        /// </summary>
        void CreataGunData()
        {
            List<GunContent> gunContents = ContentManager.Instance.DataToList(ContentManager.Instance.DicGunContents);
            for (int i = 0; i < gunContents.Count; i++)
            {
                GunData data = new GunData();
                data.InitData(gunContents[i]);
                GunDatas.Add(data.GunId, data);
            }
        }
        void CreateSightData()
        {
            List<SightingContent> sightingContents = ContentManager.Instance.DataToList(ContentManager.Instance.DicSightingContents);
            for (int i = 0; i < sightingContents.Count; i++)
            {
                SightData data = new SightData();
                data.InitData(sightingContents[i]);
                SightDatas.Add(data.SightId, data);
            }
        }
        void CreateMuzzlePartsData()
        {
            List<MuzzlePartsContent> muzzlePartsContents = ContentManager.Instance.DataToList(ContentManager.Instance.DicMuzzlePartsContents);
            for (int i = 0; i < muzzlePartsContents.Count; i++)
            {
                MuzzlePartsData data = new MuzzlePartsData();
                data.InitData(muzzlePartsContents[i]);
                MuzzlePartsDatas.Add(data.MuzzlePartsId, data);
            }
        }
        void CreateItemData()
        {
            List<ItemContent> itemContents = ContentManager.Instance.DataToList(ContentManager.Instance.DicItemContents);
            for (int i = 0; i < itemContents.Count; i++)
            {
                ItemData data = new ItemData();
                data.InitData(itemContents[i]);
                ItemDatas.Add(data.ItemId, data);
            }
        }
        void CreateLevelData()
        {
            List<LevelContent> levelContents = ContentManager.Instance.DataToList(ContentManager.Instance.DicLevelContents);
            for (int i = 0; i < levelContents.Count; i++)
            {
                LevelData data = new LevelData();
                data.InitData(levelContents[i]);
                LevelDatas.Add(data.LevelId, data);
            }
        }
    }
}

namespace DataVersion11
{
    /// <summary>
    /// Adds no fields. CopyData copies every field of the previous format, including the collection
    /// references, and then only logs.
    /// </summary>
    [Serializable]
    public class SaveDataContent : DataVersion10.SaveDataContent, ICopyData<DataVersion10.SaveDataContent>
    {

        public SaveDataContent()
        {

        }
        public override void InitDataContent()
        {
            base.InitDataContent();
            InitOwnData();
        }
        void InitOwnData()
        {
            UnityEngine.Debug.Log("初始化V1_1");
        }
        public void CopyData(DataVersion10.SaveDataContent parent)
        {
            SaveDataTool.CopyFieldFrom(parent, this);
            InitOwnData();
        }
    }
}
namespace DataVersion12
{
    [Serializable]
    public class SaveDataContent : DataVersion11.SaveDataContent, ICopyData<DataVersion11.SaveDataContent>
    {

        public SaveDataContent()
        {

        }
        public override void InitDataContent()
        {
            base.InitDataContent();
            InitOwnData();
        }
        void InitOwnData()
        {
            UnityEngine.Debug.Log("初始化自身数据：V12");
        }
        public void CopyData(DataVersion11.SaveDataContent parent)
        {
            SaveDataTool.CopyFieldFrom(parent, this);
            InitOwnData();
        }
    }
}

namespace DataVersion13
{
    [Serializable]
    public class SaveDataContent : DataVersion12.SaveDataContent, ICopyData<DataVersion12.SaveDataContent>
    {

        public SaveDataContent()
        {

        }
        public override void InitDataContent()
        {
            base.InitDataContent();
            InitOwnData();
        }
        void InitOwnData()
        {
            UnityEngine.Debug.Log("初始化自身数据：V13");
        }
        public void CopyData(DataVersion12.SaveDataContent parent)
        {
            SaveDataTool.CopyFieldFrom(parent, this);
            InitOwnData();
        }
    }
}
