// The online jobs on the booted game: an event in its date window with its stages and rewards, the
// event ranking through RankAPIClient, data transfer to a second device, and the settings popup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
    public void SecondDeviceTakesTheDataOverThroughTheTransferScreens()
    {
        // Two devices on one server (the second's server folder is the first's) and one S3 (the AWS stand-in's folder).
        Environment.SetEnvironmentVariable("AWS_S3_PATH", Path.Combine(DataPath, "s3"));
        string secondDevice = DataPath + "-second";
        Directory.CreateDirectory(secondDevice);
        Directory.CreateSymbolicLink(Path.Combine(secondDevice, "server"), Path.Combine(DataPath, "server"));
        // From the title to the transfer screen; a backup or a take-over is confirmed by ticking each warning.
        void OpenTransferScreen()
        {
            Assert.True(Player.Tap("BtnDataMigration") && Reach<DataMigrationPresenter>());
        }
        void Confirm(string button)
        {
            Assert.True(Player.Tap(button));
            EngineLoop.RunSeconds(3);
            Assert.True(Player.Tap("CheckBoxToggle 1") && Player.Tap("CheckBoxToggle 2") && Player.Tap("_OkButton"));
            EngineLoop.RunSeconds(3);
        }
        try
        {
            OpenTransferScreen();
            Confirm("CreateButton");
            var issued = Regex.Match(Player.Screen(), "UserIdText \"(\\d+)\"\\s+PasswordText \"(\\w+)\"");
            Assert.True(issued.Success);

            Player.Quit();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", secondDevice);
            Player.Boot();
            Assert.True(ReachTitle());
            OpenTransferScreen();
            Assert.True(Player.Set("InputUserId", issued.Groups[1].Value) && Player.Set("InputPassword", issued.Groups[2].Value));
            Confirm("MigrateButton");
            // The success popup's OK restarts the game on the first player's data.
            Assert.True(Player.Tap("_OkButton") && ReachTitle());
            Assert.Contains("TextUsid \"ID:" + issued.Groups[1].Value + "\"", Player.Screen());
            // The account that now holds the data may not hand it on again for three days.
            OpenTransferScreen();
            Confirm("CreateButton");
            Assert.Contains("引継ぎ制限期間中", Player.Screen());
        }
        finally
        {
            Player.Quit();
            Environment.SetEnvironmentVariable("AWS_S3_PATH", null);
            EngineLoop.Reset();
            Directory.Delete(secondDevice, true);
        }
    }

    [Fact]
    public void VolumesSetOnTheSettingsPopupAreKeptAfterARestart()
    {
        // As SettingButton opens it.
        var popup = Object.Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.Setting)));
        EngineLoop.Step();
        Slider Slider(string name) => popup.GetComponentsInChildren<Slider>().Single(s => s.name == name);
        Slider("Slider_BGM").value = 0.25f;
        Slider("Slider_SE").value = 0.75f;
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
