/*
 * Gives each target ball from GetSkillTargets a skill built from this skill's own entity and runs
 * it immediately. AfterEvent is then raised once, after the skill_deploy_after_interval delay.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary
/// コモンデプロイスタイル
/// </summary>
public class CommonDeploySkill : ActiveSkill
{
    /// <summary
    /// スキル適用者からO番目に配置されているボールに渡す(基本的には、2番目からのボール)
    /// </summary>
    /// <param name="Target">スキルターゲット </param>
	public override void Execute(GameObject Target = null)
    {
        var skillTargets = SVC.Skill.GetSkillTargets(Entity, GetComponent<BallPresenter>());
        // With no targets, AfterEvent is raised at once, with no delay.
        if (skillTargets.Count == 0)
        {
            GRUtil.SafeCall(AfterEvent);
            return;
        }
        foreach (var ball in skillTargets)
        {
            var skill = BallSkillFactory.CreateSkill(Entity, ball.gameObject);
            skill.Execute();
        }

        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("skill_deploy_after_interval"))).Subscribe(_ =>
        {
            GRUtil.SafeCall(AfterEvent);
        }).AddTo(this);
    }
}
