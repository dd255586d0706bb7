/*
 * Plays the prologue video, then either advances the tutorial or moves to the Top scene. Start
 * blacks out the guard image, hooks the player's events and starts an async load of the clip from
 * Resources. Preparing the clip fires prepareCompleted, which starts playback from frame 0.
 * Reaching the loop point calls OnPrologueFinished. OnDestroy unhooks both events and drops the
 * clip.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Video;


public class ProloguePresenter : BaseScenePresenter
{
    [SerializeField]
    private VideoPlayer VideoPlayer;
    [SerializeField]
    private Image Guard;

    protected override void Start()
    {
        base.Start();

        Guard.color = Color.black;

        // With play-on-awake off, playback starts only from the prepareCompleted handler.
        VideoPlayer.playOnAwake = false;

        VideoPlayer.loopPointReached += OnMoviePlayFinished;
        // Handlers are attached before the load coroutine starts, so neither event can fire before
        // they are in place.
        VideoPlayer.prepareCompleted += Play;

        StartCoroutine(PreparePlay());
    }

    private void Play(VideoPlayer player)
    {
        VideoPlayer.frame = 0;
        VideoPlayer.Play();
    }

    private System.Collections.IEnumerator PreparePlay()
    {
        var loadOperation = Resources.LoadAsync<VideoClip>(ResourcesData.PrologueMovie);

        yield return loadOperation;

        // The as cast yields null if the loaded asset is not a VideoClip.
        VideoPlayer.clip = loadOperation.asset as VideoClip;

        VideoPlayer.Prepare();
    }

    private void OnDestroy()
    {
        if (VideoPlayer != null)
        {
            VideoPlayer.loopPointReached -= OnMoviePlayFinished;
            VideoPlayer.clip = null;
            VideoPlayer.prepareCompleted -= Play;
        }
    }


    private void OnPrologueFinished()
    {
        // The tutorial is advanced only while its main phase is Prologue; any other phase goes
        // straight to the Top scene.
        var isTutorialMode = SVC.Tutorial.MainPhase == MainTutorialPhase.Prologue;

        if (isTutorialMode)
        {
            // チュートリアルを進める。
            SVC.Tutorial.ProceedTutorial();
            SVC.Tutorial.StartTutorialStory();
        }
        else
        {
            // シーン遷移させる。
            GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Top);
        }
    }

    private void OnMoviePlayFinished(VideoPlayer player)
    {
        OnPrologueFinished();
    }

    /// <summary>
    /// Calls to this method are compiled only when DEBUG_UNITY is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    private void CreateDebugSkipButton()
    {
        // Waits for touch-end events, ignores the first two, takes the next one, then moves to
        // Home after one second. Both subscriptions end with this component.
        Observable.EveryUpdate()
            .Where(_ => TouchManager.GetPhase() == TouchManager.ControlPhase.Ended)
            .Skip(2) // ボタン生成タップを無視するため。
            .First()
            .Subscribe(_ =>
            {
                Observable.Timer(System.TimeSpan.FromSeconds(1.0f))
                .Subscribe(__ =>
                {
                    GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Home);
                })
                .AddTo(this);
            })
            .AddTo(this);
    }
}
