/*
 * Fires four diagonal bullets per attack event: up-right, down-right, down-left and up-left. The
 * base CreateBullet does nothing.
 */
using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillX : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();

        CreateBullet(Direction.UpRight);

        CreateBullet(Direction.DownRight);

        CreateBullet(Direction.DownLeft);

        CreateBullet(Direction.UpLeft);
    }
}
