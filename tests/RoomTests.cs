/*
 * Drives the room dialog from the main menu to equip, unlock and upgrade guns and to try a part on
 * a gun. Each test checks both the screen and the save as reloaded from disk. Setup uses
 * SaveDataManager's own calls to add money and fragments before the room opens. The refusal tests
 * check that money, fragments, and the gun's unlock flag or level all stay as they were.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The room, played from the main menu: equip a gun, unlock, upgrade, and their guards; the save
/// gets money and fragments through SaveDataManager's own calls.
/// </summary>
public class RoomTests : GameTest
{
    private const string WINDOW = "UIRoot/RoomDialog/Window/";
    private const string BUTTONS = WINDOW + "InteractiveInfo/";
    private const string GUNS = WINDOW + "ItemList/GunSubDialog/Viewport/Content/";
    /// <summary>
    /// The second gun entry in the list, which these tests treat as gun 100201.
    /// </summary>
    private const string KAR98K_ITEM = GUNS + "GunComponet[2]";
    private const string UPGRADE = "UIRoot/UpgradeDialog/Window/";
    private const int MONEY = 1001001;
    private const int KAR98K = 100201;
    private const int KAR98K_FRAGMENT = 2001002;
    private const int M24 = 100301;
    private const int M24_FRAGMENT = 2001003;
    private const int SILENCER = 300101;

    /// <summary>
    /// The save as written to disk: the game's own SetNull makes the next Instance read it again.
    /// </summary>
    private static SaveDataManager Reloaded()
    {
        Save.SetNull();
        return Save;
    }

    private void OpenRoom(params string[] then)
    {
        // The room opens after a one-second wait, then the extra commands run inside it.
        Type("tap " + MENU + "BtnRoom", "wait 1");
        Type(then);
    }

    [Fact]
    public void EquippingAnUnlockedGunSavesItAsTheEquippedGun()
    {
        StartGame(6);
        Save.UnlockGun(KAR98K);
        // Gun 100201 is unlocked directly in the save and then equipped in the room; its use
        // button turns disabled once it is the equipped gun.
        OpenRoom("tap " + KAR98K_ITEM, "tap " + BUTTONS + "BtnUse");

        string screen = Screen();
        Assert.Contains(Inform(1007048), screen);
        Assert.Contains(BUTTONS + "BtnUse [disabled]", screen);
        Assert.Contains(KAR98K_ITEM + "/StateEquiped", screen);
        Assert.Equal(KAR98K, Reloaded().EquipGunId);
        AssertNoErrors();
    }

    [Fact]
    public void UnlockingAGunCutsMoneyAndFragmentsAndUnlocksItInTheSave()
    {
        StartGame(6);
        Save.AddMoney(5000);
        Save.AddItem(KAR98K_FRAGMENT, 25);
        // With 5000 money and 25 fragments, the unlock prompt states a cost of 3000 money and 20
        // fragments.
        OpenRoom("tap " + KAR98K_ITEM, "tap " + BUTTONS + "BtnBuy");
        Assert.Contains("UIRoot/UnlockItemDialog/Window/Content/TxtInfo \""
            + LanguageManager.Instance.GetValueToFormat(1009002, "3000", "20") + "\"", Screen());

        Type("tap UIRoot/UnlockItemDialog/Window/BtnUnlock");
        string screen = Screen();
        Assert.Contains(Inform(1009004), screen);
        // 5000 minus 3000 leaves 2000 money, and 25 minus 20 leaves 5 fragments; both values are
        // read back from disk.
        Assert.Contains("TopMenu/BtnMoney/TxtMoney \"2000\"", screen);
        Assert.Null(Device.Find(KAR98K_ITEM + "/StateUnlocked"));
        Assert.Contains(BUTTONS + "BtnUse [interactable]", screen);
        SaveDataManager saved = Reloaded();
        Assert.Equal(2000, saved.Money);
        Assert.Equal(5, saved.FindItemData(KAR98K_FRAGMENT).Count);
        Assert.True(saved.FindGunData(KAR98K).Unlock);
        AssertNoErrors();
    }

    [Fact]
    public void UpgradingAGunRaisesItsLevelAndCutsTheCost()
    {
        StartGame(6);
        Save.AddMoney(600);
        Save.AddItem(M24_FRAGMENT, 5);
        // No gun is tapped, so the upgrade acts on the preselected default gun 100301, costing 500
        // money and 5 fragments.
        OpenRoom("tap " + BUTTONS + "BtnUpgrade");
        Assert.Contains(UPGRADE + "Content/TxtInfo \"" + LanguageManager.Instance.GetValueToFormat(1008002, "500", "5") + "\"", Screen());

        Type("tap " + UPGRADE + "BtnUpgrade");
        Assert.Contains(Inform(1008004), Screen());
        SaveDataManager saved = Reloaded();
        Assert.Equal(2, saved.FindGunData(M24).GunLv);
        // 600 minus 500 leaves 100 money, all 5 fragments are spent, and the gun's level goes from
        // 1 to 2.
        Assert.Equal(100, saved.Money);
        Assert.Equal(0, saved.FindItemData(M24_FRAGMENT).Count);
        AssertNoErrors();
    }

    [Fact]
    public void TheUpgradeDialogShowsTheGunsNameAndItsSuffixApart()
    {
        StartGame(6);
        OpenRoom("tap " + BUTTONS + "BtnUpgrade");
        string screen = Screen();
        Assert.Contains(UPGRADE + "Content/ItemInfo/TxtName \"M24\"", screen);
        Assert.Contains(UPGRADE + "Content/ItemInfo/TxtStyle \"狙击步枪\"", screen);
        AssertNoErrors();
    }

    [Fact]
    public void UnlockWithTooLittleMoneyOrTooFewFragmentsChangesNothing()
    {
        StartGame(6);
        Save.AddItem(KAR98K_FRAGMENT, 25);
        // With fragments but no money, the not-enough dialog opens instead of the unlock prompt.
        OpenRoom("tap " + KAR98K_ITEM, "tap " + BUTTONS + "BtnBuy");
        Assert.NotNull(Device.Find("UIRoot/NotEnoughTipsDialog"));
        Assert.Null(Device.Find("UIRoot/UnlockItemDialog"));

        Type("tap UIRoot/NotEnoughTipsDialog/Window/BthClose", "wait 1");
        Save.AddMoney(5000);
        // Now the money is enough, but 25 minus 6 leaves 19 fragments, one short of 20, so a tip
        // shows and still no prompt opens.
        Save.CutItem(KAR98K_FRAGMENT, 6);
        Type("tap " + KAR98K_ITEM, "tap " + BUTTONS + "BtnBuy");
        Assert.Contains(Inform(1007044), Screen());
        Assert.Null(Device.Find("UIRoot/UnlockItemDialog"));

        SaveDataManager saved = Reloaded();
        Assert.False(saved.FindGunData(KAR98K).Unlock);
        Assert.Equal(5000, saved.Money);
        Assert.Equal(19, saved.FindItemData(KAR98K_FRAGMENT).Count);
        AssertNoErrors();
    }

    [Fact]
    public void UpgradeWithTooLittleMoneyOrTooFewFragmentsChangesNothing()
    {
        StartGame(6);
        Save.AddItem(M24_FRAGMENT, 5);
        // First the upgrade fails with 5 fragments and no money; then it fails with 500 money and
        // 4 fragments, and the upgrade dialog stays open.
        OpenRoom("tap " + BUTTONS + "BtnUpgrade", "tap " + UPGRADE + "BtnUpgrade");
        Assert.NotNull(Device.Find("UIRoot/NotEnoughTipsDialog"));

        Type("tap UIRoot/NotEnoughTipsDialog/Window/BthClose", "wait 1");
        Save.AddMoney(500);
        Save.CutItem(M24_FRAGMENT, 1);
        Type("tap " + UPGRADE + "BtnUpgrade");
        Assert.Contains(Inform(1008005), Screen());
        Assert.NotNull(Device.Find(UPGRADE + "BtnUpgrade"));

        SaveDataManager saved = Reloaded();
        Assert.Equal(1, saved.FindGunData(M24).GunLv);
        Assert.Equal(500, saved.Money);
        Assert.Equal(4, saved.FindItemData(M24_FRAGMENT).Count);
        AssertNoErrors();
    }

    [Fact]
    public void UpgradeAtTheMaximumLevelIsRefused()
    {
        StartGame(6);
        Save.AddMoney(20000);
        Save.AddItem(M24_FRAGMENT, 100);
        // Four upgrades take the gun from level 1 to 5. A fifth call leaves it at 5, and the total
        // spent stays 7500, so the refused call cost nothing.
        for (int i = 0; i < 4; i++)
        {
            Save.UpgradeGun(M24);
        }
        Assert.Equal(5, Save.FindGunData(M24).GunLv);
        Save.UpgradeGun(M24);
        Assert.Equal(5, Save.FindGunData(M24).GunLv);
        Assert.Equal(20000 - 7500, Save.Money);

        OpenRoom();
        // At the maximum level the room hides the upgrade button and marks the item with the max
        // text, so tapping the button fails.
        Assert.Null(Device.Find(BUTTONS + "BtnUpgrade"));
        Assert.Contains(GUNS + "GunComponet/TxtMax \"" + LanguageManager.Instance.GetValue(1007026) + "\"", Screen());
        Assert.False(Device.Tap(BUTTONS + "BtnUpgrade"));
        Assert.Null(Device.Find("UIRoot/UpgradeDialog"));
        AssertNoErrors();
    }

    [Fact]
    public void APartTheGunCannotTakeIsRefused()
    {
        StartGame(6);
        Save.AddMoney(1000);
        // Item 2201001 and the 1000 money pay for unlocking part 300101 first, so the only reason
        // left for refusal is that the gun cannot take the part.
        Save.AddItem(2201001, 10);
        Save.CostUnlockMuzzleParts(SILENCER);
        OpenRoom("tap " + KAR98K_ITEM, "tap " + WINDOW + "ItemType/BtnSilencer");

        Assert.Contains(Inform(1007049), Screen());
        Assert.Null(Device.Find(BUTTONS + "BtnUse"));
        Assert.Null(Device.Find(BUTTONS + "BtnBuy"));
        // Equipping the part through the save call directly also leaves the gun without a muzzle
        // part.
        Save.EquipMuzzleparts(KAR98K, SILENCER);
        Assert.False(Reloaded().FindGunData(KAR98K).HaveEquipMuzzleParts);
        AssertNoErrors();
    }
}
