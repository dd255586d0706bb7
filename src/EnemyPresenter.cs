/*
 * Builds an enemy from its master record and wires the components that run it. Init loads the
 * entity and sets health, attack and luck. It then adds a passive damage-cut skill tied to the
 * current mode and initializes the mode tracker, HP gauge, rigidbody weight, pull speed, AI and
 * view, ending with BallInit. Bind adds a subscription that redraws the HP gauge whenever HP
 * changes.
 */
using System;
using UnityEngine;
using UniRx;

/// <summary>
/// 禁止禁止魔ボール
/// 〜 イベント 〜
/// 敵を管理するクラス
/// </summary>
[SelectionBase] //当たり判定を調べると親オブジェクトが選択される
public class EnemyPresenter : BallPresenter {
    //フィールド
    /// <summary>
    /// マスタで使われる敵のID
    /// </summary>
    public int MasterId;
    /// <summary>
    /// 敵のターン制御権限
    /// </summary>
    public EnemyAIDirector AIDirector;
    public EnemyEntity EnemyEntity;
    /// <summary>
    /// プレイヤーの居る所へ引っ張れるようにするコンポーネント
    /// </summary>
    public BallPullable Pullable;
    /// <summary>
    /// モード処理を行うコンポーネント
    /// </summary>
    public EnemyMode EnemyMode;

    /// <summary>
    /// HPゲージ拡張
    /// </summary>
    protected HpGauge HpGauge;

    /// <summary>
    /// モードに応じたダメージカットスキルの効果
    /// </summary>
    private SkillEffectEntity DamageCutSkillEffectEntity;

    //メソッド
    //初期化
    public virtual void Init(int EnemyId) {
        this.MasterId = EnemyId;
        EnemyEntity = SVC.Entity.GetEnemyEntity(EnemyId);
        this.BallEntity = EnemyEntity.GetBallEntity();
        // HP gets 1% extra, rounded up. For example, a master Hp of 250 gives 250 * 0.01 = 2.5,
        // which rounds up to 3, for a total of 253.
        this.Health.Hp = this.EnemyEntity.Hp + (int)Math.Ceiling((double)(EnemyEntity.Hp * 0.01f));
        this.Attacker.Damage = this.EnemyEntity.Attack;
        Health.IsAlly = false;
        Health.Luck = this.EnemyEntity.Luck;

        // The effect entity must exist before UpdateModeDamageCutSkill writes its Param, and it
        // gets its Normal-mode value before the PassiveSkill is initialized with it.
        this.DamageCutSkillEffectEntity = new SkillEffectEntity();
        this.DamageCutSkillEffectEntity.Type = SkillType.SilentDefense;
        this.UpdateModeDamageCutSkill(EnemyAttackMode.Normal);
        var skill = gameObject.AddComponent<PassiveSkill>();
        skill.Init(this.DamageCutSkillEffectEntity, true);

        this.EnemyMode.Init(SVC.Enemy.GetModeChangeDamageList(this.EnemyEntity));

        this.InitHpGauge();

        this.BallRigidbody.Init(EnemyEntity.Weight);

        this.Pullable.Speed = EnemyEntity.Speed;
        this.AIDirector.Init(EnemyEntity);

        // Any type other than Ball is treated as a model, and its view is cast to CeruleanView;
        // the `as` cast gives null if the view is some other type.
        var lIsEnemyModel = EnemyEntity.EnemyType != EnemyType.Ball;
        if (lIsEnemyModel) {
            //モデルで行うならボールやアイテムのように初期化するのはおかしい
            (this.View as CeruleanView).Init(EnemyEntity);
        } else {
            //ボールオブジェクトの場合は
            View.Init(BallEntity, false);
        }
        View.OnResetActiveSkill();

        BallInit();
    }

    /// <summary>
    /// Virtual so that a subclass can find its gauge somewhere else; Bind's HP subscription uses
    /// the field set here.
    /// </summary>
    protected virtual void InitHpGauge() {
        this.HpGauge = this.GetComponentInChildren<HpGauge>();
    }

    //リアクティブ通知
    protected override void Bind() {
        base.Bind();

        //敵御用達ゲージ処理
        this.Health.ReactiveHp.Subscribe((hp) => {
            this.HpGauge.OnHpChanged(hp, this.Health.MaxHp, true);
        }).AddTo(this);
    }

    /// <summary>
    /// ダメージカットスキルをモード変化に合わせて変更する
    /// </summary>
    protected void UpdateModeDamageCutSkill(EnemyAttackMode Mode) {
        float lEffectParam = SVC.Enemy.GetDamageCutFromMode(EnemyEntity, Mode);
        // The damage-cut value is stored as text, formatted with float.ToString under the current
        // culture.
        this.DamageCutSkillEffectEntity.Param = lEffectParam.ToString();
    }
}
