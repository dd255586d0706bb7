/*
 * Handles ball enhancement. It reads the great-success chance from the currently active power term
 * and rolls against it. It then rebuilds a ball's parameters for a new experience total, capped at
 * its maximum level, keeping the player's own values. ResetAllocationPoint clears spent stat
 * points and refunds them from the level.
 */
using UnityEngine;
using System.Linq;

public class EnhanceService
{
    /// <summary>
    /// 強化大成功の確率取得
    /// TermMaster から指定日時に該当のレコードの%を返す。
    /// 複数あった場合は先頭のレコードの物を返す。
    /// なければ0
    /// </summary>
    public int GetGreatSuccessPercent()
    {
        // When no term is active, FirstOrDefault gives 0, so a great success can never happen.
        // When terms overlap, the first one in list order wins.
        var percent = GD.M.PowerTermList
            .Where(e => GRTimeUtil.IsDurgingTerm(e.StartDate, e.EndDate))
            .Select(e => e.Percent)
            .FirstOrDefault();
        return percent;
    }

    /// <summary>
    /// 頭を下回が大成功になるか
    /// </summary>
    public bool IsGreatSuccess()
    {
        // 5%等、下回が大成功。
        int percent = GetGreatSuccessPercent();

        // 0~99
        int random = Random.Range(0, 100);

        // random is 0..99, so a percent of 5 succeeds on 0..4 (5 of 100 outcomes). Any percent of
        // 100 or more always succeeds.
        return random < percent;
    }

    public PlayerBallEntity GetPowerUpBall(PlayerBallEntity Entity, int NewExp)
    {
        // The level derived from the new experience is clamped here, but Exp below still stores
        // the full NewExp.
        int maxLv = SVC.Ball.GetMaxLevel(Entity, -1);
        int lv = SVC.Ball.GetLevelFromExp(NewExp, Entity);
        if (lv > maxLv) lv = maxLv;

        // レベルに合った特性を再セットする。
        var newEntity = SVC.Ball.GetParamFromLevel(lv, Entity.GetBallEntity());

        // 足りないところを旧MasterDataからコピー。
        newEntity.Id = Entity.Id;
		// GetParamFromLevel builds from master data, so these player-owned values must be copied
		// or they would reset.
		newEntity.SkillLevel = Entity.SkillLevel;
		newEntity.Toppa = Entity.Toppa;
        newEntity.KemoPoint = Entity.KemoPoint;
        newEntity.Exp = NewExp;
        newEntity.PointHp = Entity.PointHp;
        newEntity.PointAttack = Entity.PointAttack;
        newEntity.PointSpeed = Entity.PointSpeed;
        newEntity.PointWeight = Entity.PointWeight;
        newEntity.PointLuck = Entity.PointLuck;

        // Runs after KemoPoint is copied, so the level-up award adds to the old balance instead of
        // replacing it.
        int kemoPoint = SVC.Ball.GetKemoPointFromLevelUp(Entity, newEntity);
        newEntity.KemoPoint += kemoPoint;

        return newEntity;
    }

    /// <summary>
    /// 強化大成功時の経験値取得
    /// </summary>
    /// <param name="baseExp">基本経験値</param>
    public PlayerBallEntity GetGreatSuccessBall(
        PlayerBallEntity Entity, int baseExp)
    {
        // Example: Exp 1000, baseExp 200 and factor 2 give 1400. The (int) cast truncates a
        // fractional factor, so 1.5 acts as 1.
        var newExp = Entity.Exp +
            baseExp * (int)GM.I.GetParam("great_success_up_factor");

        var newEntity = this.GetPowerUpBall(Entity, newExp);

        return newEntity;
    }

    /// <summary>
    /// 割り振りポイントをリセットする
    /// </summary>
    /// <param name="Entity"></param>
	public void ResetAllocationPoint(ref PlayerBallEntity Entity)
	{
		Entity.PointHp = 0;
		Entity.PointAttack = 0;
		Entity.PointSpeed = 0;
		Entity.PointWeight = 0;
		Entity.PointLuck = 0;
		// Each level past 1 refunds a fixed amount. Level 10 with a parameter of 3 gives 27
		// points.
		Entity.KemoPoint = (Entity.Level - 1) * (int)GM.I.GetParam("level_up_allocation_point");

		// Called after zeroing so the derived stats are recomputed without the removed
		// allocations.
		SVC.Ball.UpdateParam (Entity, -1);
	}
}
