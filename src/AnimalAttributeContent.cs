using System.Collections.Generic;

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
    /// throws. float.Parse with no culture argument follows the current culture's decimal
    /// separator.
    /// </summary>
    public override void FormatTxtData(List<string> rowData)
    {
        base.FormatTxtData(rowData);
        // These columns are fixed by position, so a column added to the table must also shift the
        // indexes below.
        NameId = int.Parse(rowData[2]);
        Size = float.Parse(rowData[3]);
        Hp = float.Parse(rowData[4]);
        Atk = float.Parse(rowData[5]);
        WalkSpeed = float.Parse(rowData[6]);
        RunSpeed = float.Parse(rowData[7]);
        InjuredWalkSpeed = float.Parse(rowData[8]);
        AuditorySensitivity = float.Parse(rowData[9]);
        RecoveryAlertSpeed = float.Parse(rowData[10]);
        EscapeRiseSpeed = float.Parse(rowData[11]);
        ScareAddEscape = float.Parse(rowData[12]);
        EscapeHp = float.Parse(rowData[13]);
        InInJuryCoff = float.Parse(rowData[14]);
        HornCoff = float.Parse(rowData[15]);
        HeadCoff = float.Parse(rowData[16]);
        EarCoff = float.Parse(rowData[17]);
        EyeCoff = float.Parse(rowData[18]);
        MouthCoff = float.Parse(rowData[19]);
        NeckCoff = float.Parse(rowData[20]);
        BodyCoff = float.Parse(rowData[21]);
        LegCoff = float.Parse(rowData[22]);
    }
}
