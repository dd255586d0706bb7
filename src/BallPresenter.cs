/*
 * Ties one ball's entity, components and view together. BallInit reads speed parameters, adds a
 * BallModel, sets up the foot painter and health flags, and builds passive skills. It then calls
 * Bind, whose per-frame streams push skill icon and turn changes into BallView. OnResetTurn and
 * OnStartMyTurn flip the shared event-mode and operation flags on BallRigidbody, FootPainter and
 * BallHealth at turn boundaries.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// 全体プレゼンター
/// </summary>
[RequireComponent(typeof(ActiveSkillUsable))]
[RequireComponent(typeof(BallLightable))]
public abstract class BallPresenter : MonoBehaviour {

    //Entity
    public BallEntity BallEntity;
    public BallModel Model { get; set; }

    //Component
    public BallAttacker Attacker;
    public BallDamagable Damageble;
    public BallHealth Health;
    public BallView View;
    public BallRigidbody BallRigidbody;
    public FootPainter FootPainter;

    public ActiveSkillUsable SkillUsable {
        get {
            // Looks the component up only while the cache is null; RequireComponent keeps one on
            // the object.
            return _SkillUsable != null ?
                _SkillUsable :
                _SkillUsable = GetComponent<ActiveSkillUsable>();
        }
    }
    private ActiveSkillUsable _SkillUsable;

    [SerializeField]
    private List<AbstractBallSkill> _SkillList;
    public List<AbstractBallSkill> SkillList {
        get { return _SkillList; }
        set { _SkillList = value; }
    }

    //Type
    public BallType BallType {
        get { return _BallType; }
        set { _BallType = value; }
    }
    [SerializeField]
    private BallType _BallType;

    private Vector2 PauseVelocity;
    private float PauseAngularSpeed;

    public float AngularSpeed { get; set; }
    public float Speed { get; set; }
    public int Index { get; set; }

    protected void BallInit() {
        //コンフィグ読み込み
        AngularSpeed = GM.I.GetParam("ball_angular_speed");
        Speed = GM.I.GetParam("ball_speed");

        Model = this.gameObject.AddComponent<BallModel>();

        //フットプリント設定
        var Chara = this.BallEntity.GetCharaEntity();
        FootPainter.Init(Chara.FootImage, Chara.IsFootFlip);

        //初期化
        Health.IsOperation = false;
        Health.IsAttackWeakPoint = false;

        //パッシブスキルを追加
        SkillList = new List<AbstractBallSkill>();
        foreach (var t in SVC.Entity.GetSkillList(this.BallEntity.SkillPassiveId)) {
            var Skill = BallSkillFactory.CreateSkill(t, this.gameObject);
            // Each skill created from the entity's SkillPassiveId list is marked IsForever.
            Skill.IsForever = true;
        }

        //バインド
        this.Bind();
    }

    protected virtual void Bind() {
        
        //SkillListが更新されたらBallView側のアイコンも変更
        Observable
            .EveryUpdate()
            .Select(_ => SkillList.Count)
            .DistinctUntilChanged()
            .Subscribe(_ => {
                // The count is polled every frame. DistinctUntilChanged passes the first value and
                // then only changes, so swapping one skill for another without a count change does
                // not refresh the icons.
                View.OnChangeSkillIconList(SVC.Skill.GetSkillIconList(SkillList));
            })
            .AddTo(this);

        //ターンをUIに反映
        Observable
            .EveryUpdate()
            .Select(_ => SkillUsable.Turn)
            .DistinctUntilChanged()
            .Subscribe(Turn => {

                View.OnChangeSkillUsableTurn(Turn);

                //ターンが0=Active使用可能の場合にが0の場合更新
                if (Turn == 0) {
                    // When Turn reaches 0, AvailableActiveSkill(false) hides the counter and shows
                    // the OK icon instead of GO.
                    View.AvailableActiveSkill(false);
                }
            })
            .AddTo(this);
    }

    public void OnResetTurn(bool IsSelfTurn) {
        Health.BallState = BallHealth.State.Idle;
        Attacker.IsFirstAttack = false;

        BallRigidbody.IsEventMode.Value = false;

        FootPainter.IsEventMode.Value = false;

        Health.IsOperation = false;
        // Runs after the event-mode flags are cleared; on a turn that is not its own, the body
        // becomes kinematic.
        BallRigidbody.ResetTurn(IsSelfTurn);
    }
    public void OnStartMyTurn() {
        // Turning event mode on enables BallRigidbody's braking and slowing intervals for this
        // turn.
        BallRigidbody.IsEventMode.Value = true;

        FootPainter.IsEventMode.Value = true;

        Health.IsOperation = true;

        View.SetVisibleOperationTurnEffect(true, true);
    }
}
