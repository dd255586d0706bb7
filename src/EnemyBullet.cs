/*
 * Enemy projectile that reacts to allies it hits. Init reads pass-through and the hit-delete
 * animation from the attack type, and Awake starts the collider as a trigger. On a collision with
 * an object holding BallHealth, the bullet is destroyed, after the delete animation when one is
 * named. When a non-pass-through bullet leaves a BallPresenter's trigger, solid collisions are
 * switched on.
 */
using UnityEngine;

/// <summary>
/// 味方へのダメージ判定を行う
/// </summary>
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(DeleteTimer))]
[RequireComponent(typeof(BaseAnimator))]
public class EnemyBullet : SkillHitDamageBullet
{
	/// <summary>
	/// 敵に当たった時に消さないフラグ
	/// </summary>
	private bool IsThrough;

	/// <summary>
	/// 消すときに再生するアニメーション名
	/// </summary>
	private string DeleteAnimName;

	/// <summary>
	/// 攻撃のためのエンティティを登録
	/// </summary>
	/// <param name="Entity"></param>
	public void Init(EnemyAttackEntity Entity)
	{
		// Both values are fixed from the attack type at Init and not reread.
		this.IsThrough = Entity.Type.ObtainIsThrough();
		this.DeleteAnimName = Entity.Type.ObtainHitDeleteAnim();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		//2D物理されても困る
		this.GetComponent<Collider2D>().isTrigger = true;
	}

	/// <summary>
	/// コライダー判定時
	/// </summary>
	/// <param name="Coll">衝突対象が保持している固定情報</param>
	protected virtual void OnCollisionEnter2D(Collision2D Coll)
	{
		// The base handler runs before the BallHealth check, so it applies even to non-ball hits.
		base.OnCollisionEnter2D(Coll);

		var health = Coll.gameObject.GetComponent<BallHealth>();
		if(health == null)
		{
			return;
		}

		// An empty animation name means immediate destruction.
		if (this.DeleteAnimName == string.Empty)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			//移動を停止しておかないとアニメーションが滑る
			this.GetComponent<IMovable>().Stop();

			// 削除アニメーションを再生してから消す
			this.GetComponent<BaseAnimator>().Play(this.DeleteAnimName, () =>
			{
				// With an animation, destruction waits for its completion callback.
				GameObject.Destroy(this.gameObject);
			});
		}

	}

	/// <summary>
	/// トリガー判定から外れる
	/// </summary>
	private void OnTriggerExit2D(Collider2D Coll)
	{
		// Pass-through bullets stay triggers for their whole life.
		if (this.IsThrough == true)
		{
			return;
		}

		// Leaving any collider without a BallPresenter keeps the trigger state.
		if(Coll.GetComponent<BallPresenter>() == null)
		{
			return;
		}

		//範囲から外れたら衝突判定を復活させる
		this.GetComponent<Collider2D>().isTrigger = false;
	}
}
