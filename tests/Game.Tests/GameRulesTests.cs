using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's own helpers: GRUtil's unlock window, the entity observers saved by PlayerDAO, the stage layout JSON.
public class GameRulesTests : DataFolderTest
{
    static string Date(DateTime time) { return time.ToString(GRTimeUtil.DateFormat); }

    // A record is open between its start and end dates (server time) and from its minimum app version on.
    [Fact]
    public void IsUnlock_OpenWithinWindowClosedOutside()
    {
        var now = GRTimeUtil.GetDateTime(GRTimeUtil.GetNow());
        var open = new GachaEntity { StartDate = Date(now.AddDays(-1)), EndDate = Date(now.AddDays(1)), VersionAndroid = "0.0.0" };
        var ended = new GachaEntity { StartDate = "null", EndDate = Date(now.AddMinutes(-1)), VersionAndroid = "0.0.0" };
        var notYet = new GachaEntity { StartDate = Date(now.AddHours(1)), EndDate = "null", VersionAndroid = "0.0.0" };
        Assert.True(GRUtil.IsUnlock(open, now));
        Assert.False(GRUtil.IsUnlock(ended, now));
        Assert.False(GRUtil.IsUnlock(notYet, now));

        Assert.True(GRUtil.IsUnlockTargetAppVer("1.2.9", "1.2.10"));
        Assert.False(GRUtil.IsUnlockTargetAppVer("1.10.0", "1.9.9"));
        Assert.True(GRUtil.IsUnlockTargetAppVer("1.2", "1.2.0"));
        Assert.True(GRUtil.IsUnlockTargetAppVer("null", "1.0.0"));
    }

    // The day changes at 6:00: the next change is later today or tomorrow, never more than a day ahead.
    [Fact]
    public void GetNextDate_IsTheNextSixOClock()
    {
        long now = GRTimeUtil.GetNow();
        long next = GRUtil.GetNextDate();
        Assert.InRange(next - now, 1, 24 * 60 * 60);
        Assert.Equal(6, GRTimeUtil.GetDateTime(next).Hour);
        Assert.Equal(0, GRTimeUtil.GetDateTime(next).Minute);
    }

    // An untouched list is not written; a deleted ball is saved as deleted: it is not read back, but its index stays used.
    [Fact]
    public void EntityCollectionObserver_ChangeSavedByPlayerDaoAndReadBack()
    {
        var go = new GameObject("GRDataManager");
        go.AddComponent<GRDataManagerModel>();
        go.AddComponent<GRParseManager>();
        go.AddComponent<BaseDAO>();
        Assert.True(go.AddComponent<GRDataManager>().InitPlayerDAO());

        var balls = new EntityCollectionObserver<PlayerBallEntity>();
        GD.I.GetAllPlayerEntityDataList(ref balls, PlayerBallEntity.TableName);
        Assert.False(balls.AccessedAfterSave);
        int start = balls.CurrentMaxIndex;

        balls.Add(new PlayerBallEntity { Id = balls.CurrentMaxIndex + 1, BallId = 7, Level = 3 });
        balls.Add(new PlayerBallEntity { Id = balls.CurrentMaxIndex + 1, BallId = 8, Level = 1 });
        Assert.Equal(start + 2, balls.CurrentMaxIndex);
        GD.I.PlayerBallDAO.UpdateDataByPlayerEntityList(balls);

        balls.Delete(b => b.BallId == 7);
        GD.I.PlayerBallDAO.UpdateDataByPlayerEntityList(balls);

        var reread = new EntityCollectionObserver<PlayerBallEntity>();
        GD.I.GetAllPlayerEntityDataList(ref reread, PlayerBallEntity.TableName);
        var ball = Assert.Single(reread, b => b.Id > start);
        Assert.Equal(8, ball.BallId);
        Assert.Equal(start + 2, reread.CurrentMaxIndex);

        // A home character has no deleted column: the list is rewritten whole (Drop), so a deleted one is gone.
        var charas = new EntityCollectionObserver<PlayerHomeCharaEntity>();
        charas.Add(new PlayerHomeCharaEntity { Id = 1, AreaNum = 1 });
        charas.Add(new PlayerHomeCharaEntity { Id = 2, AreaNum = 2 });
        charas.Delete(c => c.AreaNum == 1);
        GD.I.PlayerHomeCharaDAO.UpdateDataByPlayerEntityList(charas, true);
        var charasRead = new EntityCollectionObserver<PlayerHomeCharaEntity>();
        GD.I.GetAllPlayerEntityDataList(ref charasRead, PlayerHomeCharaEntity.TableName);
        Assert.Equal(new[] { 2 }, charasRead.Select(c => c.AreaNum).ToArray());
    }

    // The area file holds stages of waves; each object gives an id and position/rotation/scale.
    [Fact]
    public void JsonToObjectUtil_TurnsStageLayoutIntoWaves()
    {
        const string obj = "{\"id\":ID,\"position\":{\"x\":X,\"y\":-3.5,\"z\":0},\"rotation\":{\"x\":0,\"y\":0,\"z\":90},\"scale\":{\"x\":1,\"y\":1,\"z\":1}}";
        string area = "{\"stage\":[{\"wave\":[]},{\"wave\":[{\"balls\":[" + obj.Replace("ID", "1").Replace("X", "-1") + "],\"enemies\":[],\"gimmicks\":[]},"
            + "{\"balls\":[],\"enemies\":[" + obj.Replace("ID", "5").Replace("X", "0.5") + "," + obj.Replace("ID", "6").Replace("X", "2") + "],\"gimmicks\":[]}]}]}";

        var stage = JsonToObjectUtil.GetStage(JsonNode.Parse(area), 2);
        Assert.Equal(2, stage["wave"].Count);

        var enemies = JsonToObjectUtil.GetJsonObjects(JsonToObjectUtil.GetWave(stage, 2), "enemies");
        var vos = enemies.Select(JsonToObjectUtil.JsonToObjectVO).ToList();
        Assert.Equal(new[] { 5, 6 }, vos.Select(v => v.Id).ToArray());
        Assert.Equal(new Vector3(0.5f, -3.5f, 0f), vos[0].Position);
        Assert.Equal(90f, vos[1].Rotation.z);
        Assert.Equal(Vector3.one, vos[1].Scale);

        var ball = JsonToObjectUtil.JsonToObjectVO(JsonToObjectUtil.GetJsonObjects(JsonToObjectUtil.GetWave(stage, 1), "balls")[0]);
        Assert.Equal(-1f, ball.Position.x);
    }
}
