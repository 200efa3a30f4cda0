/*
 * Carries one hit's attacker type, struck body part and damage amount, all set by the constructor.
 */
using UnityEngine;

public class DamageInfo 
{
    public AnimalPartsType PartsType;
    public AttacterType AttecterType;
    public float DamageValue;

    public DamageInfo(AttacterType attecterType,AnimalPartsType partsType, float damage)
    {
        PartsType = partsType;
        AttecterType = attecterType;
        DamageValue = damage;
    }
}
