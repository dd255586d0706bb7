/*
 * Fires a three-way spread at the nearest ball on each attack event: one bullet straight at it and
 * two turned 25 degrees to either side.
 */
using UnityEngine;

/// <summary
/// 方向スキル
/// </summary>
public class AttackSkillThree : AbstractAttackSkill
{
    /// <summary>
    /// Once no ball is found, this stays true, and every later attack event returns without firing.
    /// </summary>
    bool IsFailure = false;
    /// <summary
    /// 弾を作成する
    /// </summary>
    protected override void CreateBullet()
    {
        if (IsFailure)
            return;

        Vector2 direct;
        var bossPos = transform.position;
        direct = new Vector2(bossPos.x, transform.position.y);

        var balls = GameObject.Find("Block").GetComponent<BlockModel>().Balls;
        var pos = balls.transform.GetNearObject(transform, true);
        if (pos == null)
        {
            // AfterEvent is raised at once on the first miss.
            IsFailure = true;
            GRUtil.SafeCall(AfterEvent);
            return;
        }

        Vector2 target;
        var targetpos = pos.position;
        target = new Vector2(targetpos.x, pos.position.y);
        var calcDirect = target - direct;

        var rotateMin = GRMathUtil.GetVectorRotate(calcDirect, -25);
        var rotateMax = GRMathUtil.GetVectorRotate(calcDirect, 25);

        base.CreateBullet();
        CreateBullet(calcDirect);
        CreateBullet(rotateMin);
        CreateBullet(rotateMax);
    }
}
