/// <summary>
/// Ids of rows in the Sound table, cast to int for SoundLoader: 1001xxx sound effects, 2001xxx
/// music, 3000xxx shared gun sounds and 300Nxxx the sounds of gun type N.
/// </summary>
public enum SoundId
{
    UI_Btn_Cick1 = 1001001,
    UI_Btn_Cick2 = 1001002,
    UI_OpenDialog = 1001003,
    UI_OpenLootBox = 1001004,
    UI_RefreshPage = 1001005,
    UI_SelectGun = 1001006,
    UI_GetBox = 1001007,
    UI_BuySuccess = 1001008,
    UI_CardTurnOver = 1001009,
    UI_Tab1 = 1001010,
    UI_Btn_Click3 = 1001011,
    UI_BoxUnlock = 1001012,
    UI_BoxUnlocked = 1001013,
    UI_Bubble = 1001014,
    UI_ReceiveAward = 1001020,
    UI_AwardWait = 1001021,
    UI_UpgradeSuccess = 1001022,
    UI_Unlock = 1001026,

    /// <summary>
    /// The same track BgmSounds plays as the main menu music.
    /// </summary>
    MainMenuBGM = 2001001,

    OpenSight = 3000001,
    CloseSight = 3000002,
    /// <summary>
    /// The shell-out sound.
    /// </summary>
    BulletDrop = 3000003,

    Kar98KBolt = 3002001,
    Kar98KClipIn = 3002002,
    Kar98KClipOut = 3002003,
    Kar98KFire1 = 3002004,
    Kar98KInsertBullets = 3002005,

    M24Bolt = 3003001,
    M24InsertClip = 3003002,
    M24OutClip = 3003003,
    M24Fire1 = 3003004,

    VssBolt = 3004001,
    VssInsertClip = 3004002,
    VssOutClip = 3004003,
    VssFire = 3004004,
}
