// The online jobs on the booted game: the event open today played from the home's banner, its view's
// ranking through RankAPIClient, data transfer to a second device, and the settings popup.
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
    static T Await<T>(Action<Action<T>> call) where T : class
    {
        T result = null;
        call(r => result = r);
        Assert.True(EngineLoop.RunUntil(() => result != null, 30));
        return result;
    }

    // A player past the tutorial comes home (login bonus skipped); the event opens on dates that hold today.
    static void EnterHome()
    {
        Assert.True(TapTitlePastTutorial());
        Assert.True(Reach<LoginBonusPresenter>());
        Assert.True(Player.Tap("BtnSkip"));
        Assert.True(Reach<HomePresenter>());
    }

    [Fact]
    public void TheEventBattleIsWonFromTheHomesEventBanner()
    {
        EnterHome();
        Assert.True(Player.Tap("Button")); // the event banner
        Assert.True(Reach<AreaPresenter>());
        Assert.Contains("CellEventPrepare", Player.Screen()); // the coming-soon cell
        Assert.True(Player.Tap("CellEvent"));
        Assert.True(Reach<StagePresenter>());
        Assert.True(Player.Tap("CellStage"));
        Assert.True(Reach<QuestDeparturePresenter>());
        GD.M.PlayerEntity.Value.Stamina = 20;
        Assert.True(Player.Tap("GoButton"));
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<LoadRectangleView>()?.BtnOk.GetComponent<Button>().enabled == true, 10));
        Assert.True(Player.Tap("BtnOk"));
        Assert.True(Reach<BlockPresenter>());
        for (int turn = 0; turn < 6 && !Shows<ResultPresenter>(); turn++)
        {
            EngineLoop.RunSeconds(5);
            Player.Drag("PullPanel", "enemy_ball(Clone)", "BallAlly(Clone)");
            EngineLoop.RunSeconds(10);
        }
        Assert.True(Reach<ResultPresenter>());
        Assert.Equal(StageState.Clear, SVC.Stage.GetPlayerStage(1001, StageType.Event).State);
    }

    [Fact]
    public void TheEventViewsRankingListsThePlayerUnderTheNameChosen()
    {
        EnterHome();
        Assert.True(Player.Tap("Button"));
        Assert.True(Reach<AreaPresenter>());
        Assert.True(Player.Tap("EventTab"));
        EngineLoop.RunSeconds(2);
        Assert.True(Player.Tap("_NoButton")); // the first visit's event detail, then its name popup
        EngineLoop.RunSeconds(2);
        Assert.True(Player.Tap("_NoButton"));
        Assert.True(Player.Tap("Button_Ranking"));
        Assert.True(Reach<RankingPresenter>());
        Assert.True(Player.Tap("NameButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Set("InputField", "admin")); // an NG name
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(1);
        Assert.Contains("Event name ng title", Player.Screen());
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Set("InputField", "Zed"));
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(2);
        Assert.True(Player.Tap("TabTop"));
        EngineLoop.RunSeconds(2);
        Assert.Contains("Text_Name \"Zed\"", Player.Screen());
        Assert.Equal("Zed", GD.M.PlayerEntity.Value.EventName);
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
