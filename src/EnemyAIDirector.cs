using UnityEngine;

/// <summary>
/// ボスの攻撃の振り分けを行う
/// </summary>
public class EnemyAIDirector : AbstractEnemyAI
{
	/// <summary>
	/// スキル終了後のアクション
	/// </summary>
	public override System.Action ActionEndEvent {
		// Only setters are overridden, so both events forward to the inner AI; reading them here
		// gets the base property, not the AI's.
		set { this.AI.ActionEndEvent = value; }
	}

	/// <summary>
	/// スキル開始前のアクション
	/// </summary>
	public override System.Action ActionStartEvent {
		set { this.AI.ActionStartEvent = value; }
	}

	/// <summary>
	/// AI挙動
	/// </summary>
	public AbstractEnemyAI AI { get; set; }

	/// <summary>
	/// AIのタイプ
	/// </summary>
	public EnemyAIType AIType { get; set; }

	/// <summary>
	/// ゲーム開始時の初期化
	/// </summary>
	/// <param name="Entity">エネミーエンティティ</param>
	public void Init(EnemyEntity Entity)
	{
		// Ball type enemies aim and shoot themselves; all others use attack skills.
		if(Entity.EnemyType == EnemyType.Ball)
		{
			this.AIType = EnemyAIType.Arrow;
			this.AI = this.gameObject.AddComponent<EnemyAIArrow>();
		}
		else
		{
			this.AIType = EnemyAIType.Attack;
			this.AI = this.gameObject.AddComponent<EnemyAIAttack>();
		}
		// The inner AI runs the dictionary and skill setup; this director's own fields stay unset.
		this.AI.Init(Entity);
	}

	/// <summary>
	/// エネミー実行
	/// </summary>
	public override void Execute(GameObject Target = null)
	{
		this.AI.Execute(Target);
	}
}
