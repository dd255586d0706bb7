// The gacha, present box and login bonus jobs, driven as a person plays them from the title screen:
// a player past the tutorial taps the title, gets the day's login bonus, goes home, and from there
// draws a gacha or opens the present box.
using System.Linq;
using UnityEngine;
using Xunit;

public class GachaJobTests : BootedGameTest
{
    // From home through the menu to the gacha list's tab (Premiere or Normal) and its first gacha.
    static void OpenGachaPopup(string tab)
    {
        Assert.True(Player.Tap("BtnMenu"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("BtnGacha"));
        Assert.True(Reach<SelectGachaPresenter>());
        Assert.True(Player.Tap(tab));
        Assert.True(Player.Tap("BtnGacha 1"));
        EngineLoop.RunSeconds(1);
    }

    [Fact]
    public void NormalGachaDrawSpendsSilverAndGivesABall()
    {
        EnterHome();
        SVC.Reward.Earn(new CommonRewardEntity { Type = "Silver", Count = 100 }, true, PresentOrigin.Mission);
        int balls = GD.M.PlayerBallList.Count;
        OpenGachaPopup("Normal");

        Assert.True(Player.Tap("GachaButtonLeft"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton")); // the confirmation
        Assert.True(Reach<GachaPerformancePresenter>());

        Assert.Equal(90, SVC.Item.GetItemCount("Silver"));
        var drawn = Assert.Single(SVC.Gacha.ChosenBallList);
        Assert.Contains(drawn.BallId, GD.M.GachaDetailList.Where(d => d.GachaId == 1).Select(d => d.ItemId));
        Assert.Equal(balls + 1, GD.M.PlayerBallList.Count);
        Assert.Equal(drawn.BallId, GD.M.PlayerBallList.Last().BallId);

        // The performance waits for its opening, then a tap each starts the lottery, shows the ball and opens its detail.
        for (int tap = 0; tap < 3; tap++, EngineLoop.Step()) Assert.True(Player.Tap("GachaTapPanel"));
        Assert.True(Shows<PopupOutGameBallDetail>());
        Assert.False(Shows<GachaPerformancePresenter>());

        // Back to the list, which reopens the gacha drawn.
        Assert.True(Player.Tap("BackButtonGachaObject"));
        Assert.True(Reach<SelectGachaPresenter>());
        Assert.True(Shows<PopupGachaNormal>());
    }

    // A draw that isn't paid for doesn't happen: without enough gold the popup says so; a crystal
    // (store) draw goes to the store, whose billing stand-in declines, so the receipt stays open.
    [Fact]
    public void UnpaidDrawsDoNotHappen()
    {
        EnterHome();
        int balls = GD.M.PlayerBallList.Count;
        OpenGachaPopup("Premiere");

        Assert.True(Player.Tap("GachaButtonLeft"));
        EngineLoop.RunSeconds(1);
        Assert.True(Shows<PopupGachaValidate>());
        Assert.True(Player.Tap("_OkButton")); // closes it
        EngineLoop.RunSeconds(1);

        Assert.True(Player.Tap("GachaButtonPurchaseLeft"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(3);

        Assert.False(SVC.Purchase.IsPurchaseProcessing);
        Assert.False(Shows<GachaPerformancePresenter>());
        Assert.Empty(SVC.Gacha.ChosenBallList);
        Assert.Empty(GD.M.PlayerGachaHistoryList);
        Assert.Equal(balls, GD.M.PlayerBallList.Count);

        // The open receipt is read back after a restart as it was written.
        Restart();
        var receipt = Assert.Single(GD.M.PlayerPurchaseReceiptList);
        Assert.Equal(("com.example.ballbattle.gacha360", 1, 3, 0), (receipt.ProductId, receipt.Price, receipt.ObtainId, receipt.Phase));
    }

    [Fact]
    public void ReceivingTheLoginBonusPresentAddsTheCoins()
    {
        EnterHome();
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Present);
        Assert.True(Reach<PresentPresenter>());

        Assert.True(Player.Tap("BtnReceive"));
        EngineLoop.RunSeconds(1);

        Assert.Equal(100, SVC.Item.GetItemCount("Coin"));
        Assert.True(Assert.Single(GD.M.PlayerPresentList).HasReceived());
        Assert.False(GD.M.PlayerNotiEntity.Value.HasPresentNoti);
        Assert.True(Shows<PopupCommon>()); // "received"
    }

    // A present of two balls is two presents, both still in the box after a restart.
    [Fact]
    public void APresentOfTwoBallsIsKeptWholeOverARestart()
    {
        EnterHome();
        SVC.Reward.Earn(new CommonRewardEntity { Type = "Ball", Param = 2, Count = 2 }, false, PresentOrigin.Compensation);
        Restart();
        TapTitlePastTutorial();
        Assert.True(Reach<HomePresenter>());
        int balls = GD.M.PlayerBallList.Count;

        Assert.True(Player.Tap("BtnMenu"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("BtnPresent"));
        Assert.True(Reach<PresentPresenter>());
        Assert.True(Player.Tap("BtnReceiveAll"));
        EngineLoop.RunSeconds(1);

        Assert.Equal(balls + 2, GD.M.PlayerBallList.Count);
    }

    // Once a present has expired, a new one takes an id of its own: the one still in the box stays.
    [Fact]
    public void ANewPresentAfterAnExpiredOneLeavesTheBoxAsItWas()
    {
        EnterHome();
        SVC.Reward.Earn(new CommonRewardEntity { Type = "Silver", Count = 50 }, false, PresentOrigin.Mission);
        GD.M.PlayerPresentList.Single(p => p.Type == "Coin").EarnedAt = 0; // the login bonus's present expires
        Restart();
        SVC.Reward.Earn(new CommonRewardEntity { Type = "Gold", Count = 30 }, false, PresentOrigin.Compensation);
        Restart();

        Assert.Equal(new[] { "Silver", "Gold" }, GD.M.PlayerPresentList.Select(p => p.Type));
    }

    // Receive-all skips a present that would go over the item's count limit: it stays in the box.
    [Fact]
    public void ReceiveAllLeavesAPresentOverTheItemLimitInTheBox()
    {
        EnterHome();
        SVC.Reward.Earn(new CommonRewardEntity { Type = "Gold", Count = 100000 }, false, PresentOrigin.Mission);
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Present);
        Assert.True(Reach<PresentPresenter>());

        Assert.True(Player.Tap("BtnReceiveAll"));
        EngineLoop.RunSeconds(1);

        Assert.Equal((100, 0), (SVC.Item.GetItemCount("Coin"), SVC.Item.GetItemCount("Gold")));
        Assert.False(GD.M.PlayerPresentList.Single(p => p.Type == "Gold").HasReceived());
        Assert.True(GD.M.PlayerNotiEntity.Value.HasPresentNoti);
    }

    // The first start of the day shows the login bonus, which sends day 1's reward to the present
    // box; a second start on the same day goes straight home without another bonus.
    [Fact]
    public void LoginBonusIsGivenOnceADay()
    {
        TapTitlePastTutorial();
        Assert.True(Reach<LoginBonusPresenter>());
        var present = Assert.Single(GD.M.PlayerPresentList);
        Assert.Equal(("Coin", 100, (int)PresentOrigin.LoginBonus), (present.Type, present.Count, present.Origin));
        Assert.Equal(0, GD.M.PlayerEntity.Value.LoginDays);
        Assert.True(Player.Tap("TouchPanel")); // tomorrow's reward
        Assert.True(Player.Tap("TouchPanel")); // home
        Assert.True(Reach<HomePresenter>());

        Restart();
        TapTitlePastTutorial();
        Assert.True(Reach<HomePresenter>());
        Assert.False(Shows<LoginBonusPresenter>());
        Assert.Single(GD.M.PlayerPresentList);
    }
}
