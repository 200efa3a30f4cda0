/*
 * Checks the encrypted save file: its creation on first start, reading it back after SetNull or
 * NewWorld, upgrading an old version and reading a newer one. WriteSave stores a save content
 * object of a chosen version the way the game does: serialized, encrypted with the manager's AES
 * key and IV, and with the version number kept in PlayerPrefs. The last two tests seed Unity's
 * random generator and compare how often loot box and random store rows are drawn with each row's
 * weight share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void FirstStartCreatesTheSaveAndTheNextStartReadsItBack()
    {
        StartGame(6f);
        Assert.True(File.Exists(SaveDataManager.PATH_DATA));
        Save.AddMoney(1234);
        Save.CutEnergy(1);

        // Dropping the cached instance makes the next read load the file, so the money and energy
        // changes must already have been written.
        Save.SetNull();
        Assert.Equal(1234, Save.Money);
        Assert.Equal(4, Save.Energy);

        NewWorld();
        StartGame(6f);
        string screen = Screen();
        Assert.Contains(MENU + "TopMenu/BtnMoney/TxtMoney \"1234\"", screen);
        Assert.Contains(MENU + "TopMenu/BtnEnergy/TxtEnergy \"4/5\"", screen);
        Assert.True(Save.FindGunData(100301).Unlock);
        Assert.True(Save.FindLevelData(1001).Unlock);
        // A fresh save owns only the default gun and level 1001.
        Assert.False(Save.FindLevelData(1002).Unlock);
        AssertNoErrors();
    }

    private static void WriteSave(DataVersion0.SaveDataContent data, SaveDataVersion version)
    {
        // The content is initialized and given a fixed build time so the test can check that this
        // time survives migration as FirstLoginTime.
        data.InitDataContent();
        data.BuildDataTime = new DateTime(2020, 1, 2);
        byte[] bytes = AesEncryptTools.AesEncrypt(DatFileTools.Object2Bytes(data), SaveDataManager.AES_KEY, SaveDataManager.AES_IV);
        DatFileTools.SaveToDat(SaveDataManager.PATH_DATA, bytes);
        // The version stored in PlayerPrefs, not the file itself, tells the loader which content
        // type to read.
        PlayerPrefs.SetInt(SaveDataManager.SaveDataVersionKeyOfPlayerPrefs, (int)version);
        PlayerPrefs.Save();
    }

    [Fact]
    public void AVersion0SaveIsMovedForwardToVersion10()
    {
        WriteSave(new DataVersion0.SaveDataContent(), SaveDataVersion.Version0);

        NewWorld();
        Assert.Equal(new DateTime(2020, 1, 2), Save.FirstLoginTime);
        Assert.Equal(100301, Save.Data.DefaultEquipGun);
        Assert.Equal(0, Save.Money);
        // After migration the stored version number is 10.
        Assert.Equal(10, PlayerPrefs.GetInt(SaveDataManager.SaveDataVersionKeyOfPlayerPrefs));

        // Written back as Version10: the next start reads it straight away.
        NewWorld();
        Assert.IsType<DataVersion10.SaveDataContent>(Save.Data);
        Assert.Equal(new DateTime(2020, 1, 2), Save.FirstLoginTime);
        // On the second start the versions match, which the loader logs, and the file is read
        // without migrating.
        Assert.Contains(Log, line => line.Contains("存档版本一致"));
    }

    [Fact]
    public void ASaveNewerThanVersion10IsReadAsItIs()
    {
        WriteSave(new DataVersion13.SaveDataContent(), SaveDataVersion.Version13);

        NewWorld();
        Assert.IsType<DataVersion13.SaveDataContent>(Save.Data);
        Assert.Equal(new DateTime(2020, 1, 2), Save.FirstLoginTime);
        // A version 13 save keeps its content type, yet the stored version number is set to 10.
        Assert.Equal(10, PlayerPrefs.GetInt(SaveDataManager.SaveDataVersionKeyOfPlayerPrefs));
    }

    [Fact]
    public void TheFileOnDiskIsEncryptedAndDecryptsToTheSave()
    {
        Save.AddMoney(77);
        byte[] plain = DatFileTools.Object2Bytes(Save.Data);
        byte[] onDisk = File.ReadAllBytes(SaveDataManager.PATH_DATA);

        // The file's bytes differ from the serialized save and contain no readable type name, but
        // decrypting them with the same key and IV gives back the exact serialized bytes.
        Assert.NotEqual(plain, onDisk);
        Assert.DoesNotContain("DataVersion10", Encoding.ASCII.GetString(onDisk));
        Assert.Equal(plain, AesEncryptTools.AesDecrypt(onDisk, SaveDataManager.AES_KEY, SaveDataManager.AES_IV));
    }

    [Fact]
    public void LootBoxDrawsOneRowOfThatBoxByWeight()
    {
        // The fixed seed makes the 4000 draws repeatable.
        UnityEngine.Random.InitState(1);
        const int draws = 4000;
        List<LootBoxRewardContent> rows = ContentManager.Instance.DicLootBoxRewardContents.Values.Where(r => r.LootBoxId == 3001001).ToList();
        Dictionary<int, int> times = new Dictionary<int, int>();
        for (int i = 0; i < draws; i++)
        {
            // Each draw gives exactly one reward, which matches exactly one row of box 3001001 by
            // item id and has a count taken from that row's list.
            DropReward reward = Assert.Single(LootBoxDataManager.Instance.GetLootBoxRewards(3001001));
            LootBoxRewardContent row = Assert.Single(rows, r => r.ItemId == reward.ItemId);
            Assert.Contains(reward.Count, row.RandomCountList);
            times[row.Id] = times.GetValueOrDefault(row.Id) + 1;
        }
        float total = rows.Sum(r => r.Weight);
        foreach (LootBoxRewardContent row in rows)
        {
            // Each row's observed share must be within 0.03 of its weight divided by the total;
            // for example, a weight of 30 out of 100 allows 0.27 to 0.33.
            Assert.InRange(times.GetValueOrDefault(row.Id) / (float)draws, row.Weight / total - 0.03f, row.Weight / total + 0.03f);
        }
    }

    [Fact]
    public void RandomStoreGivesTheAskedCountDrawnByWeight()
    {
        UnityEngine.Random.InitState(1);
        const int draws = 4000;
        // Asking for 4000 items must return exactly 4000; each content row's share is then checked
        // against its weight in the same way.
        List<RandomStoreItemData> items = RandomStoreManager.Instance.GetNewRandomStoreItemDatas(draws);
        Assert.Equal(draws, items.Count);
        Dictionary<int, RandomStoreContent> rows = ContentManager.Instance.DicRandomStoreContents;
        float total = rows.Values.Sum(r => r.Weight);
        foreach (RandomStoreContent row in rows.Values)
        {
            float share = items.Count(d => d.ContentId == row.Id) / (float)draws;
            Assert.InRange(share, row.Weight / total - 0.03f, row.Weight / total + 0.03f);
        }
    }
}
