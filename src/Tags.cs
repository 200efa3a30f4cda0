/*
 * Holds tag names as constants for CompareTag and editor dropdowns. Each string must match a tag
 * defined in the project. Untagged through GameController are Unity's built-in tags.
 */
using UnityEngine;

public class Tags
{
    public const string Untagged = "Untagged";
    public const string Respawn = "Respawn";
    public const string Finish = "Finish";
    public const string EditorOnly = "EditorOnly";
    public const string Player = "Player";
    public const string MainCamera = "MainCamera";
    public const string GameController = "GameController";
    public const string Mountain = "Mountain";
    public const string Rock = "Rock";
    public const string Wood = "Wood";
    /// <summary>
    /// These body-part tags share their names with AnimalPartsType members.
    /// </summary>
    public const string Body = "Body";
    public const string Leg = "Leg";
    public const string Mouth = "Mouth";
    public const string Head = "Head";
    public const string Ear = "Ear";
    public const string Horn = "Horn";
    public const string Neck = "Neck";
    public const string MapPoint = "MapPoint";
    public const string EscapePoint = "EscapePoint";
    public const string GenericPoint = "GenericPoint";
    public const string Eye = "Eye";
}
