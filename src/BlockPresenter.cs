/*
 * Sets up the block battle scene. Awake loads the stage's post-processing profile onto both
 * behaviours and initializes the model and the damage effect cache. Start binds streams, creates
 * the party balls from the current wave's JSON, sets max HP and plays the opening cut-in. Bind
 * wires model and SVC.Block state to UI containers and input panels, and runs a 0.1-second poll
 * that changes the turn once play is idle. Every subscription ends with this object through AddTo.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// ブロックのプレゼンター
/// </summary>
public class BlockPresenter : BaseScenePresenter {

	// SerializeField
	[SerializeField] BlockModel Model;
	[SerializeField] UIBackground UIBackground;
	[SerializeField] ContainerHp ContainerHp;
	[SerializeField] ContainerHitCount ContainerHitCount;
	[SerializeField] PostProcessingBehaviour BackPostProcessing;
	[SerializeField] PostProcessingBehaviour FrontPostProcessing;

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// ステージのポストプロセス情報
		var stage = SVC.Stage.GetStage(SVC.Block.StageId);
		// The stage's time-of-day key selects the profile file, loaded from under
		// PostProcessProfile/.
		var file = SVC.Entity.GetTimeZoneEntity(stage.TimeOfDayKey).PostProcessingFile;

		// カメラとフィールドのポストプロセスを設定
		this.BackPostProcessing.profile = GRResourceCommon.LoadPostProcessingProfile("PostProcessProfile/" + file);
		this.FrontPostProcessing.profile = GRResourceCommon.LoadPostProcessingProfile("PostProcessProfile/" + file);
		this.Model.Init();

		// ダメージエフェクトキャッシュの初期化
		SingletonMonoBehaviour<DamageEffectCache>.Instance.Initialize();
	}

	/// <summary>
	/// Start
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// Bind runs before the balls exist, so its streams already observe the changes below.
		// Skip(1) in Bind drops the value each ReactiveProperty emits on subscribe.
		this.Bind();

		// バトルの初期化処理
		var wave = JsonToObjectUtil.GetWave(SVC.Block.StageJson, SVC.Block.WaveCount.Value);
		var balls = JsonToObjectUtil.GetJsonObjects(wave, "balls");
		// The loop count comes from GlobalParameter.MaxPartyBallCount, not from the length of the
		// "balls" array.
		for (int i = 0; i < GlobalParameter.MaxPartyBallCount; i++) {
			var json = balls[i];
			var data = JsonToObjectUtil.JsonToObjectVO(json);
			var ball = this.Model.CreateBall(data);
			ball.Index = i;
			// Each created ball adds one to the shared ball counter.
			SVC.Block.BallCount.Value += 1;
		}

		// Max HP is set only after every party ball has been created.
		this.Model.InitMaxHp();

		// スタートのカットインを流す
		this.Model.PlayStartCutin();
	}

	/// <summary>
	/// バインド
	/// </summary>
	private void Bind()
	{

		// Every EnemyCount change re-checks three conditions: the state is Play, the count is zero
		// or below, and IsClear agrees. Only then is the clear triggered.
		SVC.Block.EnemyCount
			 .Where(_ => SVC.Block.GameState.Value == BlockManager.State.Play)
			 .Where(_ => SVC.Block.EnemyCount.Value <= 0)
			 .Where(_ => SVC.Block.IsClear())
			 .Subscribe(_ => {
				 this.Model.StageClear();
			 })
			 .AddTo(this);

		// hp
		this.Model.Player.Health.ReactiveHp
			.Skip(1)
			.Subscribe(hp => {
				// The third argument is true here; the poll below calls OnHpChanged without it.
				this.ContainerHp.OnHpChanged(hp, this.Model.Player.Health.MaxHp, true);
			})
			.AddTo(this);

		// ヒット数
		this.Model.HitCount
			.Skip(1)
			.DistinctUntilChanged()
			.Subscribe(count => {
				// DistinctUntilChanged suppresses repeats of the same hit count. DamageCount is
				// read at the time of emission.
				this.ContainerHitCount.OnCountChanged(count, this.Model.DamageCount);
			})
			.AddTo(this);

		// ウェーブ数
		SVC.Block.WaveCount
			.Skip(1)
			.Subscribe(_ => {
				// Every wave number change after the initial value starts the next wave.
				this.Model.WaveStart();
			})
			.AddTo(this);

		// 進行方向矢印の表示状態
		this.Model.IsArrow
			.Skip(1)
			.Subscribe(isEnable => {
				// The gray background follows arrow visibility. It also receives whose turn it is
				// and whether the operated ball's active skill is ready.
				this.UIBackground.OnGrayBackground(isEnable, this.Model.IsPlayerTurn, this.Model.IsReadyActiveSkillByOperationBall());
			})
			.AddTo(this);

		// 引っ張り処理
		this.Model.PullPanel.BeganEvent = this.Model.PullBegan;
		this.Model.PullPanel.MoveEvent = this.Model.PullMove;
		// Began and Move are assigned as method groups, while PullEnd is wrapped in a lambda
		// taking the release position.
		this.Model.PullPanel.EndEvent = (Vector2 position) => {
			this.Model.PullEnd(position); 
		};

		// アクティブスキルの長押し
		this.Model.LongTouchPanel.FillEvent = this.Model.LongTouchFillEvent;

		// ターン処理
		Observable.Interval(TimeSpan.FromSeconds(0.1))
			.Where(_ => SVC.Block.GameState.Value == BlockManager.State.Play)
			.Where(_ => !this.Model.IsTurnStop)
			.Where(_ => this.Model.TurnNoFinishCount == 0)
			.Where(_ => this.Model.IsBallStopped())
			.Where(_ => this.Model.EnemyDeadingCount == 0)
			.Where(_ => !this.Model.ClearFlag)
			.Subscribe(_ =>
			{
				// Every 100 ms all six conditions are re-evaluated, so ChangeTurn runs again on
				// the next tick if they still hold.
				this.ContainerHp.OnHpChanged(this.Model.Player.Health.ReactiveHp.Value, this.Model.Player.Health.MaxHp);
				this.Model.ChangeTurn();
			})
			.AddTo(this)
			;
	}
}
