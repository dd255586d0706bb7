// The start through the player's own scene table: policy on a first start (the fixture), the title
// with the account id, the tutorial after BtnTop, and no policy on the second start on the same
// data folder.
using UnityEngine;
using Xunit;

public class BootTests : BootedGameTest
{
    [Fact]
    public void FirstStartGoesFromPolicyToTitleToTutorialAndSecondStartSkipsPolicy()
    {
        string usid = GD.M.PlayerAccountEntity.Value.Usid;
        Assert.Matches("^[0-9]+$", usid);
        Assert.Contains("TextUsid \"ID:" + usid + "\"", Player.Screen());

        // A new player: the additional data is downloaded, then the tutorial starts with the prologue.
        Assert.True(Player.Tap("BtnTop"));
        EngineLoop.RunSeconds(1);
        Assert.True(Player.Tap("_OkButton"));
        Assert.True(EngineLoop.RunUntil(Shows<ProloguePresenter>, 30));
        Assert.Equal(MainTutorialPhase.Prologue, SVC.Tutorial.MainPhase);
        Assert.True(EngineLoop.RunUntil(() => GRSceneManager.Instance.NowSceneInfo.Scene == GRSceneManager.MainScene.Story, 30));

        Restart();
        Assert.False(Shows<PolicyPresenter>());
        Assert.Equal(usid, GD.M.PlayerAccountEntity.Value.Usid);
    }
}
