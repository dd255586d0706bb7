// The home and menu jobs played from the title as a person: the announcements, the play-time
// missions and the settings screen with its contact.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HomeJobTests : BootedGameTest
{
    [Fact]
    public void AnnouncementCellOpensItsPopupAndIsMarkedRead()
    {
        EnterHome();
        Assert.True(Player.Tap("BtnMenu"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("BtnAnnounce"));
        Assert.True(Reach<AnnouncePresenter>());
        Assert.True(Player.Tap("Announce")); // the notices' tab
        EngineLoop.RunSeconds(1);

        Assert.True(Player.Tap("CellAnnounce"));
        EngineLoop.RunSeconds(1);
        Assert.Equal("Welcome", Object.FindObjectOfType<PopupAnnounce>().Title.text);
        Assert.False(Object.FindObjectOfType<CellAnnounce>().transform.Find("NewIcon").gameObject.activeSelf);
        Assert.True(SVC.Announce.HasAlreadyRead(1));
    }

    // After 30 minutes of play, the first reward (100 coins) is claimed from home's play-time popup.
    static void ClaimTheFirstPlayTimeReward()
    {
        GD.M.PlayerEntity.Value.TodayPlayTime = 30 * 60;
        Assert.True(Player.Tap("PlayTimeButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("GetButton 1"));
        EngineLoop.RunSeconds(1);
    }

    // The day's reward is claimed once; the next day it can be claimed again.
    [Fact]
    public void PlayTimeRewardIsClaimedOnceADay()
    {
        EnterHome();
        int coins = SVC.Item.GetItemCount("Coin");
        ClaimTheFirstPlayTimeReward();
        Assert.Equal(coins + 100, SVC.Item.GetItemCount("Coin"));
        Assert.Equal(1, GD.M.PlayerEntity.Value.PlayTimeGetFlag);

        GD.M.PlayerEntity.Value.NextDateUpdateAt = GRTimeUtil.GetNow(); // midnight passes
        Restart();
        Assert.Equal(0, GD.M.PlayerEntity.Value.PlayTimeGetFlag);
    }

    // Over the coin limit, the day's reward goes whole to the present box and takes no coin away.
    [Fact]
    public void PlayTimeRewardOverTheLimitGoesToThePresentBox()
    {
        EnterHome();
        int coins = SVC.Entity.GetItemEntity("Coin").CountLimit + 1;
        SVC.Entity.GetPlayerItemEntity("Coin").Count = coins;
        ClaimTheFirstPlayTimeReward();
        Assert.Equal(coins, SVC.Item.GetItemCount("Coin"));
        Assert.Equal(100, GD.M.PlayerPresentList.Single(p => p.Origin == (int)PresentOrigin.Mission).Count);
    }

    // The day-change restart runs the game's Init again; the play time still counts one second a second.
    [Fact]
    public void PlayTimeCountsOneSecondASecondAfterARestartForTheNewDay()
    {
        EnterHome();
        GD.M.PlayerEntity.Value.NextDateUpdateAt = GRTimeUtil.GetNow(); // midnight passes
        Assert.True(Player.Tap("BtnMenu"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("BtnGacha"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton")); // the restart popup
        Assert.True(Reach<TopPresenter>());

        int playTime = GD.M.PlayerEntity.Value.TodayPlayTime;
        EngineLoop.RunSeconds(10);
        Assert.Equal(playTime + 10, GD.M.PlayerEntity.Value.TodayPlayTime);
    }

    [Fact]
    public void ContactUsOnTheTitlesSettingsUploadsTheDatabaseAndMailsItsId()
    {
        Assert.True(Player.Tap("BtnSetting"));
        Assert.True(Reach<SettingPresenter>());
        DataMigrationData.MigrationID = "ABCD2345"; // a transfer id whose backup is no longer on S3
        DataMigrationData.FilePathPrefix = "gone";
        var log = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(log); // where the engine stand-in's Application.OpenURL reports
        try
        {
            Assert.True(Player.Tap("BtnContactUs"));
            Assert.True(EngineLoop.RunUntil(() => log.ToString().Contains("OpenURL: mailto:"), 10));
        }
        finally { Console.SetError(stderr); }
        string upload = Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "S3", DataMigrationData.S3CSBucketName)));
        Assert.Contains("ID%3A" + Path.GetFileNameWithoutExtension(upload), log.ToString());
        Assert.Equal("ABCD2345", DataMigrationData.MigrationID);
    }
}
