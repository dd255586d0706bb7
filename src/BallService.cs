/*
 * Holds the rules for the player's balls: level caps, experience and stat curves, upgrade costs,
 * creation and deletion, and battle modifiers. Most formulas read tuning values from GM.I.GetParam
 * using keys built from rarity, phase or level. Player data lives in GD.M lists such as
 * PlayerBallList and PlayerCollectBallList, and the methods here change those lists directly.
 * DeleteBalls saves player data itself, while BallGet, UpdateParam and SwitchBallIndex only change
 * memory. DeletedBalls records the balls removed by the latest DeleteBalls batch.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class BallService
{
    /// <summary>
    /// Cleared at the start of each DeleteBalls call and appended to by DeleteBall, so after a
    /// batch it holds only that batch's balls.
    /// </summary>
    List<PlayerBallEntity> _DeleteBalls = new List<PlayerBallEntity>();
    int _RareBallValue;

    public int RareBallValue
    {
        get
        {
            // A value of 0 counts as not yet loaded, so if the parameter itself is 0 it is fetched
            // again on every read.
            return _RareBallValue == 0 ? _RareBallValue = (int)GM.I.GetParam("rare_ball_value") : _RareBallValue;
        }
    }

    public List<PlayerBallEntity> DeletedBalls
    {
        get
        {
            return _DeleteBalls;
        }
        set
        {
            _DeleteBalls = value;
        }
    }

    public int GetMaxLevel(PlayerBallEntity Entity, int Phase = -1)
    {
        if (Phase == -1)
        {
            Phase = Entity.Toppa;
        }

        // The key combines rarity and phase, e.g. rarity 3 and Toppa 2 give "max_level_3_2"; this
        // overload defaults the phase to the ball's current Toppa.
        var Level = (int)GM.I.GetParam("max_level_" + Entity.GetBallEntity().Rare + "_" + Phase);
        return Level;
    }

    public int GetMaxLevel(BallEntity Entity, int Phase = -1)
    {
        if (Phase == -1)
        {
            // For a master BallEntity the default phase is the global maximum Toppa count, which
            // gives the final level cap.
            Phase = GlobalParameter.MaxToppaCount;
        }

        var Level = (int)GM.I.GetParam("max_level_" + Entity.Rare + "_" + Phase);
        return Level;
    }

    public bool IsMaxLevel(PlayerBallEntity Entity, bool SkillLevelContain = true)
    {
        bool isMaxLevel = Entity.Level == GetMaxLevel(Entity);
        // Passing SkillLevelContain = false makes the check depend on the level alone.
        bool isSkillMaxLevel = !SkillLevelContain || IsSkillMaxLevel(Entity);
        return isMaxLevel && isSkillMaxLevel;
    }

    public bool IsSkillMaxLevel(PlayerBallEntity Entity)
    {
        return Entity.SkillLevel == GlobalParameter.MaxSkillLevel;
    }

    public string GetLevelByText(PlayerBallEntity Entity, bool UseMax = false)
    {
        var Level = Entity.Level;
        var LevelText = Level.ToString();
        return LevelText;
    }

    public List<BallLevelEntity> GetLevelList(PlayerBallEntity Entity)
    {
        return GD.M.BallLevelList;
    }

    public List<BallLimitEntity> GetLimitList(PlayerBallEntity Entity)
    {
        BallEntity ballEntity = Entity.GetBallEntity();
        // Only rows for the next Toppa step match (Toppa + 1), e.g. a ball at Toppa 0 gets the
        // rows with ToppaCount 1.
        return GD.M.BallLimitList.Where(e => e.LimitId == ballEntity.LimitId).Where(e => e.ToppaCount == Entity.Toppa + 1).ToList();
    }

    public int GetToppaCoin(PlayerBallEntity Entity)
    {
        float p1 = GM.I.GetParam("toppa_coin_factor_3");
        float p2 = Entity.GetBallEntity().Rare;
        float p3 = Entity.Toppa;
        float p4 = GM.I.GetParam("toppa_coin_factor_4");

        // Example: rarity 3, Toppa 2, factor_3 = 6, factor_4 = 100 gives (1 + 3*2/6) * 100 = 200;
        // at Toppa 0 the cost is just factor_4.
        return (int)((1 + (p2 * p3 / p1)) * p4);
    }

    public bool IsSameAnimalGroup(PlayerBallEntity EntityA, PlayerBallEntity EntityB)
    {
        return EntityA.GetBallEntity().GetCharaEntity().AnimalKey == EntityB.GetBallEntity().GetCharaEntity().AnimalKey;
    }

    public bool IsSameBall(PlayerBallEntity EntityA, PlayerBallEntity EntityB)
    {
        return EntityA.BallId == EntityB.BallId;
    }

    public int GetMaterialExp(PlayerBallEntity BaseEntity, PlayerBallEntity MaterialEntity)
    {
        float p1 = GM.I.GetParam("ball_exp_" + MaterialEntity.GetBallEntity().Rare);
        float p2 = BaseEntity.Toppa;
        float p3 = GM.I.GetParam("power_factor_1");
        float p4 = MaterialEntity.Level;
        float p5 = GM.I.GetParam("power_factor_2");
        float p6 = IsSameAnimalGroup(BaseEntity, MaterialEntity) ? GM.I.GetParam("same_animal_exp_factor") : 1;
        // Base experience comes from the material's rarity, plus terms scaled by the base ball's
        // Toppa and the material's level; the sum is multiplied only when both balls share an
        // AnimalKey, and the result is truncated to int.
        return (int)((p1 + p2 * p3 + p4 * p5) * p6);
    }

    public float GetMaterialSkillPointRate(PlayerBallEntity MaterialEntity)
    {
        // The key uses the product of rarity and skill level, e.g. rarity 2 at skill level 3 reads
        // "material_skill_percent_6".
        return GM.I.GetParam("material_skill_percent_" + (MaterialEntity.GetBallEntity().Rare * MaterialEntity.SkillLevel));
    }

    public float GetSkillPointRate(PlayerBallEntity BaseEntity, float MaterialRateSum)
    {
        if (BaseEntity.SkillLevel == GlobalParameter.MaxSkillLevel)
        {
            return 0;
        }
        float NeedRate = GM.I.GetParam("base_skill_percent_" + BaseEntity.GetBallEntity().Rare) * BaseEntity.SkillLevel;
        // Result is the fraction of the needed amount that the materials supply, e.g. base 50 at
        // skill level 2 needs 100, so a material sum of 40 gives 0.4.
        return MaterialRateSum / NeedRate;
    }

    public int GetLevelFromExp(int Exp, PlayerBallEntity Entity)
    {
        var ExpDataList = GetLevelList(Entity);

        var CurrentLevel = 0;
        var CheckExp = 0;

        // If Exp covers the whole table, the level is the table's row count, before the cap below.
        var SumExp = ExpDataList.Sum(x => x.Exp);

        if (SumExp <= Exp)
        {
            CurrentLevel = ExpDataList.Count;
        }
        else
        {
            for (int i = 0; i < ExpDataList.Count; i++)
            {
                CheckExp += ExpDataList[i].Exp;

                // The loop stops at the first running total that Exp does not reach, and that
                // row's index is used as the level: with rows 10, 20, 30 and Exp 25, the totals
                // are 10 then 30, so the level is 1.
                if (Exp < CheckExp)
                {
                    CurrentLevel = i;
                    break;
                }
            }
        }

        var MaxLevel = GetMaxLevel(Entity);
        // The result is capped at the ball's current maximum level, so extra experience beyond the
        // cap does not raise the level.
        CurrentLevel = CurrentLevel <= MaxLevel ? CurrentLevel : MaxLevel;
        return CurrentLevel;
    }

    public int GetSumNeedExp(int Level, PlayerBallEntity Entity)
    {
        var ExpDataList = GetLevelList(Entity);
        // Total experience needed to reach Level, the sum of the first Level rows, e.g. rows 10,
        // 20, 30 and Level 2 give 30.
        return ExpDataList.Take(Level).Sum(e => e.Exp);
    }

    public int GetDiffNeedExp(int Level, PlayerBallEntity Entity)
    {
        var Levels = GetLevelList(Entity);
        // Level is 1-based, so Level 0 or a level past the table end is out of range.
        return Levels[Level - 1].Exp;
    }

    public PlayerBallEntity GetParamFromLevel(int Level, BallEntity Entity)
    {
        // isStatic skips Id allocation, since this ball only carries computed stats and is not
        // added to PlayerBallList.
        PlayerBallEntity NewEntity = CreateNewBall(Entity.BallId, true);
        NewEntity.Level = Level;
        float CurrentLevel = Level - 1;
        float MaxLevel = GetMaxLevel(Entity);
        float Divider = MaxLevel - 1;

        // At the top level the master maximum stats are copied directly, with no truncation from
        // the per-level step.
        if (Level == MaxLevel)
        {
            NewEntity.Hp = Entity.MaxHp;
            NewEntity.Attack = Entity.MaxAttack;
            NewEntity.Speed = Entity.MaxSpeed;
            NewEntity.Weight = Entity.MaxWeight;
            NewEntity.Luck = Entity.MaxLuck;
            return NewEntity;
        }


        // Stats grow linearly from the base at level 1 to the maximum at the top level, e.g. Hp
        // 100 to 190 with max level 10 gives 90/9 = 10 per level, so level 4 gets 100 + 30 = 130.
        var HpPerLevel = (Entity.MaxHp - Entity.Hp) / Divider;
        var AttackPerLevel = (Entity.MaxAttack - Entity.Attack) / Divider;
        var SpeedPerLevel = (Entity.MaxSpeed - Entity.Speed) / Divider;
        var WeightPerLevel = (Entity.MaxWeight - Entity.Weight) / Divider;
        var LuckPerLevel = (Entity.MaxLuck - Entity.Luck) / Divider;

        NewEntity.Hp += (int)(HpPerLevel * CurrentLevel);
        NewEntity.Attack += (int)(AttackPerLevel * CurrentLevel);
        NewEntity.Speed += (int)(SpeedPerLevel * CurrentLevel);
        NewEntity.Weight += (int)(WeightPerLevel * CurrentLevel);
        NewEntity.Luck += (int)(LuckPerLevel * CurrentLevel);

        return NewEntity;
    }

    public void UpdateParam(PlayerBallEntity Entity, int TargetId = -1)
    {
        if (TargetId == -1)
        {
            TargetId = Entity.Id;
        }

        // Saving through this method always clears the new mark before the entry in PlayerBallList
        // with matching Id is replaced.
        Entity.IsNew = 0;
        Entity.Id = TargetId;
        GD.M.PlayerBallList.Replace(e => e.Id == TargetId, Entity);
    }

    public void DeleteBalls(List<PlayerBallEntity> BallList)
    {
        DeletedBalls.Clear();

        foreach (PlayerBallEntity Entity in BallList)
        {
            DeleteBall(Entity);
        }

        // Player data is saved once after the whole batch, not per ball.
        GD.M.SavePlayerData();
    }

    public PlayerBallEntity CreateNewBall(int BallId, bool isStatic = false)
    {
        BallEntity Source = SVC.Entity.GetBallEntity(BallId);
        PlayerBallEntity NewEntity = new PlayerBallEntity();

        if (!isStatic)
        {
            var newId = CreateBallIndex();
            NewEntity.Id = newId;
        }

        NewEntity.BallId = BallId;
        NewEntity.Level = 1;
        NewEntity.SkillLevel = 1;
        NewEntity.Hp = Source.Hp;
        NewEntity.Attack = Source.Attack;
        NewEntity.Speed = Source.Speed;
        NewEntity.Weight = Source.Weight;
        NewEntity.Luck = Source.Luck;
        NewEntity.Exp = 0;
        NewEntity.Toppa = 0;
        NewEntity.IsNew = 1;

        return NewEntity;
    }

    public int GetKemoPointFromLevelUp(PlayerBallEntity BeforeEntity, PlayerBallEntity AfterEntity)
    {
        var diffLevel = AfterEntity.Level - BeforeEntity.Level;
        // A negative level difference gives a negative point count.
        return (int)GM.I.GetParam("level_up_allocation_point") * diffLevel;
    }

    public int GetPowerNeedCoin(TableNumberModel NumberModel)
    {
        var sum = 0;
        sum += NumberModel.SelectBallList.Sum(playerBall => (int)GM.I.GetParam("power_need_coin_ball_" + playerBall.GetBallEntity().Rare));
        sum += NumberModel.SelectItemList.Sum(itemContainer => (int)GM.I.GetParam("power_need_coin_item_" + itemContainer.Item.GetItemEntity().Rare));
        return sum;
    }

    public int CreateBallIndex()
    {
        // New Ids are one above the list's CurrentMaxIndex.
        return GD.M.PlayerBallList.CurrentMaxIndex + 1;
    }

    public void DeleteBall(PlayerBallEntity Entity)
    {
        DeletedBalls.Add(Entity);
        // Unlike DeleteBalls, this neither clears DeletedBalls nor saves.
        GD.M.PlayerBallList.Delete(v => v.Id == Entity.Id);
    }

    public int GetSameBallCount(PlayerBallEntity Entity)
    {
        return GD.M.PlayerBallList.Where(e => e.BallId == Entity.BallId).Count();
    }

    public bool IsContainRare(List<PlayerBallEntity> BallList)
    {
        // Any ball at or above the rare_warn_value rarity makes this true; an empty list gives
        // false.
        return BallList.Any(e => SVC.Entity.GetBallEntity(e.BallId).Rare >= (int)GM.I.GetParam("rare_warn_value"));
    }

    public int GetHasBallCount()
    {
        return GD.M.PlayerCollectBallList.Where(e => e.State == CollectState.Get).Count();
    }


    public PlayerBallEntity BallGet(int BallId)
    {
        // The owned-type count is taken before and after so the analytics event is sent only when
        // this ball is a newly collected type.
        var prevHasCount = GetHasBallCount();

        PlayerBallEntity Entity = CreateNewBall(BallId);
        AddBall(Entity);

        PlayerCollectBallEntity collectBallEntity = GD.M.PlayerCollectBallList
            .Where(e => e.BallId == BallId)
            .FirstOrDefault();

        // A collection entry is created only when the BallId has none; an existing entry keeps its
        // current State.
        if (collectBallEntity == null)
        {
            PlayerCollectBallEntity newCollectBallEntity = new PlayerCollectBallEntity();
            // The new collection Id is the list's count plus one.
            newCollectBallEntity.Id = GD.M.PlayerCollectBallList.Count + 1;
            newCollectBallEntity.BallId = BallId;
            newCollectBallEntity.State = CollectState.Get;
            GD.M.PlayerCollectBallList.Add(newCollectBallEntity);
        }

        var curHasCount = GetHasBallCount();
        if (prevHasCount != curHasCount)
        {
            SVC.Ana.SendBallCountLogEvent(curHasCount);
        }

        return Entity;
    }


    private void AddBall(PlayerBallEntity Entity)
    {
        GD.M.PlayerBallList.Add(Entity);
    }


    public void SwitchBallIndex(int PrevIndex, int NextIndex)
    {
        if (PrevIndex == NextIndex)
        {
            return;
        }
        // Swaps the two positions in PlayerBallList; indexes must be valid for that list.
        PlayerBallEntity PrevBall = GD.M.PlayerBallList[PrevIndex];
        PlayerBallEntity NextBall = GD.M.PlayerBallList[NextIndex];

        GD.M.PlayerBallList[PrevIndex] = NextBall;
        GD.M.PlayerBallList[NextIndex] = PrevBall;
    }

    //探索後に取得しているかの判定
    public bool IsReceivableTarrinRevision(BallPresenter Target)
    {
        //ボールの種族補正Key配列がそのマップのタイムゾーンを含んでいるかどうか
        StageEntity currentStage = SVC.Block.GetCurrentStageEntity();
        string timeZoneKey = currentStage.TimeOfDayKey;
        TimeZoneEntity timeZoneEntity = SVC.Entity.GetTimeZoneEntity(timeZoneKey);
        CharaEntity charaEntity = Target.BallEntity.GetCharaEntity();
        string charaTimeZoneKey = charaEntity.TimeZoneKeys;
        // Keys are compared exactly after splitting on commas, so no whitespace is stripped around
        // each key.
        string[] strs = charaTimeZoneKey.Split(',');
        bool isContainTimeZoneKey = strs.Contains(timeZoneEntity.Key);

        return isContainTimeZoneKey;
    }

    //探索中の補正
    public float CalculateTimeZoonRevision(BallPresenter Target)
    {
        //マップのキー
        StageEntity currentStage = SVC.Block.GetCurrentStageEntity();
        string terrainKey = SVC.Entity.GetTerrainEntity(currentStage.TerrainKey).Key;

        //地型による攻防力の補正
        float weaknessDownFactor = GM.I.GetParam("revisional_hp_down_at_terrain");
        float weaknessUpFactor = GM.I.GetParam("revisional_hp_up_at_terrain");
        CharaEntity charaEntity = Target.BallEntity.GetCharaEntity();
        string strongTerrainKeys = charaEntity.StrongTerrainKeys;
        string[] strongKeys = strongTerrainKeys.Split(',');
        string weakStringKeys = charaEntity.WeakTerrainKeys;
        string[] weakKeys = weakStringKeys.Split(',');
        var isStrongTerrain = strongKeys.Contains(terrainKey);
        // A terrain listed as both strong and weak counts as strong, because isStrongTerrain is
        // checked first.
        var isWeakTerrain = weakKeys.Contains(terrainKey);
        var isNomal = !(isStrongTerrain || isWeakTerrain);
        if (isNomal)
        {
            // The neutral result is 0 here, while GetCriticalFactor's neutral result is 1.
            return 0.0f;
        }
        else
        {
            return isStrongTerrain ? weaknessUpFactor : weaknessDownFactor;
        }
    }

    //クリティカルの判定
    public float GetCriticalFactor(int Luck)
    {
        return IsCriticalLottery(Luck) ? GM.I.GetParam("critical_factor") : 1;
    }

    bool IsCriticalLottery(int Luck)
    {
        float LuckBase = GM.I.GetParam("luck_base");
        float LuckFactor = GM.I.GetParam("luck_factor");
        var value = (LuckBase + (Luck * LuckFactor));
        // Random.Range with int arguments returns 0 to 99, so the chance is roughly value percent:
        // base 5, factor 0.5 and Luck 20 give 15, which passes for draws 0 to 14; a value of 100
        // or more always passes.
        var random = Random.Range(0, 100);
        return value > random;
    }

    public int GetDefenseParam(PlayerBallEntity Entity)
    {
        var levelDataList = GetLevelList(Entity);
        // Defense comes from the level table row for the current level, using a 1-based level.
        var defense = levelDataList[Entity.Level - 1].Defense;
        return defense;
    }

    public string GetTypeIcon(BallEntity Entity)
    {
        var AnimalKey = Entity.GetCharaEntity().AnimalKey;
        string IconFile = ResourcesData.SkillIconPath + SVC.Entity.GetAnimalEntity(AnimalKey).Icon;
        return IconFile;
    }
}
