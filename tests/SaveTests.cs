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
        SaveDataManager.Instance.AddMoney(1234);
        SaveDataManager.Instance.CutEnergy(1);

        SaveDataManager.Instance.SetNull();
        Assert.Equal(1234, SaveDataManager.Instance.Money);
        Assert.Equal(4, SaveDataManager.Instance.Energy);

        NewWorld();
        StartGame(6f);
        string screen = Screen();
        Assert.Contains("UIRoot/MainMenuDialog/TopMenu/BtnMoney/TxtMoney \"1234\"", screen);
        Assert.Contains("UIRoot/MainMenuDialog/TopMenu/BtnEnergy/TxtEnergy \"4/5\"", screen);
        Assert.True(SaveDataManager.Instance.FindGunData(100301).Unlock);
        Assert.True(SaveDataManager.Instance.FindLevelData(1001).Unlock);
        Assert.False(SaveDataManager.Instance.FindLevelData(1002).Unlock);
        AssertNoErrors();
    }

    [Fact]
    public void AVersion0SaveIsMovedForwardToVersion10()
    {
        DataVersion0.SaveDataContent old = new DataVersion0.SaveDataContent();
        old.InitDataContent();
        old.BuildDataTime = new DateTime(2020, 1, 2);
        byte[] bytes = AesEncryptTools.AesEncrypt(DatFileTools.Object2Bytes(old), SaveDataManager.AES_KEY, SaveDataManager.AES_IV);
        DatFileTools.SaveToDat(SaveDataManager.PATH_DATA, bytes);
        PlayerPrefs.SetInt(SaveDataManager.SaveDataVersionKeyOfPlayerPrefs, 0);
        PlayerPrefs.Save();

        NewWorld();
        Assert.Equal(new DateTime(2020, 1, 2), SaveDataManager.Instance.FirstLoginTime);
        Assert.Equal(100301, SaveDataManager.Instance.Data.DefaultEquipGun);
        Assert.Equal(0, SaveDataManager.Instance.Money);
        Assert.Equal(10, PlayerPrefs.GetInt(SaveDataManager.SaveDataVersionKeyOfPlayerPrefs));

        // Written back as Version10: the next start reads it straight away.
        NewWorld();
        Assert.IsType<DataVersion10.SaveDataContent>(SaveDataManager.Instance.Data);
        Assert.Equal(new DateTime(2020, 1, 2), SaveDataManager.Instance.FirstLoginTime);
        Assert.Contains(Log, line => line.Contains("存档版本一致"));
    }

    [Fact]
    public void TheFileOnDiskIsEncryptedAndDecryptsToTheSave()
    {
        SaveDataManager.Instance.AddMoney(77);
        byte[] plain = DatFileTools.Object2Bytes(SaveDataManager.Instance.Data);
        byte[] onDisk = File.ReadAllBytes(SaveDataManager.PATH_DATA);

        Assert.NotEqual(plain, onDisk);
        Assert.DoesNotContain("DataVersion10", Encoding.ASCII.GetString(onDisk));
        byte[] decrypted = AesEncryptTools.AesDecrypt(onDisk, SaveDataManager.AES_KEY, SaveDataManager.AES_IV);
        Assert.Equal(plain, decrypted);
        DataVersion10.SaveDataContent read = (DataVersion10.SaveDataContent)DatFileTools.Bytes2Object(decrypted);
        Assert.Equal(77, read.ItemDatas[1001001].Count);
    }

    [Fact]
    public void LootBoxDrawsOneRowOfThatBoxByWeight()
    {
        UnityEngine.Random.InitState(1);
        const int draws = 4000;
        foreach (int boxId in new[] { 3001001, 3001002 })
        {
            List<LootBoxRewardContent> rows = ContentManager.Instance.DicLootBoxRewardContents.Values.Where(r => r.LootBoxId == boxId).ToList();
            Dictionary<int, int> times = new Dictionary<int, int>();
            for (int i = 0; i < draws; i++)
            {
                DropReward reward = Assert.Single(LootBoxDataManager.Instance.GetLootBoxRewards(boxId));
                LootBoxRewardContent row = Assert.Single(rows, r => r.ItemId == reward.ItemId);
                Assert.Contains(reward.Count, row.RandomCountList);
                times[row.Id] = times.GetValueOrDefault(row.Id) + 1;
            }
            float total = rows.Sum(r => r.Weight);
            foreach (LootBoxRewardContent row in rows)
            {
                Assert.InRange(times.GetValueOrDefault(row.Id) / (float)draws, row.Weight / total - 0.03f, row.Weight / total + 0.03f);
            }
        }
    }

    [Fact]
    public void RandomStoreGivesTheAskedCountDrawnByWeight()
    {
        UnityEngine.Random.InitState(1);
        Assert.Equal(4, RandomStoreManager.Instance.GetNewRandomStoreItemDatas(4).Count);

        const int draws = 4000;
        List<RandomStoreItemData> items = RandomStoreManager.Instance.GetNewRandomStoreItemDatas(draws);
        Assert.Equal(draws, items.Count);
        Dictionary<int, RandomStoreContent> rows = ContentManager.Instance.DicRandomStoreContents;
        float total = rows.Values.Sum(r => r.Weight);
        foreach (RandomStoreContent row in rows.Values)
        {
            float share = items.Count(d => d.ContentId == row.Id) / (float)draws;
            Assert.InRange(share, row.Weight / total - 0.03f, row.Weight / total + 0.03f);
        }
        Assert.All(items, d => Assert.False(d.Purchased));
    }
}
