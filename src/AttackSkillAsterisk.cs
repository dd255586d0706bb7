/*
 * Fires eight bullets per attack event, one along each straight and each diagonal direction. The
 * base CreateBullet it calls first does nothing.
 */
using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillAsterisk : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();
        CreateBullet(Direction.Up);

        CreateBullet(Direction.UpRight);

        CreateBullet(Direction.Right);

        CreateBullet(Direction.DownRight);

        CreateBullet(Direction.Down);

        CreateBullet(Direction.DownLeft);

        CreateBullet(Direction.Left);

        CreateBullet(Direction.UpLeft);
    }
}
