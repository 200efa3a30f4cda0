/*
 * Keeps a running tally of hits taken, counted separately for player and animal attackers, along
 * with a list holding one DamageInfo for each recorded hit in call order.
 */
using System.Collections.Generic;

//不同地方打了多少次的信息
public class DamageMeters
{
    public int BeHitCountByPlayer;
    public int BeHitCountByAnimal;
    public List<DamageInfo> ListDamageInfos = new List<DamageInfo>();

    public DamageMeters()
    {
        BeHitCountByPlayer = 0;
        BeHitCountByAnimal = 0;
    }

    /// <summary>
    /// 记录伤害信息
    /// </summary>
    public void RecordDamageInfo(AttacterType attackerType,AnimalPartsType partsType,float damage)
    {
        switch (attackerType)
        {
            case AttacterType.Animal:
                {
                    this.BeHitCountByAnimal++;
                } break;
            case AttacterType.Player:
                {
                    this.BeHitCountByPlayer++;
                } break;
        }
        // Every call adds an entry, even for an attacker type that neither case matches and no
        // counter changes.
        DamageInfo damageInfo = new DamageInfo(attackerType,partsType,damage);
        this.ListDamageInfos.Add(damageInfo);
    }
}
