// The main tutorial as a new player plays it, in one go: from the title through the download, the
// prologue's story, the tutorial battle (its three waves, the skill and the boss's mode gauge), the
// tutorial gacha and the home's popups, to the login bonus with the tutorial finished. In its battle, a
// pull under a popup is refused, and the free continue tapped at once lets the battle go on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialJobTests : BootedGameTest
{
    static bool Active(string name) => Player.Screen().Split('\n').Any(line => line.Trim() == name);

    // From the title through the download and the prologue's story into the tutorial's battle.
    static BlockModel EnterTutorialBattle()
    {
        Assert.True(Player.Tap("BtnTop"));
        EngineLoop.RunSeconds(2);
        Assert.True(Player.Tap("_OkButton")); // the download
        Assert.True(Reach<Novel.GameManager>());
        Assert.True(Player.Tap("NovelNext"));
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<LoadRectangleView>()?.BtnOk.GetComponent<UnityEngine.UI.Button>().enabled == true, 30));
        Assert.True(Player.Tap("BtnOk"));
        Assert.True(Reach<BlockPresenter>());
        return Object.FindObjectOfType<BlockModel>();
    }

    [Fact]
    public void FirstStartPlaysTheTutorialFromTheTitleToHome()
    {
        var model = EnterTutorialBattle();

        // The party's HP at the start takes the terrain's tenth at most.
        Assert.True(EngineLoop.RunUntil(() => Active("_OkButton"), 30));
        int partyHp = SVC.Party.GetPlayerBallListFromParty().Sum(ball => ball.Hp);
        Assert.InRange(model.Player.Health.MaxHp, partyHp, partyHp + partyHp / 10);

        // Each tutorial popup is read while the field comes to rest, then closed; the skill's button is
        // tapped where the hand points; otherwise the head ball is pulled back from the first enemy and
        // let go. Shots are repeated until the battle is won and the gacha comes.
        var titles = new HashSet<string>();
        for (int step = 0; step < 150 && !Shows<SelectGachaPresenter>(); step++)
        {
            Assert.True(EngineLoop.RunUntil(() => Active("_OkButton") || Active("TutorialDummyButton(Clone)") || model.IsPlayerTurn && SVC.Block.GameState.Value == BlockManager.State.Stop, 60));
            EngineLoop.RunUntil(model.IsBallStopped, 10);
            titles.UnionWith(Player.Screen().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("Title \"Tutorial")));
            if (!Player.Tap("_OkButton") && !Player.Tap("TutorialDummyButton(Clone)"))
                Player.Drag("PullPanel", model.Enemies.transform.GetChild(0).name + " 1", "BallAlly(Clone) 1");
            EngineLoop.RunSeconds(1);
        }
        // The first shot, the skill, the third wave's two, the boss's mode gauge, the win.
        Assert.Subset(titles, new[] { 1, 4, 6, 7, 8, 9 }.Select(n => $"Title \"Tutorial {n}\"").ToHashSet());

        // The gacha's two popups, then the single draw the hand points at; the performance tapped
        // through to the drawn ball's detail, whose touch brings the last gacha popup.
        Assert.True(Reach<SelectGachaPresenter>());
        int balls = GD.M.PlayerBallList.Count;
        for (int popup = 0; popup < 2; popup++, EngineLoop.RunSeconds(1)) Assert.True(Player.Tap("_OkButton"));
        Assert.True(Player.Tap("GachaButtonLeft"));
        Assert.True(Reach<GachaPerformancePresenter>());
        for (int tap = 0; tap < 3; tap++, EngineLoop.Step()) Assert.True(Player.Tap("GachaTapPanel"));
        Assert.True(Shows<PopupOutGameBallDetail>());
        Assert.Equal(balls + 1, GD.M.PlayerBallList.Count);
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton"));

        // Home's three popups, then the login bonus, with the tutorial finished.
        Assert.True(Reach<HomePresenter>());
        for (int popup = 0; popup < 3; popup++, EngineLoop.RunSeconds(1)) Assert.True(Player.Tap("_OkButton"));
        Assert.True(Reach<LoginBonusPresenter>());
        Assert.Equal(MainTutorialPhase.Finish, SVC.Tutorial.MainPhase);
    }

    // The first tutorial popup takes the touch: a pull under it is refused and no shot goes.
    [Fact]
    public void ADragUnderATutorialPopupIsRefused()
    {
        EnterTutorialBattle();
        Assert.True(EngineLoop.RunUntil(() => Active("_OkButton"), 30));
        Assert.False(Player.Drag("PullPanel", "enemy_ball(Clone) 1", "BallAlly(Clone) 1"));
        Assert.Equal(BlockManager.State.Stop, SVC.Block.GameState.Value);
        Assert.True(Active("_OkButton"));
    }

    // The free continue, tapped as soon as it shows while the field still moves, revives the party and
    // the battle goes on: the party falls three times (its HP set to 1 before each shot), and after each
    // continue the next turn comes.
    [Fact]
    public void TheBattleGoesOnAfterTheFreeContinueTappedAtOnce()
    {
        var model = EnterTutorialBattle();
        System.Func<bool> playersTurn = () => model.IsPlayerTurn && SVC.Block.GameState.Value == BlockManager.State.Stop;
        for (int falls = 0, shots = 0; ; EngineLoop.RunSeconds(1))
        {
            Assert.True(EngineLoop.RunUntil(() => Active("_OkButton") || Active("TutorialDummyButton(Clone)") || playersTurn(), 60));
            if (falls == 3 && shots > 0) break; // the turn after the last continue has ended
            if (Player.Screen().Contains("Title \"Tutorial 3\"")) (falls, shots) = (falls + 1, 0);
            if (Player.Tap("_OkButton") || Player.Tap("TutorialDummyButton(Clone)")) continue;
            model.Player.Health.ReactiveHp.Value = 1;
            Assert.True(Player.Drag("PullPanel", model.Enemies.transform.GetChild(0).name + " 1", "BallAlly(Clone) 1"));
            shots++;
        }
    }
}
