/*
 * Controls a ball's 2D physics during a shot. Init sets mass and gravity and starts three UniRx
 * streams: a 0.1 s brake check and a periodic slowdown, both running only while IsEventMode is on,
 * and a per-frame copy of the velocity while the ball is operated. PullStart launches the ball and
 * enables event mode. Collisions record the speed on entry and restore it on exit, and
 * DistanceEvent scales the velocity down when the base class calls it.
 */
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// ボールのRigidbody
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class BallRigidbody : AbstractDistanceEvent {

    //Component
    public Rigidbody2D Rigidbody;

    //保存用
    private float PrevMagnitude;
    private Vector2 PrevVelocity;

    //ParticlePrefab
    [SerializeField]
    private GameObject ContactEffect;

    private bool IsEnter = false;

    private CircleCollider2D SelfCollider {
        get {
            return _SelfCollider != null ? _SelfCollider : _SelfCollider = GetComponent<CircleCollider2D>();
        }
    }
    private CircleCollider2D _SelfCollider;

    private BallHealth SelfHealth {
        get {
            return _SelfHealth != null ? _SelfHealth : _SelfHealth = GetComponent<BallHealth>();
        }
    }
    private BallHealth _SelfHealth;

    public void Init(int Weight) {
        base.Init();

        EventDistance = GM.I.GetParam("ball_slow_distance");

        Rigidbody.mass = Weight;
        Rigidbody.gravityScale = GM.I.GetParam("rigidbody_gravity_scale");

        //減速
        float breakSpeed = GM.I.GetParam("brake_speed");
        // breakSpeed is read once here, while the brake drag is read on each hit. Both axes must
        // be within breakSpeed: with 0.5, a velocity of (0.3, -0.4) brakes and (0.6, 0) does not.
        // Braking also ends event mode, which stops the slowdown stream.
        Observable
            .Interval(TimeSpan.FromSeconds(0.1f))
            .Where(_ => IsEventMode.Value)
            .Where(_ => Math.Abs(Rigidbody.velocity.x) <= breakSpeed)
            .Where(_ => Math.Abs(Rigidbody.velocity.y) <= breakSpeed)
            .Subscribe(_ => {
                Rigidbody.drag = GM.I.GetParam("brake_rigitbody_drag");
                IsEventMode.Value = false;
            })
            .AddTo(this);

        //速度低下
        Observable
            .Interval(TimeSpan.FromSeconds(GM.I.GetParam("ball_slow_time")))
            .Where(_ => IsEventMode.Value)
            .Subscribe(_ => {
                // Each tick multiplies the velocity; for example, a factor of 0.9 turns (10, 0)
                // into (9, 0).
                Rigidbody.velocity = Rigidbody.velocity * GM.I.GetParam("ball_slow_time_factor");
            })
            .AddTo(this);

        //直前の速度保存処理
        Observable
            .EveryUpdate()
            .Where(_ => SelfHealth.IsOperation)
            .Subscribe(_ => PrevVelocity = Rigidbody.velocity)
            .AddTo(this);
    }

    /// <summary>
    /// キネマティックはじく
    /// </summary>
    /// <param name="IsSelfTurn"></param>
    public void ResetTurn(bool IsSelfTurn) {
        // Outside its own turn the body is kinematic and is not moved by collisions or forces.
        Rigidbody.isKinematic = !IsSelfTurn;

        if (IsSelfTurn) {
            Rigidbody.drag = GM.I.GetParam("self_turn_rigidbody_drag");
        }
    }

    /// <summary>
    /// はじき開始
    /// </summary>
    /// <param name="Velocity"></param>
    public void PullStart(Vector2 Velocity) {
        Rigidbody.drag = GM.I.GetParam("operation_rigidbody_drag");
        Rigidbody.velocity = Velocity;
        IsEventMode.Value = true;
    }

    /// <summary>
    /// 衝突開始
    /// </summary>
    /// <param name="Coll"></param>
    private void OnCollisionEnter2D(Collision2D Coll) {

        //衝突したときの速度取得
        if(!IsEnter) PrevMagnitude = this.PrevVelocity.magnitude;
        // PrevMagnitude is taken only on the first contact before an exit, so further contacts in
        // between keep the pre-impact speed.
        IsEnter = true;

        SelfCollider.isTrigger = false;

        // 戦闘中でない場合は、ヒットエフェクトは発生させない.
        if (SVC.Block.GameState.Value != BlockManager.State.Play)
        {
            return;
        }

        //ヒットエフェクト
        BallPresenter OpeRect = Coll.gameObject.GetComponent<BallPresenter>();
        if (OpeRect != null) {
            var Position = (this.transform.position + Coll.gameObject.transform.position) / 2;
            Instantiate(ContactEffect, Position, ContactEffect.transform.localRotation);
        }
    }

    /// <summary>
    /// 衝突終了
    /// </summary>
    /// <param name="Coll"></param>
    private void OnCollisionExit2D(Collision2D Coll) {
        
        //自分がオペレーション中かどうか
        var BallHealth = Coll.gameObject.GetComponent<BallHealth>();
        bool IsAlairEventMode = this.SelfHealth.IsOperation;
        float AddFactor = 1;
        
        //自分どうしじゃないなら敵扱い
        if (IsAlairEventMode && BallHealth != null && this.SelfHealth.IsAlly != BallHealth.IsAlly) {
            AddFactor = GM.I.GetParam("ball_slow_hit_enemy");
        }
        if (this.PrevMagnitude != 0) {
            // Keeps the post-bounce direction but restores the recorded speed. AddFactor scales it
            // only for an operated ball leaving an enemy: PrevMagnitude 8 with factor 0.5 and
            // velocity (0, 3) gives (0, 4). A zero PrevMagnitude leaves the velocity unchanged.
            Rigidbody.velocity = Rigidbody.velocity.normalized * PrevMagnitude * AddFactor;
        }
        
        IsEnter = false;
    }

    protected override void DistanceEvent() {
        base.DistanceEvent();
        PrevEventPosition = this.transform.position;
        // For example, a factor of 0.8 turns a speed of 10 into 8.
        Rigidbody.velocity = Rigidbody.velocity * GM.I.GetParam("ball_slow_distance_factor");
    }
}
