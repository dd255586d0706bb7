// The enhancing jobs through their screens: power-up (PowerMaterialPresenter + PopupPowerUp), limit break
// (ToppaBasePresenter + PopupToppa), point allocation (AllocationMaterialPresenter), party editing
// (SelectPartyPresenter, EditPartyPresenter) and the ball list (SelectBallPresenter, PopupOutGameBallDetail),
// on a player who has finished the tutorial and reached home.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EnhanceJobTests : BootedGameTest
{
    // A player past the tutorial: BtnTop downloads the additional data, the login bonus is tapped away, home,
    // whose sister app popup is closed.
    void GoHome()
    {
        Assert.True(TapTitlePastTutorial());
        Assert.True(Reach<LoginBonusPresenter>());
        Play("tap TouchPanel; tap TouchPanel");
        Assert.True(Reach<HomePresenter>());
        Play("tap _NoButton; wait 1"); // the sister app's popup that home shows
    }

    // The person's typed commands ("; " between them); gives the screen after them.
    static string Play(string commands)
    {
        Player.Run(new StringReader(commands.Replace("; ", "\n")), TextWriter.Null);
        return Player.Screen();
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

    // Power-up from the menu, past its two tutorial popups: Go without material opens nothing; a rare-2 ball,
    // three LvPowerS (a thumb each) and one SkillLvPowerS go into ball 1 for 200 + 4 * 50 coins; 201 + 3 * 100
    // exp is level 5, the ball's and the skill stone's full rates give skill level 3, four levels give 3
    // allocation points each. After a restart it stays paid.
    [Fact]
    public void PowerUp_ConsumesMaterialsAndCoinsAndLevelsTheBallUp()
    {
        GoHome();
        PlayerBallEntity material = SVC.Ball.BallGet(3);
        SVC.Item.AddItem("Coin", 1000, PresentOrigin.None);
        SVC.Item.AddItem("LvPowerS", 3, PresentOrigin.None);
        SVC.Item.AddItem("SkillLvPowerS", 1, PresentOrigin.None);
        SVC.Entity.GetPlayerVideoEntity(AdZone.VideoPower).Count = 0; // no ad offer left today
        Assert.Contains("Title \"Tutorial 17\"", Play("tap BtnMenu; wait 1; tap BtnPowerUp; wait 3; tap _OkButton; wait 2"));
        Play("tap _OkButton; wait 2");
        TapThumb(BallThumb(1));
        Assert.True(Reach<PowerMaterialPresenter>());
        Play("tap GoButton; wait 1");
        Assert.False(Shows<PopupPowerUp>());

        // The ball, then the skill stone, then the power stones: their exp keeps the skill levels chosen before.
        TapThumb(BallThumb(material.Id));
        foreach (ItemThumb stone in UnityEngine.Object.FindObjectsOfType<ItemThumb>().Where(t => t.gameObject.activeInHierarchy && t.Container != null).OrderBy(t => t.Container.Item.GetItemEntity().ItemType != ItemType.SkillLvPower).ToList())
            TapThumb(stone);
        Assert.Contains("NeedCoinText \"400\"", Play("tap GoButton; wait 1; tap _OkButton; wait 3"));

        PlayerBallEntity ball = SVC.Entity.GetPlayerBallEntity(1);
        Assert.Equal((5, 501, 3, 12), (ball.Level, ball.Exp, ball.SkillLevel, ball.KemoPoint));
        Assert.Equal(120 + 240 * 4 / 39, ball.Hp); // four of the 39 steps to max level 40 (last limit break)
        Assert.DoesNotContain(GD.M.PlayerBallList, b => b.Id == material.Id);
        Restart();
        Assert.Equal((5, 0, 0, 600), (SVC.Entity.GetPlayerBallEntity(1).Level, SVC.Item.GetItemCount("LvPowerS"), SVC.Item.GetItemCount("SkillLvPowerS"), SVC.Item.GetItemCount("Coin")));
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

    // Party editing from the balls screen: the arrow turns to party 2, a tap on its ball opens the edit, where a
    // ball from the table takes the chosen third slot of party 2 (the HP sum follows); one already in it is not
    // put in a second time.
    [Fact]
    public void EditParty_PutsTheTappedBallIntoTheChosenSlotOfTheShownParty()
    {
        GoHome();
        PlayerBallEntity added = SVC.Ball.BallGet(4);
        Assert.Contains("GroupName \"Party 2\"", Play("tap BtnMenu; wait 1; tap BtnFriends; wait 3; tap BtnParty; wait 3; tap RightArrowButton; wait 2"));
        Play("tap Ball3 2; wait 3; tap Slot3; wait 1");
        TapThumb(BallThumb(added.Id));
        TapThumb(BallThumb(1));

        Assert.Equal(1, SVC.Party.PartyIndex);
        Assert.Equal(new[] { 1, 2, added.Id, 4 }, GD.M.PlayerPartyList[1].GetBallIdArray());
        Assert.Contains("HpText \"560\"", Player.Screen()); // 120 + 120 + 160 + 160
    }

    // The ball list from the balls screen: of two rare-2 balls in no party, NEW shows on the one not yet shown
    // alone; sorted by level the level-5 ball comes first, the rare-1 filter leaves two balls, a long touch shows
    // the first one's detail and its back button closes it.
    [Fact]
    public void BallList_SortsFiltersAndShowsTheDetailOfAHeldBall()
    {
        GoHome();
        SVC.Entity.GetPlayerBallEntity(3).Level = 5;
        SVC.Ball.BallGet(3).IsNew = 0;
        PlayerBallEntity fresh = SVC.Ball.BallGet(3);
        Play("tap BtnMenu; wait 1; tap BtnFriends; wait 3; tap BtnFriendsList; wait 3");
        Assert.Equal(new[] { fresh.Id }, UnityEngine.Object.FindObjectsOfType<CommonBallThumb>().Where(t => t.gameObject.activeInHierarchy && t.transform.Find("New").gameObject.activeSelf).Select(t => t.Entity.Id));
        string screen = Play("tap SortButton; wait 1; tap SortLevel; tap _OkButton; wait 1");
        Assert.True(screen.IndexOf("LevelText \"5\"") < screen.IndexOf("LevelText \"1\""));
        Assert.Contains("Text_Numerator \"2\"", Play("tap FilterButton; wait 1; tap Rare1; tap _OkButton; wait 1"));
        Assert.Contains("Text_Name \"Tama\"", Play("hold LongTouchEventPanel 1 1; wait 2"));
        Play("tap BackButtonObject; wait 2");
        Assert.False(Shows<PopupOutGameBallDetail>());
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
