/*
 * Weak-point gimmick linked to enemies under the Block model. When the entity's IntParam is 0 it
 * links every boss; otherwise it links every enemy with that enemy id. Each target's death start
 * makes this gimmick fade out through SkillGimmickDeletable. A ball that hits it is flagged as
 * attacking a weak point and attacks each listed target that still exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeakPointGimmickSkill : BaseSkillHit
{
    List<GameObject> TargetEnemyList;

    public void Init(GimmickEffectEntity Entity)
    {
        TargetEnemyList = new List<GameObject>();
        var targetId = Entity.IntParam;

        if (targetId == 0)
        {
            AddAllBoss();
        }
        else
        {
            AddTargetEnemies(targetId);
        }
    }

    void AddTargetEnemies(int TargetId)
    {
        var allEnemy = GameObject.Find("Block").GetComponent<BlockModel>().Enemies;

        // Each direct child of Enemies is expected to carry EnemyPresenter.
        foreach (Transform child in allEnemy.transform)
        {
            EnemyPresenter enemyPresenter = child.GetComponent<EnemyPresenter>();

            if (enemyPresenter.EnemyEntity.EnemyId != TargetId)
            {
                continue;
            }

            AddTarget(enemyPresenter.gameObject);
        }
    }

    void AddAllBoss()
    {
        var allEnemy = GameObject.Find("Block").GetComponent<BlockModel>().Enemies;

        foreach (Transform child in allEnemy.transform)
        {
            var EnemyPresenter = child.GetComponent<EnemyPresenter>();

            if (EnemyPresenter.BallType != BallType.Boss)
            {
                continue;
            }

            AddTarget(EnemyPresenter.gameObject);
        }
    }

    void AddTarget(GameObject Target)
    {
        TargetEnemyList.Add(Target.gameObject);
        var deader = Target.GetComponent<BallDead>();
        // Every target adds its own handler, so each target death that starts calls FadeOut.
        deader.DeadStartEvent += () => GetComponent<SkillGimmickDeletable>().FadeOut();
    }

    #region ISkill

    public override void Execute(GameObject Target = null)
    {
        var ball = Target.GetComponent<BallPresenter>();
        if (ball == null)
        {
            return;
        }

        foreach (var target in TargetEnemyList)
        {
            // Destroyed targets compare equal to null in Unity and are skipped.
            if (target == null)
            {
                continue;
            }

            ball.Health.IsAttackWeakPoint = true;
            ball.Attacker.Attack(target);
        }
    }

    #endregion
}
