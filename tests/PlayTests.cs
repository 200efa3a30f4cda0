/*
 * Plays levels through the game HUD: shooting and magazine counts, reloads, scoped zoom, view
 * drags, movement and the pause menu. EnterTestLevel starts the game and enters a level registered
 * with a chosen gun id, so most tests skip the menu. After each typed input the test reads back
 * the screen text, the player transform or the camera's field of view. A test that needs a second
 * gun calls NewWorld before entering again.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: fire, ammo, reload, scope and zoom, look, move and the pause menu.
/// </summary>
public class PlayTests : GameTest
{
    private const string SHOOT = "UIRoot/GameDialog/ControlGun/BtnShoot";
    private const string RELOAD = "UIRoot/GameDialog/ControlGun/BtnReload";
    private const string SIGHTING = "UIRoot/GameDialog/ControlGun/BtnSighting";
    private const string VIEW = "UIRoot/GameDialog/ShootViewControl";
    private const string AMMO = "UIRoot/GameDialog/BulletInfo/TxtCurBullet \"";
    private const string ZOOM = "UIRoot/GameDialog/UISighting/Adjust/ImgAdjust/Value \"";

    private static Transform Player
    {
        // Read on every access, because rebuilding the player or restarting the level replaces the
        // character object.
        get { return PlayerData.Instance.CurCharacterData.transform; }
    }

    private void EnterTestLevel(int gunId)
    {
        StartGame(6f);
        // The gun must be registered before Enter, which loads the level with it.
        TestLevel.Register(gunId);
        TestLevel.Enter();
    }

    [Fact]
    public void PlayingALevelEnteredFromTheMenu()
    {
        StartGame(6f);
        Type("tap " + MENU + "BtnPlay", "wait 2",
            "tap UIRoot/SelectLevelDialog/LevelInfo/ButtonList/BtnStart", "wait 8");
        // A fresh magazine for the default gun shows 5 rounds.
        Assert.Contains(AMMO + "5\"", Screen());

        Type("tap " + SHOOT, "wait 0.5", "drag " + VIEW + " 300 0",
            "press UIRoot/GameDialog/ControlMove/BtnMoveR", "wait 1", "release UIRoot/GameDialog/ControlMove/BtnMoveR");
        Assert.Contains(AMMO + "4\"", Screen());
        // A 300-pixel horizontal drag turns the player more than 10 degrees in yaw. The x position
        // is kept to check that movement does nothing while sighting.
        Assert.True(UtilsTools.GetAngleTo180(Player.eulerAngles.y) > 10f);
        float x = Player.position.x;

        Type("tap " + SIGHTING, "wait 0.5");
        Assert.Equal(GunViewType.Sighting, PlayerData.Instance.CurGunViewType);
        Type("press UIRoot/GameDialog/ControlMove/BtnMoveR", "wait 1", "release UIRoot/GameDialog/ControlMove/BtnMoveR");
        // While sighting, holding move right leaves x unchanged.
        Assert.Equal(x, Player.position.x);

        Type("tap UIRoot/GameDialog/BtnPause", "wait 0.5");
        Assert.Contains("UIRoot/PauseDialog/BottomMenu/BtnRestart [interactable]", Screen());
        // Pausing sets the time scale to zero; BtnNext resumes play and restores it to one.
        Assert.Equal(0f, Time.timeScale);
        Type("tap UIRoot/PauseDialog/BottomMenu/BtnNext", "wait 0.5");
        Assert.DoesNotContain("UIRoot/PauseDialog", Screen());
        Assert.Equal(1f, Time.timeScale);

        Type("tap UIRoot/GameDialog/BtnPause", "wait 0.5", "tap UIRoot/PauseDialog/BottomMenu/BtnRestart", "wait 0.5",
            "tap UIRoot/MakeSureDialog/Window/BtnOk", "wait 8");
        Assert.Contains(AMMO + "5\"", Screen());
        // Energy reads 3: one was spent entering from the menu and one on the restart.
        Assert.Equal(3, Save.Energy);
        AssertNoErrors();
    }

    [Fact]
    public void ThePlayerIsBuiltForTheGunItIsGiven()
    {
        EnterTestLevel(100101);
        // Building the player with gun 100301 replaces the player built for 100101, and the
        // clone's name follows the gun that was built.
        new PlayerBuilder().BuildPlayer(PlayerData.Instance.LevelAssetData.GenericPoint, 100301);
        Assert.Equal("Player_M24(Clone)", Player.name);
    }

    [Fact]
    public void AShotUsesARoundAndAnEmptyMagazineReloadsInsteadOfFiring()
    {
        EnterTestLevel(100101);
        Type("tap " + SHOOT, "wait 0.5");
        Assert.Contains(AMMO + "4\"", Screen());
        // Exactly one ejected shell object appears per shot.
        Assert.Single(Regex.Matches(Screen(), @"/BulletForShellOut\(Clone\)\r?\n"));

        for (int i = 0; i < 4; i++)
        {
            Type("tap " + SHOOT, "wait 0.5");
        }
        Assert.Contains(AMMO + "0\"", Screen());
        // The count of this log line after five shots is kept. The sixth tap on an empty magazine
        // reloads to 5 without adding a line, which shows that no shot was fired.
        int shots = Log.FindAll(line => line == "未命中").Count;

        Type("tap " + SHOOT, "wait 0.5");
        Assert.Contains(AMMO + "5\"", Screen());
        Assert.Equal(shots, Log.FindAll(line => line == "未命中").Count);
    }

    [Fact]
    public void AMuzzleFlashThatEndedIsReusedAtAWorldPositionUnderTheEffectsManager()
    {
        EnterTestLevel(100101);
        Type("tap " + SHOOT, "wait 0.5");
        // After the first shot's flash, PlayFx for effect 1001 returns an object parented under
        // the manager and placed at the given world position.
        FxObject flash = FxControlManager.Instance.PlayFx(1001, new Vector3(5f, 0f, 0f));
        Assert.Same(FxControlManager.Instance.transform, flash.transform.parent);
        Assert.Equal(new Vector3(5f, 0f, 0f), flash.transform.position);
    }

    [Fact]
    public void ABoltActionGunRefusesASecondShotUntilTheBoltIsBack()
    {
        EnterTestLevel(100301);
        // With gun 100301, two taps in the same frame fire only once, and a third tap after 0.2
        // seconds fires. With gun 100401, both immediate taps fire, leaving 8 rounds.
        Device.Tap(SHOOT);
        Device.Tap(SHOOT);
        Assert.Contains(AMMO + "4\"", Screen());
        Type("wait 0.2", "tap " + SHOOT);
        Assert.Contains(AMMO + "3\"", Screen());

        NewWorld();
        EnterTestLevel(100401);
        Device.Tap(SHOOT);
        Device.Tap(SHOOT);
        Assert.Contains(AMMO + "8\"", Screen());
    }

    [Fact]
    public void ReloadWithAFullMagazineIsRefused()
    {
        EnterTestLevel(100201);
        int locks = 0;
        // Counting lock-change events shows whether a reload began; with a full magazine there
        // must be none.
        PlayerData.Instance.GunInfo.OnLockShootInputChangeEvent += () => locks++;
        Type("tap " + RELOAD, "wait 0.5");
        Assert.Equal(0, locks);

        // Two shots leave 3 of 5 rounds, and the reload then refills the magazine to 5.
        Type("tap " + SHOOT, "tap " + SHOOT, "wait 0.5");
        Assert.Contains(AMMO + "3\"", Screen());
        Type("tap " + RELOAD, "wait 0.5");
        Assert.Contains(AMMO + "5\"", Screen());
    }

    [Fact]
    public void ZoomStaysWithinTheSightsLimits()
    {
        EnterTestLevel(100101);
        // Without sighting, a long drag shows 4.00x. With sighting, the field of view is 60
        // divided by the zoom: 16x gives 3.75 degrees, 4x gives 15, and leaving the sight returns
        // to 60.
        Type("press " + VIEW, "drag " + VIEW + " 500 0", "release " + VIEW);
        Assert.Contains(ZOOM + "4.00倍\"", Screen());

        Type("tap " + SIGHTING, "wait 0.5", "press " + VIEW, "drag " + VIEW + " 5000 0", "release " + VIEW, "wait 2");
        Assert.Contains(ZOOM + "16.00倍\"", Screen());
        Assert.Equal(60f / 16f, CameraManageer.Instance.CameraShoot.Camera.fieldOfView, 1);

        // Calling Zooming(-5) directly brings the zoom back down to the 4x limit.
        BaseDialog<GameDialog>.Instance.Sighting.Zooming(-5f);
        Type("wait 2");
        Assert.Contains(ZOOM + "4.00倍\"", Screen());
        Assert.Equal(60f / 4f, CameraManageer.Instance.CameraShoot.Camera.fieldOfView, 1);

        Type("tap " + SIGHTING, "wait 2");
        Assert.Equal(60f, CameraManageer.Instance.CameraShoot.Camera.fieldOfView, 1);
    }

    [Fact]
    public void PitchStaysWithinItsLimits()
    {
        EnterTestLevel(100301);
        // From the start rotation, a downward drag of 3000 stops pitch at -50 degrees, an upward
        // drag of 6000 stops it at 45, and a rightward drag stops yaw at 70.
        Type("drag " + VIEW + " 0 3000", "wait 1");
        Assert.Equal(-50f, UtilsTools.GetAngleTo180(Player.eulerAngles.x), 1);
        Type("drag " + VIEW + " 0 -6000", "wait 1");
        Assert.Equal(45f, UtilsTools.GetAngleTo180(Player.eulerAngles.x), 1);
        Type("drag " + VIEW + " 3000 0", "wait 1");
        Assert.Equal(70f, UtilsTools.GetAngleTo180(Player.eulerAngles.y), 1);
    }

    [Fact]
    public void YawLimitsThatPass180StillHoldTheView()
    {
        StartGame(6f);
        // The spawn point is turned to 150 degrees of yaw, so the right limit passes 180: 150 plus
        // 70 is 220, which reads as -140 in the -180 to 180 range. The left limit lands at 80,
        // which is 70 below the start.
        TestLevel.Register(100301, level => level.LevelAssetData.GenericPoint.transform.rotation = Quaternion.Euler(0f, 150f, 0f));
        TestLevel.Enter();
        Assert.Equal(150f, Player.eulerAngles.y, 1);
        Type("drag " + VIEW + " 3000 0", "wait 1");
        Assert.Equal(-140f, UtilsTools.GetAngleTo180(Player.eulerAngles.y), 1);
        Type("drag " + VIEW + " -6000 0", "wait 1");
        Assert.Equal(80f, Player.eulerAngles.y, 1);
    }

    [Fact]
    public void RestartWithTooLittleEnergyIsRefusedAndGiveUpReturnsToTheMenu()
    {
        StartGame(6f);
        // Entering the level cuts energy from 1 to 0, so restart is disabled and tapping it opens
        // no confirmation.
        Save.SetEnergy(1);
        TestLevel.Register(100301);
        TestLevel.Enter();
        Type("tap UIRoot/GameDialog/BtnPause", "wait 0.5");
        Assert.Contains("UIRoot/PauseDialog/BottomMenu/BtnRestart [disabled]", Screen());
        Type("tap UIRoot/PauseDialog/BottomMenu/BtnRestart", "wait 0.5");
        Assert.DoesNotContain("UIRoot/MakeSureDialog", Screen());

        // Exiting with confirmation returns to the menu, resets the time scale to one and awards
        // no money.
        Type("tap UIRoot/PauseDialog/BottomMenu/BtnExit", "wait 0.5", "tap UIRoot/MakeSureDialog/Window/BtnOk", "wait 8");
        Assert.Contains(MENU + "BtnPlay", Screen());
        Assert.DoesNotContain("UIRoot/GameDialog", Screen());
        Assert.Equal(0, Save.Energy);
        Assert.Equal(0, Save.Money);
        Assert.Equal(1f, Time.timeScale);
    }
}
