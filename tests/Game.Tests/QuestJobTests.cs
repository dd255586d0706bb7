// Quests and the battle through the game's own screens: today's quest area and stage chosen and departed
// (stamina spent, "New" badges gone), a story stage played back to the stage list with the next stage
// unlocked, and a battle won by pulling the head ball at the enemy, with the result screen's rewards.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class QuestJobTests : BootedGameTest
{
    // A player past the tutorial taps the title and accepts the download: the game goes on to the login bonus.
    void EnterGame()
    {
        Assert.True(TapTitlePastTutorial());
        Assert.True(Reach<LoginBonusPresenter>());
    }

    // The loading screen's start button works once its animations end.
    static void TapStart()
    {
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<LoadRectangleView>()?.BtnOk.GetComponent<UnityEngine.UI.Button>().enabled == true, 10));
        Assert.True(Player.Tap("BtnOk"));
    }

    static StageEntity TodaysStage()
    {
        var area = SVC.Quest.GetTodayQuestAreas().Single();
        return GD.M.StageList.Single(s => s.AreaId == area.AreaId);
    }

    [Fact]
    public void TodaysQuestIsChosenAndDepartedWithItsStamina()
    {
        EnterGame();
        var stage = TodaysStage();
        SVC.Stage.StageTypeValue = StageType.Event; // as the home's quest banner opens the area list
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectArea);
        Assert.True(Reach<AreaPresenter>());
        Assert.True(Player.Tap("CellArea"));
        Assert.True(Reach<StagePresenter>());
        Assert.True(Player.Tap("CellStage"));
        Assert.True(Reach<QuestDeparturePresenter>());
        Assert.Equal(stage.StageId, SVC.Block.StageId);

        // Too little stamina: the recovery popup, and no departure.
        GD.M.PlayerEntity.Value.Stamina = stage.Stamina - 1;
        Assert.True(Player.Tap("GoButton"));
        EngineLoop.RunSeconds(2);
        Assert.Contains(Popup.TakeStamina.ObtainPath().Split('/').Last() + "(Clone)", Player.Screen());
        Assert.Equal(stage.Stamina - 1, GD.M.PlayerEntity.Value.Stamina);

        GD.M.PlayerEntity.Value.Stamina = 20;
        Assert.True(Player.Tap("GoButton"));
        TapStart();
        Assert.True(Reach<BlockPresenter>());
        Assert.Equal(20 - stage.Stamina, GD.M.PlayerEntity.Value.Stamina);
        Assert.Equal(StageState.Normal, SVC.Stage.GetPlayerStage(stage.StageId).State);
        Assert.Equal(StageState.Normal, SVC.Stage.GetPlayerArea(stage.AreaId).State);
    }

    [Fact]
    public void StoryStagePlaysBackToTheStageListAndUnlocksTheNextStage()
    {
        EnterGame();
        SVC.Stage.StageTypeValue = StageType.Normal; // as the story area's cell opens its stage list
        SVC.Block.AreaId = 1;
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.SelectStage);
        Assert.True(Reach<StagePresenter>());
        Assert.Equal(StageState.Lock, SVC.Stage.GetPlayerStage(2).State);

        Assert.True(Player.Tap("CellStage")); // the prologue, below the locked stage 1
        Assert.True(EngineLoop.RunUntil(() => GRSceneManager.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.Story, 30));
        Assert.True(Reach<Novel.GameManager>());
        Assert.True(Player.Tap("NovelNext"));
        Assert.True(EngineLoop.RunUntil(() => GRSceneManager.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.SelectStage, 30));
        Assert.True(Reach<StagePresenter>());
        Assert.Equal(StageState.Clear, SVC.Stage.GetPlayerStage(1).State);
        Assert.Equal(StageState.New, SVC.Stage.GetPlayerStage(2).State);
        Assert.Equal(StageState.Lock, SVC.Stage.GetPlayerStage(3).State);
    }

    // The person touches the head ball, pulls back away from the first enemy by that length, and lets go.
    static void PullHeadBallAtEnemy(BlockModel model, float length)
    {
        Vector3 head = model.Balls.transform.GetChild(0).position, enemy = model.Enemies.transform.GetChild(0).position;
        Vector2 from = Camera.main.WorldToScreenPoint(head), to = Camera.main.WorldToScreenPoint(head - (enemy - head).normalized * length);
        model.PullPanel.OnPointerDown(new PointerEventData(EventSystem.current) { position = from });
        model.PullPanel.OnDrag(new PointerEventData(EventSystem.current) { position = to });
        model.PullPanel.OnPointerUp(new PointerEventData(EventSystem.current) { position = to });
    }

    [Fact]
    public void PullingAtTheEnemyClearsTheStageAndTheResultGivesTheRewards()
    {
        EnterGame();
        var stage = TodaysStage();
        SVC.Stage.StageTypeValue = StageType.Normal; // as the stage cell and the departure do
        SVC.Block.AreaId = stage.AreaId;
        SVC.Block.StageId = stage.StageId;
        SVC.Block.LoadStageEntity(stage);
        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Block);
        TapStart();
        Assert.True(Reach<BlockPresenter>());

        var model = Object.FindObjectOfType<BlockModel>();
        Func<bool> playersTurnOrClear = () => model.ClearFlag || model.IsPlayerTurn && SVC.Block.GameState.Value == BlockManager.State.Stop;
        Assert.True(EngineLoop.RunUntil(playersTurnOrClear, 60));
        PullHeadBallAtEnemy(model, 0.1f); // a touch without a pull launches nothing
        Assert.Equal(BlockManager.State.Stop, SVC.Block.GameState.Value);
        for (int turn = 0; turn < 6 && !model.ClearFlag; turn++)
        {
            Assert.True(EngineLoop.RunUntil(playersTurnOrClear, 60));
            if (!model.ClearFlag) PullHeadBallAtEnemy(model, 2);
        }
        Assert.True(model.ClearFlag);
        Assert.Equal(0, SVC.Block.EnemyCount.Value);

        Assert.True(Reach<ResultPresenter>());
        Assert.True(EngineLoop.RunUntil(() => Player.Screen().Contains("OkButton"), 30));
        Assert.Equal(StageState.Clear, SVC.Stage.GetPlayerStage(stage.StageId).State);
        Assert.Equal(stage.PlayerExp, GD.M.PlayerEntity.Value.Exp);
        Assert.All(SVC.Party.GetPlayerBallListFromParty(), ball => Assert.Equal(stage.BallExp, ball.Exp));
        var first = SVC.Reward.GetFirstReward(stage);
        Assert.Equal(first.Count, SVC.Item.GetItemCount(first.Type));
        int lot = GD.M.RewardList.Where(r => r.StageRewardId == stage.RewardSetId).Sum(r => r.Count);
        Assert.InRange(SVC.Item.GetItemCount("Coin"), stage.Coin, stage.Coin + lot);
    }
}
