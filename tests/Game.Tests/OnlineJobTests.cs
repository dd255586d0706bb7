// The online jobs on the booted game: an event in its date window with its stages and rewards, the
// event ranking through RankAPIClient, data transfer to a second device, and the settings popup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStub;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineJobTests : BootedGameTest
{
    // Sets the game clock as the debug menu does; disposing sets it back.
    sealed class Clock : IDisposable
    {
        readonly long shift;
        public Clock(DateTime at) { shift = GRTimeUtil.GetUnixTime(at) - GRTimeUtil.GetNow(); GRTimeUtil.AddDiffTimeFromServer(shift); }
        public void Dispose() => GRTimeUtil.AddDiffTimeFromServer(-shift);
    }

    static T Await<T>(Action<Action<T>> call) where T : class
    {
        T result = null;
        call(r => result = r);
        Assert.True(EngineLoop.RunUntil(() => result != null, 30));
        return result;
    }

    [Fact]
    public void EventOpensOnlyInItsDateWindowWithItsStagesAndRewards()
    {
        using (new Clock(new DateTime(2039, 12, 15)))
        {
            Assert.Equal(EventState.Close, SVC.Event.GetEventState());
            Assert.Null(SVC.Event.GetNowEventInfo());
            Assert.Single(SVC.EventPrepare.GetPrepareEventList());
        }
        using (new Clock(new DateTime(2040, 2, 1)))
            Assert.False(SVC.Event.IsInEvent());
        using (new Clock(new DateTime(2040, 1, 15)))
        {
            Assert.Equal(EventState.Open, SVC.Event.GetEventState());
            Assert.True(SVC.Event.IsInEvent());
            Assert.Empty(SVC.EventPrepare.GetPrepareEventList());
            var entity = SVC.Event.GetMiniEventList().Single();
            // The quest tab's event cell leads to the stage select screen of the event's area.
            SVC.Stage.StageTypeValue = StageType.Event;
            var stage = SVC.Stage.GetSameAreaStageList(entity.AreaId).Single();
            Assert.Equal(StageState.New, stage.State);
            Assert.Equal("Event Stage 1", SVC.Stage.GetStage(stage.PlayerStageId).Name);
            var reward = SVC.Event.GetEventRewardList(entity.Id).Single();
            Assert.Equal((1, 10), (reward.RankStart, reward.RankEnd));
        }
    }

    [Fact]
    public void ScoresSentAreRankedByTheServer()
    {
        using (new Clock(new DateTime(2040, 1, 15)))
        {
            // The player's row of the event (the game reads it at event id - 1; nothing in the game adds one).
            GD.M.PlayerEventList.Add(new PlayerEventEntity { Id = 1, GrainerToken = "0" });
            int eventId = SVC.Event.GetNowEventInfo().Id;
            Await<string>(done => SVC.Event.RegisterRanking(() => SVC.Event.SendRankingScore(300, () => done("sent"))));
            GD.M.PlayerEventList[0].Score = 300;
            // Another player sends a higher score through the same client (its token lands in the same slot).
            Await<string>(done => CLI.Rank.RegisterRanking(eventId, "rival", "Rival",
                () => CLI.Rank.SendScore(eventId, "rival", SVC.Event.GetGrainerToken(), 500, () => done("sent"))));

            var list = Await<List<RankingDTO>>(SVC.Event.GetRankingListSelf);
            Assert.Equal(new[] { (1, "Rival", 500, false), (2, GD.M.PlayerEntity.Value.EventName, 300, true) },
                list.Select(r => (r.Rank, r.Name, r.Score, r.IsSelf)));
        }
    }

    [Fact]
    public void SecondDeviceGetsTheFirstPlayersDataWithTheMigrationId()
    {
        // Both devices reach the one S3 (the AWS stand-in's folder) and the one game server.
        Environment.SetEnvironmentVariable("AWS_S3_PATH", Path.Combine(DataPath, "s3"));
        string serverState = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "server");
        string secondDevice = DataPath + "-second";
        try
        {
            var dmm = DataMigrationManager.Instance;
            Assert.Equal(MigrationResult.Success, Await<object>(done => dmm.GenerateMigrationID(r => done(r))));
            string usid = GD.M.PlayerAccountEntity.Value.Usid, password = DataMigrationData.MigrationID;
            string eventUserId = GD.M.PlayerEntity.Value.EventUserId;

            Player.Quit();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", secondDevice);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Start(serverState));
            Player.Boot();
            Assert.True(ReachTitle());
            Assert.NotEqual(eventUserId, GD.M.PlayerEntity.Value.EventUserId);

            dmm = DataMigrationManager.Instance;
            Assert.Equal(MigrationResult.Success, Await<object>(done => dmm.ValidateForMigrate(usid, password, r => done(r))));
            Assert.Equal(MigrationResult.Success, Await<object>(done => dmm.Migrate(usid, password, r => done(r))));
            GD.I.Reboot();
            Assert.True(ReachTitle());
            Assert.Equal(eventUserId, GD.M.PlayerEntity.Value.EventUserId);
        }
        finally
        {
            Player.Quit();
            GameServer.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Environment.SetEnvironmentVariable("AWS_S3_PATH", null);
            EngineLoop.Reset();
            if (Directory.Exists(secondDevice)) Directory.Delete(secondDevice, true);
        }
    }

    [Fact]
    public void VolumesSetOnTheSettingsPopupAreKeptAfterARestart()
    {
        // As SettingButton opens it.
        var popup = Object.Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Setting)));
        EngineLoop.Step();
        Slider Slider(string name) => popup.GetComponentsInChildren<Slider>().Single(s => s.name == name);
        Assert.True(Player.Set("Slider_BGM", "0.25"));
        Assert.True(Player.Set("Slider_SE", "0.75"));
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Player.Tap("Button_Close"));
        EngineLoop.RunSeconds(2);

        Player.Quit();
        EngineLoop.Reset();
        Player.Boot();
        Assert.True(ReachTitle());
        Assert.Equal((0.25f, 0.75f), (GRAudioManager.Instance.BgmVolume, GRAudioManager.Instance.SeVolume));
        popup = Object.Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Setting)));
        EngineLoop.Step();
        Assert.Equal((0.25f, 0.75f), (Slider("Slider_BGM").value, Slider("Slider_SE").value));
    }
}
