/*
 * Extension methods give each MainScene value its per-scene settings through lookup tables indexed
 * by enum number, and they drive scene transitions on a GRSceneManager. A transition starts in
 * ChangeScene, which may save player data and may be stopped by the preprocessor before it runs
 * ExecChangeScene as a coroutine. ExecChangeScene records the old scene on OldSceneStack and
 * replaces NowSceneInfo. Through ChangeMultiScene it then runs LoadMultiScene, which fades out,
 * loads or unloads Unity scene files and starts the fade back in. IsLoading, NowSceneInfo,
 * OldSceneStack and HasOgmStarted are the state these steps share. The end of a change is
 * announced either by a ChangeScenePrefab message or by OnFinishTransition, depending on the
 * target's scene file.
 */
using System.Collections;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every table here relies on each array position matching the enum's numeric value, so adding or
/// reordering MainScene or SceneFile members means editing every table to match.
/// </summary>
public static class GRSceneManagerExt
{
    /// <summary>
    /// true:ステータスバーと電池アイコン等の共通ステータスを消さない状態にするのに必要な判断
    /// 共通ステータス系は重複ロードになるのと、都度ステータスアイコンが消えるので
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool isCommonStatus(this GRSceneManager.MainScene value)
    {
        // Holds 34 entries, one per MainScene value from 0 to 33; a value of 34 or more, or a
        // negative one, makes the indexing throw IndexOutOfRangeException.
        var maps = new[]
        {
            false,
            true,
            true,
            true,
            true,
            false,
            true,
            true,
            true,
            true,
            true,
            false,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            false,
            true,
            false,
            true,
            false,
            false,
            false,
            false,
            true,
            true,
            false,
            true,
            true,
            false,
        };
        // The cast takes the enum's underlying number, so position N answers for the member whose
        // value is N.
        return maps[(int)value];
    }

        /// <summary>
        /// このシーンから遷移するときにユーザーデータを保存するか
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ShouldSavePlayerData(this GRSceneManager.MainScene value)
        {
            // This table follows the same positional rule. ChangeScene reads it for the scene
            // being left, not the target, so a true entry makes every change away from that scene
            // save, even one that the same-scene check or the preprocessor then cancels.
            var maps = new[]
            {
            false,
            true,
            false,
            false,
            false,
            true,
            true,
            true,
            true,
            true,
            true,
            false,
            false,
            true,
            false,
            true,
            false,
            false,
            false,
            true,
            false,
            false,
            true,
            true,
            true,
            false,
            true,
            false,
            false,
            false,
            false,
            true,
            true,
            false,
        };
            return maps[(int)value];
        }

        /// <summary>
        /// シーンの種類定義
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static GRSceneManager.SceneFile ObtainSceneFileType(this GRSceneManager.MainScene value)
        {
            // ExecChangeScene stores this result as the new SceneFile. OutGame entries take the
            // prefab-swap path that waits for HasOgmStarted, and every other kind goes straight to
            // a load followed by OnFinishTransition.
            var maps = new []
            {
                GRSceneManager.SceneFile.None,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.InGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.DataMigration,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.Story,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.Loading,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
                GRSceneManager.SceneFile.OutGame,
            };
            return maps[(int)value];
        }

        /// <summary>
        /// MainScene 毎のプレハブパス
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ObtainPrefab(this GRSceneManager.MainScene value)
        {
            var maps = new[]
            {
                "",
                "10_Home/10_Home_ryukyu/10_Home",
                "06_Friends/FriendsTop",
                "01_Quest/SelectArea/AreaSelect",
                "01_Quest/SelectStage/StageSelect",
                "",
                "01_Quest/SelectParty/Party",
                "01_Quest/SelectParty/SelectParty_Sortie",
                "01_Quest/SelectParty/SelectParty",
                "06_Friends/SelectFriends",
                "13_Gacha/GachaSelect",
                "13_Gacha/GachaPerformance/GachaPerformance",
                "03_PowerUp/PowerUpBallSelect",
                "03_PowerUp/SelectPowerUp",
                "04_LimitBreak/LimitBreakBallSelect",
                "",
                "",
                "Event/Ranking",
                "12_KemoP/SelectKemoP",
                "12_KemoP/KemoPAllocation",
                "",
                "05_Item/SelectItem",
                "",
                "08_PresentList/PresentList",
                "25_Result/Result",
                "16_top_2/top_2",
                "14_LoginBonus/14_LoginBonusScenes", // ログインボーナス
                "",
                "02_Help/HelpTop",
                "02_Help/HelpAccordionMenu",
                "26_Prologue/26_Prologue_movie",
                "22_Notice/22_Notice",
                "15_Config/Config",
                "28_first_ontract/28_First_Ontract"
            };
            // The prefix is added to every entry; for example, position 1 yields
            // Prefabs/Scene/UI/10_Home/10_Home_ryukyu/10_Home.
            return "Prefabs/Scene/UI/" + maps[(int)value];
        }

