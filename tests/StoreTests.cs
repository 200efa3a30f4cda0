/*
 * Drives the loot box, random store and recharge screens with scripted taps and waits, then checks
 * both the rendered screen text and the save data. Each test starts a game with StartGame(6),
 * seeds money or boxes through Save, and compares snapshots from Items taken before and after an
 * action to pin down exactly what changed. Screen paths are built from the shared prefixes below.
 * Each test ends with AssertNoErrors once its flow is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Loot boxes, the random store, the recharge dialog and the not-enough dialog, played from the
/// main menu; the save gets money and boxes through SaveDataManager's own calls.
/// </summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Path segments such as "BthPagingR", "BthClose" and "GetPartsComponet" must match the UI
    /// hierarchy exactly as spelled.
    /// </summary>
    private const string BOX = "UIRoot/LootBoxDialog/Window/Content/";
    private const string STORE = "UIRoot/RandomStoreDialog/";
    private const string CARDS = STORE + "Window/Content/Content/StoreCardItemList/";
    /// <summary>
    /// The paid refresh button: with 200 or more money it asks for confirmation, and with less it
    /// opens the not-enough dialog instead.
    /// </summary>
    private const string PAY = STORE + "Window/Content/Tips/BtnList/BtnPay";
    private const string RECHARGE = "UIRoot/RechargeDialog/Window/Content/";
    private const int SUPERIOR_BOX = SpecialItemId.SuperiorLootBox;

    /// <summary>
    /// Snapshot of item id to count. ToDictionary throws if two ItemDatas share an ItemId. Money is
    /// stored as an item too, keyed by SpecialItemId.Money, so the snapshot covers it.
    /// </summary>
    private static Dictionary<int, int> Items()
    {
        return Save.Data.ItemDatas.Values.ToDictionary(d => d.ItemId, d => d.Count);
    }

    [Fact]
    public void OpeningAnOwnedBoxAddsItsRewardsAndTakesTheBox()
    {
        StartGame(6);
        Save.AddItem(SUPERIOR_BOX, 1);
        Dictionary<int, int> before = Items();
        // One page to the right reaches the superior box page, which must show the single box just
        // added.
        Type("tap " + MENU + "BtnLootBoxes", "wait 1", "tap " + BOX + "BthPagingR");
        Assert.Contains(BOX + "Content/TxtNumber \"1\"", Screen());

        Type("tap " + BOX + "Content/BtnOpen", "wait 3");
        Dictionary<int, int> after = Items();
        Assert.Equal(0, after[SUPERIOR_BOX]);
        // Exactly one item other than the box must change. before[p.Key] throws if the reward
        // lands on an item id that was not already in the save.
        KeyValuePair<int, int> gain = Assert.Single(after, p => p.Key != SUPERIOR_BOX && p.Value != before[p.Key]);
        // For example, a count going from 3 to 5 gives 2, which must appear in RandomCountList of
        // some reward row for this box.
        int count = gain.Value - before[gain.Key];
        Assert.Contains(ContentManager.Instance.DicLootBoxRewardContents.Values,
            r => r.LootBoxId == SUPERIOR_BOX && r.ItemId == gain.Key && r.RandomCountList.Contains(count));
        string screen = Screen();
        Assert.Contains("UIRoot/GetPartsDialog/Content/GetPartsComponet/", screen);
        Assert.Contains("/TxtParts \"x" + count + "\"", screen);

        Type("tap UIRoot/GetPartsDialog/BtnNext", "wait 1");
        // BtnNext closes the parts dialog, and the box page then shows the box count dropped to 0.
        Assert.Null(Device.Find("UIRoot/GetPartsDialog"));
        Assert.Contains(BOX + "Content/TxtNumber \"0\"", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void OpeningWithNoBoxOwnedChangesNothing()
    {
        StartGame(6);
        Dictionary<int, int> before = Items();
        Type("tap " + MENU + "BtnLootBoxes", "wait 1", "tap " + BOX + "Content/BtnOpen", "wait 0.5");

        // Tapping open with no box shows the tip and no parts dialog, and the whole item snapshot,
        // money included, stays equal.
        Assert.Contains(Inform(1002006), Screen());
        Assert.Null(Device.Find("UIRoot/GetPartsDialog"));
        Assert.Equal(before, Items());
        AssertNoErrors();
    }

    [Fact]
    public void BuyingACardCutsItsPriceAndAddsItsItemsOnce()
    {
        StartGame(6);
        Save.AddMoney(1000);
        Type("tap " + MENU + "BtnStore", "wait 1");
        // The first stock entry is the one shown by the first StoreCardItem. Its content row gives
        // the price and the item and count granted.
        RandomStoreItemData data = Save.Data.RandomStoreItemDatas[0];
        RandomStoreContent content = ContentManager.Instance.DicRandomStoreContents[data.ContentId];
        int owned = Save.FindItemData(content.ItemId).Count;

        Type("tap " + CARDS + "StoreCardItem/Content/BtnStore", "wait 1");
        // Tapping a card only opens the confirmation dialog; money is unchanged until BtnBuy.
        Assert.Equal(1000, Save.Money);
        Assert.Contains("TxtInfo \"" + LanguageManager.Instance.GetValueToFormat(1014006, content.CostMoney.ToString()), Screen());
        Type("tap UIRoot/BuyItemCheckDialog/Window/BtnBuy", "wait 1");

        // With a CostMoney of 300, money goes from 1000 to 700, and the item grows by
        // content.Count exactly once.
        Assert.Equal(1000 - content.CostMoney, Save.Money);
        Assert.Equal(owned + content.Count, Save.FindItemData(content.ItemId).Count);
        Assert.True(data.Purchased);
        string screen = Screen();
        Assert.Null(Device.Find("UIRoot/BuyItemCheckDialog"));
        Assert.Contains(CARDS + "StoreCardItem/Content/StatePurchased", screen);
        Assert.Contains(Inform(1011015), screen);
        AssertNoErrors();
    }

    [Fact]
    public void ASecondBuyOfTheSameCardIsRefused()
    {
        StartGame(6);
        Save.AddMoney(2000);
        Type("tap " + MENU + "BtnStore", "wait 1",
            "tap " + CARDS + "StoreCardItem[2]/Content/BtnStore", "wait 1",
            "tap UIRoot/BuyItemCheckDialog/Window/BtnBuy", "wait 1");
        int money = Save.Money;
        Dictionary<int, int> items = Items();
        // Money below 2000 proves the first purchase went through before the second tap.
        Assert.True(money < 2000);

        // A purchased card opens no confirmation dialog and grants nothing.
        Type("tap " + CARDS + "StoreCardItem[2]/Content/BtnStore", "wait 1");
        Assert.Null(Device.Find("UIRoot/BuyItemCheckDialog"));
        Assert.Equal(items, Items());

        // After NewWorld and a second StartGame, the card must still show as purchased and the
        // money must match, so the purchase survives a restart.
        NewWorld();
        StartGame(6);
        Type("tap " + MENU + "BtnStore", "wait 1");
        Assert.Null(Device.Find(CARDS + "StoreCardItem[2]/Content/BtnStore"));
        Assert.NotNull(Device.Find(CARDS + "StoreCardItem[2]/Content/StatePurchased"));
        Assert.Equal(money, Save.Money);
        AssertNoErrors();
    }

    [Fact]
    public void PaidRefreshUnder200ChangesNothingAndOffersTheRecharge()
    {
        StartGame(6);
        // 199 is one below the 200 refresh price.
        Save.AddMoney(199);
        Type("tap " + MENU + "BtnStore", "wait 1");
        List<RandomStoreItemData> stock = Save.Data.RandomStoreItemDatas;
        DateTime refreshed = Save.Data.RandomStoreLastRefreshTime;

        Type("tap " + PAY, "wait 1");
        Assert.Null(Device.Find("UIRoot/MakeSureDialog"));
        Assert.Contains("UIRoot/NotEnoughTipsDialog/Window/Content/TxtInfo1 \"" + LanguageManager.Instance.GetValueToFormat(1015002, SpecialItemId.MoneyName) + "\"", Screen());
        Assert.Null(Device.Find("UIRoot/NotEnoughTipsDialog/Window/GridLayout/BtnVideo"));
        Assert.Equal(199, Save.Money);
        // Same checks list identity: the stock list is not replaced, and the refresh time stays
        // put.
        Assert.Same(stock, Save.Data.RandomStoreItemDatas);
        Assert.Equal(refreshed, Save.Data.RandomStoreLastRefreshTime);

        // The recharge button closes the tips dialog and opens the recharge dialog, whose money
        // row shows PrepareTips.
        Type("tap UIRoot/NotEnoughTipsDialog/Window/GridLayout/BtnRecharge", "wait 1");
        Assert.Null(Device.Find("UIRoot/NotEnoughTipsDialog"));
        Assert.NotNull(Device.Find(RECHARGE + "MoneyRecharge/RechargeItemList/MoneyVideoGetItem/PrepareTips"));
        AssertNoErrors();
    }

    [Fact]
    public void PaidRefreshCuts200DrawsNewCardsAndClosesAnOpenPurchase()
    {
        StartGame(6);
        Save.AddMoney(1000);
        // A card's buy confirmation is left open so the refresh must close it.
        Type("tap " + MENU + "BtnStore", "wait 1", "tap " + CARDS + "StoreCardItem/Content/BtnStore", "wait 1");
        List<RandomStoreItemData> stock = Save.Data.RandomStoreItemDatas;
        Dictionary<int, int> items = Items();

        Type("tap " + PAY, "wait 1");
        Assert.Contains("UIRoot/MakeSureDialog/Window/Content/TxtInfo \"" + LanguageManager.Instance.GetValueToFormat(1017006, "200") + "\"", Screen());
        Type("tap UIRoot/MakeSureDialog/Window/BtnOk", "wait 1");

        // 1000 − 200 = 800. The stock list is a new instance with four unpurchased cards.
        Assert.Equal(800, Save.Money);
        Assert.NotSame(stock, Save.Data.RandomStoreItemDatas);
        Assert.Equal(4, Save.Data.RandomStoreItemDatas.Count(d => !d.Purchased));
        Assert.Null(Device.Find("UIRoot/BuyItemCheckDialog"));
        Assert.Null(Device.Find("UIRoot/MakeSureDialog"));
        Assert.Contains(Inform(1014008), Screen());
        // Only money may differ, so setting it to 800 in the old snapshot must make it equal the
        // current one; the refresh grants no items.
        items[SpecialItemId.Money] = 800;
        Assert.Equal(items, Items());
        AssertNoErrors();
    }

    [Fact]
    public void StockIsRefreshedOnlyAfterEightHours()
    {
        StartGame(6);
        // Opening and closing the store once creates a stock to compare against.
        Type("tap " + MENU + "BtnStore", "wait 1", "tap " + STORE + "TopMenu/BtnBack", "wait 1");
        List<RandomStoreItemData> stock = Save.Data.RandomStoreItemDatas;

        // 28800 s is the eight hours. Set 30 s short, reopening keeps the stock, and the countdown
        // reads 0:0:30 or 0:0:29 depending on elapsed time.
        Save.Data.RandomStoreLastRefreshTime = DateTime.Now.AddSeconds(-28800 + 30);
        Type("tap " + MENU + "BtnStore", "wait 1");
        Assert.Same(stock, Save.Data.RandomStoreItemDatas);
        Assert.Matches("TxtTime/TxtValue \"0:0:(29|30)\"", Screen());

        // Exactly eight hours elapsed while the store is open: within 0.1 s the stock is redrawn
        // and the refresh time is reset to about now.
        Save.Data.RandomStoreLastRefreshTime = DateTime.Now.AddSeconds(-28800);
        Type("wait 0.1");
        Assert.NotSame(stock, Save.Data.RandomStoreItemDatas);
        Assert.InRange((DateTime.Now - Save.Data.RandomStoreLastRefreshTime).TotalSeconds, 0, 2);
        stock = Save.Data.RandomStoreItemDatas;

        Type("tap " + STORE + "TopMenu/BtnBack", "wait 1");
        // Two seconds past the limit while closed, reopening refreshes, and the countdown restarts
        // near 8:0:0.
        Save.Data.RandomStoreLastRefreshTime = DateTime.Now.AddSeconds(-28802);
        Type("tap " + MENU + "BtnStore", "wait 1");
        Assert.NotSame(stock, Save.Data.RandomStoreItemDatas);
        Assert.Matches("TxtTime/TxtValue \"(8:0:0|7:59:5\\d)\"", Screen());
        AssertNoErrors();
    }

    [Fact]
    public void RechargeWithNoVideoReadyShowsTheNotesAndGrantsNothing()
    {
        StartGame(6);
        // Energy is cut by one before opening the recharge dialog from the top menu's energy
        // button.
        Save.CutEnergy(1);
        Type("tap " + MENU + "TopMenu/BtnEnergy", "wait 1");

        string screen = Screen();
        Assert.Contains(RECHARGE + "TxtInfo \"" + LanguageManager.Instance.GetValue(1016003) + "\"", screen);
        Assert.Contains(RECHARGE + "MoneyRecharge/RechargeItemList/MoneyVideoGetItem/PrepareTips", screen);
        Assert.Contains(RECHARGE + "EnergyRecharge/RechargeItemList/EnergyVideoGetItem/PrepareTips", screen);
        // With no video ready, neither row offers BtnVideo; only the notes are shown.
        Assert.Null(Device.Find(RECHARGE + "MoneyRecharge/RechargeItemList/MoneyVideoGetItem/BtnVideo"));
        Assert.Null(Device.Find(RECHARGE + "EnergyRecharge/RechargeItemList/EnergyVideoGetItem/BtnVideo"));

        Type("tap UIRoot/RechargeDialog/Window/BthClose", "wait 1");
        Assert.Null(Device.Find("UIRoot/RechargeDialog"));
        // After closing, money is still 0 and energy is 4, so the dialog granted nothing.
        Assert.Equal(0, Save.Money);
        Assert.Equal(4, Save.Energy);
        AssertNoErrors();
    }
}
