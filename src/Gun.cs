/*
 * Turns one weapon table row into GunContent, plus two helper types that each parse one compound
 * cell into costs. Single values parse straight into fields. Per-level stats are float lists where
 * element i belongs to level i+1, and they are read through level getters that throw a message
 * naming the row Id and the field when the list is too short. GunUnlockCondition needs exactly two
 * integers. GunUpgradeCost turns each money~fragment pair into a two-entry cost array keyed by
 * level, starting at 1, which GetUpfradeCost returns for the level asked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class GunContent : BaseContent
{
    #region  配置文件数据
    public int Rarity;
    public int FragmentItemId;                   //碎片道具ID
    public GunUnlockCondition UnlockCondition;   //解锁条件（金币和道具）
    public GunUpgradeCost UpgradeCost;           //升级花费
    public GunType GunType;
    public int NameId;
    /// <summary>
    /// 武器预览资源路径
    /// </summary>
    public string CharacterPath;
    /// <summary>
    /// 武器预制体地址
    /// </summary>
    public string GunPrefabPath;
    public string GunTexturePath;
    /// <summary>
    /// 武器展示Icon路径
    /// </summary>
    public string ExhibitionIcon;
    /// <summary>
    /// 是否拥有枪口件
    /// </summary>
    public bool HaveMuzzleParts;
    /// <summary>
    /// 默认枪口件ID
    /// </summary>
    public int DefaultMuzzlePartsId;
    /// <summary>
    /// 是否能装备枪口件
    /// </summary>
    public bool CanEquipMuzzleParts;
    /// <summary>
    /// 是否有瞄准镜
    /// </summary>
    public bool HaveSight;
    /// <summary>
    /// 默认瞄准镜ID
    /// </summary>
    public int DefaultSightId;
    /// <summary>
    /// 是否能装备瞄准镜
    /// </summary>
    public bool CanEquipSight;
    /// <summary>
    /// 准星回复正常状态的速度（0~1）
    /// </summary>
    public float SightRecoverySpeed;
    /// <summary>
    /// 晃动时准星扩展速度
    /// </summary>
    public float WaggleExpandSpeed;
    /// <summary>
    /// 晃动时准星大小
    /// </summary>
    public List<float> WaggleMaxSightExpandList;
    /// <summary>
    /// 开枪准星扩大（百分比）
    /// </summary>
    public List<float> ShootExpandCoefList;
    /// <summary>
    /// 最大准星
    /// </summary>
    public List<float> MaxSightExpandList;
    /// <summary>
    /// 最小准星
    /// </summary>
    public List<float> MinSightExpandList;
    /// <summary>
    /// 16倍镜下抖动幅度
    /// </summary>
    public List<float> WaggleMaxSightExpandIn16XList;
    /// <summary>
    /// 16倍镜开枪时准心扩大系数
    /// </summary>
    public List<float> ShootExpandCoefIn16XList;
    /// <summary>
    /// 16倍最大准星
    /// </summary>
    public List<float> MaxSightExpandIn16XList;
    /// <summary>
    /// 最大上扬偏移角度
    /// </summary>
    public float MaxUpliftAngle;
    /// <summary>
    /// 准星上扬速度
    /// </summary>
    public float UpliftLerpSpeed;
    /// <summary>
    /// 准心恢复加速度
    /// </summary>
    public float UpliftRecoveryAcc;
    /// <summary>
    /// 射击产生的瞬间的偏移量
    /// </summary>
    public float ShootUpliftAngle;
    /// <summary>
    /// 抖动等级
    /// </summary>
    public int ShakeLevel;
    /// <summary>
    /// 抖动持续时间
    /// </summary>
    public float ShakeTime;
    /// <summary>
    /// 自动偏移的范围
    /// </summary>
    public List<float> AutoOffsetRangeList;
    /// <summary>
    /// 自动偏移的加速度
    /// </summary>
    public List<float> AutoOffsetAccList;
    /// <summary>
    /// 自动偏移作用间隔
    /// </summary>
    public float AutoOffsetIntervvalTime;
    /// <summary>
    /// 枪械弹量
    /// </summary>
    public int MagazineCapacity;
    /// <summary>
    /// 子弹飞行速度
    /// </summary>
    public float BulletSpeed;
    /// <summary>
    /// 枪震动幅度：开枪
    /// </summary>
    public float GunShot;
    /// <summary>
    /// 攻击力
    /// </summary>
    public List<float> PowerList = new List<float>();
    /// <summary>
    /// 枪噪音:开枪
    /// </summary>
    public float Noise;
    /// <summary>
    /// 展示准确度
    /// </summary>
    public List<float> ExhibitionAccurateList = new List<float>();
    /// <summary>
    /// 展示稳定性
    /// </summary>
    public List<float> ExhibitionStabilityList = new List<float>();
    /// <summary>
    /// 枪射击速率
    /// </summary>
    public float ExhibitionFiringRate;

    #endregion
    /// <summary>
    /// Cell 1 is skipped, and cells 2 to 43 must all be present and parse, or loading this row
    /// throws. Field order matters in two places: Id comes from the base call before
    /// UnlockCondition uses it in its error text, and FragmentItemId is read before UpgradeCost
    /// needs it.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        Rarity = int.Parse(rowData[2]);
        FragmentItemId = int.Parse(rowData[3]);
        // Id is already set here, so a malformed unlock cell reports the correct row.
        UnlockCondition = new GunUnlockCondition(rowData[4], Id);
        // Every level's second cost entry charges the fragment item parsed just above from cell 3.
        UpgradeCost = new GunUpgradeCost(rowData[5], FragmentItemId);
        // An enum cast does no range check, so any integer becomes a GunType value, even one with
        // no named member.
        GunType = (GunType)int.Parse(rowData[6]);
        NameId = int.Parse(rowData[7]);
        CharacterPath = rowData[8];
        GunPrefabPath = rowData[9];
        GunTexturePath = rowData[10];
        ExhibitionIcon = rowData[11];
        // Flag cells go through ContentTools' own bool format rather than bool.Parse.
        HaveMuzzleParts = ContentTools.FormatStringToBool(rowData[12]);
        DefaultMuzzlePartsId = int.Parse(rowData[13]);
        CanEquipMuzzleParts = ContentTools.FormatStringToBool(rowData[14]);
        HaveSight = ContentTools.FormatStringToBool(rowData[15]);
        DefaultSightId = int.Parse(rowData[16]);
        CanEquipSight = ContentTools.FormatStringToBool(rowData[17]);
        SightRecoverySpeed = float.Parse(rowData[18], CultureInfo.InvariantCulture);
        WaggleExpandSpeed = float.Parse(rowData[19], CultureInfo.InvariantCulture);
        // Element 0 is level 1's value. The length of each list sets the highest level its getter
        // accepts.
        WaggleMaxSightExpandList = ContentTools.FormatStringToFloatList(rowData[20]);
        ShootExpandCoefList = ContentTools.FormatStringToFloatList(rowData[21]);
        MaxSightExpandList = ContentTools.FormatStringToFloatList(rowData[22]);
        MinSightExpandList = ContentTools.FormatStringToFloatList(rowData[23]);
        WaggleMaxSightExpandIn16XList = ContentTools.FormatStringToFloatList(rowData[24]);
        ShootExpandCoefIn16XList = ContentTools.FormatStringToFloatList(rowData[25]);
        MaxSightExpandIn16XList = ContentTools.FormatStringToFloatList(rowData[26]);
        MaxUpliftAngle = float.Parse(rowData[27], CultureInfo.InvariantCulture);
        UpliftLerpSpeed = float.Parse(rowData[28], CultureInfo.InvariantCulture);
        UpliftRecoveryAcc = float.Parse(rowData[29], CultureInfo.InvariantCulture);
        ShootUpliftAngle = float.Parse(rowData[30], CultureInfo.InvariantCulture);
        ShakeLevel = int.Parse(rowData[31]);
        ShakeTime = float.Parse(rowData[32], CultureInfo.InvariantCulture);
        AutoOffsetRangeList = ContentTools.FormatStringToFloatList(rowData[33]);
        AutoOffsetAccList = ContentTools.FormatStringToFloatList(rowData[34]);
        AutoOffsetIntervvalTime = float.Parse(rowData[35], CultureInfo.InvariantCulture);
        MagazineCapacity = int.Parse(rowData[36]);
        BulletSpeed = float.Parse(rowData[37], CultureInfo.InvariantCulture);
        GunShot = float.Parse(rowData[38], CultureInfo.InvariantCulture);
        // This replaces the empty list given at the field, so a missing cell cannot leave the old
        // value behind.
        PowerList = ContentTools.FormatStringToFloatList(rowData[39]);
        Noise = float.Parse(rowData[40], CultureInfo.InvariantCulture);
        ExhibitionAccurateList = ContentTools.FormatStringToFloatList(rowData[41]);
        ExhibitionStabilityList = ContentTools.FormatStringToFloatList(rowData[42]);
        ExhibitionFiringRate = float.Parse(rowData[43], CultureInfo.InvariantCulture);
    }

    #region  具体属性
    /// <summary>
    /// 枪械等级转列表下标
    /// </summary>
    /// <param name="gunLv">枪械等级</param>
    int GetyGunPropertyIndex(int gunLv)
    {
        // Table lists are 1-based by level: level 1 maps to index 0 and level 5 to index 4. A
        // level of 0 gives index -1, where the list indexer throws its own exception, not the
        // getter's message.
        return gunLv - 1;
    }
    //晃动时准星扩展(大小)
    public float GetWaggleMaxSightExpand(int gunLv)
    {
        // Count >= gunLv is the same as saying index gunLv-1 exists. With 3 values, level 3 reads
        // index 2, while level 4 skips to the throw below.
        if (WaggleMaxSightExpandList.Count >= gunLv)
        {
            return WaggleMaxSightExpandList[GetyGunPropertyIndex(gunLv)];
        }
        // The message carries the row Id and the field name so the short table cell can be found.
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:WaggleMaxSightExpand");
    }
    //开枪的准镜变大的比例
    public float GetShootExpandCoef(int gunLv)
    {
        // Same level-to-index check as above, applied to the shot spread growth list.
        if (ShootExpandCoefList.Count >= gunLv)
        {
            return ShootExpandCoefList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:ShootExpandCoef");
    }
    //最大准星
    public float GetMaxSightExpand(int gunLv)
    {
        // Upper cap for sight spread at this level, at 1x; Sighting blends it with the 16x value.
        if (MaxSightExpandList.Count >= gunLv)
        {
            return MaxSightExpandList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:MaxSightExpand");
    }
    //最小准星
    public float GetMinSightExpand(int gunLv)
    {
        // Lower spread value per level, looked up the same way.
        if (MinSightExpandList.Count >= gunLv)
        {
            return MinSightExpandList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:MinSightExpand");
    }
    //16倍镜下的抖动范围
    public float GetWaggleMaxSightExpandIn16X(int gunLv)
    {
        // The 16x counterpart of GetWaggleMaxSightExpand, so both lists need an entry for every
        // level in use.
        if (WaggleMaxSightExpandIn16XList.Count >= gunLv)
        {
            return WaggleMaxSightExpandIn16XList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:WaggleMaxSightExpandIn16X");
    }
    //16倍镜下的开枪准心扩散比例
    public float GetShootExpandCoefIn16X(int gunLv)
    {
        // The 16x counterpart of GetShootExpandCoef, with the same list-length rule.
        if (ShootExpandCoefIn16XList.Count >= gunLv)
        {
            return ShootExpandCoefIn16XList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:ShootExpandCoefIn16X");
    }
    //16倍境下的最大的准心范围
    public float GetMaxSightExpandIn16X(int gunLv)
    {
        // The 16x counterpart of GetMaxSightExpand.
        if (MaxSightExpandIn16XList.Count >= gunLv)
        {
            return MaxSightExpandIn16XList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:MaxSightExpandIn16X");
    }
    //自动偏移的角度
    public float GetAutoOffsetRange(int gunLv)
    {
        // Per-level auto offset range, checked the same way.
        if (AutoOffsetRangeList.Count >= gunLv)
        {
            return AutoOffsetRangeList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:AutoOffsetRange");
    }
    //循环偏移的加速度
    public float GetAutoOffsetAcc(int gunLv)
    {
        // Per-level auto offset acceleration, checked the same way.
        if (AutoOffsetAccList.Count >= gunLv)
        {
            return AutoOffsetAccList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:AutoOffsetAcc");
    }
    //枪伤害
    public float GetPower(int gunLv)
    {
        // Combat power per level; the display getter below reads it too.
        if (PowerList.Count >= gunLv)
        {
            return PowerList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:Power");
    }
    #endregion

    #region 界面展示属性
    //枪械攻击力展示
    public float GetExhibitionPower(int gunLv)
    {
        // Shares GetPower's lookup, so it throws when GetPower would.
        return GetPower(gunLv);
    }
    //枪械弹夹展示
    public int GetExhibitionMagazine(int gunLv)
    {
        // The level is not used: one magazine capacity applies to every level.
        return MagazineCapacity;
    }
    //枪械精准度展示
    public float GetExhibitionAccurate(int gunLv)
    {
        // Display accuracy per level, from cell 41.
        if (ExhibitionAccurateList.Count >= gunLv)
        {
            return ExhibitionAccurateList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:ExhibitionAccurate");
    }
    //枪械稳定性展示
    public float GetExhibitionStability(int gunLv)
    {
        // Display stability per level, from cell 42.
        if (ExhibitionStabilityList.Count >= gunLv)
        {
            return ExhibitionStabilityList[GetyGunPropertyIndex(gunLv)];
        }
        throw new Exception("列表大小不足， 请检查配表Gun,ID:" + Id + "     字段:ExhibitionStability");
    }
    //枪械射速
    public float GetExhibitionFiringRate(int gunLv)
    {
        // One firing rate per gun, whatever the level.
        return ExhibitionFiringRate;
    }
    #endregion
    public float GetExhibitionNoise(int gunLv)
    {
        // One noise value per gun, whatever the level.
        return Noise;
    }
    //具体枪械当前等级升级花费
    public CostInfo[] GetUpfradeCost(int gunLv)
    {
        // Throws when the level has no entry; for example, a cell with 10 pairs has keys 1 to 10,
        // so level 11 fails.
        return UpgradeCost.GetCostInfos(gunLv);
    }
}

/// <summary>
/// The unlock price from one cell: a gold amount and a fragment count.
/// </summary>
public class GunUnlockCondition
{
    public int CostMoney;         //花费的金币
    public int CostFragment;      //花费的碎片

    public GunUnlockCondition(string rowDta, int id)
    {
        List<int> condition = ContentTools.FormatStringToIntList(rowDta);
        // Exactly two integers are required, money first and fragments second. Any other count
        // stops loading and names the gun id.
        if (condition.Count != 2)
        {
            throw new Exception("配表数据有误，请检查Gun,id" + id);
        }
        CostMoney = condition[0];
        CostFragment = condition[1];
    }
}

public class GunUpgradeCost
{
    /// <summary>
    /// The level given to the first cost pair; later pairs count up from here.
    /// </summary>
    private const int LV_ONSET = 1;
    /// <summary>
    /// 金币下标
    /// </summary>
    private const int MONEY_INDEX = 0;
    /// <summary>
    /// 道具下标
    /// </summary>
    private const int FRAGMENT_INDEX = 1;
    /// <summary>
    /// 升级花费(1~~10)
    /// </summary>
    public Dictionary<int, CostInfo[]> DicUpgradeCost = new Dictionary<int, CostInfo[]>();
    /// <summary>
    /// Each array element is one level's cost, written money~fragments, and element order is level
    /// order.
    /// </summary>
    public GunUpgradeCost(string rowData, int itemId)
    {
        string[] allCostInfo = ContentTools.FormatStringToStringArray(rowData);
        int lv = LV_ONSET;
        for (int i = 0; i < allCostInfo.Length; i++)
        {
            // Part 0 is money and part 1 is the fragment count. Fewer than two parts, or a part
            // that is not an integer, throws.
            string[] costString = allCostInfo[i].Split('~');
            CostInfo[] costArr = new CostInfo[2];
            // Money always sits at index 0 and the fragment item at index 1, matching MONEY_INDEX
            // and FRAGMENT_INDEX.
            costArr[0] = new CostInfo(SpecialItemId.Money, int.Parse(costString[0]));
            costArr[1] = new CostInfo(itemId, int.Parse(costString[1]));
            // Keys run one after another from 1, so Add never meets a duplicate; three pairs give
            // levels 1, 2 and 3.
            DicUpgradeCost.Add(lv, costArr);
            lv += 1;
        }
    }

    //获取对应等级的花费数组
    public CostInfo[] GetCostInfos(int curGunLv)
    {
        CostInfo[] costInfos;
        // A missing level leads to the table-check message below, not a KeyNotFoundException.
        if (DicUpgradeCost.TryGetValue(curGunLv, out costInfos))
        {
            return costInfos;
        }
        throw new Exception("找不到升级需求，请检查配表！当前枪械等级：" + curGunLv);
    }
    //获取当前等级道具花费
    public int GetFragmentItemCost(int curGunLv)
    {
        // Fragment cost for this level, taken from the entry whose item is the gun's
        // FragmentItemId.
        return GetCostInfos(curGunLv)[FRAGMENT_INDEX].Count;
    }
    //获取当前等级升级金币花费
    public int GetMoneyCost(int curGunLv)
    {
        return GetCostInfos(curGunLv)[MONEY_INDEX].Count;
    }
}