        /// <summary>
        /// シーン毎のBGM名
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ObtainBgm(this GRSceneManager.MainScene value)
        {
            // Entries are ResourcesData names, GlobalWord.BgmNoChange or blank, and how each is
            // played is left to the caller.
            var maps = new[]
            {
                "",
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmCommon,
                ResourcesData.BgmCommon,
                ResourcesData.BgmBattleFriends,
                ResourcesData.BgmTop2,
                ResourcesData.BgmTop2,
                GlobalWord.BgmNoChange,
                ResourcesData.BgmHome2,
                ResourcesData.BgmTop2,
                ResourcesData.BgmGacha,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                "",
                ResourcesData.BgmHome2,
                ResourcesData.BgmTop2,
                ResourcesData.BgmTop2,
                ResourcesData.BgmHome2,
                "",
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                ResourcesData.BgmHome2,
                GlobalWord.BgmNoChange,
                "",
            };
            return maps[(int)value];
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ObtainSceneFileName(this GRSceneManager.SceneFile value)
        {
            var maps = new[]
            {
                "",                     // None
                "Block",               // InGame
                "OutGame",             // OutGame
                "Story",               // Story
                "Loading",             // Loading
                "DataMigration",       // DataMigration
            };
            // Results are Unity scene names passed to LoadSceneAsync, UnloadSceneAsync and
            // GetSceneByName in LoadMultiScene, so they must match scene names included in the
            // build.
            return maps[(int)value];
        }

        /// <summary>
        /// ロードするシーンの種類
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static LoadSceneMode ObtainLoadSceneMode(this GRSceneManager.SceneFile value)
        {
            // Following the order labelled in ObtainSceneFileName, None and OutGame give Additive,
            // while InGame, Story, Loading and DataMigration give Single.
            var maps = new[]
            {
                LoadSceneMode.Additive,
                LoadSceneMode.Single,
                LoadSceneMode.Additive,
                LoadSceneMode.Single,
                LoadSceneMode.Single,
                LoadSceneMode.Single,
            };
            return maps[(int)value];
        }

        /// <summary>
        /// シーンの事前ロードに該当するシーン
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool IsBuiltinPrefab(this GRSceneManager.MainScene Value)
        {
            var indexes = new[]
            {
                GRSceneManager.MainScene.Loading,
                GRSceneManager.MainScene.Top,
                GRSceneManager.MainScene.Setting,
                GRSceneManager.MainScene.Policy,
                GRSceneManager.MainScene.Prologue,
            };
            // Contains checks the five listed scenes one by one for equality; any other value
            // returns false.
            return indexes.Contains(Value);
        }

        /// <summary>
        /// シーンのロード処理(InitScene)
        /// </summary>
        /// <param name="Manager"></param>
        public static void LoadInitScene(this GRSceneManager Manager)
        {
            // This goes through ChangeScene with its default flags, so the loading guard, the save
            // check and the preprocessor check all apply.
            Manager.ChangeScene(Manager.GetInitScene());
        }

        /// <summary>
        /// シーンのロード処理(一個前のシーンへ)
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="IsSlideBack"></param>
        public static void LoadOldScene(this GRSceneManager Manager, bool IsSlideBack)
        {
            // The entry is popped first, so it is gone from the stack even if ChangeScene then
            // returns early because a load is running or the preprocessor cancels.
            var StackInfo = Manager.OldSceneStack.Pop();
            // Passing IsLoadingOldScene as true stops ExecChangeScene from pushing the current
            // scene back, so going back shrinks the stack instead of growing it; a target equal to
            // the current scene is still refused.
            Manager.ChangeScene(StackInfo.Scene, IsSlideBack, false, false, true);
        }

        /// <summary>
        /// シーンのロード処理(指定したシーンへ非同期で遷移・シーン一つ表示タイプのみ)
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="LoadScene">非同期でロードするシーン</param>
        /// <param name="IsSlideBack"></param>
        public static void ChangeScene(this GRSceneManager Manager, GRSceneManager.MainScene LoadScene, bool IsSlideBack = false, bool IsFromGlobalMenu = false, bool AllowSameSceneTransition = false, bool IsLoadingOldScene = false)
        {
            // ロード中は新しいシーンのロード禁止
            if (Manager.IsLoading)
            {
                // Returning here drops the request; nothing queues it for after the running load.
                return;
            }

            // シーンチェンジ前にユーザーデータ保存するフラグが立っている場合は保存
            var nowInfo = Manager.NowSceneInfo;

            // The flag is read from the scene being left, not from LoadScene.
            if (nowInfo.Scene.ShouldSavePlayerData())
            {
                GD.M.SavePlayerData();
            }

            // ローディング・トップ以外の場合だけ遷移制御を行う
            if (LoadScene != GRSceneManager.MainScene.Loading && LoadScene != GRSceneManager.MainScene.Top && Manager.NowSceneInfo.Scene != GRSceneManager.MainScene.Top && Manager.NowSceneInfo.Scene != GRSceneManager.MainScene.Loading)
            {
                // シーンチェンジ時に中断処理のチェック
                if (Manager.Preprocessor.InterruptPlay(Manager.transform, LoadScene))
                {
                    // When InterruptPlay returns true, the change ends before any coroutine
                    // starts, so IsLoading, NowSceneInfo and the stack stay as they were, although
                    // player data may already have been saved above.
                    return;
                }
            }

            // The work runs as a coroutine on Manager, so it spans frames and this method returns
            // before any loading happens.
            Manager.StartCoroutine(Manager.ExecChangeScene(LoadScene, IsSlideBack, IsFromGlobalMenu, AllowSameSceneTransition, IsLoadingOldScene));
        }

        /// <summary>
        /// シーンのロード処理(指定したシーンへ非同期で遷移)
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="LoadScene">非同期でロードするシーン</param>
        private static IEnumerator ExecChangeScene(this GRSceneManager Manager, GRSceneManager.MainScene LoadScene, bool IsSlideBack = false, bool IsFromGlobalMenu = false, bool AllowSameSceneTransition = false, bool IsLoadingOldScene = false)
        {
            // 現在表示中のシーンのを取得
            var nowInfo = Manager.NowSceneInfo;

            // 他シーンからもチャレンジするボタンがあるため、今と同じシーンが来ても良いように
            if (nowInfo.Scene == LoadScene && !AllowSameSceneTransition)
            {
                // This exits before IsLoading is set, so a refused same-scene request does not
                // block later calls.
                yield break;
            }

            // シーンロード中にする
            Manager.IsLoading = true;

            // The preprocessor's enter step runs after IsLoading is raised, so any ChangeScene
            // call made while it runs is ignored.
            yield return Manager.Preprocessor.OnEnterTransitionDidStart();

            //------------------------------------------------
            // 次に表示するシーン情報をスタック配列へつむ
            //------------------------------------------------
            var nowSceneInfo = new GRSceneManager.SceneStackInfo();
            nowSceneInfo.Scene = LoadScene;
            // The previous scene and file are copied from NowSceneInfo before it is overwritten
            // below, which is why these assignments must come first.
            nowSceneInfo.PrevScene = Manager.NowSceneInfo.Scene;
            nowSceneInfo.SceneFile = LoadScene.ObtainSceneFileType();
            nowSceneInfo.PrevSceneFile = Manager.NowSceneInfo.SceneFile;

            if (!IsLoadingOldScene)
            {
                // On the first transition the current scene is None, so the new scene's own info
                // is pushed instead; the bottom of the stack then holds the first real scene, with
                // None as its PrevScene.
                if (Manager.NowSceneInfo.Scene == GRSceneManager.MainScene.None)
                {
                    Manager.OldSceneStack.Push(nowSceneInfo);
                }
                else
                {
                    Manager.OldSceneStack.Push(Manager.NowSceneInfo);
                }
            }

            // From here on NowSceneInfo already names the target, even though its files are not
            // loaded yet.
            Manager.NowSceneInfo = nowSceneInfo;

            // OutGame の場合は共通ステータス同士の遷移ならシーンのロードを行わない
            if (nowSceneInfo.SceneFile == GRSceneManager.SceneFile.OutGame)
            {
                // The flag is cleared before loading so that the wait below cannot pass on a value
                // left from an earlier change; the skip branch sets it back at once.
                SingletonMonoBehaviour<GRSceneManager>.Instance.HasOgmStarted = false;
                // This branch runs only for OutGame targets, so this is true exactly when the
                // previous scene's file was also OutGame.
                var isSameWithOldSceneFile = nowSceneInfo.SceneFile == nowSceneInfo.PrevSceneFile;

                // For example, moving between two common-status OutGame scenes skips all loading,
                // and only the prefab message below changes the screen; if either side is not
                // common status, a full load runs.
                if (nowSceneInfo.PrevScene.isCommonStatus() && isSameWithOldSceneFile && nowSceneInfo.Scene.isCommonStatus())
                {
                    // CommonStatus同士であればスキップ
                    SingletonMonoBehaviour<GRSceneManager>.Instance.HasOgmStarted = true;
                }
                else
                {
                    yield return Manager.ChangeMultiScene(nowSceneInfo);
                }

                // LoadSceneAsyncには同時に実行できない制限があるので、完了を待ってからシーン開始なのじゃ！
                yield return new WaitUntil(() => SingletonMonoBehaviour<GRSceneManager>.Instance.HasOgmStarted);

                // The message is published through UniRx's MessageBroker.Default after loading and
                // carries the target, the scene left behind, and the caller's slide and
                // global-menu flags.
                MessageBroker.Default.Publish(new ChangeScenePrefab { TargetScene = nowSceneInfo.Scene, CurrentScene = nowSceneInfo.PrevScene, IsSlideBack = IsSlideBack, IsFromGlobalMenu = IsFromGlobalMenu });
            }
            else
            {
                // シーンロード処理
                yield return Manager.ChangeMultiScene(nowSceneInfo);

                // 転換終了通知
                Manager.OnFinishTransition();
            }
        }

        /// <summary>
        /// シーンのロード処理(複数シーンが存在する場合)
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="LoadSceneInfo"></param>
        /// <returns></returns>
        private static IEnumerator ChangeMultiScene(this GRSceneManager Manager, GRSceneManager.SceneStackInfo LoadSceneInfo)
        {
            // LoadMultiScene runs as its own coroutine on Manager and is waited for, so
            // ExecChangeScene resumes only once the fade-in has been started.
            yield return Manager.StartCoroutine(Manager.LoadMultiScene(LoadSceneInfo));
        }
        /// <summary>
        /// シーン名変更通知
        /// </summary>
        public class ChangeScenePrefab
        {
            /// <summary>
            /// Filled from the new scene; CurrentScene below is filled from PrevScene, the scene
            /// that was left.
            /// </summary>
            public GRSceneManager.MainScene TargetScene;
            public GRSceneManager.MainScene CurrentScene;
            public bool IsSlideBack;
            public bool IsFromGlobalMenu;
        }

        /// <summary>
        /// 幕切り替え終了通知
        /// </summary>
        public class FinishTransition
        {
        }

        /// <summary>
        /// シーンのロード処理(複数シーンが存在する場合)
        /// </summary>
        /// <param name="Manager"></param>
        /// <param name="LoadSceneInfo"></param>
        /// <returns></returns>
        private static IEnumerator LoadMultiScene(this GRSceneManager Manager, GRSceneManager.SceneStackInfo LoadSceneInfo)
        {
            // The same 0.3 is passed to both FadeOut and FadeIn.
            const float FadeTime = 0.3f;
            LoadSceneMode loadSceneMode;

            // The second argument comes from GetPrevScene() at this point, after ExecChangeScene
            // has already pushed the old scene and replaced NowSceneInfo.
            yield return Manager.Preprocessor.Execute(LoadSceneInfo.Scene, Manager.GetPrevScene().Scene);

            // シーン切り替え時の幕閉じ終了待ち
            yield return Manager.StartCoroutine(Manager.FadeOut(FadeTime));

            // 読み込み設定を取得
            if (LoadSceneInfo.Scene.isCommonStatus())
            {
                // Common-status targets are added on top of scenes already loaded; any other
                // target replaces every loaded scene.
                loadSceneMode = LoadSceneMode.Additive;
            }
            else
            {
                loadSceneMode = LoadSceneMode.Single;
            }

            var commonSceneName = "CommonStatus";

            // A reboot first swaps everything for the Empty scene and waits for that operation,
            // then loads the target without the CommonStatus and unload steps of the normal path.
            if (GRGameManager.IsReboot)
            {
                // 一旦空のシーンへ切り替えてから次のシーンをロード
                var operation = Manager.LoadSceneAsync("Empty", LoadSceneMode.Single);
                yield return new WaitUntil(() => operation.isDone);

                var rebootSceneFileName = LoadSceneInfo.SceneFile.ObtainSceneFileName();
                // The returned operation is not kept; completion is checked through the scene
                // handle from GetSceneByName instead.
                Manager.LoadSceneAsync(rebootSceneFileName, loadSceneMode);
                var rebootScene = SceneManager.GetSceneByName(rebootSceneFileName);
                yield return new WaitUntil(() => rebootScene.isLoaded);
            }
            else if (LoadSceneInfo.PrevScene == GRSceneManager.MainScene.Top && LoadSceneInfo.Scene == GRSceneManager.MainScene.Setting)
            {
                // Leaving Top for Setting always loads in Single mode, ignoring the mode chosen
                // above, so nothing from Top stays loaded.
                var settingSceneFileName = LoadSceneInfo.SceneFile.ObtainSceneFileName();
                Manager.LoadSceneAsync(settingSceneFileName, LoadSceneMode.Single);
                var scene = SceneManager.GetSceneByName(settingSceneFileName);

                yield return new WaitUntil(() => scene.isLoaded);
            }
            else
            {
                // 前のシーンがCommonStatusではなく、次がCommonStatusの場合は共通シーンを先にロード
                if (!LoadSceneInfo.PrevScene.isCommonStatus() && LoadSceneInfo.Scene.isCommonStatus())
                {
                    // Single mode unloads everything first, and the target file is then added on
                    // top because its mode is Additive; for example, going from a non-common scene
                    // to a common one loads CommonStatus alone, then adds the target's file.
                    Manager.LoadSceneAsync(commonSceneName, LoadSceneMode.Single);
                    var commonScene = SceneManager.GetSceneByName(commonSceneName);

                    yield return new WaitUntil(() => commonScene.isLoaded);
                }
                // 追加読み込みの場合は古いシーンをアンロード
                else if (LoadSceneInfo.PrevScene != GRSceneManager.MainScene.None && loadSceneMode != LoadSceneMode.Single)
                {
                    // シーンのアンロード
                    var operation = Manager.UnloadSceneAsync(LoadSceneInfo.PrevSceneFile.ObtainSceneFileName());
                    // This point is reached only when both the previous and the target scene are
                    // common status, so the old file is removed before the new one is added; with
                    // a previous scene of None there is nothing to unload.
                    yield return new WaitUntil(() => operation.isDone);
                }

                var newSceneFileName = LoadSceneInfo.SceneFile.ObtainSceneFileName();

                // シーンのロード
                Manager.LoadSceneAsync(newSceneFileName, loadSceneMode);

                // 次に表示するシーンのロードを待つ
                var mainScene = SceneManager.GetSceneByName(newSceneFileName);
                // When the mode is Single, this single load replaces every scene, including
                // CommonStatus.
                yield return new WaitUntil(() => mainScene.isLoaded);
            }

            // シーンチェンジ時の幕を上げる
            Manager.StartCoroutine(Manager.FadeIn(FadeTime));
        }
    }
