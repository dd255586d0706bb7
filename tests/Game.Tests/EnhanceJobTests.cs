// The enhancing jobs through their screens: power-up (PowerMaterialPresenter + PopupPowerUp), limit break
// (ToppaBasePresenter + PopupToppa), point allocation (AllocationMaterialPresenter) and party editing
// (EditPartyPresenter), on a player who has finished the tutorial and reached home.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EnhanceJobTests : BootedGameTest
{
    // A player past the tutorial: BtnTop downloads the additional data and goes home.
    void GoHome()
    {
        Assert.True(TapTitlePastTutorial());
        Assert.True(EngineLoop.RunUntil(() => !GRSceneManager.Instance.IsLoading && GRSceneManager.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.LoginBonus, 30));
        EngineLoop.RunSeconds(1);
    }

    void Open<T>(GRSceneManager.MainScene scene) where T : UnityEngine.Object
    {
        GRSceneManager.Instance.ChangeScene(scene);
        Assert.True(Reach<T>());
    }

    static void TapThumb(CommonThumb thumb)
    {
        thumb.transform.Find("Button").GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        EngineLoop.RunFrames(2);
    }

    static CommonBallThumb BallThumb(int id) => UnityEngine.Object.FindObjectsOfType<CommonBallThumb>().Last(t => t.Entity != null && t.Entity.Id == id && t.gameObject.activeInHierarchy && t.name == "CommonBallThumb(Clone)");

    // Power-up: a rare-2 ball and one LvPowerS go into ball 1 for 200 + 50 coins; 201 + 1 exp is level 4,
    // the material's full skill rate gives skill level 2, three levels give 3 allocation points each.
    [Fact]
    public void PowerUp_ConsumesMaterialsAndCoinsAndLevelsTheBallUp()
    {
        GoHome();
        PlayerBallEntity material = SVC.Ball.BallGet(3);
        SVC.Item.AddItem("Coin", 1000, PresentOrigin.None);
        SVC.Item.AddItem("LvPowerS", 1, PresentOrigin.None);
        SVC.Entity.GetPlayerVideoEntity(AdZone.VideoPower).Count = 0; // no ad offer left today
        SVC.Party.SelectBall = SVC.Entity.GetPlayerBallEntity(1);
        Open<PowerMaterialPresenter>(GRSceneManager.MainScene.PowerMaterial);

        // The item first: each exp change rebuilds the preview from the ball as it was, skill level included.
        TapThumb(UnityEngine.Object.FindObjectsOfType<ItemThumb>().Last(t => t.Container?.Item.ItemKey == "LvPowerS"));
        TapThumb(BallThumb(material.Id));
        Assert.Contains("NeedCoinText \"250\"", Player.Screen());
        Assert.True(Player.Tap("GoButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(3);

        PlayerBallEntity ball = SVC.Entity.GetPlayerBallEntity(1);
        Assert.Equal((4, 202, 2, 9), (ball.Level, ball.Exp, ball.SkillLevel, ball.KemoPoint));
        Assert.Equal(120 + 240 * 3 / 39, ball.Hp); // three of the 39 steps to max level 40 (last limit break)
        Assert.DoesNotContain(GD.M.PlayerBallList, b => b.Id == material.Id);
        Assert.Equal(0, SVC.Item.GetItemCount("LvPowerS"));
        Assert.Equal(750, SVC.Item.GetItemCount("Coin"));
    }

    // Limit break: ball 1's first break takes the one LvPowerS its limit row asks for and
    // (1 + rare 1 * toppa 0 / 100) * 200 coins, and raises its max level from 20 to 25.
    [Fact]
    public void LimitBreak_ConsumesTheLimitMaterialsAndCoinsAndRaisesToppa()
    {
        GoHome();
        SVC.Item.AddItem("Coin", 300, PresentOrigin.None);
        SVC.Item.AddItem("LvPowerS", 2, PresentOrigin.None);
        Open<ToppaBasePresenter>(GRSceneManager.MainScene.ToppaBase);
        TapThumb(BallThumb(1));
        Assert.Contains("HasCoinText \"300\"", Player.Screen());
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(3);

        PlayerBallEntity ball = SVC.Entity.GetPlayerBallEntity(1);
        Assert.Equal(1, ball.Toppa);
        Assert.Contains("上限LVが20⇒25になった！", Player.Screen());
        Assert.Equal(1, SVC.Item.GetItemCount("LvPowerS"));
        Assert.Equal(100, SVC.Item.GetItemCount("Coin"));
    }

    // Allocation: a rare-1 ball with 3 points puts two into HP (10 each) and one into ATK (2); a tap with no
    // point left changes nothing; OK stores the ball with the points spent.
    [Fact]
    public void Allocation_SpendsKemoPointsOnStatsAndStoresTheBall()
    {
        GoHome();
        PlayerBallEntity ball = SVC.Entity.GetPlayerBallEntity(1);
        ball.Level = 2;
        ball.KemoPoint = 3;
        SVC.Party.SelectBall = ball;
        Open<AllocationMaterialPresenter>(GRSceneManager.MainScene.AllocationMaterial);
        foreach (string button in new[] { "Button_HP", "Button_HP", "Button_ATK", "Button_LUCK", "Button_OK" })
        {
            Assert.True(Player.Tap(button));
            EngineLoop.RunFrames(2);
        }

        ball = SVC.Entity.GetPlayerBallEntity(1);
        Assert.Equal((20, 2, 0, 0), (ball.PointHp, ball.PointAttack, ball.PointLuck, ball.KemoPoint));
        Assert.Equal((140, 37), (ball.Hp, ball.Attack));
    }

    // Party editing: with the third slot chosen, a ball from the table takes its place in the active party
    // (the HP sum follows); a ball already in the party is not put in a second time.
    [Fact]
    public void EditParty_PutsTheTappedBallIntoTheChosenSlot()
    {
        GoHome();
        PlayerBallEntity added = SVC.Ball.BallGet(4);
        Open<EditPartyPresenter>(GRSceneManager.MainScene.EditParty);
        Assert.True(Player.Tap("Slot3"));
        TapThumb(BallThumb(added.Id));
        TapThumb(BallThumb(1));

        Assert.Equal(new[] { 1, 2, added.Id, 4 }, GD.M.PlayerPartyList[SVC.Party.PartyIndex].GetBallIdArray());
        Assert.Contains("HpText \"560\"", Player.Screen()); // 120 + 120 + 160 + 160
    }

    // The limit-break popup names what is short: materials and coins, coins only, materials only.
    [Fact]
    public void LimitBreak_PopupNamesWhatIsShort()
    {
        GoHome();
        Open<ToppaBasePresenter>(GRSceneManager.MainScene.ToppaBase);
        string Caution()
        {
            TapThumb(BallThumb(1));
            string screen = Player.Screen();
            int at = screen.LastIndexOf("CautionText \"");
            return screen.Substring(at + 13, screen.IndexOf('"', at + 13) - at - 13);
        }
        Assert.Equal("必要素材がありません\nコインが足りません", Caution());
        SVC.Item.AddItem("LvPowerS", 1, PresentOrigin.None);
        Assert.Equal("コインが足りません", Caution());
        SVC.Item.AddItem("Coin", 200, PresentOrigin.None);
        SVC.Entity.GetPlayerItemEntity("LvPowerS").Count = 0;
        Assert.Equal("必要素材がありません", Caution());
    }
}
