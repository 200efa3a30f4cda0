/// <summary>
/// Collects the game's shared enumerations for animals, guns, effects, items, UI and save data.
/// Only the members with explicit values have fixed numbers; the rest count up from the previous
/// value. The Enums class itself holds nothing but an empty constructor.
/// </summary>
public class Enums
{
    public Enums() { }
}

public enum AnchorPresets
{
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
    BottomStretch,
    VertStretchLeft,
    VertStretchRight,
    VertStretchCenter,
    HorStretchTop,
    HorStretchMiddle,
    HorStretchBottom,
    StretchAll,
}

public enum AnimMoveSate
{
    None,
    Walk,
    Run,
    BeInjuredWalk,
}

public enum AnimalAiEventType
{
    /// <summary>
    /// Later members continue from 1001: Vigilance is 1002, Scare 1003, StartBeHit 1004, EndBeHit
    /// 1005 and Die 1006.
    /// </summary>
    ReturnGeneral = 1001,
    Vigilance,
    Scare,
    StartBeHit,
    EndBeHit,
    Die,
}

public enum AnimalAssayType
{
    Target,
    Category,
}

public enum AnimalIdleState
{
    Default,
    Idle2,
    LeftTurn,
    RightTurn,
    Eat,
}

public enum AnimalMoveState
{
    None,
    Walk,
    Run,
    InjuredWalk,
}

public enum AnimalPartsType
{
    None,
    Body,
    Leg,
    Head,
    Neck,
    Horn,
    Mouth,
    Ear,
    Eye,
}

public enum AnimalState
{
    General,
    Vigilant,
    Scare,
    BeInjured,
    Die,
    MoveToPlayer,
    ReturnHome,
}

public enum AnimalType
{
    Deer,
    Bear,
}

public enum AttacterType
{
    Player,
    Animal,
}

public enum DropRewardType
{
    Fixed,
    RandomDrop,
}

public enum FxPlayMode
{
    WorldPos,
    LocalPos,
}

public enum GunSoundType
{
    Fire,
    Bolt,
    ClipIn,
    ClipOut,
    ShellOut,
    OpenSight,
    CloseSight,
    InsertBullet,
}

public enum GunType
{
    /// <summary>
    /// Numbering starts at 1, so Kar98k is 2, M24 3 and Vss 4. A GunType field left at its default
    /// of 0 matches no member.
    /// </summary>
    Awm = 1,
    Kar98k,
    M24,
    Vss,
}

public enum GunViewType
{
    /// <summary>
    /// None is 0, which is the value a field of this type has before anything is assigned.
    /// </summary>
    None,
    FrontSight,
    Sighting,
}

public enum ItemSubType
{
    None,
    SightFragment,
    MuzzlePartsFragment,
    GunFragment,
}

public enum ItemType
{
    Normal,
    LootBox,
    Fragment,
}

public enum LanguageType
{
    /// <summary>
    /// Chinese is 1 and English 2, so 0 names no language.
    /// </summary>
    Chinese = 1,
    English,
}

public enum LevelDecisionConditionType
{
    PlayerDie,
    AnimalDie,
    AnimalEscape,
    AnimalBeHit,
    AnimalHurt,
    AnimalScare,
}

public enum LogicType
{
    And,
    Or,
}

public enum MuzzlePartsType
{
    /// <summary>
    /// Silencer is 1, FlashHider 2 and Compensator 3; 0 is not a member.
    /// </summary>
    Silencer = 1,
    FlashHider,
    Compensator,
}

public enum PivotPresets
{
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
}

public enum RoomSubDialogType
{
    None,
    Gun,
    Sight,
    MuzzleParts,
}

public enum SaveDataVersion
{
    /// <summary>
    /// The values are explicit and have gaps. VersionNone at -1 sorts below every real version when
    /// they are compared as integers.
    /// </summary>
    VersionNone = -1,
    Version0 = 0,
    Version10 = 10,
    Version11 = 11,
    Version12 = 12,
    Version13 = 13,
}

public enum SoundType
{
    /// <summary>
    /// Sound is 1 and Music 2.
    /// </summary>
    Sound = 1,
    Music,
}

public enum UIComType
{
    GetPartsComponet,
    GunComponet,
    SightComponet,
    MuzzlePartsComponet,
    MessageItem,
    LevelItem,
    GunSelectItem,
    StoreCardItem,
    HitInfoItem,
    HpBarItem,
}

public enum UIDialogType
{
    Curtain,
    Inform,
    Game,
    MainMenu,
    Settle,
    LootBox,
    Option,
    MakeSure,
    GetParts,
    Room,
    Upgrade,
    UnlockItem,
    SelectLevel,
    Fail,
    Pause,
    RandomStore,
    BuyItemChcek,
    NotEnough,
    Recharge,
    HitInfo,
    AboutUs,
    TestMode,
}

public enum UiGunPropertyType
{
    Power,
    Accurate,
    Stability,
    FiringRate,
    Noise,
    SightRange,
    MagazineSize,
}
