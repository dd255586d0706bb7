/*
 * Keeps the battle state for one stage: reactive counters for waves, enemies and balls, the game
 * state, and the party's ball list. LoadStageEntity must run first. It resets every counter,
 * clears the cached player-stage record, reads the stage's wave data from its area JSON, and
 * builds BallDataList from the active party. The rest read that state: ball selections index
 * BallDataList by BallCount, IsClear compares WaveCount with WaveMaxCount, and the reward lookup
 * depends on the stage's clear state. IsTimeStop pauses or resumes play through Time.timeScale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BlockManager
{


    /// <summary>
    /// 時間停止中であるかのフラグ
    /// </summary>
    bool __IsTimeStop;


    public enum State
    {
        Stop,
        /// <summary>
        /// ゲームループ中
        /// </summary>
        Play,
        /// <summary>
        /// ウェーブ
        /// </summary>
        Wave,
        Turn,
    }

    public ReactiveProperty<State> GameState { get; set; }
    public List<BallDTO> BallDataList { get; set; }

    /// <summary>
    /// 時間を止める、再開する
    /// </summary>
    public bool IsTimeStop
    {
        get
        {
            return __IsTimeStop;
        }
        set
        {
            // In maker mode the setter returns early, so neither the time scale nor the flag
            // changes.
            if (GM.I.MakerData.IsMakerMode == true)return;
            // Resuming restores GM.I.GlobalTimeScale rather than 1, so a global speed setting
            // carries across a pause.
            Time.timeScale = (value == false) ? GM.I.GlobalTimeScale: 0;
            __IsTimeStop = value;
        }
    }

    /// <summary>
    /// 現在の敵の数
    /// </summary>
    public ReactiveProperty<int> EnemyCount { get; set; }

    /// <summary>
    /// 現在のボールの数
    /// </summary>
    public ReactiveProperty<int> BallCount { get; set; }


    /// <summary>
    /// 倒された敵の数
    /// </summary>
    public int DeadCount { get; set; }

    /// <summary>
    /// エリアID
    /// </summary>
    public int AreaId { get; set; }
    
    /// <summary>
    /// ステージID
    /// </summary>
    public int StageId { get; set; }

    public int NeedleDamage { get; private set; }
    public float Experience { get; private set; }

    PlayerStageEntity __CurrentPlayerStageEntity = null;
    public PlayerStageEntity CurrentPlayerStageEntity
    {
        get
        {
            // While the field is null, each read looks the record up again from the stage for the
            // current StageId.
            return __CurrentPlayerStageEntity != null ? __CurrentPlayerStageEntity : SVC.Stage.GetPlayerStageFromStage(GetCurrentStageEntity());
        }
    }

    /// <summary>
    /// 現在のウェーブ数
    /// </summary>
    public ReactiveProperty<int> WaveCount { get; set; }
    /// <summary>
    /// ウェーブの総数
    /// </summary>
    public int WaveMaxCount { get; set; }

    /// <summary>
    /// 敵出現のカウント
    /// </summary>
    public int EnemyMaxCount { get; set; }

    /// <summary>
    /// ステージ情報
    /// </summary>
    public JsonNode StageJson { get; set; }

    /// <summary>
    /// 敵データ
    /// </summary>
    public List<int> CollectEnemyList { get; set; }

    /// <summary>
    /// 新規ステージかどうか
    /// </summary>
    public bool IsNewStage { get; set; }

    /// <summary>
    /// ロード開始
    /// </summary>
    public void LoadStageEntity(StageEntity Entity)
    {
        StageId = Entity.StageId;

        // ゲーム初期化
        WaveCount       = new ReactiveProperty<int>(1);
        __CurrentPlayerStageEntity   = null;
        EnemyMaxCount   = 0 ;
        GameState       = new ReactiveProperty<State>(State.Stop);
        DeadCount       = 0;
        EnemyCount      = new ReactiveProperty<int>(0);
        BallCount       = new ReactiveProperty<int>(0);

        BallDataList    = new List<BallDTO>();

        // This read needs StageId set and the cached field cleared first, so it must stay after
        // those lines.
        IsNewStage      = CurrentPlayerStageEntity.State == StageState.New;

        CollectEnemyList = new List<int>();

        // ステージ情報取得
        int area_id = AreaId;
        // Event area ids are shifted by the offset, and the area list is indexed from zero, so
        // AreaId 3 in a normal area reads element 2.
        if (SVC.Stage.StageTypeValue == StageType.Event) area_id -= GlobalParameter.EventAreaIdOffset;
        string area_file = SVC.Stage.GetAreaJsonList()[area_id - 1].File;
        // The stage index starts at zero, while GetStage expects a number starting at one.
        int stageid = SVC.Stage.GetStageIndex(Entity) + 1;
        JsonNode node = JsonNode.Parse(area_file);
        StageJson = JsonToObjectUtil.GetStage(node,stageid);
        // If the "wave" lookup throws, the exception is swallowed and WaveMaxCount keeps whatever
        // value it had before.
        try
        {
            WaveMaxCount = StageJson["wave"].Count;
        }
        catch { }

        // Adds one BallDTO for each ball id of the party chosen by PartyIndex, in array order.
        foreach (int i in GD.M.PlayerPartyList[GD.M.PlayerEntity.Value.PartyIndex].GetBallIdArray())
        {

            PlayerBallEntity b = SVC.Entity.GetPlayerBallEntity(i);
            BallDataList.Add(new BallDTO(b));
        }
    }

    public int GetSumHp()
    {
        return BallDataList.Sum(data => data.Hp.Value);
    }

    public int GetBallListIndex(int BallId)
    {
        // Returns the position of the first ball with a matching Id; First throws when no ball
        // matches.
        return BallDataList.Select((p, i) => new { Content = p, Index = i })
        .Where(ball => ball.Content.Id == BallId)
        .Select(ball => ball.Index).First();
    }

    /// <summary>
    /// ステージクリア時の報酬取得
    /// </summary>
    public List<StageRewardEntity> GetRewardList()
    {
        int rewardId = 0;

        // A stage that is already cleared gives RewardSetId; any other state gives FirstRewardId.
        if (CurrentPlayerStageEntity.State == StageState.Clear)
        {
            rewardId = SVC.Stage.GetStage(StageId).RewardSetId;
        }
        else rewardId = SVC.Stage.GetStage(StageId).FirstRewardId;

        List<StageRewardEntity> r_s_r = GD.M.RewardList.Where(e => e.StageRewardId == rewardId).ToList();
        return r_s_r;
    }

    public StageEntity GetCurrentStageEntity()
    {
        return SVC.Stage.GetStage(StageId);
    }

    public bool IsClear()
    {
        // Clear once WaveCount reaches WaveMaxCount: with 3 waves, WaveCount 3 gives 4 > 3.
        return WaveCount.Value + 1 > WaveMaxCount;
    }

    public List<BallDTO> GetSelectBallDataList()
    {
        List<BallDTO> tmp = new List<BallDTO>();
        // Takes the previous and current balls, wrapping around the list: with 3 balls and
        // BallCount 4, indices 0 and 1.
        tmp.Add(BallDataList[(BallCount.Value - 1) % BallDataList.Count]);
        tmp.Add(BallDataList[(BallCount.Value) % BallDataList.Count]);
        return tmp;
    }

    public List<BallDTO> GetPartyBallDataList()
    {
        List<BallDTO> tmp = new List<BallDTO>();
        // Takes three consecutive balls starting at BallCount, wrapping: with 3 balls and
        // BallCount 2, indices 2, 0 and 1.
        tmp.Add(BallDataList[(BallCount.Value) % BallDataList.Count]);
        tmp.Add(BallDataList[(BallCount.Value+1) % BallDataList.Count]);
        tmp.Add(BallDataList[(BallCount.Value+2) % BallDataList.Count]);
        return tmp;
    }

    void RewardGet()
    {
        // Earns every reward in the list for the current clear state, with the Battle origin and
        // an empty string argument.
        foreach (var r in GetRewardList())
        {
            SVC.Reward.Earn(r, true, PresentOrigin.Battle, string.Empty);
        }
    }
}
