/*
 * Turns one muzzle attachment row into MuzzlePartsContent: rarity, fragment item, unlock price,
 * display flag, type, four stat modifiers, asset paths and shot audio settings.
 * MuzzlePartsUnlcokCondition parses the unlock cell and accepts exactly two integers, money then
 * fragments. Cell 1 is not read, and every decimal uses the invariant culture, so "0.5" parses the
 * same on any system locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class MuzzlePartsContent : BaseContent
{
    #region 配置文件数据
    public int Rarity;
    /// <summary>
    /// 枪口配件对应碎片ID
    /// </summary>
    public int FragmentItemId;
    public MuzzlePartsUnlcokCondition UnlockCondition;  //解锁条件（金币和道具）
    /// <summary>
    /// 配件在展示界面是否展示
    /// </summary>
    public bool ShowInRoom;
    /// <summary>
    /// 枪口配件对应类型
    /// </summary>
    public MuzzlePartsType MuzzlePartsType;
    /// <summary>
    /// 威力参数百分比
    /// </summary>
    public float PowerParmPercent;
    /// <summary>
    /// 噪音参数
    /// </summary>
    public float NoiceParmPercen;
    /// <summary>
    /// 稳定性参数
    /// </summary>
    public float StabilityParmPercen;
    /// <summary>
    /// 精准度参数
    /// </summary>
    public float AccuracyParmPercen;
    /// <summary>
    /// 武器配件模型地址
    /// </summary>
    public string PrefabPath;
    public string TexturePath;
    /// <summary>
    /// 武器配件开枪声调
    /// </summary>
    public float AudioPitch;
    /// <summary>
    /// 武器配件开枪音量
    /// </summary>
    public float AudioVolume;
    #endregion

    /// <summary>
    /// Cells 2 to 14 must all be present; any cell that fails to parse stops the row.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        Rarity = int.Parse(rowData[2]);
        FragmentItemId = int.Parse(rowData[3]);
        // Id comes from the base call above, so a bad unlock cell names the right row.
        UnlockCondition = new MuzzlePartsUnlcokCondition(rowData[4], Id);
        ShowInRoom = ContentTools.FormatStringToBool(rowData[5]);
        // Cast with no range check, so unknown codes pass through as raw values.
        MuzzlePartsType = (MuzzlePartsType)int.Parse(rowData[6]);
        PowerParmPercent = float.Parse(rowData[7], CultureInfo.InvariantCulture);
        NoiceParmPercen = float.Parse(rowData[8], CultureInfo.InvariantCulture);
        StabilityParmPercen = float.Parse(rowData[9], CultureInfo.InvariantCulture);
        AccuracyParmPercen = float.Parse(rowData[10], CultureInfo.InvariantCulture);
        PrefabPath = rowData[11];
        TexturePath = rowData[12];
        AudioPitch = float.Parse(rowData[13], CultureInfo.InvariantCulture);
        AudioVolume = float.Parse(rowData[14], CultureInfo.InvariantCulture);
    }
}

public class MuzzlePartsUnlcokCondition
{
    public int CostMoney;         //花费的金币
    public int CostFragment;      //花费的碎片

    /// <summary>
    /// Same rule as the gun and sight unlock cells: two integers, money then fragments.
    /// </summary>
    public MuzzlePartsUnlcokCondition(string rowData, int id)
    {
        List<int> condition = ContentTools.FormatStringToIntList(rowData);
        // Any count other than 2, say a cell with only a gold price, throws and names the
        // attachment id.
        if (condition.Count != 2)
        {
            throw new Exception("配表数据有误，请检查 MuzzleParts,id" + id);
        }
        CostMoney = condition[0];
        CostFragment = condition[1];
    }
}
