/*
 * Holds one animal's numbers: configured stats, current HP, an alert value clamped to 0–100, an
 * escape value and per-part damage data. LoadConfig copies a configuration and resets HP. Noise
 * raises alert through AddAlertByNoise and per-frame ReduceAlert lowers it, each firing its change
 * delegate. Callers read thresholds such as WantEscape, IsSeriousInjury and IsFullAlertToVigilance
 * to choose behavior, while part data is built in the editor from tagged child colliders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class AnimalAttribute : SerializedMonoBehaviour
{
    public OnValueChangeEventHandle OnHpChangeEvent;
    public OnValueChangeEventHandle OnAlertAddEvent;
    public OnValueChangeEventHandle OnAlertReduceEvent;

    public const float ESCAPE_FULL_VALUE = 100;
    public const float ALERT_FULL_VALUE = 100f;
    public const float ALERT_TO_SCARE_VALUE = 100f;
    public const float ALERT_TO_VIGILANCE_VALUE = 50f;
    public const float DECREASE_COFF = 2;							//逃避数值衰变值

    [BoxGroup("警惕参数")]
    public float AlertValue = 0;

    [BoxGroup("逃跑参数")]
    public float EscapeValue = 0;


    [BoxGroup("读表参数")]
    public float Hp = 100;

    [BoxGroup("读表参数")]
    public float Atk = 10;

    [BoxGroup("读表参数")]
    public float WalkSpeed = 4;

    [BoxGroup("读表参数")]
    public float RunSpeed = 8;

    [BoxGroup("读表参数")]
    public float InjuredWalkSpeed = 1.5f;


    [BoxGroup("一般属性")]
    public float CurHp = 100;

    [BoxGroup("警惕参数")]
    [Range(0, 3)]
    public float AuditorySensitivity = 1;			//受惊敏感度

    [BoxGroup("警惕参数")]
    public float RecoveryAlertSpeed = 10;			//警觉恢复速度

    [BoxGroup("逃跑参数")]
    public float EscapeRiseSpeed = 5;			//逃避增长速度

    [BoxGroup("逃跑参数")]
    public float ScareAddEscape = 30;			//受惊增加逃跑值

    [BoxGroup("逃跑参数")]
    public float EscapeHp = 0.1f;			//逃跑血量
    [BoxGroup("负伤参数")]
    [Range(0, 1)]
    public float InjuryJudgeCoff = 0.5f;


    [FoldoutGroup("部位数据")]
    public Dictionary<AnimalPartsType, AnimalPartsData> PartsDatas = new Dictionary<AnimalPartsType, AnimalPartsData>();

    public float GetCurHpPercent()
    {
        // The ratio of current to max HP, floored at 0: CurHp of -20 with Hp 100 gives 0, while
        // CurHp of 30 gives 0.3.
        var percent = CurHp / Hp;
        if (percent < 0)
        {
            percent = 0f;
        }

        return percent;
    }

    public void LoadConfig(AnimalAttributeContent content)
    {
        Hp = content.Hp;
        Atk = content.Atk;
        WalkSpeed = content.WalkSpeed;
        RunSpeed = content.RunSpeed;
        InjuredWalkSpeed = content.InjuredWalkSpeed;
        AuditorySensitivity = content.AuditorySensitivity;
        RecoveryAlertSpeed = content.RecoveryAlertSpeed;
        EscapeRiseSpeed = content.EscapeRiseSpeed;
        ScareAddEscape = content.ScareAddEscape;
        EscapeHp = content.EscapeHp;
        InjuryJudgeCoff = content.InInJuryCoff;


        // 部位
        foreach (var value in PartsDatas.Values)
        {
            // Each part takes its own coefficient from the same configuration.
            value.LoadConfig(content);
        }

        // Runs last because it copies Hp into CurHp and must see the freshly loaded value.
        InitAttribute();
    }

    void InitAttribute()
    {
        CurHp = Hp;
    }


    [Button("读取部位数据", ButtonSizes.Large)]
    void InitPartsData()
    {
        // The dictionary is rebuilt from scratch, so pressing the button twice does not duplicate
        // colliders.
        ClearPartsData();

		Collider[] components = transform.GetComponentsInChildren<Collider>();

        for (int i = 0; i < components.Length; i++)
        {
			AnimalPartsType animalParts = PartsDataHelper.GetPartsByTag(components[i].tag);
            // Colliders whose tag maps to None are not parts and are skipped.
            if (animalParts != AnimalPartsType.None)
            {
                AddPartsData(animalParts, components[i]);
            }
        }

        string logParts = string.Empty;
        var keyList = PartsDatas.Keys.ToList();
        for (int i = 0; i < keyList.Count; i++)
        {
            // The log lists each part type found, separated by tabs, together with the count.
            logParts += keyList[i].ToString() + "\t";
        }

        Debug.Log(string.Format(transform.name + "部位加载完毕！  部位类型共{0}个,包含：{1}", PartsDatas.Keys.Count, logParts));
    }

    void ClearPartsData()
    {
        PartsDatas.Clear();
    }



    void AddPartsData(AnimalPartsType partsType, Collider collider)
    {
        // Several colliders with the same part tag share one AnimalPartsData entry.
        if (PartsDatas.ContainsKey(partsType))
        {
            PartsDatas[partsType].AddTriggerCollider(collider);
        }
        else
        {
            AnimalPartsData data = new AnimalPartsData(partsType);
            data.AddTriggerCollider(collider);
            PartsDatas.Add(data.PartsType, data);
        }
    }

    [Button("显示部位碰撞体渲染",ButtonSizes.Large)]
    void OpenPartsColliderMeshRender()
    {
        foreach (var partsData in PartsDatas.Values)
        {
           partsData.OpenMeshRender();
        }
    }

    [Button("隐藏部位碰撞体渲染", ButtonSizes.Large)]
    void ClosePartsColliderMeshRender()
    {
        foreach (var partsData in PartsDatas.Values)
        {
            partsData.CloseMeshRender();
        }
    }



    public AnimalPartsData GetPartsData(AnimalPartsType partsType)
    {
        AnimalPartsData result = null;
        if (PartsDatas.TryGetValue(partsType, out result))
        {
           
            return result;
          
        }
        else
        {
            // An unknown part type throws instead of returning null.
            throw new Exception("bucunzai ");
        }
    }

    /// <summary>
    /// 想要逃跑
    /// </summary>
    public bool WantEscape
    {
        get
        {
            // Reading this property can change state, because below the HP threshold it forces
            // EscapeValue to full: with Hp 100, EscapeHp 0.1 and CurHp 9 the ratio is 0.09, so
            // EscapeValue becomes 100 and the result is true.
            if (GetCurHpPercent() < EscapeHp)
            {
                EscapeValue = ESCAPE_FULL_VALUE;
            }
            return EscapeValue >= ESCAPE_FULL_VALUE;
        }

    }

    /// <summary>
    /// 增加逃跑值
    /// </summary>
    public void RiseEscapeValue()
    {
        // Grows by frame time with no upper clamp: EscapeRiseSpeed 5 adds 5 per second, so going
        // from 0 to 100 takes 20 seconds.
        EscapeValue += Time.deltaTime * EscapeRiseSpeed;
    }

    /// <summary>
    /// 衰竭
    /// </summary>
    public void ImmediateEscape()
    {
        EscapeValue = ESCAPE_FULL_VALUE;
    }

    /// <summary>
    /// 受惊时增加逃跑值
    /// </summary>
    public void ScareAddEscapeValue()
    {
        EscapeValue += ScareAddEscape;
    }

    /// <summary>
    /// 严重受伤
    /// </summary>
    public bool IsSeriousInjury
    {
        get
        {
            // With Hp 100 and InjuryJudgeCoff 0.5, the animal counts as seriously injured below 50
            // HP.
            return CurHp < Hp * InjuryJudgeCoff;
        }
    }

    /// <summary>
    /// 生命为空
    /// </summary>
    public bool HpEmpty
    {
        get
        {
            return CurHp <= 0;
        }
    }

    /// <summary>
    /// 扣除生命值
    /// </summary>
    public void CutHp(AnimalPartsType partsType, float damage)
    {




        CutHp(damage);
    }

    void CutHp(float value)
    {
        // A zero amount changes nothing and fires no HP event, while a negative amount raises HP
        // and still fires it.
        if (value == 0.0f)
        {
            return;
        }
        CurHp -= value;

        if (OnHpChangeEvent != null)
        {
            OnHpChangeEvent();
        }
    }



    /// <summary>
    /// 加警惕值
    /// </summary>
    public void AddAlertByNoise(float noise, Vector3 noiseLocation)
    {
        var dis = Vector3.Distance(noiseLocation, transform.position);
        var value = CalculAlertAddValue(noise, dis);
        AddAlert(value);
    }

    void AddAlert(float value)
    {
        if (value == 0.0f)
        {
            return;
        }
        AlertValue += value;
        // Alert never exceeds 100, but OnAlertAddEvent still fires when the value was already
        // full.
        if (AlertValue > ALERT_FULL_VALUE)
        {
            AlertValue = ALERT_FULL_VALUE;
        }

        if (OnAlertAddEvent != null)
        {
            OnAlertAddEvent();
        }
    }

    /// <summary>
    /// 减少警惕值
    /// </summary>
    void CutAlert(float value)
    {
        if (value == 0.0f)
        {
            return;
        }
        AlertValue -= value;
        // Clamped at 0, so recovery cannot push alert below zero.
        if (AlertValue < 0)
        {
            AlertValue = 0f;
        }

        if (OnAlertReduceEvent != null)
        {
            OnAlertReduceEvent();
        }
    }

    public void ReduceAlert()
    {
        // RecoveryAlertSpeed 10 lowers alert by 10 per second, so a full alert drains in 10
        // seconds.
        var reduceValue = Time.deltaTime * RecoveryAlertSpeed;
        CutAlert(reduceValue);
    }

    /// <summary>
    /// 计算警觉值
    /// </summary>
    public float CalculAlertAddValue(float noise, float dis)
    {
        // Grows with the square of the noise and falls linearly with distance: noise 10 at 5 units
        // with sensitivity 1 gives 100 / 5 / 2 = 10.
        return noise * noise / dis / 2 * AuditorySensitivity;
    }


    /// <summary>
    /// 认定为警觉充满
    /// </summary>
    public bool IsFullAlertToScare
    {
        get
        {
            return AlertValue >= ALERT_FULL_VALUE;
        }
    }

    /// <summary>
    /// 认定为受害充满
    /// </summary>
    public bool IsFullAlertToVigilance
    {
        get
        {
            // Vigilance triggers at half the scale, 50, and Scare at the full 100.
            return AlertValue >= ALERT_TO_VIGILANCE_VALUE;
        }
    }
    public void FullAlert()
    {
        AlertValue = ALERT_FULL_VALUE;
    }

    public void EmptyAlert()
    {
        AlertValue = 0;
    }


    /// <summary>
    /// 检验伤害是否致命
    /// </summary>
    public bool DamageRehearse(float damage)
    {
        return false;
    }

    public void OnAnimalDie()
    {
        EmptyAlert();
    }

}
