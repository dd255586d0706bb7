using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Boots the game through the player on a fresh data folder up to the title screen, as a new
// player: the server stand-in runs, the master data and the player's data are loaded and the
// services exist.
public abstract class BootedGameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-boot-" + Guid.NewGuid().ToString("N"));

    protected BootedGameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        EngineLoop.Reset();
        Player.Boot();
        Assert.True(ReachTitle());
    }

    // A first start (or one before the tutorial began): the policy is agreed to, the title comes.
    protected static bool ReachTitle() => Reach<PolicyPresenter>() && Player.Tap("BtnAgree") && Reach<TopPresenter>();

    protected static bool Shows<T>() where T : Object => Object.FindObjectOfType<T>() != null;

    // Waits for the screen and its scene change to finish (taps during a change are dropped).
    protected static bool Reach<T>() where T : Object
    {
        bool reached = EngineLoop.RunUntil(() => Shows<T>() && !GRSceneManager.Instance.IsLoading, 30);
        EngineLoop.RunSeconds(1);
        return reached;
    }

    // A player past the tutorial taps the title and accepts the additional data; true when the
    // game asked for it. The game then goes on to the login bonus (or home if already given today).
    protected static bool TapTitlePastTutorial()
    {
        SVC.Tutorial.ProceedTutorial(MainTutorialPhase.Finish);
        Assert.True(Player.Tap("BtnTop"));
        EngineLoop.RunSeconds(1);
        return Player.Tap("_OkButton");
    }

    // A player past the tutorial taps the title, skips the login bonus, reaches home and closes the
    // sister app's popup that home shows.
    protected static void EnterHome()
    {
        Assert.True(TapTitlePastTutorial());
        Assert.True(Reach<LoginBonusPresenter>());
        Assert.True(Player.Tap("BtnSkip"));
        Assert.True(Reach<HomePresenter>());
        Assert.True(Player.Tap("_NoButton"));
        EngineLoop.RunSeconds(1);
    }

    // The person quits and starts the game again on the same data folder, up to the title.
    protected static void Restart()
    {
        Player.Quit();
        EngineLoop.Reset();
        Player.Boot();
        Assert.True(Reach<TopPresenter>());
    }

    public void Dispose()
    {
        Player.Quit();
        EngineLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
