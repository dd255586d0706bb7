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

    // The screen is there and its scene change has finished (taps during a change are dropped).
    static bool Ready<T>() where T : Object => Shows<T>() && !GRSceneManager.Instance.IsLoading;

    [Fact]
    public void FirstStartGoesFromPolicyToTitleToTutorialAndSecondStartSkipsPolicy()
    {
        string data = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        try
        {
            Player.Boot();
            Assert.True(EngineLoop.RunUntil(Ready<PolicyPresenter>, 30));
            Assert.True(Player.Tap("BtnAgree"));
            Assert.True(EngineLoop.RunUntil(Ready<TopPresenter>, 30));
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
            Assert.True(EngineLoop.RunUntil(Ready<TopPresenter>, 30));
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
