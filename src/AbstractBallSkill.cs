/*
 * Base for ball skill components. Init stores the SkillEffectEntity and its turn count, and the
 * default Execute only raises AfterEvent. ExcuteTurn removes the skill through DeleteSkill, so
 * DeleteEvent handlers can undo its visuals or state.
 */
using System;
using UnityEngine;

/// <summary
/// スキルスーパークラス
/// </summary>
public abstract class AbstractBallSkill : AbstractTurnUpdatable, ISkill
{
    /// <summary
    /// SkillEffectEntityを取得/設定する
    /// </summary>
    [SerializeField]
    SkillEffectEntity _Entity;
    public SkillEffectEntity Entity
    {
        get { return _Entity; }
        protected set { _Entity = value; }
    }

    /// <summary>
    /// コールバックハンドラを取得/設定する
    /// </summary>
    /// <value>コールバックハンドラ</value>
    public Action AfterEvent { get; set; }

    /// <summary>
    /// 削除時コールバックハンドラを取得/設定する
    /// </summary>
    /// <value>削除時コールバックハンドラ</value>
    public Action DeleteEvent { get; set; }

    /// <summary>
    /// このスキルが永続するかど
    /// </summary>
    public bool IsForever { get; set; }

    /// <summary
    /// このスキルを初期化する
    /// </summary>
    /// <param name="Entity">SkillEffectEntity</param>
    public virtual void Init(SkillEffectEntity Entity)
    {
        this.Entity = Entity;
        Turn = Entity.Turn;
    }

    /// <summary
    /// このスキルを実行する
    /// </summary>
    /// <param name="Target">スキルを適用するターゲット</param>
	public virtual void Execute(GameObject Target = null)
    {
        GRUtil.SafeCall(AfterEvent);
    }

    public override void UpdateTurn()
    {
        // Forever skills bypass the base turn update entirely.
        if (IsForever)
        {
            return;
        }

        base.UpdateTurn();
    }

    public override void ExcuteTurn()
    {
        DeleteSkill();
    }


    /// <summary
    /// このスキルを削除する
    /// </summary>
    public void DeleteSkill()
    {
        GRUtil.SafeCall(DeleteEvent);
        // Destroys only this component, not the ball. DeleteEvent runs first, while the skill is
        // still attached.
        Destroy(this);
    }

    /// <summary
    /// スキルアイコンを取得する
    /// </summary>
    public string GetTypeIcon()
    {
        // A negative FloatParam picks the down icon, and zero or positive picks the up icon: -0.2
        // shows down, 0 shows up.
        var downFlg = (Entity.FloatParam < 0);

        return downFlg == false ? Entity.Type.ObtainUpIcon() : Entity.Type.ObtainDownIcon();
    }

    /// <summary
    /// 詳細アイコンを取得する
    /// </summary>
    public string GetDetailTypeIcon()
    {
        var downFlg = (Entity.FloatParam < 0);

        return downFlg == false ? Entity.Type.ObtainDetailUpIcon() : Entity.Type.ObtainDetailDownIcon();
    }
}
