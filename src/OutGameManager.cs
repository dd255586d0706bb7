/*
 * Swaps whole-screen scene prefabs under the UI canvas whenever a ChangeScenePrefab message
 * arrives. Start adds a ChangeScenePreprocessor, subscribes to the message broker and flags on the
 * scene manager that this object has started; OnDestroy clears that flag. Each change starts the
 * out animation on the old prefab, waits for the preprocessor, then loads and instantiates the
 * next prefab, toggles the banner, starts the in animation and publishes FinishTransition.
 * CurrentScenePrefab is the shared state: the out animation captures the old prefab before it is
 * replaced, and SetAnimatorController acts on whichever prefab it holds at the moment it runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Security.Cryptography;

public class OutGameManager : SingletonMonoBehaviour<OutGameManager>
{
    // Banner.csで確認すると、エディタで指定したprefabが無視されているためインスペクタから指定
    [SerializeField] Transform UICanvas;
    /// <summary>
    /// Shown on every scene except Top and Policy.
    /// </summary>
    [SerializeField] GameObject Banner;

    /// <summary>
    /// The scene prefab now on screen; replaced during each change and read by the animation
    /// helpers.
    /// </summary>
    GameObject CurrentScenePrefab;
    ChangeScenePreprocessor Preprocessor;

    protected override void Start()
    {
        base.Start();
        Preprocessor = gameObject.AddComponent<ChangeScenePreprocessor>();

        // Each message starts its own coroutine; AddTo ends the subscription when this object is
        // destroyed.
        MessageBroker.Default.Receive<GRSceneManagerExt.ChangeScenePrefab>()
                             .Subscribe(x => StartCoroutine(ChangeScenePrefab(x.TargetScene, x.CurrentScene, x.IsSlideBack, x.IsFromGlobalMenu)))
                             .AddTo(this);

        SingletonMonoBehaviour<GRSceneManager>.Instance.HasOgmStarted = true;
    }

    void OnDestroy()
    {
        SingletonMonoBehaviour<GRSceneManager>.Instance.HasOgmStarted = false;
    }

    IEnumerator ChangeScenePrefab(GRSceneManager.MainScene NextScene,
                                  GRSceneManager.MainScene CurrentScene,
                                  bool                     IsSlideBack,
                                  bool                     IsFromGlobalMenu)
    {
        // Outアニメーション
        if (CurrentScenePrefab != null)
        {
            // StartCoroutine runs PlayOutAnimation at once up to its first yield, so the old
            // prefab is captured and given its controller before CurrentScenePrefab is replaced
            // below; the fade-out then runs alongside the load.
            StartCoroutine(PlayOutAnimation(NextScene, CurrentScene, IsSlideBack, IsFromGlobalMenu));
        }

        // Loading the next prefab waits until the preprocessor has finished.
        yield return Preprocessor.Execute(NextScene, CurrentScene);

        // 次のシーンをロードする
        GameObject TargetScenePrefab = GRResourceCommon.LoadPrefab(NextScene.ObtainPrefab(), NextScene.IsBuiltinPrefab());

        // 次のシーンを画面にInstantiateする
        CurrentScenePrefab = Instantiate(TargetScenePrefab, UICanvas.transform);

        HideBannerBg(NextScene);

        // Inアニメーション
        if (NextScene != GRSceneManager.MainScene.Top)
        {
            // Top gets no in animation. FinishTransition is published right after the in animation
            // starts, not when it ends, because PlayInAnimation does not wait.
            StartCoroutine(PlayInAnimation(NextScene, CurrentScene, IsSlideBack, IsFromGlobalMenu));
        }

        // 遷移完了を通知する
        MessageBroker.Default.Publish(new GRSceneManagerExt.FinishTransition());
    }

    // 背景除去ON/OFF
    void HideBannerBg(GRSceneManager.MainScene NextScene)
    {
        var IsOn = true;
        if (NextScene == GRSceneManager.MainScene.Top || NextScene == GRSceneManager.MainScene.Policy)
        {
            IsOn = false;
        }
        Banner.SetActive(IsOn);
    }

    IEnumerator PlayOutAnimation(GRSceneManager.MainScene NextScene,
                                 GRSceneManager.MainScene CurrentScene,
                                 bool                     IsSlideBack,
                                 bool                     IsFromGlobalMenu)
    {
        // Prologue and GachaPerformance skip the out animation here.
        if (HasSpecialAnimation(NextScene)) { yield break; }

        bool IsAllFadeScene = GetAllFadeSceneFlg(NextScene, CurrentScene, IsFromGlobalMenu);
        // Runs before the caller replaces CurrentScenePrefab, so it still equips the old scene.
        SetAnimatorController(IsAllFadeScene);
        var oldScenePrefab = CurrentScenePrefab;
        BaseAnimator animator = oldScenePrefab.GetComponent<BaseAnimator>();

        if (IsAllFadeScene)
        {
            // A full fade waits on one state on the default layer; the slide cases run a slide on
            // slide_layer together with a fade on fade_layer and wait only for the fade.
            yield return animator.PlayCoroutine("Screen_Fade_Out");
        }
        else if (IsSlideBack)
        {
            // Going back slides the old screen out to the right and brings the new one in from the
            // left; going forward mirrors this.
            animator.Play("Screen_Out_R", "slide_layer");
            yield return animator.PlayCoroutine("Screen_Fade_Out", "fade_layer");
        }
        else 
        {
            animator.Play("Screen_Out_L", "slide_layer");
            yield return animator.PlayCoroutine("Screen_Fade_Out", "fade_layer");
        }
        // The old prefab is destroyed only after its fade-out finishes.
        Destroy(oldScenePrefab);
    }

    IEnumerator PlayInAnimation(GRSceneManager.MainScene NextScene,
                                GRSceneManager.MainScene CurrentScene,
                                bool                     IsSlideBack,
                                bool                     IsFromGlobalMenu)
    {
        if (HasSpecialAnimation(NextScene)) { yield break; }

        bool IsAllFadeScene = GetAllFadeSceneFlg(NextScene, CurrentScene, IsFromGlobalMenu);
        // Runs after the new prefab exists, so this gives the new scene its own controller.
        SetAnimatorController(IsAllFadeScene);
        BaseAnimator animator = CurrentScenePrefab.GetComponent<BaseAnimator>();

        if (IsAllFadeScene)
        {
            // In animations are started but not awaited.
            animator.Play("Screen_Fade_In");
        }
        else if (IsSlideBack)
        {
            animator.Play("Screen_In_L", "slide_layer");
            animator.Play("Screen_Fade_In", "fade_layer");
        }
        else 
        {
            animator.Play("Screen_In_R", "slide_layer");
            animator.Play("Screen_Fade_In", "fade_layer");
        }
    }

    void SetAnimatorController(bool IsAllFadeScene)
    {
        string animatorPath;
        bool isBundle = false;
        if (IsAllFadeScene)
        {
            animatorPath = "Prefabs/Scene/UI/ScreenAnimation_AllFade";
        }
        else
        {
            // Only the slide controller is loaded with the bundle flag set.
            isBundle = true;
            animatorPath = "Prefabs/Scene/UI/ScreenAnimation";
        }
        var animator = GRResourceCommon.Load<RuntimeAnimatorController>(animatorPath, isBundle);
        // A copy of the loaded controller is attached, not the loaded asset itself.
        CurrentScenePrefab.GetComponent<Animator>().runtimeAnimatorController = Instantiate(animator);
    }

    bool GetAllFadeSceneFlg(GRSceneManager.MainScene NextScene,
                            GRSceneManager.MainScene CurrentScene,
                            bool                     IsFromGlobalMenu)
    {
        // Any move to or from Home or Prologue, or any move started from the global menu, uses the
        // full fade; a move between two other scenes slides.
        if (CurrentScene == GRSceneManager.MainScene.Home) { return true; }
        if (NextScene == GRSceneManager.MainScene.Home) { return true; }
        if (CurrentScene == GRSceneManager.MainScene.Prologue) { return true; }
        if (NextScene == GRSceneManager.MainScene.Prologue) { return true; }
        if (IsFromGlobalMenu) { return true; }
        return false;
    }

    bool HasSpecialAnimation(GRSceneManager.MainScene NextScene)
    {
        if(NextScene == GRSceneManager.MainScene.Prologue)
        {
            return true;
        }
        else if(NextScene == GRSceneManager.MainScene.GachaPerformance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Calls to this method are dropped at compile time unless DEBUG_UNITY is defined; it reads
    /// saved values through ES2 and returns early when the stored count is zero.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_UNITY")]
    void ShowDBDebugPop()
    {
       int     upsertCount = ES2.Load<int>("tmp?tag=m");
       if (upsertCount == 0) {return;}
       string  lastUpsert  = ES2.Load<string>("tmp?tag=h");
       string  hash        = GD.M.PlayerHashEntity.Hash;
    }
}
