using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillHorizontal : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();

        // Only left and right are used.
        CreateBullet(Direction.Right);
        CreateBullet(Direction.Left);
    }
}
