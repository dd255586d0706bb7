using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillVirtical : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();
        // Only up and down are used.
        CreateBullet(Direction.Up);

        CreateBullet(Direction.Down);
    }
}
