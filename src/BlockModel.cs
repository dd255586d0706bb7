/*
 * Runs one battle stage. It spawns enemies, gimmicks and ally balls under three parent objects,
 * alternates player and enemy turns, moves through waves, and turns touch drags into launches of
 * the head ball. Turn order is the sibling order under Balls and Enemies: child 0 acts, and
 * ShiftBallIndex later moves it to the end. The usual cycle is PlayStartCutin, WaveStart,
 * PlayWaveCutin, CreateWave, then ChangeTurn, which switches between StartPlayerTurn and
 * StartEnemyTurn and runs NextWave once SVC.Block.EnemyCount reaches zero. Counters such as
 * TurnStopCount, HitCount and BossAttackFlag carry state between these timers and callbacks, and
 * Init creates the reactive properties and CommentaryBgm that spawning and input rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public class BlockModel : MonoBehaviour
{
    #region Attribute

    /// <summary>
    /// Continue choice passed to Revive: Half restores half of the player's MaxHp and All restores
    /// all of it.
    /// </summary>
    public enum ContinueType
    {
        Half,
        All
    }

    public PlayerPresenter Player;
    public GameObject Enemies;
    public GameObject Gimmicks;
    public GameObject Balls;
    /// <summary>
    /// Aim arrow that CreateArrow makes on PullBegan and PullEnd destroys; PullMove, PullEnd and
    /// LongTouchFillEvent return early while it is null.
    /// </summary>
    private ArrowModel Arrow;
    /// <summary>
    /// Added in Init; each spawned enemy and ally registers its commentary sound here.
    /// </summary>
    private CommentaryBgm CommentaryBgm;
    public MoveTouchEventPanel MovePanel;
    public PullTouchEventPanel PullPanel;
    public LongTouchEventPanel LongTouchPanel;
    public WallModel Wall;

    [SerializeField]
    public List<Camera> CameraList;

    [SerializeField]
    private ObjectGenerator ObjectGen;
    /// <summary>
    /// Destroyed by DeleteBossHp when a wave is cleaned up, if it exists.
    /// </summary>
    private GameObject BossHp;
    /// <summary>
    /// While this hand exists, a short tap-like drag does nothing at all, and a real launch
    /// destroys it.
    /// </summary>
    private GameObject TutorialSwipeHand;

    /// <summary>
    /// Counts player turns. At 0, CreateWave skips revision because the start cutin does it; at 1,
    /// StartPlayerTurn runs the start revision and PlayGimmickTutorial may show its popup.
    /// </summary>
    private int TotalTurn;
    private int PlayerOrder;
    private int EnemyOrder;
    /// <summary>
    /// Goes down by one each player turn; a heal item can only appear while it is 0 or below, and
    /// CanPopHealItem resets it before the random roll.
    /// </summary>
    private int HealItemInterval;
    /// <summary>
    /// Number of pending asynchronous actions, from turn-stop components and gimmick fade-outs;
    /// turn and wave coroutines wait until it is back to zero, so every increment needs a callback
    /// that decrements it.
    /// </summary>
    private int TurnStopCount;
    /// <summary>
    /// Set when the enemy about to act is a Cerulean and the wave holds a boss. StartTurn then
    /// skips rotating the allies, and the next ChangeTurn forces another enemy turn with the boss
    /// at the head, giving the boss an extra action.
    /// </summary>
    private bool BossAttackFlag;
    /// <summary>
    /// Entries of the current wave, filled in WaveStart; IsExistCerulean reads these entries, not
    /// the live enemy objects.
    /// </summary>
    private List<JsonNode> EnemyJsonList;
    private List<JsonNode> GimmickJsonList;
    /// <summary>
    /// Index of the ally under the finger when the drag began, or -1; LongTouchFillEvent acts only
    /// if the finger is still on that same ally.
    /// </summary>
    private int TouchBallIndex;
    /// <summary>
    /// Compared with a squared distance, so a ball counts as tapped within about 1.05 world units,
    /// the square root of 1.1.
    /// </summary>
    private readonly float TapBallRange = 1.1f;

    // 勝利演出をスキップするかどうか
    public bool ClearFlag{ get; set; }

    /// <summary>
    /// Flipped by ChangeTurn; set to false when a wave ends, on a boss extra attack and on Revive,
    /// so the next flip gives the player the turn.
    /// </summary>
    public bool IsPlayerTurn { get; private set; }
    /// <summary>
    /// Hits since the last ChangeTurn; if it is not zero, the turn switch waits
    /// turn_change_interval so damage animations can finish.
    /// </summary>
    public ReactiveProperty<int> HitCount{ get; set; }
    public int DamageCount{ get; set; }
    /// <summary>
    /// Enemies whose death has started but not ended; it goes up on DeadStartEvent and down on
    /// DeadEndEvent.
    /// </summary>
    public int EnemyDeadingCount { get; set; }
    /// <summary>
    /// True while the player is aiming or while an Arrow-type enemy AI acts; PullBegan refuses to
    /// start a new aim while it is true.
    /// </summary>
    public ReactiveProperty<bool> IsArrow{ get; set; }
    /// <summary>
    /// True from an enemy AI's action start until its action end.
    /// </summary>
    public bool IsTurnStop { get; private set; }
    public int TurnNoFinishCount { get; set; }

    #endregion

    #region Core

    /// <summary>
    /// Links the player's death to GameOver, resets the turn counters, and creates the reactive
    /// properties and the commentary player. The predicate handed to CommentaryBgm returns true
    /// once the stage is cleared or when the current wave's entries include a boss or Cerulean.
    /// </summary>
    public void Init()
    {
        //やられ終わったらゲームオーバー処理
        Player.GetComponent<CommonDead>().DeadEvent = GameOver;
        // Starting false means the first ChangeTurn flips this to true and opens a player turn.
        IsPlayerTurn = false;
        TotalTurn = 0;
        TurnStopCount = 0;
        HitCount = new ReactiveProperty<int>();
        IsArrow = new ReactiveProperty<bool>();
        HealItemInterval = 0;

        this.CommentaryBgm = gameObject.AddComponent<CommentaryBgm>();
        this.CommentaryBgm.Init(() =>
        {
            // クリア済みならtrue
            if (ClearFlag)
            {
                return true;
            }

            // セルリアンがいる時はtrue
            if (IsExistCerulean(false))
            {
                return true;
            }

            return false;
        });
    }

    #endregion

    #region Life Management

    /// <summary>
    /// Spawns an enemy under Enemies and wires it to shared counters: damage adds to DamageCount
    /// and HitCount, death start lowers SVC.Block.EnemyCount, and each spawn raises both
    /// EnemyMaxCount and EnemyCount by one.
    /// </summary>
    public void CreateEnemy(ObjectVO ObjectVO)
    {
        var Enemy = ObjectGen.CreateEnemy(ObjectVO);
        Enemy.transform.SetParent(Enemies.transform);

        var BallDamagable = Enemy.Damageble;
        BallDamagable.DamageEvent += (damage, obj) =>
        {
            DamageCount += damage;
            HitCount.Value += 1;
        };

        // A boss death calls AllEnemyDead, which sets EnemyCount to zero, so the next ChangeTurn
        // moves on to NextWave.
        Enemy.GetComponent<BallDead>().DeadStartEvent = () =>
        {
            EnemyDeadingCount += 1;
            SVC.Block.EnemyCount.Value -= 1;
            //Bossが倒れたら敵を全滅させる
            if (Enemy.BallType == BallType.Boss)
            {
                AllEnemyDead();
            }
        };

        Enemy.GetComponent<BallDead>().DeadEndEvent = () => EnemyDeadingCount -= 1;

        // Enemies of type Ball keep the death effect their prefab already has; other types load
        // one named by their enemy entity.
        if (Enemy.BallType != BallType.Ball)
        {
            Enemy.GetComponent<BallDead>().DeadEffect = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/" + Enemy.EnemyEntity.DeadEffect);
        }

        var EnemyAi = Enemy.GetComponent<EnemyAIDirector>();
        // When the AI starts acting, GameState becomes Play and IsTurnStop is set; an Arrow-type
        // AI also raises IsArrow, which blocks PullBegan.
        EnemyAi.ActionStartEvent = () =>
        {
            if (EnemyAi.AIType == EnemyAIType.Arrow)
            {
                IsArrow.Value = true;
            }

            IsTurnStop = true;
            SVC.Block.GameState.Value = BlockManager.State.Play;
        };
        
        EnemyAi.ActionEndEvent = () =>
        {
            IsArrow.Value = false;
            IsTurnStop = false;
        };

        // ボスならカメラリストを設定
        var view = Enemy.View as BossView;
        // Only boss views get the camera list.
        if (view != null)
        {
            view.CameraList = CameraList;
        }

        SVC.Block.EnemyMaxCount += 1;
        SVC.Block.EnemyCount.Value += 1;
        
        var ent = Enemy.EnemyEntity.GetBallEntity();
        this.CommentaryBgm.AddBgm(ent.CommentarySE);
    }

    public void CreateGimmick(ObjectVO ObjectVO)
    {
        var Gimmick = ObjectGen.CreateGimmick(ObjectVO);
        // The generated gimmick's parent is moved under Gimmicks, so the gimmick sits one level
        // below a direct child of Gimmicks; the turn and lighting code finds it through
        // GetComponentsInChildren.
        Gimmick.transform.parent.SetParent(Gimmicks.transform);
    }

    public BallPresenter CreateBall(ObjectVO ObjectVO)
    {
        var Ally = ObjectGen.CreateBall(ObjectVO);
        Ally.transform.SetParent(Balls.transform);

        // Each ally reads and writes its HP through Player.Health.Hp, so all allies share one HP
        // pool with the player.
        Ally.Health.SetHpEvent = (hp) => Player.Health.Hp = hp;
        Ally.Health.GetHpEvent = () => Player.Health.Hp;

        this.CommentaryBgm.AddBgm(Ally.BallEntity.CommentarySE);

        return Ally;
    }

    public void InitMaxHp()
    {
        // Sets the player's current Hp to the party's summed HP, and every ally's MaxHp to the
        // same sum.
        var maxHp = SVC.Party.GetSumHp();

        Player.Health.Hp = maxHp;
        foreach (Transform child in Balls.transform)
        {
            child.GetComponent<BallHealth>().MaxHp = maxHp;
        }
    }

    /// <summary>
    /// バフのあるキャラのバフ分のMaxHPと現在HPを増やす処理
    /// </summary>
    private void ApplyBuffMaxHp()
    {
        // Sums every ally's BuffHp, which TerrainRevision sets, and adds it to both the player's
        // MaxHp and Hp; for example buffs of 30 and -10 raise both by 20.
        int addBuffHp = Balls.GetComponentsInChildren<BallHealth>().Sum(ball => ball.BuffHp);
        Player.Health.MaxHp += addBuffHp;
        Player.Health.Hp += addBuffHp;

        // Each ally then copies the player's pool, so ally and player values stay equal.
        Balls.GetComponentsInChildren<BallHealth>().ToList().ForEach(health =>
        {
            health.MaxHp = Player.Health.MaxHp;
            health.Hp = Player.Health.Hp;
        });
    }

    #endregion

    #region State Management

    /// <summary>
    /// 時間帯補正のカットイン処理
    /// </summary>
    /// <param name="AfterEvent"></param>
    private void RevisionWithStart(Action AfterEvent)
    {
        // Maker and test modes skip both cutins and all revision, and go straight to AfterEvent.
        if (GM.I.MakerData.IsMakerMode || GM.I.MakerData.IsTestMode)
        {
            GRUtil.SafeCall(AfterEvent);
            return;
        }

        // Both lists are taken once here and passed to the second stage, so time zone and terrain
        // revision touch the same balls.
        var ballEntities = Balls.GetComponentsInChildren<BallPresenter>().ToList();
        var enamyEntities = Enemies.GetComponentsInChildren<BallPresenter>().ToList();

        // 時間帯補正時のカットインのアニメーション途中にバフが発動し
        // 順番がおかしくなるので(たま~にだけど)先に飛ばす
        TimeZoneRevision(ballEntities, true);
        TimeZoneRevision(enamyEntities, true);

        // 時間帯補正開始カットイン
        var instance = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Cutin/CutinEffect"));
        var cutin = instance.GetComponent<BaseAnimator>();
        // The terrain stage runs only after the first cutin animation finishes.
        cutin.Play("CutinEffect", () =>
        {
            RevisionWithStartUseCutin1(ballEntities, enamyEntities, AfterEvent);
        });
    }

    /// <summary>
    /// 時間帯補正開始時に再生するカットイン処理1
    /// </summary>
    /// <param name="ballEntities"></param>
    /// <param name="enamyEntities"></param>
    /// <param name="AfterEvent"></param>
    private void RevisionWithStartUseCutin1(
        List<BallPresenter> ballEntities, 
        List<BallPresenter> enamyEntities, 
        Action AfterEvent ) 
    {
        // Allies only get BuffHp here, while enemies' MaxHp and Hp change directly; ApplyBuffMaxHp
        // must follow so the ally buffs reach the shared player pool.
        TerrainRevision(ballEntities, false);
        TerrainRevision(enamyEntities, true);
        ApplyBuffMaxHp();

        // 時間帯補正開始カットイン - 地形部分のアニメーション
        var instance = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Cutin/CutinEffect"));
        var cutin = instance.GetComponent<BaseAnimator>();
        cutin.Play("CutinEffect_Terrain", () =>
        {
            // カットイン表示中だけ用のオブジェクト削除
            Destroy(cutin.gameObject);

            // 当処理呼び出し側にアニメーション再生の終了を伝える
            GRUtil.SafeCall(AfterEvent);
        });
    }

    /// <summary>
    /// Destroys every child of Enemies and sets EnemyCount to zero right away, although Unity
    /// removes the objects only at the end of the frame.
    /// </summary>
    public void AllEnemyDead()
    {
        foreach (Transform enemy in Enemies.transform)
        {
            Destroy(enemy.gameObject);
        }
        SVC.Block.EnemyCount.Value = 0;
    }

    public void GameOver()
    {
        // Stops play and sets BallCount to -1.
        SVC.Block.GameState.Value = BlockManager.State.Stop;
        SVC.Block.BallCount.Value = -1;

        // A pending boss extra attack is dropped, and the head enemy moves to the back as a normal
        // turn end would.
        if (BossAttackFlag)
        {
            BossAttackFlag = false;
            ShiftBallIndex(Enemies);
        }

        // After continue_wait_interval, a player still in the tutorial gets a popup that fully
        // revives; anyone else gets the continue popup. Then game-over sounds play and an
        // analytics event is sent with the stage id, prefixed with e- for event stages.
        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("continue_wait_interval")))
            .Subscribe(_ =>
            {
                if (!SVC.Tutorial.IsFinishTutorial())
                {
                    var entity = SVC.Entity.GetTutorialEntity(3);
                    SVC.Tutorial.ShowTutorialPopup(() => Revive(ContinueType.All), entity);
                }
                else
                {
                    PlayContinuePopup();
                }

                SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeGameover);
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceGameover);

                var stageName = SVC.Block.StageId.ToString();
                if (SVC.Stage.StageTypeValue == StageType.Event)
                {
                    stageName = "e-" + stageName;
                }

                SVC.Ana.SendGameOverLogEvent(stageName);
            }).AddTo(this);
    }

    public void StageClear()
    {
        // ClearFlag makes repeated calls do nothing, and it also keeps the commentary predicate
        // returning true.
        if (ClearFlag)
        {
            return;
        }

        ClearFlag = true;
        //      勝利演出を流すために味方ボールを無敵状態にする
        Balls.GetComponentsInChildren<BallHealth>().ToList().ForEach(health => health.IsMuteki = true);
        // After clear_wait_interval, the state stops, sounds stop and the clear cutin is created.
        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("clear_wait_interval")))
            .Subscribe(_ =>
            {
                SVC.Block.GameState.Value = BlockManager.State.Stop;
                SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
                Instantiate(GRResourceCommon.LoadPrefab(Cutin.GameClear.ObtainPath()));
            }).AddTo(this);
    }

    /// <summary>
    /// Player側のボールが死んだときに呼ばれる処理。
    /// </summary>
    public void DeadBall()
    {
        // BallCount.Value works here as a 1-based position: with BallCount 3 and three entries,
        // entry 2 gets Hp 0; a BallCount larger than the list skips the write.
        if (SVC.Block.BallDataList.Count > SVC.Block.BallCount.Value - 1)
        {
            SVC.Block.BallDataList[SVC.Block.BallCount.Value - 1].Hp.Value = 0;
        }

        SVC.Block.DeadCount += 1;
        //      DeadCountが既存ボール数以上、またはHPが0なら全滅
        if (SVC.Block.DeadCount >= SVC.Block.BallDataList.Count || SVC.Block.GetSumHp() == 0)
        {
            GameOver();
        }
    }

    /// <summary>
    /// 通常戦闘チュートリアルの初期化
    /// </summary>
    private void PlayMainTutorial()
    {
        // The wave number picks the tutorial step. After ProceedTutorial is called with a phase, a
        // popup shows only if MainPhase equals the phase checked.
        if (SVC.Block.WaveCount.Value == 1)
        {
            SVC.Tutorial.ProceedTutorial(MainTutorialPhase.Attack);
            if (SVC.Tutorial.MainPhase == (MainTutorialPhase.Attack))
            {
                SVC.Tutorial.ShowTutorialPopup(() =>
                {
                    SVC.Tutorial.ProceedTutorial();
                    TutorialSwipeHand = SVC.Tutorial.CreateSwipeHand();
                }, null);
            }
            else if (SVC.Tutorial.MainPhase == (MainTutorialPhase.KemoP))
            {
                // In the KemoP phase, closing the popup advances the tutorial two steps.
                SVC.Tutorial.ShowTutorialPopup(() =>
                {
                    SVC.Tutorial.ProceedTutorial();
                    SVC.Tutorial.ProceedTutorial();
                }, null);
            }
        }
        else if (SVC.Block.WaveCount.Value == 2)
        {
            SVC.Tutorial.ProceedTutorial(MainTutorialPhase.SkillBefore);
            if (SVC.Tutorial.MainPhase == MainTutorialPhase.SkillBefore)
            {
                SVC.Tutorial.ShowTutorialPopup(() =>
                {
                    SVC.Tutorial.ProceedTutorial();
                    // Setting every skill Turn to 0 makes the skills ready. The dummy button over
                    // the head ball toggles its active skill when pressed, then the swipe hand
                    // appears.
                    Balls.GetComponentsInChildren<ActiveSkillUsable>().ToList().ForEach(skillUsable =>
                    {
                        skillUsable.Turn = 0;
                    });

                    var headBall = GetHeadBall(Balls);
                    var button = SVC.Tutorial.CreateDummyButton(headBall.position);
                    SVC.Tutorial.CreateHand(button, true, null, () =>
                    {
                        headBall.GetComponent<ActiveSkillUsable>().ToggleUseActiveSkill();
                        Destroy(button.gameObject);
                        TutorialSwipeHand = SVC.Tutorial.CreateSwipeHand();
                    });
                }, null);
            }
            // This is a separate check, not part of the SkillBefore branch, so the SkillAfter
            // popup depends only on MainPhase at this point.
            if (SVC.Tutorial.MainPhase == MainTutorialPhase.SkillAfter)
            {
                SVC.Tutorial.ShowTutorialPopup(() =>
                {
                    SVC.Tutorial.ProceedTutorial();
                }, null);
            }
        }
        else if (SVC.Block.WaveCount.Value == 3)
        {
            SVC.Tutorial.ProceedTutorial(MainTutorialPhase.Cerulean);
            if (SVC.Tutorial.MainPhase == MainTutorialPhase.Cerulean)
            {
                SVC.Tutorial.ShowTutorialPopup(() =>
                {
                    SVC.Tutorial.ProceedTutorial();
                    SVC.Tutorial.ShowTutorialPopup(() =>
                    {
                        SVC.Tutorial.ProceedTutorial();
                    }, null);
                }, null);
            }
        }
    }

    /// <summary>
    /// ギミックチュートリアルポップアップ再生の処理
    /// </summary>
    private void PlayGimmickTutorial()
    {
        // The popup shows only on the first player turn of a newly entered stage, and only if the
        // stage entity gives a tutorial id other than 0.
        if (TotalTurn != 1)
        {
            return;
        }

        if (!SVC.Block.IsNewStage)
        {
            return;
        }

        var tutorialId = SVC.Block.GetCurrentStageEntity().GimmickTutorialId;
        if (tutorialId == 0)
        {
            return;
        }

        var entity = SVC.Entity.GetTutorialEntity(tutorialId);
        SVC.Tutorial.ShowTutorialPopup(null, entity);
    }

    /// <summary>
    /// 矢印を生成し、操作しているキャラの位置に配置する処理
    /// </summary>
    /// <param name="Target"></param>
    public void CreateArrow(Transform Target)
    {
        Arrow = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Object/BallArrow")).GetComponent<ArrowModel>();
        Arrow.Init(true);
        // Vector3.forward changes only z, so the arrow keeps the ball's x and y.
        Arrow.transform.position = Target.position + Vector3.forward * 2;
    }

    private void DeleteBossHp()
    {
        if (BossHp != null)
        {
            Destroy(BossHp);
        }
    }

    private IEnumerator NextWave()
    {
        // Waits for CleanWave, moves the head ally to the back, and moves allies to the next
        // wave's positions. WaveCount goes up after the same ball_collect_interval, when the
        // movement should be done.
        yield return StartCoroutine(CleanWave());
        ShiftBallIndex(Balls);

        var interval = GM.I.GetParam("ball_collect_interval");
        CollectBall(interval);
        Observable.Timer(TimeSpan.FromSeconds(interval)).Subscribe(_ =>
        {
            SVC.Block.WaveCount.Value += 1;
        }).AddTo(this);
    }

    /// <summary>
    /// 次ウェーブの初期位置へボールを移動させる
    /// </summary>
    private void CollectBall(float Interval)
    {
        // Reads WaveCount + 1 because the counter goes up only after the move; each ally's Index
        // picks its entry in that wave's balls array, so the array needs an entry for every Index.
        var wave = JsonToObjectUtil.GetWave(SVC.Block.StageJson, SVC.Block.WaveCount.Value + 1);

        var ballObjs = JsonToObjectUtil.GetJsonObjects(wave, "balls");

        foreach (Transform child in Balls.transform)
        {
            var ball = child.GetComponent<BallPresenter>();
            ball.OnResetTurn(false);
            var index = ball.Index;
            var obj = ballObjs[index];

            var objVo = JsonToObjectUtil.JsonToObjectVO(obj);

            var model = child.GetComponent<PositionMovable>();
            // The move uses the collect interval as its Speed, and the JSON position is scaled by
            // the aspect scale before it is applied in x and y.
            model.Speed = Interval;

            var pos = objVo.Position * GRUtil.GetAspectScale();
            model.Move(new Vector2(pos.x, pos.y));
        }
    }

    private IEnumerator CleanWave()
    {
        // Enemies are destroyed at once. Only gimmicks with SkillGimmickDeletable fade out; each
        // fade counts in TurnStopCount until it ends, and other gimmicks stay for the next wave.
        foreach (Transform child in Enemies.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in Gimmicks.transform)
        {
            var skillGimmickDeletable = child.GetComponentInChildren<SkillGimmickDeletable>();

            if (skillGimmickDeletable != null)
            {
                TurnStopCount++;
                skillGimmickDeletable.FadeOut(() => TurnStopCount--);
            }
        }

        yield return new WaitWhile(() => TurnStopCount > 0);

        DeleteBossHp();

        // Enemy counters are zeroed only after the fades finish and the boss HP display is
        // removed.
        SVC.Block.EnemyMaxCount = 0;
        SVC.Block.EnemyCount.Value = 0;
    }

    public JsonNode WaveJson { get; set; }

    /// <summary>
    /// ウェーブのデータを取得してからウェーブのカットインを再生する。
    /// </summary>
    public void WaveStart()
    {
        // If any ally's stats fail the consistency check, the wave is never loaded and the battle
        // does not go on.
        if (IsStatusMisuse())
        {
            return;
        }

        // The lists must be filled before PlayWaveCutin, because IsExistCerulean reads
        // EnemyJsonList to pick the boss flow.
        WaveJson = JsonToObjectUtil.GetWave(SVC.Block.StageJson, SVC.Block.WaveCount.Value);
        EnemyJsonList = JsonToObjectUtil.GetJsonObjects(WaveJson, "enemies");
        GimmickJsonList = JsonToObjectUtil.GetJsonObjects(WaveJson, "gimmicks");

        PlayWaveCutin();
    }

    private void CreateWave()
    {
        foreach (var enemy in EnemyJsonList)
        {
            var objVo = JsonToObjectUtil.JsonToObjectVO(enemy);
            CreateEnemy(objVo);
        }

        // The enemy appearance sound plays only when the wave has at least one enemy.
        if (EnemyJsonList.Count != 0)
        {
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeAppearEnemy);
        }

        foreach (var gimmick in GimmickJsonList)
        {
            var objVo = JsonToObjectUtil.JsonToObjectVO(gimmick);
            CreateGimmick(objVo);
        }

        //Waveの最大値を代入
        if (SVC.Block.WaveMaxCount == 0)
        {
            SVC.Block.WaveMaxCount = SVC.Block.StageJson["wave"].Count;
        }

        //初回ターン前は開始時の補正でまとめて行うため何もしない
        if (TotalTurn == 0)
        {
            return;
        }

        // Enemies of later waves get the time zone attack skill set up but not executed, and
        // terrain HP changes without effects.
        var enemies = Enemies.GetComponentsInChildren<BallPresenter>().ToList();
        TimeZoneRevision(enemies, false);
        TerrainRevision(enemies, true, false);
    }

    public void PlayStartCutin()
    {
        // Maker and test modes load the wave without the start cutin.
        if (GM.I.MakerData.IsMakerMode || GM.I.MakerData.IsTestMode)
        {
            WaveStart();
            return;
        }

        var cutin = Instantiate(GRResourceCommon.LoadPrefab(Cutin.Start.ObtainPath())).GetComponent<BaseCutin>();
        // WaveStart runs when the start cutin removes itself.
        cutin.AutoDestroyEvent = WaveStart;

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeCutinBattle);
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceStartBattle);
    }

    public void PlayWaveCutin()
    {
        // Maker and test modes create the wave and change turn at once, with no cutin or delay.
        if (GM.I.MakerData.IsMakerMode || GM.I.MakerData.IsTestMode)
        {
            CreateWave();
            ChangeTurn();
            return;
        }

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeCutinWave);
        var cutin = Instantiate(GRResourceCommon.LoadPrefab(Cutin.Wave.ObtainPath())).GetComponent<CutinWave>();
        cutin.Init(SVC.Block.WaveCount.Value);
        // After the wave cutin, a wave holding a boss or Cerulean switches to the enemy BGM and
        // plays the boss cutin before spawning. ChangeTurn then waits 3 seconds if a real boss is
        // present and 0.5 seconds otherwise.
        cutin.AutoDestroyEvent = () =>
        {
            Action CreateWaveAction = () =>
            {
                CreateWave();
                var delay = IsExistCerulean(true) ? 3f : .5f;
                Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ => { ChangeTurn(); }).AddTo(this);
            };

            if (IsExistCerulean(false))
            {
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlayBGM(ResourcesData.BgmBattleEnemy);
                SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeAppearBoss);
                PlayBossCutin(() => { CreateWaveAction(); });
            }
            else
            {
                CreateWaveAction();
            }
        };
    }


    private void PlayBossCutin(Action AfterEvent)
    {
        var cutin = Instantiate(GRResourceCommon.LoadPrefab(Cutin.Boss.ObtainPath())).GetComponent<BaseCutin>();
        cutin.AutoDestroyEvent = () => { AfterEvent(); };
    }

    /// <summary>
    /// With IsBossOnly true only Boss entries count; with false, Boss or Cerulean entries count.
    /// The check looks up the enemy entity of each JSON entry in turn and stops at the first match.
    /// </summary>
    private bool IsExistCerulean(bool IsBossOnly)
    {
        foreach (var enemy in EnemyJsonList)
        {
            var objVo = JsonToObjectUtil.JsonToObjectVO(enemy);
            var enemyType = SVC.Entity.GetEnemyEntity(objVo.Id).EnemyType;
            if (enemyType == EnemyType.Boss)
            {
                return true;
            }

            if (!IsBossOnly && enemyType == EnemyType.Cerulean)
            {
                return true;
            }
        }

        return false;
    }

    private void PlayTurnStartCutin(Action AfterEvent)
    {
        // The turn cutin shows the head ally's story image and the current TotalTurn, then runs
        // AfterEvent when it removes itself.
        var cutin = Instantiate(GRResourceCommon.LoadPrefab(Cutin.Turn.ObtainPath())).GetComponent<CutinTurn>();
        var head = GetHeadBall(Balls).GetComponent<BallPresenter>();
        cutin.Init(head.BallEntity.StoryImage, TotalTurn);
        cutin.AutoDestroyEvent = () => { AfterEvent(); };
    }

    public void PlayContinuePopup()
    {
        var popup = Instantiate(GRResourceCommon.LoadPrefab(Popup.Continue.ObtainPath()))
            .GetComponent<PopupContinue>();
        // The popup passes back the chosen ContinueType, hides, and revives with it.
        popup.Init(type =>
        {
            popup.Hide();
            Revive(type);
        });
    }

    public void Revive(ContinueType Type)
    {
        // For example, with MaxHp 1000, Half sets Hp to 500 and All sets it to 1000.
        switch (Type)
        {
            case ContinueType.Half:
                Player.Health.ReactiveHp.Value = Player.Health.MaxHp / 2;
                break;
            case ContinueType.All:
                Player.Health.ReactiveHp.Value = Player.Health.MaxHp;
                break;
        }

        // After the HP animation time, IsPlayerTurn is set false so ChangeTurn flips it to a
        // player turn, unless no enemies remain and the next wave begins.
        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("player_hp_decrement_anim_speed")))
            .Subscribe(_ =>
            {
                IsPlayerTurn = false;
                ChangeTurn();
            }).AddTo(this);
    }

    private void HitCountReset()
    {
        HitCount.Value = 0;
        DamageCount = 0;
    }

    /// <summary>
    /// キャラがターン開始時(攻撃ができるようになる前)に実行する処理を定義している
    /// ターン開始時に所定の処理を実行する共通処理となっている。
    /// </summary>
    /// <param name="Parent"></param>
    private void ObjectTurnUpdate(GameObject Parent)
    {
        // For each direct child, calls UpdateTurn on every turn-updatable component in its
        // subtree. Each ITurnStop adds one to TurnStopCount and gets a StopEvent that takes one
        // away; the turn coroutines wait for zero, so a component that never fires StopEvent
        // stalls the turn.
        foreach (Transform child in Parent.transform)
        {
            foreach (var component in child.GetComponentsInChildren<AbstractTurnUpdatable>())
            {
                component.UpdateTurn();
            }

            // 処理の終了を待つ必要があるものはカウントして待つ
            foreach (var component in child.GetComponentsInChildren<ITurnStop>())
            {
                TurnStopCount += 1;
                component.StopEvent = () => TurnStopCount -= 1;
            }
        }
    }

    private void EndUsedActiveSkill(GameObject Parent)
    {
        // Every direct child must carry ActiveSkillUsable.
        foreach (Transform child in Parent.transform)
        {
            var skillUsable = child.GetComponent<ActiveSkillUsable>();
            skillUsable.EndActiveSkill();
        }
    }

    /// <summary>
    /// プレイヤーターンと敵ターンを切り替える処理。
    /// </summary>
    public void ChangeTurn()
    {
        // Sets the Turn state, waits only if hits happened, and clears the hit counters before the
        // timer. The delayed part flips IsPlayerTurn, ends active skills on both sides, then picks
        // next wave, boss extra turn, player turn or enemy turn.
        SVC.Block.GameState.Value = BlockManager.State.Turn;

        var time = 0f;
        //ダメージアニメーションが１つでもあればアニメーション終了までまつ
        if (HitCount.Value != 0)
        {
            time = GM.I.GetParam("turn_change_interval");
        }

        HitCountReset();

        Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(_ =>
        {
            IsPlayerTurn = !IsPlayerTurn;

            // ターンが切り替わる時に使用中のアクティブスキルを終了させる
            EndUsedActiveSkill(Balls);
            EndUsedActiveSkill(Enemies);


            // With no enemies left, IsPlayerTurn is forced false so the ChangeTurn after the next
            // wave flips it to a player turn.
            if (SVC.Block.EnemyCount.Value == 0)
            {
                IsPlayerTurn = false;
                StartCoroutine(NextWave());
            }
            else
            {
                // The boss extra attack overrides the flip and runs another enemy turn, now headed
                // by the boss.
                if (BossAttackFlag)
                {
                    BossAttackFlag = false;
                    IsPlayerTurn = false;
                }

                if (IsPlayerTurn)
                {
                    StartCoroutine(StartPlayerTurn());
                }
                else
                {
                    StartCoroutine(StartEnemyTurn());
                }
            }
        }).AddTo(this);
    }

    /// <summary>
    /// 敵ターンを開始し、EnemyAIDirectorを実行する。
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartEnemyTurn()
    {
        ObjectTurnUpdate(Enemies);

        // Enemy turn-start actions must all report completion before the head enemy acts.
        yield return new WaitWhile(() => TurnStopCount > 0);

        // The head enemy is taken before any reordering, so it is the one that acts at the end.
        var nextBall = GetHeadBall(Enemies);
        var isCeruleanTurn = nextBall.GetComponent<BallPresenter>().BallType == BallType.Cerulean;
        if (isCeruleanTurn && IsExistCerulean(true))
        {
            BossAttackFlag = true;
        }

        StartTurn(Enemies, Balls);

        // For a boss extra attack, the acting Cerulean moves to the back and the boss to index 0,
        // so the forced enemy turn that follows is the boss's.
        if (BossAttackFlag)
        {
            var boss = Enemies.GetComponentsInChildren<BossPresenter>().FirstOrDefault();
            ShiftBallIndex(Enemies);
            boss.transform.SetSiblingIndex(0);
        }

        nextBall.GetComponent<EnemyAIDirector>().Execute();
    }

    private IEnumerator StartPlayerTurn()
    {
        // HealItemInterval counts down here, once per player turn; allies and gimmicks then run
        // their turn-start updates, and the turn waits for all pending stops.
        TotalTurn += 1;
        HealItemInterval -= 1;
        ObjectTurnUpdate(Balls);
        ObjectTurnUpdate(Gimmicks);

        yield return new WaitWhile(() => TurnStopCount > 0);


        // If a heal item appears, the turn start waits PopHealItemTime, then opens the turn and
        // runs both tutorial checks.
        Action StartAction = () =>
        {
            var popHealItem = CanPopHealItem();
            var waitTime = popHealItem ? GlobalParameter.PopHealItemTime : 0;

            if (popHealItem) PopHealItem();

            Observable.Timer(TimeSpan.FromSeconds(waitTime))
                .Subscribe(_ =>
                {
                    StartTurn(Balls, Enemies);
                    PlayMainTutorial();
                    PlayGimmickTutorial();
                }).AddTo(this);
        };

        // The first player turn runs the time zone and terrain cutins before the turn cutin.
        if (TotalTurn == 1)
        {
            RevisionWithStart(() => PlayTurnStartCutin(StartAction));
        }
        else
        {
            PlayTurnStartCutin(StartAction);
        }
    }

    private void StartTurn(GameObject SelfParent, GameObject OtherParent)
    {
        // Stop is the state in which PullBegan accepts input.
        SVC.Block.GameState.Value = BlockManager.State.Stop;

        // The acting side resets with true and the other with false.
        foreach (Transform child in SelfParent.transform)
        {
            child.GetComponent<BallPresenter>().OnResetTurn(true);
        }

        foreach (Transform child in OtherParent.transform)
        {
            child.GetComponent<BallPresenter>().OnResetTurn(false);
        }

        // The other side's head, which just acted, moves to the back. For example, allies X, Y, Z
        // become Y, Z, X when the enemy turn starts. A boss extra attack skips this.
        if (!BossAttackFlag)
        {
            ShiftBallIndex(OtherParent);
        }

        var head = GetHeadBall(SelfParent).GetComponent<BallPresenter>();
        // A sleeping head skips its turn: the sleep animation runs and then ChangeTurn.
        if (head.Health.IsSleeping)
        {
            head.GetComponent<BallView>().OnSleep(ChangeTurn);
            return;
        }

        head.OnStartMyTurn();
        
    }

    private void ShiftBallIndex(GameObject Parent)
    {
        var child = GetHeadBall(Parent);
        // Using childCount as the index moves the head to the last position.
        child.SetSiblingIndex(Parent.transform.childCount);
    }

    private Transform GetHeadBall(GameObject Parent)
    {
        // Parent must have at least one child.
        return Parent.transform.GetChild(0);
    }

    public bool IsBallStopped()
    {
        // True only when every ally and enemy rigidbody has exactly zero velocity; every child
        // needs a BallRigidbody.
        foreach (Transform child in Balls.transform)
        {
            if (child.GetComponent<BallRigidbody>().Rigidbody.velocity != Vector2.zero)
            {
                return false;
            }
        }

        foreach (Transform child in Enemies.transform)
        {
            if (child.GetComponent<BallRigidbody>().Rigidbody.velocity != Vector2.zero)
            {
                return false;
            }
        }

        return true;
    }

    #endregion State Management

    #region Input Management

    public void PullBegan(Vector2 position)
    {
        // Reset first, so an index from an earlier touch never stays after a refused touch.
        TouchBallIndex = -1;

        // Aiming starts only in the Stop state, on the player's turn, when no arrow is active and
        // the head ally is awake.
        if (SVC.Block.GameState.Value != BlockManager.State.Stop) return;
        if (!IsPlayerTurn) return;
        if (IsArrow.Value) return;

        var head = GetHeadBall(Balls);
        if (head.GetComponent<BallHealth>().IsSleeping) return;

        LightObjectAll(true);
        IsArrow.Value = true;

        var touchPos = (Vector2) Camera.main.ScreenToWorldPoint(position);
        CreateArrow(head.GetComponent<BallPresenter>().transform);
        Arrow.PullBeganPos = touchPos;
        head.GetComponent<BallView>().SetVisibleOperationTurnEffect(false);

        head.GetComponent<BallPullable>().PullBegan();

        // Any ally, not just the head, can be recorded for a later long press.
        var touchBall = GetBallFromTapPosition(touchPos, false);
        if (touchBall != null)
        {
            TouchBallIndex = touchBall.Index;
        }
    }

    public void PullMove(Vector2 position)
    {
        if (SVC.Block.GameState.Value != BlockManager.State.Stop || !IsPlayerTurn) return;
        if (Arrow == null) return;

        var pullBeganTouchPos = Arrow.PullBeganPos;
        var tarangetTouchPos = (Vector2) Camera.main.ScreenToWorldPoint(position);
        // Start minus current points the arrow opposite to the drag, like a slingshot; its length
        // is the drag distance.
        var difference = pullBeganTouchPos - tarangetTouchPos;

        //Angle
        var angle = GRMathUtil.Vector2ToDegree(difference);

        //Distance
        var pullDistance = Vector2.Distance(pullBeganTouchPos, tarangetTouchPos);

        Arrow.TransformationArrow(angle, pullDistance);
    }

    public void PullEnd(Vector2 Position, bool ForceCancel = false)
    {
        // Same gate as PullMove: Stop state, player turn and an existing arrow.
        if (SVC.Block.GameState.Value != BlockManager.State.Stop || !IsPlayerTurn) return;
        if (Arrow == null) return;

        LightObjectAll(false);

        var pullBeganTouchPos = (Vector2) Arrow.PullBeganPos;
        var tarangetTouchPos = (Vector2) Camera.main.ScreenToWorldPoint(Position);
        var pullDistance = Vector2.Distance(pullBeganTouchPos, tarangetTouchPos);

        IsArrow.Value = false;
        Arrow.ArrowDestroy();

        //  ドラッグ開始位置からドラッグ終了位置との距離が最小値より小さければ（planeを触れるだけ触れて離すアクションを防止)
        if (pullDistance < GM.I.GetParam("min_arrow_distance") || ForceCancel)
        {
            // While the swipe hand is shown, a short drag does not even restore the turn effect.
            if (TutorialSwipeHand != null) return;

            // In the SkillAfter tutorial phase a tap only restores the effect, with no skill
            // toggle.
            if (SVC.Tutorial.MainPhase == MainTutorialPhase.SkillAfter)
            {
                GetHeadBall(Balls).GetComponent<BallView>().SetVisibleOperationTurnEffect(true);
            }
            else
            {
                // A tap near the head ally toggles its active skill, unless this is a forced
                // cancel from a long press.
                var touchBall = GetBallFromTapPosition(tarangetTouchPos, true);
                if (touchBall != null && !ForceCancel)
                {
                    touchBall.GetComponent<ActiveSkillUsable>().ToggleUseActiveSkill();
                }

                GetHeadBall(Balls).GetComponent<BallView>().SetVisibleOperationTurnEffect(true);
            }
        }
        else
        {
            if (TutorialSwipeHand != null)
            {
                Destroy(TutorialSwipeHand);
            }

            // The launch strength is capped at max_arrow_distance.
            if (pullDistance >= GM.I.GetParam("max_arrow_distance"))
            {
                pullDistance = GM.I.GetParam("max_arrow_distance");
            }

            var difference = pullBeganTouchPos - tarangetTouchPos;
            // If the head's skill is ready, the pull and the switch to Play wait until the skill's
            // callback runs.
            if (GetHeadBall(Balls).GetComponent<ActiveSkillUsable>().IsReadyActiveSkill)
            {
                GetHeadBall(Balls).GetComponent<ActiveSkillUsable>().ExecuteActiveSkill(() =>
                {
                    GetHeadBall(Balls).GetComponent<BallPullable>().Pull(difference, pullDistance);
                    SVC.Block.GameState.Value = BlockManager.State.Play;
                    SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SePullSkill);
                });
            }
            else
            {
                GetHeadBall(Balls).GetComponent<BallPullable>().Pull(difference, pullDistance);
                pullDistance = 0;
                SVC.Block.GameState.Value = BlockManager.State.Play;
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SePull);
            }
        }
    }

    public void LongTouchFillEvent()
    {
        // Runs only while aiming and when the drag began on an ally.
        if (Arrow == null) return;
        if (TouchBallIndex == -1) return;

        var touchPos = TouchManager.GetPosition();
        var worldPos = (Vector2) Camera.main.ScreenToWorldPoint(touchPos);
        var ball = GetBallFromTapPosition(worldPos, false);
        if (ball == null) return;
        // The ally under the finger must have the same Index as at the start of the drag.
        if (ball.Index != TouchBallIndex) return;

        // Cancels the aim with ForceCancel, so there is no launch and no skill toggle, then opens
        // the detail popup for that ally.
        PullEnd(touchPos, true);
        var playerBall = ball.GetComponent<AllyPresenter>();
        var instance = Instantiate(GRResourceCommon.LoadPrefab(Popup.InGameBallDetail.ObtainPath()));
        var popup = instance.GetComponent<PopupInGameBallDetail>();
        popup.Init(playerBall);
    }

    private BallPresenter GetBallFromTapPosition(Vector2 Position, bool HeadBallOnly)
    {
        var ballList = new List<BallPresenter>();
        if (HeadBallOnly)
        {
            ballList.Add(GetHeadBall(Balls).GetComponent<BallPresenter>());
        }
        else
        {
            ballList = Balls.GetComponentsInChildren<BallPresenter>().ToList();
        }

        // Uses squared x-y distance and returns the nearest ball within TapBallRange, or null. For
        // example, a ball at (0,0) is hit from (1,0), 1.0 < 1.1, but not from (1.1,0), 1.21.
        return ballList.Select(ball => new {Content = ball, MagnitudeToTouchPos = (new Vector2(ball.transform.position.x, ball.transform.position.y) - Position).sqrMagnitude })
            .OrderBy(ball => ball.MagnitudeToTouchPos)
            .Where(ball => ball.MagnitudeToTouchPos < TapBallRange)
            .Select(ball => ball.Content)
            .FirstOrDefault();
    }

    #endregion Input Management

    #region ActiveSkill

    public bool IsReadyActiveSkillByOperationBall()
    {
        // Checks the head of whichever side has the turn.
        var turn = !IsPlayerTurn ? Enemies : Balls;
        return GetHeadBall(turn).GetComponent<ActiveSkillUsable>().IsReadyActiveSkill;
    }

    #endregion ActiveSkill

    #region SpawnCommonItem

    private bool CanPopHealItem()
    {
        // Finds the spawn point by gimmick master id; the Unity bool check below is false when
        // none exists.
        var itemPopGimmickId = GM.I.GetParam("heal_item_id");
        var point = Gimmicks.GetComponentsInChildren<GimmickPresenter>()
            .Where(gimmick => gimmick.MasterId == itemPopGimmickId).FirstOrDefault();

        if (!point) return false;

        //  HP条件
        var RecoverBorder = GM.I.GetParam("heal_item_health_factor");
        // The float cast keeps the ratio fractional; for example, with a factor of 0.3, Hp 200 of
        // 1000 gives 0.2 and passes.
        var HpCondition = RecoverBorder > (float) Player.Health.Hp / Player.Health.MaxHp;
        if (!HpCondition) return false;

        //  ターン条件
        var TurnCondition = HealItemInterval > 0;
        if (TurnCondition) return false;

        //  場の当たり判定条件
        var ColliderDetectCount = point.GetComponent<Collider2D>().OverlapCollider(new ContactFilter2D(),
            new Collider2D[10]);
        if (ColliderDetectCount != 0) return false;

        //  アイテムがすでに出現しているか条件
        var itemId = point.GimmickEffectList[0].IntParam;
        var IsProbabilityCondition =
            Gimmicks.GetComponentsInChildren<GimmickPresenter>().Any(presenter => presenter.MasterId == itemId);

        if (IsProbabilityCondition) return false;

        //  確率条件
        HealItemInterval = (int) GM.I.GetParam("heal_item_turn_interval");
        var luck = GetHeadBall(Balls).GetComponent<BallPresenter>().BallEntity.Luck;
        var baseParam = GM.I.GetParam("heal_item_base_factor");
        var luckDivParam = GM.I.GetParam("heal_item_factor");
        // The result is a percentage; for example base 10, luck 50 and divisor 5 give 20, a 20
        // percent chance against a 0 to 100 roll.
        var result = baseParam + luck / luckDivParam;
        var random = Random.Range(0f, 100f);
        var probabilityCondition = result > random;

        return probabilityCondition;
    }

    private void PopHealItem()
    {
        var itemPopId = (int) GM.I.GetParam("heal_item_id");
        var point = Gimmicks.GetComponentsInChildren<GimmickPresenter>().Where(gimmick => gimmick.MasterId == itemPopId)
            .FirstOrDefault();
        if (point == null)
        {
            return;
        }

        // The spawn point's create-gimmick skill makes the item.
        point.GetComponent<GimmickCreateGimmickSkill>().Execute();
    }

    #endregion SpawnCommonItem

    #region View

    //先頭のBall以外のオブジェクトにライト処理をかける
    private void LightObjectAll(bool Enable)
    {
        var head = GetHeadBall(Balls);
        LightObject(Enable, head, Enemies);
        LightObject(Enable, head, Gimmicks);
        LightObject(Enable, head, Balls);
    }

    private void LightObject(bool Enable, Transform HeadBall, GameObject Parent)
    {
        // Checks every transform in the subtree except the head. When enabling, only those whose
        // CanLight accepts the head are lit; when disabling, every lightable is switched off.
        var lightables = Parent.GetComponentsInChildren<Transform>()
            .Where(t => t != HeadBall)
            .Select(t => t.GetComponent<ILightable>())
            .Where(lightable => lightable != null)
            .Where(lightable => !Enable || lightable.CanLight(HeadBall.gameObject));

        foreach (var lightable in lightables)
        {
            lightable.OnLight(Enable);
        }
    }

    #endregion View

    #region タイムゾーン補正

    private void TimeZoneRevision(List<BallPresenter> Targets, bool IsExecute = true)
    {
        // An attack skill with Turn 0 and strength from revisional_power_up_at_time.
        var attackUpSkill = new SkillEffectEntity
        {
            Type = SkillType.Attack,
            Turn = 0,
            Desc = "TimeZoneRevision",
            Param = GM.I.GetParam("revisional_power_up_at_time").ToString()
        };

        // Each call adds a new AttackPassiveSkill to every ball that passes the terrain check;
        // with IsExecute false it is only set up.
        var timeZoneRevisionTargets = Targets.Where(ball => SVC.Ball.IsReceivableTarrinRevision(ball)).ToList();
        timeZoneRevisionTargets.ForEach(ball =>
        {
            var passive = ball.gameObject.AddComponent<AttackPassiveSkill>();
            passive.Init(attackUpSkill, true);
            if (!IsExecute)
            {
                return;
            }
            passive.Execute();
        });
    }

    private void TerrainRevision(List<BallPresenter> Targets, bool IsEnemy, bool IsEmitEffect = true)
    {
        Targets.ForEach(ball =>
        {
            // A revision of zero leaves the ball alone.
            var revision = SVC.Ball.CalculateTimeZoonRevision(ball);
            if (revision == 0)
            {
                return;
            }

            // Allies use their entity's base Hp and enemies their current Hp. The change is
            // truncated toward zero: 1000 × 0.15 gives 150, and × -0.15 gives -150.
            var attr = ball.Health.Hp;
            if (!IsEnemy)
            {
                var ally = ball as AllyPresenter;
                attr = ally.PlayerBallEntity.Hp;
            }

            var diffHp = (int) (attr * revision);
            // Both sides record BuffHp; only enemies change their own HP here, while ally buffs
            // reach the shared pool through ApplyBuffMaxHp.
            ball.Health.BuffHp = diffHp;
            if (IsEnemy)
            {
                // 敵はMaxHPと現在HPを直接増減させる
                ball.Health.MaxHp += diffHp;
                ball.Health.Hp += diffHp;
            }

            if (!IsEmitEffect)
            {
                return;
            }

            // The sign of the revision picks the HP up or HP down particle.
            var isPlus = revision > 0;
            var path = !isPlus
                ? "Prefabs/Scene/Ingame/Effect/Particle_EffectHPDown"
                : "Prefabs/Scene/Ingame/Effect/Particle_HPUp";

            var ballView = ball.GetComponent<BallView>();
            ballView.InstantiateEffect(path);
        });
    }

    #endregion タイムゾーン補正

    #region 不正データチェック

    private bool IsStatusMisuse()
    {
        // Each ally entity's HP, attack, speed, weight and luck must equal raw plus point; any
        // mismatch shows the data-disabled popup and returns true, which stops WaveStart.
        var isMisuse = Balls.GetComponentsInChildren<AllyPresenter>().ToList()
            .Select(ally => ally.PlayerBallEntity)
            .Any(e => e.Hp != e.RawHp + e.PointHp
                      || e.Attack != e.RawAttack + e.PointAttack
                      || e.Speed != e.RawSpeed + e.PointSpeed
                      || e.Weight != e.RawWeight + e.PointWeight
                      || e.Luck != e.RawLuck + e.PointLuck
            );

        if (isMisuse)
        {
            GM.I.ShowDataDisabledPop(GlobalWord.AntiCheatWord);
        }

        return isMisuse;
    }

    #endregion
}
