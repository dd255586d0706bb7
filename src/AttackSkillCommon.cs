/*
 * Spawns one Direction.None bullet per attack event and shakes the camera when the object has a
 * BossView.
 */
using DG.Tweening;
using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillCommon : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();

        var boss = GetComponent<BossView>();
        if (boss != null)
        {
            boss.ShakeCameraFromShockWave();
        }
        
        var creat = CreateBullet(Direction.None);

        var range = AttackVO.AttackEntity.Interval;
        // Interval doubles as the bullet's scale, so 2 gives a 2×2 shockwave, while Execute also
        // uses it as the seconds between attacks.
        creat.transform.localScale = new Vector3(range, range, 1f);
    }
}
