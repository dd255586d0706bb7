/*
 * Lets a ball-type enemy take its turn by launching itself. Execute optionally toggles an active
 * skill and waits one second. ArrowStart then aims, grows an arrow prefab in a tween while the
 * BallPullable is in its pulled state, and on completion pulls at full distance and reports the
 * end. Aiming tries the nearest allies with a clear path, then up to 100 random directions with
 * looser filters, then one unfiltered random direction. All aiming uses circle casts sized from
 * the enemy's collider.
 */
using DG.Tweening;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// エネミーが方向を決める処理
/// </summary>
[RequireComponent(typeof(BallPullable))]
public class EnemyAIArrow : AbstractEnemyAI
{
	[SerializeField]
	private float _ColliderRadius = -1f;
	/// <summary>
	/// -1 marks "not yet read": the first get caches the CircleCollider2D radius into the field.
	/// Any inspector value other than -1 is used as is.
	/// </summary>
	public float ColliderRadius
	{
		get
		{
			// ColliderのCircleCollider2D
			return (this._ColliderRadius != -1f) ? this._ColliderRadius : (this._ColliderRadius = this.GetComponent<CircleCollider2D>().radius);
		}
	}

	/// <summary>
	/// エネミー実行
	/// </summary>
	public override void Execute(GameObject Target = null)
	{
		// The start event fires before the skill check, on both paths.
		GRUtil.SafeCall(this.ActionStartEvent);

		if (this.SkillUsable.CanExecuteActiveSkill())
		{
			// アクティブスキル発動
			this.SkillUsable.ToggleUseActiveSkill();
			// When the skill can run, it is toggled and the launch waits one second. The timer
			// subscription ends with this object.
			var timer = Observable.Timer(TimeSpan.FromSeconds(1));
			timer.Subscribe(_ => {
				this.ArrowStart();
			}).AddTo(this);
		}
		else
		{
			this.ArrowStart();
		}
	}

	/// <summary>
	/// 矢印発射
	/// </summary>
	private void ArrowStart()
	{
		// 矢印を発射する処理
		Vector2 angle = this.GetNearOpponentAngle();
		float angleDegree = GRMathUtil.Vector2ToDegree(angle);

		// Prefabを生成
		GameObject prefab = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Object/BallArrow");
		GameObject obj = UnityEngine.Object.Instantiate(prefab);
		ArrowModel arrow = obj.GetComponent<ArrowModel>();

		arrow.Init(false);
		// エネミーの位置に設置
		arrow.transform.position = this.transform.position + Vector3.forward * 2.0f;

		// 最初の大きさを0にする
		arrow.TransformationArrow(angleDegree, 0);
			
		
		float distance = GM.I.GetParam("max_arrow_distance");
		float duration = GM.I.GetParam("enemy_pull_time");

		var pullable = this.GetComponent<BallPullable>();
		// The pull state begins before the tween; the actual Pull happens only in EndEvent.
		pullable.PullBegan();

		//発射処理はTween終了後に処理
		Action EndEvent = () => {
			//設定した距離分Arrow発射
			pullable.Pull(angle, GM.I.GetParam("max_arrow_distance"));

			//開始のPrefab削除
			arrow.ArrowDestroy();

			//完了後に呼び出し
			GRUtil.SafeCall(this.ActionEndEvent);
		};

		//引っ張り状態と矢印の大きさをTweenで変化させる
		DOTween.To(() => 0, (power) => {
			// Power rises linearly from 0 to distance over duration seconds. For example, distance
			// 5 and duration 1 give power 2.5 at 0.5 s.
			arrow.TransformationArrow(angleDegree, power);
		}, distance, duration).OnComplete(() => {
			// If the skill is ready at tween end, EndEvent is handed to ExecuteActiveSkill instead
			// of being called directly.
			if (this.SkillUsable.IsReadyActiveSkill)
			{
				this.SkillUsable.ExecuteActiveSkill(EndEvent, null);
			}
			else
			{
				EndEvent();
			}
		}).SetEase(Ease.Linear);
	}

