/*
 * Converts between GameObject tag strings and AnimalPartsType in both directions. The two switches
 * mirror each other, so GetTagByPartsType(GetPartsByTag(t)) returns t for each of the eight listed
 * tags. A new part needs a case in both switches and a matching tag in the project.
 */
using UnityEngine;

public class PartsDataHelper {

    public static AnimalPartsType GetPartsByTag(string tag) {
        // Matching is exact and case-sensitive. Any other tag, including an untagged object's tag,
        // maps to None.
        switch (tag) {
            case "Horn":
                return AnimalPartsType.Horn;
            case "Head":
                return AnimalPartsType.Head;
            case "Eye":
                return AnimalPartsType.Eye;
            case "Ear":
                return AnimalPartsType.Ear;
            case "Mouth":
                return AnimalPartsType.Mouth;
            case "Neck":
                return AnimalPartsType.Neck;
            case "Body":
                return AnimalPartsType.Body;
            case "Leg":
                return AnimalPartsType.Leg;
            default:
                return AnimalPartsType.None;
        }
    }

    public static string GetTagByPartsType(AnimalPartsType type) {
        // None, or any value without a case, maps to an empty string.
        switch (type) {
            case AnimalPartsType.Horn:
                return "Horn";
            case AnimalPartsType.Head:
                return "Head";
            case AnimalPartsType.Eye:
                return "Eye";
            case AnimalPartsType.Ear:
                return "Ear";
            case AnimalPartsType.Mouth:
                return "Mouth";
            case AnimalPartsType.Neck:
                return "Neck";
            case AnimalPartsType.Body:
                return "Body";
            case AnimalPartsType.Leg:
                return "Leg";
            default:
                return string.Empty;
        }
    }
}
