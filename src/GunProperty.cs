/*
 * Flat set of gun stats filled from a GunContent table entry. The spread, auto-offset and power
 * values depend on the gun level; the rest are copied as they are. When a muzzle part is given, it
 * then scales power, noise, the two auto-offset values and all seven spread values by percentages.
 */
using System;
using UnityEngine;

//枪械属性
[Serializable]
public class GunProperty
{
    public float SightRecoverySpeed;//控制瞄准圈自动恢复的速度
    public float WaggleExpandSpeed;//控制瞄准圈晃动时的扩张速度

    public float WaggleMaxSightExpand;//控制瞄准圈晃动时的最大扩张范围
    public float ShootExpandCoef;//射击后瞄准圈扩张比例
    public float MaxSightExpand;//瞄准圈最大扩张范围
    public float MinSightExpand;//瞄准圈最小范围（基础精度取决于这个值)

    public float WaggleMaxSightExpandIn16X;//控制瞄准圈晃动时的最大扩张范围
    public float ShootExpandCoefIn16X;//射击后瞄准圈扩张比例
    public float MaxSightExpandIn16X;//瞄准圈最大扩张范围

    public float MaxUpliftAngle;//垂直方向枪口上扬角度的最大值
    public float UpliftLerpSpeed;//枪口上移恢复速度
    public float UpliftRecoveryAcc;//枪口上移恢复加速度
    public float ShootUpliftAngle;//开枪后枪口上移角度

    public int ShakeLevel;//抖动力度等级
    public float ShakeTime;//抖动时长

    public float AutoOffsetRange;//自动偏移的随机偏移范围
    public float AutoOffsetAcc;//自动偏移的偏移加速度
    public float AutoOffsetIntervvalTime;//自动偏移间隔时间

    public int MagazineCapacity;//弹夹容量

    public float BulletSpeed;//子弹速度;
    public float Gunshot;//枪声大小

    public float Power;//枪的威力（冲击力或对目标增加的伤害）
    public float Nosie;//机密性（暴露情况，音量，火光，烟雾之类的）

    /// <summary>
    /// Leaves every stat at zero until RefreshGunProperty is called.
    /// </summary>
    public GunProperty()
    {

    }

    public GunProperty(GunContent content,int gunLv,MuzzlePartsContent muzzlePartsContent)
    {
        RefreshGunProperty(content,gunLv,muzzlePartsContent);
    }

    /// <summary>
    /// Overwrites every field, so calling it again fully replaces earlier values, including any
    /// earlier part modifiers.
    /// </summary>
    public void RefreshGunProperty(GunContent content, int gunLv, MuzzlePartsContent muzzlePartsContent)
    {
        this.SightRecoverySpeed = content.SightRecoverySpeed;
        this.WaggleExpandSpeed = content.WaggleExpandSpeed;
        this.WaggleMaxSightExpand = content.GetWaggleMaxSightExpand(gunLv);
        this.ShootExpandCoef = content.GetShootExpandCoef(gunLv);
        this.MaxSightExpand = content.GetMaxSightExpand(gunLv);
        this.MinSightExpand = content.GetMinSightExpand(gunLv);
        this.WaggleMaxSightExpandIn16X = content.GetWaggleMaxSightExpandIn16X(gunLv);
        this.ShootExpandCoefIn16X = content.GetShootExpandCoefIn16X(gunLv);
        this.MaxSightExpandIn16X = content.GetMaxSightExpandIn16X(gunLv);

        this.MaxUpliftAngle = content.MaxUpliftAngle;
        this.UpliftLerpSpeed = content.UpliftLerpSpeed;
        this.UpliftRecoveryAcc = content.UpliftRecoveryAcc;
        this.ShootUpliftAngle = content.ShootUpliftAngle;

        this.ShakeLevel = content.ShakeLevel;
        this.ShakeTime = content.ShakeTime;

        this.AutoOffsetRange = content.GetAutoOffsetRange(gunLv);
        this.AutoOffsetAcc = content.GetAutoOffsetAcc(gunLv);
        this.AutoOffsetIntervvalTime = content.AutoOffsetIntervvalTime;

        this.MagazineCapacity = content.MagazineCapacity;
        this.BulletSpeed = content.BulletSpeed;
        this.Gunshot = content.GunShot;

        this.Power = content.GetPower(gunLv);
        this.Nosie = content.Noise;

        // Modifiers apply after the base copy, so they scale the level-dependent values.
        if (muzzlePartsContent!=null)
        {
           Partsinfulence(muzzlePartsContent);//配件全属性修饰
        }
    }

    //配件属性修饰
    private void Partsinfulence(MuzzlePartsContent muzzlePartsContent)
    {
        // These percentages raise the value: e.g. Power 100 with PowerParmPercent 20 becomes 100 *
        // 1.2 = 120; a negative percent lowers it.
        this.Power = this.Power*(1+ muzzlePartsContent.PowerParmPercent / 100f);
        this.Nosie = this.Nosie * (1 + muzzlePartsContent.NoiceParmPercen / 100f);

        {
            // Stability works the other way and shrinks the values: 25 percent turns an
            // AutoOffsetRange of 8 into 8 * 0.75 = 6, 100 percent zeroes it, and above 100 flips
            // its sign.
            float percen = muzzlePartsContent.StabilityParmPercen / 100f;
            this.AutoOffsetRange = this.AutoOffsetRange * (1 - percen);
            this.AutoOffsetAcc = this.AutoOffsetAcc * (1 - percen);
        }

        {
            // Accuracy shrinks all spread values alike, the minimum included: 20 percent turns a
            // MinSightExpand of 15 into 12, so base accuracy improves as well as the shot and
            // waggle spread.
            float percen = muzzlePartsContent.AccuracyParmPercen / 100f;
            this.WaggleMaxSightExpand = this.WaggleMaxSightExpand * (1 - percen);
            this.ShootExpandCoef = this.ShootExpandCoef * (1 - percen);
            this.MaxSightExpand = this.MaxSightExpand * (1 - percen);
            this.MinSightExpand = this.MinSightExpand * (1 - percen);

            this.WaggleMaxSightExpandIn16X = this.WaggleMaxSightExpandIn16X * (1 - percen);
            this.ShootExpandCoefIn16X = this.ShootExpandCoefIn16X * (1 - percen);
            this.MaxSightExpandIn16X = this.MaxSightExpandIn16X * (1 - percen);
        }
    }
}
