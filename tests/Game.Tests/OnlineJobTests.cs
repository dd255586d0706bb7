// The online jobs on the booted game: the event open today played from the home's banner, its view's
// ranking through RankAPIClient, data transfer to a second device, and the settings popup.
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
    static T Await<T>(Action<Action<T>> call) where T : class
    {
        T result = null;
        call(r => result = r);
        Assert.True(EngineLoop.RunUntil(() => result != null, 30));
        return result;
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
    public void SecondDeviceTakesTheDataOverThroughTheTransferScreens()
    {
        // Two devices on one server (the second's server folder is the first's) and one S3 (the AWS stand-in's folder).
        Environment.SetEnvironmentVariable("AWS_S3_PATH", Path.Combine(DataPath, "s3"));
        string secondDevice = DataPath + "-second";
        Directory.CreateDirectory(secondDevice);
        Directory.CreateSymbolicLink(Path.Combine(secondDevice, "server"), Path.Combine(DataPath, "server"));
        // From the title: the agreement's OK unlocks once its text is dragged to the end; a backup or a
        // take-over is confirmed by ticking each warning.
        void OpenTransferScreen()
        {
            Assert.True(Player.Tap("BtnDataMigration") && Reach<DataMigrationPresenter>());
            Assert.True(Player.Drag("ScrollView", "_OkButton", "_Title") && Player.Tap("_OkButton"));
            EngineLoop.RunSeconds(1);
            Assert.DoesNotContain("PopupConfirmation", Player.Screen());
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
