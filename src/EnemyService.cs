/*
 * Provides enemy lookups for battle setup. It builds the spawn list from the player's collected
 * enemies, picks an attack index by a weighted lottery, and reads per-mode thresholds and damage
 * cuts through SVC.Entity. AttackTypeExt maps each AttackType to animation names and a
 * pass-through flag. It does this by indexing fixed four-element arrays with the enum's integer
 * value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class EnemyService
{
    public List<EnemyEntity> GetEnemySpawnList()
    {
        // Only entries whose State is Get are kept, and each Id is resolved to its master enemy.
        // The result keeps the order of the collect list.
        var list =
            GD.M.PlayerCollectEnemyList
                .Where(c => c.State == CollectState.Get)
                .Select(c => SVC.Entity.GetEnemyEntity(c.Id))
                .ToList();

        return list;
    }

    /// <summary>
    /// 優先度を考慮したランダム抽選
    /// </summary>
    public int GetSkillIndexByLottery(List<EnemyAttackVO> AttackList)
    {
        // IDを%分入れた配列からランダムにIDを決める
        var randAttackId =
            AttackList
            .SelectMany(e => Enumerable.Range(0, e.Percent).Select(r => e.AttackId))
            .RandomAt();

        // そのIDと一致するindexを返す
        var index =
            AttackList
            .Select((p, i) => new { Content = p, Index = i })
            .Where(e => e.Content.AttackId == randAttackId)
            .Select(e => e.Index)
            .First();

        // The returned index is the first position holding the drawn AttackId, so two entries that
        // share an id pool their weights but always resolve to the earlier index. Example: Percent
        // 30 for A and 70 for B build a 100-element pool, so index 0 is chosen with 30% odds.
        return index;
    }

    /// <summary>
    /// 手数制のHP&ダメージリストを返す。
    /// </summary>
    public List<int> GetModeChangeDamageList(EnemyEntity Entity)
    {
        // The list holds up to three values in Normal, Anger, Silence order. A mode with id 0 is
        // skipped, so later entries shift down and a position does not always mean the same mode.
        List<int> result = new List<int>();

        if (Entity.NormalId != 0)
            result.Add(SVC.Entity.GetEnemyModeEntity(Entity.NormalId).ModeChangeDamage);

        if (Entity.AngerId != 0)
            result.Add(SVC.Entity.GetEnemyModeEntity(Entity.AngerId).ModeChangeDamage);

        if (Entity.SilenceId != 0)
            result.Add(SVC.Entity.GetEnemyModeEntity(Entity.SilenceId).ModeChangeDamage);


        return result;
    }

    /// <summary>
    /// mode別のダメージカット
    /// </summary>
    public float GetDamageCutFromMode(EnemyEntity Entity, EnemyAttackMode Mode)
    {
        // Stays 0 for any EnemyAttackMode not named in the switch, which leads to the 0f return
        // below.
        int enemyModeId = 0;

        switch (Mode)
        {
            case EnemyAttackMode.Normal:
                enemyModeId = Entity.NormalId;
                break;
            case EnemyAttackMode.Anger:
                enemyModeId = Entity.AngerId;
                break;
            case EnemyAttackMode.Silence:
                enemyModeId = Entity.SilenceId;
                break;
        }

        // An id of 0 means the enemy has no such mode, so no damage cut applies and the mode table
        // is not queried.
        if (enemyModeId == 0)
            return 0f;

        return SVC.Entity.GetEnemyModeEntity(enemyModeId).DamageCut;
    }

    /// <summary>
    /// id を渡して EnemyAttackEntity を返す
    /// </summary>
    public EnemyAttackEntity GetEnemyAttackEntity(string Id)
    {
        // Delegates to the dictionary cache in EntityService, so an unknown id yields null.
        var entity = SVC.Entity.GetEnemyAttackEntity(Id);

        return entity;
    }
}

/// <summary>
/// Every table below is indexed by the enum's integer value, so entry order must match AttackType's
/// declaration order. A value outside 0..3 throws IndexOutOfRangeException.
/// </summary>
public static class AttackTypeExt
{
    public static string ObtainAttackAnim(this AttackType value)
    {
        var animList = new[]
        {
            "attack",
            "laser_move_0",
            "attack",
            "Jump",
        };

        return animList[(int)value];
    }

    public static string ObtainHideAnim(this AttackType value)
    {
        var animList = new[]
        {
            string.Empty,
            "beam_hide",
            "Cerulean_attack_hide",
            string.Empty,
        };

        return animList[(int)value];
    }

    public static string ObtainHitDeleteAnim(this AttackType value)
    {
        var animList = new[]
        {
            string.Empty,
            string.Empty,
            "Cerulean_attack_crash",
            string.Empty,
        };

        return animList[(int)value];
    }

    public static bool ObtainIsThrough(this AttackType value)
    {
        var isThroughList = new[]
        {
            true,
            true,
            false,
            true,
        };

        // Only the third AttackType (index 2) returns false; the other three return true.
        return isThroughList[(int)value];
    }
}
