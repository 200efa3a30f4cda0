/*
 * Deer-specific reactions for an AnimalAi: hits, alert changes and allowed state transitions.
 * BeHit picks a behavior from the body part that was hit and the current attribute values.
 * WhenAlertAdd turns raised alert into fleeing or vigilance depending on the current state.
 * CanChangeStateTo is a fixed transition table.
 */
using System;

[Serializable]
public class Deer : AnimalCharacter {

    public Deer(AnimalAi animalAi) {
        this.AnimalAi = animalAi;
    }

    public override void BeHit(AnimalPartsType partsType, float damage, UnityEngine.Transform attacker) {
        switch (partsType) {
            // A horn hit only scares the deer, and HP is not checked.
            case AnimalPartsType.Horn:
                this.AnimalAi.AnimalScareBehavior();
                break;
            case AnimalPartsType.Body:
            case AnimalPartsType.Leg:
            case AnimalPartsType.Head:
            case AnimalPartsType.Neck:
            case AnimalPartsType.Mouth:
            case AnimalPartsType.Ear:
                // The HP check comes first, so a lethal hit skips the alert and hit reactions.
                // Parts with no case here, such as Eye and None, cause no reaction.
                if (this.AnimalAi.Attribute.HpEmpty)
                    this.AnimalAi.AnimalDieBehavior();
                else {
                    // Only hits from an object tagged Player max out the alert.
                    if (attacker.CompareTag("Player"))
                        this.AnimalAi.FullAlertValue();
                    this.AnimalAi.AnimalBeHitBehavior(attacker);
                    if (this.AnimalAi.Attribute.IsSeriousInjury)
                        this.AnimalAi.AnimalInjuredBehavior();
                    else
                        this.AnimalAi.AnimalScareBehavior();
                }
                break;
        }
    }

    public override void WhenAlertAdd() {
        // The scare check comes before the vigilance check, so when both flags hold, a deer in
        // General or Vigilant flees.
        if (this.AnimalAi.Attribute.IsFullAlertToScare) {
            switch (this.AnimalAi.AnimalState) {
                case AnimalState.General:
                case AnimalState.Vigilant:
                    this.AnimalAi.AnimalScareBehavior();
                    break;
            }
        } else if (this.AnimalAi.Attribute.IsFullAlertToVigilance) {
            if (this.AnimalAi.AnimalState != AnimalState.General)
                return;
            this.AnimalAi.AnimalVigilanceBehavior();
        }
    }

    public bool CanChangeStateTo(AnimalState aimState) {
        var result = false;
        // From General any target is allowed, from Scare only Die or BeInjured, and from BeInjured
        // only Die. Every other state allows nothing.
        switch (this.AnimalAi.AnimalState) {
            case AnimalState.BeInjured:
                if (aimState == AnimalState.Die)
                    result = true;
                break;
            case AnimalState.Die:
                break;
            case AnimalState.General:
                result = true;
                break;
            case AnimalState.MoveToPlayer:
                break;
            case AnimalState.ReturnHome:
                break;
            case AnimalState.Scare:
                switch (aimState) {
                    case AnimalState.Die:
                    case AnimalState.BeInjured:
                        result = true;
                        break;
                }
                break;
            case AnimalState.Vigilant:
                break;
        }
        return result;
    }

}
