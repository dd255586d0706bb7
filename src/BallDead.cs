/*
 * Runs a ball's death: fires DeadStartEvent, freezes the body, turns its collider into a trigger,
 * asks BallView to play the kill animation, plays a death sound and vibrates for enemy deaths.
 * DeadEndEvent and destruction follow from the view callback when no DeadEffect is set, or else
 * from a timer lasting the effect's duration plus its start lifetime.
 */
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// ボールが死亡する処理
/// </summary>
/// <remarks>
/// Stateとして扱うほどじゃないが何かしら死に関するアイデアが発生した場合ここが使われる
/// </remarks>
public class BallDead : MonoBehaviour, IDeadable
{
    public Action DeadStartEvent { get; set; }
    public Action DeadEndEvent { get; set; }

    /// <summary>
    /// 死亡時呼ばれる
    /// </summary>
    public void Dead()
    {
        GRUtil.SafeCall(DeadStartEvent);

        // 動きを止める
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // As a trigger, the collider no longer physically blocks other balls.
        GetComponent<CircleCollider2D>().isTrigger = true;

        // 死亡終了時の処理
        Action deadEvent = () =>
        {
            GRUtil.SafeCall(DeadEndEvent);
            Destroy(gameObject);
        };

        // BallViewを起動、Viewが処理する
        GetComponent<BallView>().OnKill(() =>
        {
            gameObject.SetActive(false);
            if (DeadEffect == null)
            {
                deadEvent();
            }
        });

        var ball = GetComponent<BallPresenter>();
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ball.BallType.ObtainDeadSEPath());
        if (!ball.Health.IsAlly)
        {
            SingletonMonoBehaviour<GRVibrateManager>.Instance.Vibrate(VibrateType.Heavy);
        }

        if (DeadEffect == null)
        {
            return;
        }

        GameObject obj = (GameObject)Instantiate(DeadEffect);
        ParticleSystem particle = obj.GetComponent<EffectDisposable>().particle;
        obj.transform.position = transform.position;
        ParticleSystem.MainModule pm = particle.main;

        // Example: a duration of 1 s and a start lifetime of 0.5 s end the ball 1.5 s after Dead;
        // AddTo ties the subscription to this object's lifetime.
        Observable.Timer(TimeSpan.FromSeconds(pm.duration + pm.startLifetimeMultiplier))
            .Subscribe(_ =>
            {
                deadEvent();
            })
            .AddTo(this);
    }

    [SerializeField]
    private GameObject _DeadEffect;
    public GameObject DeadEffect { get { return _DeadEffect; } set { _DeadEffect = value; } }

}
