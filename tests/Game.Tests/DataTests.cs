using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

// The player's data in SQLite (SQLiteWrap stand-in), the Easy Save hash and the zipped master data (lzip, JsonNode).
public class DataTests : DataFolderTest
{
    internal static GRDataManager NewDataManager()
    {
        var go = new GameObject("GRDataManager");
        go.AddComponent<GRDataManagerModel>();
        go.AddComponent<GRParseManager>();
        go.AddComponent<BaseDAO>();
        var manager = go.AddComponent<GRDataManager>();
        Assert.True(manager.InitPlayerDAO());
        return manager;
    }

    // InitPlayerDAO creates and seeds the player tables; an entity written with UpdateDataByEntity is read back, also after a restart.
    [Fact]
    public void PlayerDAO_SavesEntityThatDataManagerReadsBack()
    {
        NewDataManager();
        var player = GD.M.PlayerEntity.Value;
        Assert.Equal(1, player.Id);
        Assert.Equal(1, player.Rank);
        Assert.Equal(-1, player.LoginDays);
        Assert.Equal(GD.M.PlayerHashEntity.Hash, ES2.Load<string>("tmp?tag=h"));

        player.Rank = 12;
        player.EventName = "O'Neil";
        player.BgmVolume = 0.25f;
        Assert.Equal(0, GD.I.PlayerDAO.UpdateDataByEntity(1, player));
        Assert.Equal(1, GD.I.PlayerDAO.UpdateDataByEntity(2, player));

        PlayerEntity reread = null;
        GD.I.GetEntityData("1", ref reread, PlayerEntity.TableName);
        Assert.Equal(12, reread.Rank);
        Assert.Equal("O'Neil", reread.EventName);
        Assert.Equal(0.25f, reread.BgmVolume);

        EngineLoop.Reset();
        NewDataManager();
        Assert.Equal(12, GD.M.PlayerEntity.Value.Rank);
        Assert.Equal(1, GD.I.PlayerDAO.CountAllData());
    }

    // A master file (zip, first entry's chars XOR 49) becomes table rows: row 0 names the columns, row 1 types them, the rest are data.
    [Fact]
    public void ParseManager_TurnsZippedMasterIntoRows()
    {
        var manager = NewDataManager();
        var json = "{\"gameMaster\":{\"word\":["
            + "{\"a\":\"id\",\"b\":\"keyword\",\"c\":\"text\"},"
            + "{\"a\":\"INTEGER PRIMARY KEY\",\"b\":\"TEXT\",\"c\":\"TEXT\"},"
            + "{\"a\":1,\"b\":\"hello\",\"c\":\"Hello\"},"
            + "{\"a\":2,\"b\":\"bye\",\"c\":\"Bye\"}],\"none\":[]}}";
        var zipPath = Path.Combine(DataPath, "game.zip");
        Directory.CreateDirectory(DataPath);
        using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
        using (var stream = archive.CreateEntry("game.json").Open())
        {
            var xored = new StringBuilder();
            foreach (var c in json) xored.Append((char)(c ^ 49));
            var bytes = Encoding.UTF8.GetBytes(xored.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
        var www = new WWW("file://" + zipPath);
        Assert.True(EngineLoop.RunUntil(() => www.isDone, 5f));
        var text = manager.GRParseManager.GetUnzipData(www);
        Assert.Equal(json, text);

        GRDataManagerModel.DownloadTypes? parsed = null;
        manager.GRParseManager.StartCoroutine(manager.GRParseManager.StartParseData(GRDataManagerModel.DownloadTypes.Game, text, type => parsed = type));
        Assert.True(EngineLoop.RunUntil(() => parsed != null, 10f));

        var words = new List<WordEntity>();
        GD.I.GetAllEntityDataList(ref words, WordEntity.TableName);
        Assert.Equal(2, words.Count);
        Assert.Equal(2, words[1].Id);
        Assert.Equal("bye", words[1].Keyword);
        Assert.Equal("Bye", words[1].Text);
        Assert.Equal(0, GD.I.GetBaseDAO("none").CountAllData());
    }
}
