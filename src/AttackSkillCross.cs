/*
 * Fires four bullets per attack event: up, right, down and left. The base CreateBullet does
 * nothing.
 */
using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillCross : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();
        CreateBullet(Direction.Up);

        CreateBullet(Direction.Right);

        CreateBullet(Direction.Down);

        CreateBullet(Direction.Left);
    }
}