	/// <summary>
	/// エネミーが矢印を発射するまで攻撃対象を決める処理
	/// </summary>
	/// <returns></returns>
	private Vector2 GetNearOpponentAngle()
	{
		//エネミーに近いプレイヤーのポジションを取得
		var model = GameObject.Find("Block").GetComponent<BlockModel>();
		// The model comes from the object named "Block". Balls are ordered by squared distance to
		// this enemy, nearest first.
		var ballPositions =
			(from ball in model.Balls.GetComponentsInChildren<BallPresenter>() select ball.transform)
			.OrderBy(ball => (ball.position - this.transform.position).sqrMagnitude)
			.ToList();

		// プレイヤーが直線状に障害物なく存在するかチェック
		foreach (Transform ball in ballPositions)
		{
			// The first ball, nearest first, with an acceptable path decides the direction.
			Vector2? resultAngle = this.GetTargetAngle(ball.position);
			if (resultAngle != null)
			{
				return (Vector2)resultAngle;
			}
		}

		// 探索失敗。ランダムに探索
		// 100回リトライして見つからなければ、それ以降は障害物は無視して決定
		const int RandomSearchCount = 100;
		for (int i = 0; i < RandomSearchCount; i++)
		{
			// Random targets drop the ally-only filter, so a first hit that is neither an enemy
			// nor a negative gimmick is accepted.
			Vector2? resultAngle = this.GetTargetAngle(this.transform.position + GRMathUtil.GetRandomDireciton2D(), IsAllyOnlyFilter: false);
			if (resultAngle != null)
			{
				return (Vector2)resultAngle;
			}
		}

		// ランダム探索失敗時
		return (Vector2)this.GetTargetAngle(this.transform.position + GRMathUtil.GetRandomDireciton2D(), IsAllyOnlyFilter: false, IsEnemyRemoveFilter: false, IsNegativeGimmickCheckFilter: false);
	}

	/// <summary>
	/// 指定位置へ障害物なく飛ばせるか
	/// </summary>
	/// <param name="TargetPosition"></param>
	/// <returns></returns>
	private Vector2? GetTargetAngle(Vector3 TargetPosition, bool IsAllyOnlyFilter = true, bool IsEnemyRemoveFilter = true, bool IsNegativeGimmickCheckFilter = true)
	{
		// コライダーを貫通するようなサイズのレイで判定
		const float ColliderCircleCastScaleFactor = 1.2f;
		// The cast is wider than the collider, for example radius 0.5 becomes 0.6.
		float circleCastRadius = this.ColliderRadius * ColliderCircleCastScaleFactor;

		//プレイヤーとつながっている直線と接触しているオブジェクトをすべて検出
		RaycastHit2D[] hits =
			Physics2D.CircleCastAll(
				this.transform.position,
				circleCastRadius,
				TargetPosition - this.transform.position);

		// 接触位置から近い順に並び変える
		Array.Sort(hits, (RaycastHit2D a, RaycastHit2D b) => a.distance.CompareTo(b.distance));

		// Only the nearest hit other than this enemy decides, because every path below returns.
		foreach (var hit in hits)
		{
			// レイキャストに当たったのが自分だったら無視
			if (hit.collider.transform == this.transform)
			{
				// The cast starts inside this enemy's own collider, so its own hit is skipped.
				continue;
			}

			// ギミックがネガティブならレイの道から除外
			GimmickPresenter gimmickPresenter = hit.collider.GetComponent<GimmickPresenter>();
			if (IsNegativeGimmickCheckFilter && (gimmickPresenter != null))
			{
				bool isNegativeGimmick = SVC.Entity.GetGimmickEnumEntity(gimmickPresenter.GimmickEntity.GimmickKey).IsNegative;
				if (isNegativeGimmick)
				{
					// A negative gimmick first in line rejects the direction.
					return null;
				}
			}

			// 味方のみ
			if (IsAllyOnlyFilter && (hit.collider.GetComponent<AllyPresenter>() == null))
			{
				// Under the ally filter, anything else hit first rejects the direction.
				return null;
			}

			// 敵のみ除外
			if (IsEnemyRemoveFilter && (hit.collider.GetComponent<EnemyPresenter>() != null))
			{
				return null;
			}

			// Returns the raw offset to the target, not the hit point. Callers use it as the
			// launch direction.
			return TargetPosition - this.transform.position;
		}

		// Null when nothing other than this enemy is hit.
		return null;
	}
}
