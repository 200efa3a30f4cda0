/*
 * Species-specific reactions that AnimalAi forwards hits and alert increases to.
 */
using UnityEngine;

[System.Serializable]
public abstract class AnimalCharacter
{
    public AnimalAi AnimalAi;

    public abstract void BeHit(AnimalPartsType partsType, float damage, Transform attacker);

    public abstract void WhenAlertAdd();

}
