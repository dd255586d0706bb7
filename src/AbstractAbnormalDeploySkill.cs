/*
 * Fires a projectile effect from this ball to each target ball chosen by GetSkillTargets. On
 * arrival it attaches the ailment skill that the subclass's AddSkill builds, unless the target
 * already has one. Subclasses must set BulletEffect, HitEffect and BulletSpeed after base.Init,
 * which loads only the recovery effect. Every arrival, whether skipped or applied, ends in
 * DeployEnd, which raises AfterEvent after a configured delay.
 */
using System;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;

/// <summary>
/// 異常デプロイスキルスーパークラス
/// </summary>
public abstract class AbstractAbnormalDeploySkill : ActiveSkill
{
    protected GameObject BulletEffect;
    protected GameObject HitEffect;
    protected GameObject RecoveryEffect;
    /// <summary>
    /// Given to DOLocalMove as the tween duration in seconds, so a larger value makes the
    /// projectile slower.
    /// </summary>
    protected float BulletSpeed;

    /// <summary>
    /// このスキルを初期化する
    /// </summary>
    /// <param name="Entity">SkillEffectEntity</param>
    public override void Init(SkillEffectEntity Entity)
    {
        base.Init(Entity);
        RecoveryEffect = GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_AbnormalRecovery");
    }

    /// <summary>
    /// スキル適用者からO番目に配置されているボールに渡す(基本的には、2番目からのボール)
    /// </summary>
    /// <param name="Target">スキルターゲット </param>
    public override void Execute(GameObject Target = null)
    {
        var skillTargets = SVC.Skill.GetSkillTargets(Entity, GetComponent<BallPresenter>());
        foreach (var ball in skillTargets)
        {
            var bullet = Instantiate(BulletEffect, transform.position, Quaternion.identity);
            bullet.transform.DOLocalMove(ball.transform.position, BulletSpeed).OnComplete(() =>
            {
                Destroy(bullet);

                // すでに状態異常であるならば、処理をしない
                var result = SVC.Skill.GetAbnormalSkillList(ball.GetComponents<PassiveSkill>().ToList());
                // A target that already has any abnormal passive skill gets no second one, so
                // ailments are neither stacked nor refreshed.
                if (result.Count > 0)
                {
                    DeployEnd();
                    return;
                }

                var effect = Instantiate(HitEffect, ball.position, Quaternion.identity);
                effect.transform.parent = ball.Find("Wrapper");

                var skill = AddSkill(ball);
                // += keeps any handler that AddSkill already attached, such as the sleep flag
                // reset. This handler then swaps the lingering hit effect for a one-shot recovery
                // effect.
                skill.DeleteEvent += () =>
                {
                    Instantiate(RecoveryEffect,ball.position,Quaternion.identity);
                    Destroy(effect);
                };

                DeployEnd();
            });
        }
    }

    /// <summary>
    /// デプロイ終了処理
    /// </summary>
    void DeployEnd()
    {
        // AddTo ties the timer to this component, so destroying the skill first cancels it. One
        // timer starts per arrival.
        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("skill_deploy_after_interval"))).Subscribe(_ =>
        {
            GRUtil.SafeCall(AfterEvent);
        }).AddTo(this);
    }

    /// <summary>
    /// 異常状態のスキルを追加する
    /// </summary>
    /// <param name="ball">追加対象ゲームオブジェクト</param>
    /// <returns>異常状態スキル</returns>
    protected abstract AbstractBallSkill AddSkill(Transform ball);
}
