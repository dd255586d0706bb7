/*
 * Builds an enemy's visuals on top of BallView. InitCerulean loads the thumbnail prefab, shadow
 * sprite and animator controller from paths under RootPath, then Init runs the ball-level init.
 * Attack animations are picked from the attack type, and an animation event relays through
 * OnAttackEvent to the AttackEvent callback.
 */
using System;
using UnityEngine;

/// <summary>
/// セルリアンのビュークラス
/// </summary>
[RequireComponent(typeof(ColorGroup))]
public class CeruleanView : BallView {

	// SerializedField
	[SerializeField]
	protected SpriteRenderer ShadowSprite;

	[SerializeField]
	protected GameObject ThumbWrapper;

	// プロパティ
	/// <summary>
	/// 攻撃出力用の座標
	/// </summary>
	public Transform AttackPosition { get; private set; }

	/// <summary>
	/// 攻撃時に呼ぶコールバック
	/// </summary>
	public Action AttackEvent { get; set; }

	/// <summary>
	/// Virtual so subclasses can redirect every prefab and animator load; BossView uses the boss
	/// folder.
	/// </summary>
	public virtual string RootPath
	{
		get
		{
			return "Prefabs/Scene/Ingame/Enemy/Normal/";
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="Entity"></param>
	public virtual void Init(EnemyEntity Entity)
	{
		// Cerulean setup runs first, so the thumbnail and animator exist before the ball view
		// initializes.
		this.InitCerulean(Entity);

		base.Init(Entity.GetBallEntity(), true);
	}

	/// <summary>
	/// セルリアン固有の初期化
	/// </summary>
	public void InitCerulean(EnemyEntity Entity)
	{
		// The path is RootPath + ThumbnailImage + "/Thumb". The instance goes under ThumbWrapper
		// at half its prefab scale.
		var thumb = GameObject.Instantiate(GRResourceCommon.LoadPrefab(this.RootPath + Entity.GetBallEntity().ThumbnailImage + "/Thumb"), this.ThumbWrapper.transform);
		thumb.transform.localScale *= 0.5f;
		thumb.name = "Thumb";

		this.ShadowSprite.sprite = GRResourceCommon.LoadSprite("Textures/Enemy/" + Entity.ShadowImage);
		this.GetComponent<ColorGroup>().GetColorComponents();

		// 攻撃出力用の座標を取得しておく
		this.AttackPosition = thumb.transform.Find("Attack_Position");

		// アニメーターを読み込む
		this.Animator.runtimeAnimatorController = GRResourceCommon.LoadAnimator(RootPath + Entity.AnimatorPath + "/Cerulean01");
    }

	/// <summary>
	/// 攻撃開始
	/// </summary>
	public virtual void OnStartAttack(AttackType Type)
	{
		// 攻撃タイプに応じたアタックアニメーションを再生する
		this.Play(Type.ObtainAttackAnim(), null);
	}

	/// <summary>
	/// 攻撃終了
	/// </summary>
	public void OnFinishAttack()
	{
		// Returns to whatever idle animation the subclass picks for the current state.
		this.PlayIdle();
	}

	/// <summary>
	/// 攻撃イベント
	/// </summary>
	public void OnAttackEvent()
	{
		// AttackEvent may be unassigned, so it is passed to GRUtil.SafeCall.
		GRUtil.SafeCall(this.AttackEvent);
	}
}
