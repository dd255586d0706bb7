/*
 * Fires one bullet at every child of the block's Balls object on each attack event.
 */
using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillDirect : AbstractAttackSkill
{
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        base.CreateBullet();

        Vector2 direct;
        var bossPos = transform.position;
        direct = new Vector2(bossPos.x, transform.position.y);

        var balls = GameObject.Find("Block").GetComponent<BlockModel>().Balls;
        foreach (Transform child in balls.transform)
        {
            Vector2 pos;
            var p = child.transform.position;
            pos = new Vector2(p.x, child.transform.position.y);
            // Aim uses only x and y. From (0, 3) to a ball at (2, 1), the direction is (2, -2).
            var calcDirect = pos - direct;

            CreateBullet(calcDirect);
        }
    }

 
}
