/*
 * String keys for animation clips, used with AnimalAnimController.GetAnimationClip and IsPlaying;
 * a key missing from the controller's dictionary makes GetAnimationClip throw.
 */
using UnityEngine;

public class AnimalClipName {
    public const string Idle = "Idle";
    public const string Idle2 = "Idle2";
    public const string Walk = "Walk";
    public const string Run = "Run";    
    public const string InjuredWalk = "InjuredWalk";   
    public const string Attack = "Attack";
    public const string BeHit = "BeHit";
    public const string Die = "Die";
    public const string Graze = "Graze";
    public const string Alert = "Alert";
}
