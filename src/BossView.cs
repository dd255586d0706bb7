/*
 * Drives boss animations on top of the cerulean view. Prefabs resolve from the boss folder, Init
 * caches the Anger animator layer, and idle and mode-change animations are chosen from the current
 * EnemyMode. The appearance reveals the Wrapper child after a delay and plays a sound. The two
 * shake methods jitter every camera in CameraList.
 */
using DG.Tweening;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// ボスのビューを管理
/// </summary>
[RequireComponent(typeof(EnemyMode))]
public class BossView : CeruleanView
{
	// SerializedField
	[SerializeField] EnemyMode EnemyMode;
	[SerializeField] Animator ModeAnimator;

	int AngerLayerIndex;

	public List<Camera> CameraList { get; set; }

	/// <summary>
	/// This override redirects InitCerulean's thumbnail and animator loads to the boss folder.
	/// </summary>
	public override string RootPath
	{
		get
		{
			return "Prefabs/Scene/Ingame/Enemy/Boss/";
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="Entity"></param>
	public override void Init(EnemyEntity Entity)
	{
		base.Init(Entity);

		// The lookup runs after base.Init has loaded the animator controller. GetLayerIndex
		// returns -1 when no layer is named Anger.
		this.AngerLayerIndex = this.Animator.GetLayerIndex("Anger");
	}

	/// <summary>
	/// ボールの出現
	/// </summary>
	protected override void PlayBallAppear()
	{
		// WrapperオブジェクトのActiveをオフにしておくことで全てのエフェクトが開始前状態から再生できる
		transform.Find("Wrapper").gameObject.SetActive(false);
		// Timeline: Wrapper hidden at 0 s; shown with BallAppear at 1.5 s; appearance sound at 1.8
		// s.
		Observable.Timer(System.TimeSpan.FromSeconds(1.5f))
			.Subscribe(_ => {
				transform.Find("Wrapper").gameObject.SetActive(true);
				this.Play("BallAppear", ()=> {
					// ボールの出現が終了した段階で待機を開始
					this.PlayIdle();
				});

				// 登場SE
				Observable.Timer(System.TimeSpan.FromMilliseconds(300))
					.Subscribe(__ => {
						SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeAppearBoss);
					});
			})
			.AddTo(this);
	}

	/// <summary>
	/// 待機
	/// </summary>
	public override void PlayIdle()
	{
		// A mode value matching no case leaves the current animation playing.
		switch (EnemyMode.Mode.Value) {
			case EnemyAttackMode.Normal:
				this.Play("BallMove", null);
				break;
			case EnemyAttackMode.Anger:
				this.Play("MoveAnger", null);
				break;
			case EnemyAttackMode.Silence:
				this.Play("MoveCalm", null);
				break;
		}
	}

	/// <summary>
	/// モードが変わった
	/// </summary>
	public void OnChangeEnemyMode(EnemyAttackMode Mode)
	{
		// 各モード開始時に発火されるイベント
		switch (this.EnemyMode.Mode.Value) {
			// 通常モード
			case EnemyAttackMode.Normal:
				// Switches on the EnemyMode component's current value. The anger layer's weight is
				// 1 only in Anger and 0 in the other two modes.
				this.Animator.SetLayerWeight(AngerLayerIndex, 0f);

				// 通常モード
				this.Play("BallMove", null);
				this.ModeAnimator.Play("Mode_Default");
				break;

			// 怒りモード（怒りレイヤーを表示）
			case EnemyAttackMode.Anger:
				this.Animator.SetLayerWeight(AngerLayerIndex, 1f);
				
				this.Play("AngerMode", null);
				this.ModeAnimator.Play("Mode_Anger");
				break;

			// 沈静モード
			case EnemyAttackMode.Silence:
				this.Animator.SetLayerWeight(AngerLayerIndex, 0f);

				// 沈静モード
				this.Play("MoveCalm", null);
				this.ModeAnimator.Play("Mode_Calm");
				break;
		}
	}

	/// <summary>
	/// 登場時のカメラ揺れ
	/// </summary>
	public void ShakeCameraFromApperEvent()
	{
		// CameraList must be assigned before this is called. The shock-wave shake doubles each
		// setting: 0.8 s, strength 1, vibrato 100.
		this.CameraList.ForEach(camera => camera.DOShakePosition(0.4f, 0.5f, 50));
	}

	/// <summary>
	/// 衝撃波時のカメラ揺れ
	/// </summary>
	public void ShakeCameraFromShockWave()
	{
		this.CameraList.ForEach(camera => camera.DOShakePosition(0.8f, 1f, 100));
	}
}
