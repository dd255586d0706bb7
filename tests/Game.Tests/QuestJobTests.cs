// Quests and the battle through the game's own screens, from home: the story area's prologue played
// back to the stage list (next stage unlocked), today's quest departed with the party chosen by the
// arrows (stamina spent, the start logged with its stage, a gimmick's hit counted once) and retired
// from the pause; and a battle of the chosen party won by pulling the head ball at the enemy, with the
// result's rewards and its OK.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class QuestJobTests : BootedGameTest
{
    // A player past the tutorial taps the title, skips the login bonus and opens the quests from the menu.
    static void OpenQuests()
    {
        EnterHome();
        Assert.True(Player.Tap("BtnMenu"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("BtnQuest"));
        Assert.True(Reach<AreaPresenter>());
    }

    // On the quest tab, today's area and its stage, the second party by the arrow, and Go.
    static StageEntity DepartTodaysQuestWithTheSecondParty()
    {
        var stage = GD.M.StageList.Single(s => s.AreaId == SVC.Quest.GetTodayQuestAreas().Single().AreaId);
        Assert.True(Player.Tap("Quest"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("CellArea"));
        Assert.True(Reach<StagePresenter>());
        Assert.True(Player.Tap("CellStage"));
        Assert.True(Reach<QuestDeparturePresenter>());
        Assert.True(Player.Tap("RightArrowButton"));
        EngineLoop.RunSeconds(1);
        Assert.Equal(1, GD.M.PlayerEntity.Value.PartyIndex);
        Assert.True(Player.Tap("GoButton"));
        TapLoadingOk();
        Assert.True(Reach<BlockPresenter>());
        return stage;
    }

    // The loading screen between quests and battle goes on by its button once its animations end.
    static void TapLoadingOk()
    {
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<LoadRectangleView>()?.BtnOk.GetComponent<UnityEngine.UI.Button>().enabled == true, 10));
        Assert.True(Player.Tap("BtnOk"));
    }

    // The action log of that type the server got last.
    string LoggedStageId(string type) =>
        JsonDocument.Parse(File.ReadAllText(Path.Combine(DataPath, "server", "state.json"))).RootElement.GetProperty("Accounts")
            .EnumerateObject().Single().Value.GetProperty("ActionLog").EnumerateArray().Last(e => e.GetProperty("type").GetString() == type).GetProperty("sid").GetString();

    [Fact]
    public void StoryPlaysBackAndTheQuestIsDepartedWithTheChosenPartyAndRetired()
    {
        OpenQuests();
        Assert.True(Player.Tap("Story"));
        Assert.True(Player.Tap("CellArea")); // the Meadow, the only story area
        Assert.True(Reach<StagePresenter>());
        Assert.Equal(1, SVC.Block.AreaId);
        Assert.True(Player.Tap("Reward")); // stage 1's rewards
        EngineLoop.RunSeconds(1);
        Assert.Equal(SVC.Reward.GetRewardList(SVC.Stage.GetStage(2)).Count, Object.FindObjectOfType<PopupQuestReward>().GetComponentsInChildren<CommonThumb>().Length);
        Assert.True(Player.Tap("_OkButton"));
        EngineLoop.RunSeconds(1);
        Assert.Equal(StageState.Lock, SVC.Stage.GetPlayerStage(2).State);

        Assert.True(Player.Tap("CellStage")); // the prologue, below the locked stage 1
        Assert.True(Reach<Novel.GameManager>());
        Assert.True(Player.Tap("NovelNext"));
        Assert.True(EngineLoop.RunUntil(() => GRSceneManager.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.SelectStage, 30));
        Assert.True(Reach<StagePresenter>());
        Assert.Equal(StageState.Clear, SVC.Stage.GetPlayerStage(1).State);
        Assert.Equal(StageState.New, SVC.Stage.GetPlayerStage(2).State);
        Assert.True(Player.Tap("BtnBack"));
        Assert.True(Reach<AreaPresenter>());

        GD.M.PlayerEntity.Value.Stamina = 20;
        var stage = DepartTodaysQuestWithTheSecondParty();
        Assert.Equal(20 - stage.Stamina, GD.M.PlayerEntity.Value.Stamina);
        Assert.Equal(StageState.Normal, SVC.Stage.GetPlayerStage(stage.StageId).State);
        Assert.Equal(stage.StageId.ToString(), LoggedStageId("quest_start"));
        // A damage gimmick's hit on the head ball counts its damage once, within the random factor.
        var head = Object.FindObjectOfType<BlockModel>().Balls.transform.GetChild(0).GetComponent<CharaHealth>();
        int hp = head.Hp;
        var gimmick = new GameObject("gimmick").AddComponent<SkillHitDamage>();
        gimmick.Init(50);
        gimmick.Attack(head.gameObject);
        Assert.InRange(hp - head.Hp, 1, 55);

        Assert.True(Player.Tap("PauseButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("RetireButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton"));
        Assert.True(Reach<StagePresenter>());
        Assert.Equal(StageState.Normal, SVC.Stage.GetPlayerStage(stage.StageId).State);
    }

    // A player who has cleared the last stage, with no new area in the master data, starts the game again.
    [Fact]
    public void TheGameStartsAgainAfterTheLastStageIsCleared()
    {
        EnterHome();
        SVC.Stage.GetPlayerStageList(StageType.Normal).Last().State = StageState.Clear;
        GD.M.SavePlayerData();
        Restart();
        Assert.True(Player.Tap("BtnTop"));
        Assert.True(Reach<HomePresenter>());
    }

    // The person presses on the first enemy, drags to the head ball (the pull, back from the enemy) and
    // lets go there; from the head ball to itself is a touch without a pull.
    static void PullHeadBallFrom(Transform start, BlockModel model) =>
        Assert.True(Player.Drag("PullPanel", start.name + " 1", model.Balls.transform.GetChild(0).name + " 1"));

    [Fact]
    public void TheChosenPartyWinsTheBattleAndTheResultGivesTheRewardsAndGoesBack()
    {
        OpenQuests();
        var party = GD.M.PlayerPartyList[1];
        (party[0], party[3]) = (party[3], party[0]);
        var stage = DepartTodaysQuestWithTheSecondParty();
        Assert.Equal(party.GetBallIdArray().Select(id => SVC.Entity.GetPlayerBallEntity(id).BallId), SVC.Block.BallDataList.Select(b => b.Id));

        var model = Object.FindObjectOfType<BlockModel>();
        Func<bool> playersTurnOrClear = () => model.ClearFlag || model.IsPlayerTurn && SVC.Block.GameState.Value == BlockManager.State.Stop;
        Assert.True(EngineLoop.RunUntil(playersTurnOrClear, 60));
        Assert.True(Player.Tap("PauseButton"));
        EngineLoop.RunSeconds(1);
        Assert.True(SVC.Block.IsTimeStop);
        Assert.True(Player.Tap("ResumeButton"));
        EngineLoop.RunSeconds(1);
        Assert.False(SVC.Block.IsTimeStop);
        PullHeadBallFrom(model.Balls.transform.GetChild(0), model); // a touch without a pull launches nothing
        Assert.Equal(BlockManager.State.Stop, SVC.Block.GameState.Value);
        for (int turn = 0; turn < 6 && !model.ClearFlag; turn++)
        {
            Assert.True(EngineLoop.RunUntil(playersTurnOrClear, 60));
            if (!model.ClearFlag) PullHeadBallFrom(model.Enemies.transform.GetChild(0), model);
        }
        Assert.True(model.ClearFlag);

        Assert.True(Reach<ResultPresenter>());
        Assert.True(EngineLoop.RunUntil(() => Player.Screen().Contains("OkButton"), 30));
        Assert.Equal(StageState.Clear, SVC.Stage.GetPlayerStage(stage.StageId).State);
        Assert.Equal(stage.PlayerExp, GD.M.PlayerEntity.Value.Exp);
        Assert.All(SVC.Party.GetPlayerBallListFromParty(), ball => Assert.Equal(stage.BallExp, ball.Exp));
        var first = SVC.Reward.GetFirstReward(stage);
        Assert.Equal(first.Count, SVC.Item.GetItemCount(first.Type));
        int lot = GD.M.RewardList.Where(r => r.StageRewardId == stage.RewardSetId).Sum(r => r.Count);
        Assert.InRange(SVC.Item.GetItemCount("Coin"), stage.Coin, stage.Coin + lot);
        EngineLoop.RunSeconds(2);
        Assert.Equal(stage.StageId.ToString(), LoggedStageId("quest_clear"));
        Assert.True(Player.Tap("OkButton"));
        TapLoadingOk();
        Assert.True(Reach<StagePresenter>());
    }
}
