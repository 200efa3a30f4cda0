/*
 * Turns one scope table row into SightingContent: rarity, fragment item, unlock price, display
 * flag, zoom range with a default, and asset paths. Sighting reads the three zoom values when the
 * current gun has a sight. SightingUnlcokCondition parses the unlock cell and requires exactly two
 * integers, money then fragments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class SightingContent : BaseContent
{
    #region 配置文件数据
    public int Rarity;
    /// <summary>
    /// 瞄准镜碎片ID
    /// </summary>
    public int FragmentItemId;
    public SightingUnlcokCondition UnlockCondition; //解锁条件（金币和道具）
    /// <summary>
    /// 配件在展示界面是否展示
    /// </summary>
    public bool ShowInRoom;
    /// <summary>
    /// 最小倍率
    /// </summary>
    public float MinEnlargementFactor;
    /// <summary>
    /// 最大倍率
    /// </summary>
    public float MaxEnlargementFactor;
    /// <summary>
    /// 默认倍率
    /// </summary>
    public float DefaultEnlargementFactor;
    /// <summary>
    /// 瞄准镜模型地址
    /// </summary>
    public string PrefabPath;
    public string TexturePath;
    #endregion

    /// <summary>
    /// Cell 1 is skipped, and cells 2 to 10 must be present. The zoom values use the invariant
    /// culture, so "2.5" parses the same on any locale.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        Rarity = int.Parse(rowData[2]);
        FragmentItemId = int.Parse(rowData[3]);
        UnlockCondition = new SightingUnlcokCondition(rowData[4], Id);
        ShowInRoom = ContentTools.FormatStringToBool(rowData[5]);
        // Sighting clamps zoom to this range and throws on values below 1, so these cells should
        // be at least 1.
        MinEnlargementFactor = float.Parse(rowData[6], CultureInfo.InvariantCulture);
        MaxEnlargementFactor = float.Parse(rowData[7], CultureInfo.InvariantCulture);
        DefaultEnlargementFactor = float.Parse(rowData[8], CultureInfo.InvariantCulture);
        PrefabPath = rowData[9];
        TexturePath = rowData[10];
    }
    //是否是定焦镜
    public bool IsFixedFocus
    {
        // Exact float equality. For such a sight, Sighting's zoom speed is 0 and its dial stays at
        // the start.
        get { return MinEnlargementFactor == MaxEnlargementFactor; }
    }
}

public class SightingUnlcokCondition
{
    public int CostMoney;         //花费的金币
    public int CostFragment;      //花费的碎片

    public SightingUnlcokCondition(string rowData, int id)
    {
        List<int> condition = ContentTools.FormatStringToIntList(rowData);
        // Any count other than two throws and names the sight id, so the row fails to load.
        if (condition.Count != 2)
        {
            throw new Exception("配表数据有误，请检查Sighting,id" + id);
        }
        CostMoney = condition[0];
        CostFragment = condition[1];
    }
}
