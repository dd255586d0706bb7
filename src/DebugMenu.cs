/*
 * An in-game debug panel that turns toggles, sliders and buttons into direct changes on the
 * running stage. These include invincibility flags, gimmick visibility, collider outlines, enemy
 * HP display, time scale, ball angular speed, forced game over, clear or enemy wipe, doubled
 * damage and reset skill turns. Bind subscribes every control with AddTo(this), so the
 * subscriptions end when this component is destroyed. Many handlers reach their targets through
 * the BlockModel field or by GameObject.Find on fixed names, so those objects must exist when a
 * control fires. Start destroys this GameObject as soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System.Linq;

public class DebugMenu : MonoBehaviour
{
    private BlockModel BlockModel;

    #region (make via Inspector) 
    [SerializeField] private Button DebugButton;
    [SerializeField] private GameObject DebugPanel;
    [SerializeField] private Toggle MutekiToggle;
    [SerializeField] private Toggle EnemyMutekiToggle;
    [SerializeField] private Toggle GimmickToggle;
    [SerializeField] private Toggle ColliderToggle;
    [SerializeField] private Toggle EnemyHpToggle;
    [SerializeField] private Toggle MayokoToggle;
    [SerializeField] private Slider BallSizeSlider;
    [SerializeField] private Slider BallSpeedSlider;
    [SerializeField] private Slider BallAngularSpeedSlider;
    [SerializeField] private Slider TimeScaleSlider;
    [SerializeField] private Button ResetButton;
    [SerializeField] private Button TitleButton;
    [SerializeField] private Button GameOverButton;
    [SerializeField] private Button EnemyBreakButton;
    [SerializeField] private Button GameClearButton;
    [SerializeField] private Button AttackUpButton;
    [SerializeField] private Button SkillTurnButton;
    #endregion

    /// <summary>
    /// Runs once before the first frame and destroys the whole GameObject, panel and controls
    /// included; Unity carries out the Destroy at the end of the frame.
    /// </summary>
    void Start()
    {
        /* DebugMenuは、本番では使わない */
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Skip(1) on each toggle and slider drops the current value that UniRx emits at subscribe
    /// time, so handlers run only on real changes; button clicks emit nothing on subscribe and need
    /// no Skip.
    /// </summary>
    private void Bind()
    {
        // デバッグボタン
        DebugButton.OnClickAsObservable()
            .Subscribe(_ => OnToggleDebugMenu())
            .AddTo(this);

        // 無敵
        MutekiToggle.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(value => OnToggleMuteki(value))
            .AddTo(this);

        // 敵無敵
        EnemyMutekiToggle.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(value => OnToggleEnemyMuteki(value))
            .AddTo(this);

        // ギミック
        GimmickToggle.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(value => OnToggleGimmick(value))
            .AddTo(this);

        // あたり判定
        ColliderToggle.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(value => OnToggleCollider(value))
            .AddTo(this);

        // EnemyHP
        EnemyHpToggle.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(value => OnToggleEnemyHp(value))
            .AddTo(this);

        // まようネバー
        MayokoToggle.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(value => OnToggleMayoko(value))
            .AddTo(this);

        // ボールの大きさ
        BallSizeSlider.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(amount => OnChangeBallSize(amount))
            .AddTo(this);

        // ボールの速度
        BallSpeedSlider.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(amount => OnChangeBallSpeed(amount))
            .AddTo(this);

        // ボールの角速度
        BallAngularSpeedSlider.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(amount => OnChangetBallAngularSpeed(amount))
            .AddTo(this);

        // 時間倍率
        TimeScaleSlider.OnValueChangedAsObservable()
            .Skip(1)
            .Subscribe(amount => OnChangeTimeScale(amount))
            .AddTo(this);

        // リセットボタン
        ResetButton.OnClickAsObservable()
            .Subscribe(_ => OnResetEvent())
            .AddTo(this);

        // タイトルボタン
        TitleButton.OnClickAsObservable()
            .Subscribe(_ => OnTitleEvent())
            .AddTo(this);

        // ゲームオーバーボタン
        GameOverButton.OnClickAsObservable()
            .Subscribe(_ => OnGameOverEvent())
            .AddTo(this);

        // 敵全滅ボタン
        EnemyBreakButton.OnClickAsObservable()
            .Subscribe(_ => OnEnemyBreakEvent())
            .AddTo(this);

        // GameClearButton
        GameClearButton.OnClickAsObservable()
            .Subscribe(_ => OnGameClearEvent())
            .AddTo(this);

        // AttackUpButton
        AttackUpButton.OnClickAsObservable()
            .Subscribe(_ => OnAttackUp())
            .AddTo(this);

        // SkillTurnButton
        SkillTurnButton.OnClickAsObservable()
            .Subscribe(_ => OnSkillTurn())
            .AddTo(this);
    }

    ///<summary>
    ///　ステージの後ろの壁表示（テストプレイ以外は表示しない）
    ///</summary>
    private void ShowWall()
    {
        if (!GM.I.MakerData.IsMakerMode)
        {
            return;
        }

        // GameObject.Find sees only active objects and returns null when none matches, so Wall
        // must be active; its three children are then looked up by name under it.
        var Walls = GameObject.Find("Wall");
        var Top = Walls.transform.Find("WallTop");
        var Left = Walls.transform.Find("WallLeft");
        var Right = Walls.transform.Find("WallRight");

        // Only the SpriteRenderer components are switched on, and nothing in this class switches
        // them back off.
        Top.GetComponent<SpriteRenderer>().enabled = true;
        Left.GetComponent<SpriteRenderer>().enabled = true;
        Right.GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// デバッグメニューの表示切り替え
    /// </summary>
    private void OnToggleDebugMenu()
    {
        // The pause flag and the panel flip together, so they stay matched only if they start
        // matched.
        SVC.Block.IsTimeStop = !SVC.Block.IsTimeStop;  // ゲームを一時停止
        DebugPanel.SetActive(!DebugPanel.active);
    }

    /// <summary>
    /// 無敵切り替え
    /// </summary>
    /// <param name="value"></param>
    private void OnToggleMuteki(bool value)
    {
        // Each direct child of Balls must carry a BallHealth; the flag reaches balls present now,
        // not ones added later.
        var Balls = GameObject.Find("Balls");
        foreach (Transform Ball in Balls.transform)
        {
            Ball.GetComponent<BallHealth>().IsForceMuteki = value;
        }
    }

    /// <summary>
    /// 敵無敵切り替え
    /// </summary>
    /// <param name="value"></param>
    private void OnToggleEnemyMuteki(bool value)
    {
        // Walks only the direct children of BlockModel.Enemies, each expected to carry a
        // CharaHealth.
        foreach (Transform Enemy in BlockModel.Enemies.transform)
        {
            Enemy.GetComponent<CharaHealth>().IsForceMuteki = value;
        }
    }

    /// <summary>
    /// ギミック切り替え
    /// </summary>
    /// <param name="value"></param>
    private void OnToggleGimmick(bool value)
    {
        // Deactivating the Gimmicks root disables every gimmick under it at once; reactivating
        // restores each child's own active state.
        BlockModel.Gimmicks.SetActive(value);
    }

    /// <summary>
    /// あたり判定表示切り替え
    /// </summary>
    /// <param name="value"></param>
    private void OnToggleCollider(bool value)
    {
        // Creation or deletion happens first, and the IsEnabled flag then follows with the same
        // value.
        if (value)
        {
            Collider2dVisualizationer.CreateLineRenderer();
        } else
        {
            Collider2dVisualizationer.DeleteLineRenderer();
        }
        Collider2dVisualizationer.IsEnabled = value;
    }

    /// <summary>
    /// 敵HP表示切り替え
    /// </summary>
    /// <param name="value"></param>
    private void OnToggleEnemyHp(bool value)
    {
        var Enemies = GameObject.Find("Enemies");
        // BroadcastMessage calls SetIsEnableHpDebug on every MonoBehaviour of Enemies and all its
        // descendants.
        Enemies.BroadcastMessage("SetIsEnableHpDebug", value);
    }

    /// <summary>
    /// まようネバー表示
    /// </summary>
    /// <param name="value"></param>
    private void OnToggleMayoko(bool value)
    {
    }

    /// <summary>
    /// ボールの大きさ変更
    /// </summary>
    /// <param name="amount"></param>
    private void OnChangeBallSize(float amount)
    {
    }

    /// <summary>
    /// ボールの速度変更
    /// </summary>
    /// <param name="amount"></param>
    private void OnChangeBallSpeed(float amount)
    {
    }

    /// <summary>
    /// 時間倍率変更
    /// </summary>
    private void OnChangeTimeScale(float amount)
    {
        // The slider value is scaled by 5, so 0.1 gives 0.5, the value Reset applies.
        GM.I.GlobalTimeScale = amount * 5;
    }

    /// <summary>
    /// ボールの角速度を変更
    /// </summary>
    /// <param name="amount"></param>
    private void OnChangetBallAngularSpeed(float amount)
    {
        // Only the first object named GlobalWord.BallName is changed, and with no such ball the
        // call does nothing. The value is scaled by 1000, so 0.36 becomes 360.
        var Ball = GameObject.Find(GlobalWord.BallName);
        if (Ball == null)
        {
            return;
        }
        Ball.GetComponent<BallPresenter>().AngularSpeed = amount * 1000;
    }

    /// <summary>
    /// リセット
    /// </summary>
    private void OnResetEvent()
    {
        // Each control is set and its handler then called directly, so the effect applies even
        // when the control already held that value and raised no change event. The enemy
        // invincibility, enemy HP and Mayoko toggles are left as they are.
        MutekiToggle.isOn = false;
        OnToggleMuteki(false);
        GimmickToggle.isOn = true;
        OnToggleGimmick(true);
        ColliderToggle.isOn = false;
        OnToggleCollider(false);
        var BallSize = 0.5f;
        BallSizeSlider.value = BallSize;
        OnChangeBallSize(BallSize);
        // Parameters are scaled down to slider units: ball_speed by 10 and ball_angular_speed by
        // 1000. The latter undoes the ×1000 in OnChangetBallAngularSpeed, so a parameter of 360
        // goes to 0.36 and back to 360.
        var BallSpeed = GM.I.GetParam("ball_speed")/10f;
        BallSpeedSlider.value = BallSpeed;
        OnChangeBallSpeed(BallSpeed);
        var BallAngularSpeed = GM.I.GetParam("ball_angular_speed") / 1000f;
        BallAngularSpeedSlider.value = BallAngularSpeed;
        OnChangetBallAngularSpeed(BallAngularSpeed);
        // 0.1 on the slider becomes a GlobalTimeScale of 0.5 through the ×5 in OnChangeTimeScale.
        var TimeScale = 0.1f;
        TimeScaleSlider.value = TimeScale;
        OnChangeTimeScale(TimeScale);
    }

    /// <summary>
    /// タイトル画面に戻る
    /// </summary>
    private void OnTitleEvent()
    {
        SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.Home, false, false, false, false);
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    private void OnGameOverEvent()
    {
        // This and the next handlers delegate to BlockModel, which must be set before these
        // buttons are pressed.
        BlockModel.GameOver();
    }

    ///<summary>
    ///　敵全滅させる
    ///</summary>
    private void OnEnemyBreakEvent()
    {
        BlockModel.AllEnemyDead();
    }

    ///<summary>
    ///　ゲームクリア
    ///</summary>
    private void OnGameClearEvent()
    {
        BlockModel.StageClear();
    }

    ///<summary>
    ///　攻撃力2倍
    ///</summary>
    private void OnAttackUp()
    {
        //　ダメージ保持してるのはボール、敵、ギミックのみ
        var balls = BlockModel.Balls.GetComponentsInChildren<IAttack>();
        var enemies = BlockModel.Enemies.GetComponentsInChildren<IAttack>();
        var gimmicks = BlockModel.Gimmicks.GetComponentsInChildren<IAttack>();

        // Union drops duplicate component references, so an IAttack found under more than one root
        // is doubled once per press. GetComponentsInChildren also includes each root itself and
        // skips inactive objects by default.
        var list = balls.Union(enemies).Union(gimmicks).ToList();

        foreach (var skill in list)
        {
            // Doubling compounds on each press, so 10 becomes 20 and then 40; Reset does not
            // restore it.
            skill.Damage *= 2;
        }
    }

    ///<summary>
    ///　使用可能な技ゲージターン0
    ///</summary>
    private void OnSkillTurn()
    {
        // Unlike OnAttackUp, gimmicks are not searched here; only balls and enemies have their
        // Turn cleared.
        var balls = BlockModel.Balls.GetComponentsInChildren<ActiveSkillUsable>();
        var enemies = BlockModel.Enemies.GetComponentsInChildren<ActiveSkillUsable>();

        var list = balls.Union(enemies).ToList();

        list.ForEach(skill => skill.Turn = 0);
    }
}
