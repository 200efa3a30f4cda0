/*
 * Casts a shot from the shoot camera through a screen point and turns the result into damage on
 * the animal that was hit. ShootTo stores the raycast result in the shared HitTargetInfo.
 * DamageToDeduct takes that record, works out damage with CalculDamage, applies it to the animal's
 * AI and updates the hit and HP displays.
 */
using UnityEngine;

/// <summary>
/// 开枪判定管理
/// </summary>
public class ShootDamageJudge : BaseSinglton<ShootDamageJudge>
{

    /// <summary>
    /// 命中体信息
    /// </summary>
    public HitTargetInfo HitTargetInfo;
    public ShootDamageJudge()
    {

    }

    public override void Init()
    {
        base.Init();
        GameObject.DontDestroyOnLoad(gameObject);
        HitTargetInfo = new HitTargetInfo();
    }

    public override void Build()
    {
        base.Build();
    }

    /// <summary>
    /// 隔空射击
    /// </summary>
    /// <param name="sightPos"></param>
    /// <param name="property"></param>
    public void ShootTo(Vector3 sightPos, GunProperty property)
    {
        // sightPos is in screen pixels. The ray reaches no farther than the gun's Gunshot range,
        // and 3328 is passed as the raycast's layer mask.
        Ray ray = BaseSinglton<CameraManageer>.Instance.CameraShoot.Camera.ScreenPointToRay(sightPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, property.Gunshot, 3328))
        {
            //成功击中目标
            HitTargetInfo.RefreshHitInfo(true, hit);
        }
        else
        {
            //未击中目标
            HitTargetInfo.RefreshHitInfo(false, hit);
        }
    }

    /// <summary>
    /// 根据命中结果判定伤害
    /// </summary>
    /// <param name="hitTargetInfo"></param>
    /// <param name="attacker"></param>
    public void DamageToDeduct(HitTargetInfo hitTargetInfo, Transform attacker)
    {
        if (hitTargetInfo.HitSuccess)
        {
            // The three terrain tags cause no damage. Any other tag is treated as an animal part,
            // but only when the hit object carries a PartsCollider.
            switch (hitTargetInfo.HitTag)
            {
                case "Mountain":
                case "Wood":
                case "Rock":
                    //射击到环境物体,无任何伤害计算
                    break;
                default:
                    //射击到的是动物目标
                    var partsCollider = hitTargetInfo.RayHitInfo.transform.GetComponent<PartsCollider>();
                    if (partsCollider != null)
                    {
                        var animalPartsType = PartsDataHelper.GetPartsByTag(hitTargetInfo.HitTag);
                        //射击动物一段伤害
                        var real = CalculDamage(partsCollider.AnimalAi.Attribute.GetPartsData(animalPartsType), BaseSinglton<PlayerData>.Instance.CurGunProperty.Power);
                        // The HP percent is read before BeHit and again after it, so both displays
                        // can show the change.
                        var oldHpPercent = partsCollider.AnimalAi.Attribute.GetCurHpPercent();
                        //射击成功,AI受到伤害
                        partsCollider.AnimalAi.BeHit(animalPartsType, real, attacker);
                        var newHpPercent = partsCollider.AnimalAi.Attribute.GetCurHpPercent();
                        //动物血量显示
                        BaseDialog<GameDialog>.Instance.TryShowTargetHpEffect(partsCollider.AnimalAi, oldHpPercent, newHpPercent);
                        //受击伤害值显示
                        BaseDialog<HitInfoDialog>.Instance.ShowHitInfo(animalPartsType, real, hitTargetInfo.RayHitInfo.point, partsCollider.AnimalAi, oldHpPercent, newHpPercent);
                        //玩家数据储存伤害信息
                        BaseSinglton<PlayerData>.Instance.SetCacheShootTarget(partsCollider.AnimalAi.transform);
                    }
                    break;
            }
        }
        else
        {
            Debug.Log("未命中");
        }
    }

    /// <summary>
    /// 伤害计算公式
    /// </summary>
    /// <param name="partsData"></param>
    /// <param name="gunPower"></param>
    /// <returns></returns>
    public float CalculDamage(AnimalPartsData partsData, float gunPower)
    {
        // The part's damage coefficient times gun power, scaled by a random factor from 0.8 to 1:
        // a coefficient of 1.5 with power 40 gives 60 before scaling, so the result falls between
        // 48 and 60.
        return partsData.DamageCoff * gunPower * Random.Range(0.8f, 1f);
    }
}
/// <summary>
/// 命中体信息
/// </summary>
public class HitTargetInfo
{
    /// <summary>
    /// 是否成功击中
    /// </summary>
    public bool HitSuccess;
    /// <summary>
    /// 射线碰撞信息
    /// </summary>
    public RaycastHit RayHitInfo;

    public HitTargetInfo()
    {
        HitSuccess = false;
    }
    /// <summary>
    /// 目标标签
    /// </summary>
    public string HitTag
    {
        get
        {
            // A missed raycast leaves RayHitInfo with no collider, so its transform is null; read
            // this only when HitSuccess is true, as DamageToDeduct does.
            return RayHitInfo.transform.tag;
        }
    }
    /// <summary>
    /// 刷新射击信息
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="hit"></param>
    public void RefreshHitInfo(bool isSuccess, RaycastHit hit)
    {
        HitSuccess = isSuccess;
        RayHitInfo = hit;
    }
}
