/*
 * Applies a moving ball's contact damage through a chain of early exits: the game must be in Play,
 * the target must be damageable and a character, and this ball must be alive, not Idle and faster
 * than the unattackable speed. A ball on the same side is switched to Attack instead of damaged;
 * otherwise damage is dealt, the target's weak-point flag is cleared and IsFirstAttack is reset.
 */
using UnityEngine;

[RequireComponent(typeof(BallHealth))]
public class BallAttacker : HitAttakcer
{
    public bool IsFirstAttack { get; set; }

    BallHealth SelfHealth;

    BallRigidbody SelfBallRigidBody;

    /// <summary>
    /// ダメージを与える処理
    /// </summary>
    public override void Attack(GameObject Target)
    {
        if (SVC.Block.GameState.Value != BlockManager.State.Play)
        {
            // ゲーム中でない時攻撃判定しない
            return;
        }
        //ダメージを与える処理

        // ダメージを受けるオブジェクトがいないなら
        // IDamagableを持っていないならスキップ
        var damagable = Target.GetComponent<IDamagable>();
        if (damagable == null)
        {
            return;
        }

        // ノックバックを食らった時はダメージを与えないようにする
        if (SelfHealth == null)
        {
            SelfHealth = GetComponent<BallHealth>();
        }
        // 瀕死であるキャラはダメージを与えられないようにする
        if (SelfHealth.Hp <= 0)
        {
            return;
        }
        if (SelfHealth.BallState == BallHealth.State.Idle)
        {
            return;
        }

        // 攻撃対象がキャラクター以外なら攻撃を受けないようにする
        CharaHealth oppoment = Target.GetComponent<CharaHealth>();
        if (oppoment == null)
        {
            return;
        }

        // 自身のスピードが一定以上ならば
        // ダメージ計算を行い相手にダメージを与える。
        if (SelfBallRigidBody == null)
        {
            SelfBallRigidBody = GetComponent<BallRigidbody>();
        }
        var speed = SelfBallRigidBody.Rigidbody.velocity;
        if (speed.magnitude <= GM.I.GetParam("unattackable_speed"))
        {
            return;
        }

        // ダメージを与える対象のスクリプトを取得
        // BallHealthを持っているなら仲間かどうかを取得する
        var hitMob = Target.GetComponent<BallHealth>();
        if (hitMob != null)
        {
            // Hitting a teammate sets it to Attack state with a light vibration but deals no
            // damage.
            if (hitMob.IsAlly == SelfHealth.IsAlly)
            {
                hitMob.BallState = BallHealth.State.Attack;
                SingletonMonoBehaviour<GRVibrateManager>.Instance.Vibrate(VibrateType.Selection);
                return;
            }

            if (SelfHealth.IsAlly != hitMob.IsAlly)
            {
                SingletonMonoBehaviour<GRVibrateManager>.Instance.Vibrate(VibrateType.Medium);
            }
        }
        damagable.TakeDamage(Damage, gameObject);
        if (hitMob != null)
        {
            hitMob.IsAttackWeakPoint = false; // ダメージを受けたら当たったキャラの弱点フラグをおろす
        }

        // The flag is cleared only after TakeDamage, so the damaged side still sees it as the
        // first hit.
        IsFirstAttack = false;
    }
}
