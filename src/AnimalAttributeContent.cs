using System.Collections.Generic;
using System.Globalization;

public class AnimalAttributeContent : BaseContent
{
    //配置数据
    //名字描述
    public int NameId;
    //体积
    public float Size;
    //生命
    public float Hp;
    //攻击
    public float Atk;
    //行走速度
    public float WalkSpeed;
    //奔跑速度
    public float RunSpeed;
    //受伤行走速度
    public float InjuredWalkSpeed;
    //听觉敏感度
    public float AuditorySensitivity;
    //恢复警觉速度
    public float RecoveryAlertSpeed;
    //逃跑升值速度
    public float EscapeRiseSpeed;
    //惊吓增加警觉度
    public float ScareAddEscape;
    //逃跑时生命百分比（（0-1））
    public float EscapeHp;
    //受伤系数（（受到部位伤害时，在伤害上下跳动百分比（0-1）））
    public float InInJuryCoff;
    //角
    public float HornCoff;
    //头
    public float HeadCoff;
    //耳朵
    public float EarCoff;
    //眼睛
    public float EyeCoff;
    //嘴
    public float MouthCoff;
    //脖子
    public float NeckCoff;
    //身体
    public float BodyCoff;
    //腿
    public float LegCoff;

    /// <summary>
    /// Column 1 is never read. Every cell must parse, and the row needs at least 23 cells, or this
    /// throws. Decimals are read with the invariant culture's point, whatever the system's culture.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        // These columns are fixed by position, so a column added to the table must also shift the
        // indexes below.
        NameId = int.Parse(rowData[2]);
        Size = float.Parse(rowData[3], CultureInfo.InvariantCulture);
        Hp = float.Parse(rowData[4], CultureInfo.InvariantCulture);
        Atk = float.Parse(rowData[5], CultureInfo.InvariantCulture);
        WalkSpeed = float.Parse(rowData[6], CultureInfo.InvariantCulture);
        RunSpeed = float.Parse(rowData[7], CultureInfo.InvariantCulture);
        InjuredWalkSpeed = float.Parse(rowData[8], CultureInfo.InvariantCulture);
        AuditorySensitivity = float.Parse(rowData[9], CultureInfo.InvariantCulture);
        RecoveryAlertSpeed = float.Parse(rowData[10], CultureInfo.InvariantCulture);
        EscapeRiseSpeed = float.Parse(rowData[11], CultureInfo.InvariantCulture);
        ScareAddEscape = float.Parse(rowData[12], CultureInfo.InvariantCulture);
        EscapeHp = float.Parse(rowData[13], CultureInfo.InvariantCulture);
        InInJuryCoff = float.Parse(rowData[14], CultureInfo.InvariantCulture);
        HornCoff = float.Parse(rowData[15], CultureInfo.InvariantCulture);
        HeadCoff = float.Parse(rowData[16], CultureInfo.InvariantCulture);
        EarCoff = float.Parse(rowData[17], CultureInfo.InvariantCulture);
        EyeCoff = float.Parse(rowData[18], CultureInfo.InvariantCulture);
        MouthCoff = float.Parse(rowData[19], CultureInfo.InvariantCulture);
        NeckCoff = float.Parse(rowData[20], CultureInfo.InvariantCulture);
        BodyCoff = float.Parse(rowData[21], CultureInfo.InvariantCulture);
        LegCoff = float.Parse(rowData[22], CultureInfo.InvariantCulture);
    }
}
