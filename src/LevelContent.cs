/*
 * Turns one level table row into LevelContent, mostly from single integer cells, with two nested
 * parsers for compound cells. GunAstrict and FinishUnlock each split their cell on '~' into a flag
 * part and an integer-list part, and replace any failure with an exception that names the level
 * Id. Cell 1 is not read.
 */
using System;
using System.Collections.Generic;

public class LevelContent : BaseContent
{
    #region 配置数据

    //关卡设置MapPoint这张表Id
    public int MapPointId;
    //区域
    public int LevelNum;
    //标题ID
    public int TitleId;
    //简述Id
    public int SummaryId;
    //通关提示
    public int WarnId;
    //详细
    public int Detailed;
    //胜利后角色获得经验
    public int Exp;
    //通关掉落金币数
    public int DropMoney;
    //胜利活跃值
    public int WinActiveness;
    //失败活跃值
    public int LostActiveness;
    //玩家等级限制
    public int PlayerLvAstrict;
    //枪限制
    public GunAstrict GunAstrictConfig;
    //消耗体力
    public int CostEnery;
    //完成关卡解锁设置
    public FinishUnlock FinishUnlockConfig;
    //该关卡是否默认解锁
    public bool DefualtUnlock;
    //关卡预制体
    public string LevelPrefab;
    #endregion

    public class GunAstrict
    {
        /// <summary>
        /// 是否有配置枪械限制
        /// </summary>
        public bool HaveAstrict;
        /// <summary>
        /// 枪械限制
        /// </summary>
        public List<GunType> ListGunType = new List<GunType>();

        public GunAstrict(int id,string rowData)
        {
            // Part 0 holds the flag and part 1 the gun type codes. A cell with fewer than two
            // parts fails on array[1], and the catch below reports it.
            string[] array = ContentTools.FormatStringToStringArrayBySymbol('~', rowData);
            try
            {
                HaveAstrict = ContentTools.FormatStringToBool(array[0]);
                var list = ContentTools.FormatStringToIntList(array[1]);
                for (int i = 0; i < list.Count; i++)
                {
                    // The codes are cast without checking that they name a GunType.
                    ListGunType.Add((GunType)list[i]);
                }
            }
            catch (Exception)
            {
                // The original exception is replaced, so only the row Id reaches the log, not
                // which part failed.
                throw new Exception("不满足格式！Level表,Id:"+id);
            }
        }
    }

    public class FinishUnlock
    {
        /// <summary>
        /// 是否能在地图上可见
        /// </summary>
        public bool UnlockVisble;
        /// <summary>
        /// 需要解锁的关卡Id
        /// </summary>
        public List<int> ListUnlockId = new List<int>();

        public FinishUnlock(int id,string rowData)
        {
            // Same two-part layout as GunAstrict: a visibility flag, then the ids of the levels to
            // unlock.
            string[] array = ContentTools.FormatStringToStringArrayBySymbol('~', rowData);
            try
            {
                UnlockVisble = ContentTools.FormatStringToBool(array[0]);
                // This replaces the empty list set at the field with the parsed ids.
                ListUnlockId = ContentTools.FormatStringToIntList(array[1]);
            }
            catch (Exception)
            {
                throw new Exception("格式不正确，请检查！Level表，ID："+id);
            }
        }
    }
    /// <summary>
    /// The base call sets Id first, and the nested parsers need it for their error messages.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        MapPointId = int.Parse(rowData[2]);
        LevelNum = int.Parse(rowData[3]);
        TitleId = int.Parse(rowData[4]);
        SummaryId = int.Parse(rowData[5]);
        WarnId = int.Parse(rowData[6]);
        Detailed = int.Parse(rowData[7]);
        Exp = int.Parse(rowData[8]);
        DropMoney = int.Parse(rowData[9]);
        WinActiveness = int.Parse(rowData[10]);
        LostActiveness = int.Parse(rowData[11]);
        PlayerLvAstrict = int.Parse(rowData[12]);
        // Cell 13 must hold flag~codes, or this throws and names the level.
        GunAstrictConfig = new GunAstrict(Id,rowData[13]);
        CostEnery = int.Parse(rowData[14]);
        // Cell 15 uses the same flag~ids layout.
        FinishUnlockConfig =new FinishUnlock(Id,rowData[15]);
        DefualtUnlock =ContentTools.FormatStringToBool(rowData[16]);
        LevelPrefab = rowData[17];
    }
}
