// The start through the player's own scene table: policy on a first start, the title with the account id,
// the tutorial after BtnTop, and no policy on the second start on the same data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BootTests
{
    static bool Shows<T>() where T : Object => Object.FindObjectOfType<T>() != null;

    // Waits for the screen and its scene change to finish (taps during a change are dropped),
    // then looks at it for a second, as a person would before tapping.
    static bool Reach<T>() where T : Object
    {
        bool reached = EngineLoop.RunUntil(() => Shows<T>() && !GRSceneManager.Instance.IsLoading, 30);
        EngineLoop.RunSeconds(1);
        return reached;
    }

    [Fact]
    public void FirstStartGoesFromPolicyToTitleToTutorialAndSecondStartSkipsPolicy()
    {
        string data = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        try
        {
            Player.Boot();
            Assert.True(Reach<PolicyPresenter>());
            Assert.True(Player.Tap("BtnAgree"));
            Assert.True(Reach<TopPresenter>());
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

            Player.Quit();
            EngineLoop.Reset();
            Player.Boot();
            Assert.True(Reach<TopPresenter>());
            Assert.False(Shows<PolicyPresenter>());
            Assert.Equal(usid, GD.M.PlayerAccountEntity.Value.Usid);
        }
        finally
        {
            Player.Quit();
            EngineLoop.Reset();
            Directory.Delete(data, true);
        }
    }
}
