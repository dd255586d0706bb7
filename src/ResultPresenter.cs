/*
 * Runs the stage-clear result screen. Init records the clear, snapshots each party ball and hides
 * the reward slots, and 0.8 seconds after Start the experience animations begin for the player and
 * every ball. Each animation reports to FinishLevelUp, and when all have finished the chain runs
 * in order: save ball stats, play a rank-up cut-in if the rank changed, grant the rewards and
 * reveal them one by one, add the coins and count them up, then show the buttons, whose animation
 * callback saves the data and sends the clear log. A screen tap sets IsSkip, which fast-forwards
 * the level-up animations and the reward reveal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class ResultPresenter : BaseScenePresenter
{
    [SerializeField] private ResultPlayerLevelUpElement PlayerInfo;
    [SerializeField] private List<ResultBallLevelUpElement> BallList;
    [SerializeField] private GameObject ItemParent;
    [SerializeField] private CommonButton OkButton;
    [SerializeField] private ShareButton ShareButton;
    [SerializeField] private BaseAnimator ButtonAnimator;
    [SerializeField] private Button SkipButton;
    [SerializeField] private TextMeshProUGUI CoinText;
    [SerializeField] private Image Background;
    [SerializeField] private AnimationClip EarnItemAnimationClip;

    /// <summary>
    /// Reward slot animators collected from under ItemParent in Init; slot i displays
    /// RewardList[i], and RewardIndex walks through them during the reveal.
    /// </summary>
    private List<BaseAnimator> ItemList = new List<BaseAnimator>();

    // 報酬リスト
    private List<CommonRewardEntity> RewardList = new List<CommonRewardEntity>();

    // 報酬を付与したもの
    private int RewardIndex;

    /// <summary>
    /// Counts finished level-up animations: one from PlayerInfo plus one per BallList entry.
    /// </summary>
    private int LevelUpFinishCount;

    // ステージ情報
    private AreaDTO AreaInfo;

    private StageEntity StageInfo;

    /// <summary>
    /// Player rank captured in Init, before the level-up animations run; RankUp compares the
    /// current rank against it.
    /// </summary>
    private int PrevPlayerLevel;

    // スキップしたか
    private bool IsSkip;

    // 初回クリアボーリスト
    private List<PlayerBallEntity> PrevBallEntityList = new List<PlayerBallEntity>();

    // 初回クリア判定
    private bool IsFirstClear;

    protected override void Start()
    {
        base.Start();
        Time.timeScale = GM.I.GlobalTimeScale;
        Init();
        // AddTo(this) disposes the pending timer if the presenter is destroyed before it fires.
        Observable.Timer(TimeSpan.FromSeconds(0.8f)).Subscribe(_ =>
        {
            // The player and every ball share the FinishLevelUp callback, so that counter must see
            // BallList.Count + 1 completions before the flow continues.
            PlayerInfo.LevelUpStart(StageInfo.PlayerExp, FinishLevelUp);
            for (int i = 0; i < BallList.Count; i++)
            {
                BallList[i].LevelUpStart(StageInfo.BallExp, FinishLevelUp);
            }
        }).AddTo(this);
        Bind();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        AreaInfo = SVC.Stage.GetAreaInfo(SVC.Block.AreaId);
        StageInfo = SVC.Stage.GetStage(SVC.Block.StageId);
        Background.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BackgroundPath + AreaInfo.BgImage));
        // Read before UnLockNextStage and the clear counters run, so it reflects the stage state
        // on arrival at this screen.
        IsFirstClear = SVC.Stage.GetPlayerStageFromStage(StageInfo).State != StageState.Clear;

        // 次のエリアを解放
        SVC.Stage.UnLockNextStage(AreaInfo.AreaId, StageInfo.StageId);

        // 解析イベント
        SVC.Common.IncreaseStageClearCountForReview();
        SVC.Ana.SendStageClearLogEvent(StageInfo.StageId);
        SVC.Ana.IncreaseAnalyticsCount(AnalyticsService.CountType.StageClear, 1);

        // 初期化
        PrevPlayerLevel = GD.M.PlayerEntity.Value.Rank;
        PlayerInfo.Init();
        List<PlayerBallEntity> PlayerEntityList = SVC.Party.GetPlayerBallListFromParty();
        for (int i = 0; i < BallList.Count; i++)
        {
            // A copy of each party ball's pre-battle state; FinishLevelUp later rebuilds the ball
            // from this copy, so the party list needs at least BallList.Count entries in the same
            // order as BallList.
            PlayerBallEntity CloneEntity = PlayerEntityList[i].Clone() as PlayerBallEntity;
            PrevBallEntityList.Add(CloneEntity);
            BallList[i].Init(PlayerEntityList[i]);
        }

        // Every BaseAnimator under ItemParent, in hierarchy order, becomes a reward slot, and all
        // start hidden until PlayEarnItem reveals them.
        ItemParent.GetComponentsInChildren<BaseAnimator>().ToList().ForEach(animator => ItemList.Add(animator));
        foreach (BaseAnimator item in ItemList)
        {
            item.gameObject.SetActive(false);
        }

        CoinText.text = SVC.Item.GetItemCount(ItemKey.Coin).ToString();
        OkButton.gameObject.SetActive(false);
        ShareButton.gameObject.SetActive(false);
        ShareButton.Init(null, null, null);
    }

    /// <summary>
    /// バインド
    /// </summary>
    private void Bind()
    {
        // 画面をタップしたらスキップ
        Observable.EveryUpdate().Where(_ => TouchManager.GetPhase() == TouchManager.ControlPhase.Ended).First().Subscribe(_ => { Skip(); }).AddTo(this);
    }

    /// <summary>
    /// スキップしたとき
    /// </summary>
    private void Skip()
    {
        IsSkip = true;
        PlayerInfo.SkipAnimation();
        for (int i = 0; i < BallList.Count; i++)
        {
            BallList[i].SkipAnimation();
        }
    }

    /// <summary>
    /// レベルアップが終わったとき
    /// </summary>
    private void FinishLevelUp()
    {
        LevelUpFinishCount += 1;
        // With three balls, the first three calls return here and the fourth continues.
        if (LevelUpFinishCount < BallList.Count + 1)
        {
            return;
        }

        List<PlayerBallEntity> PlayerEntityList = SVC.Party.GetPlayerBallListFromParty();

        // SMに保存
        for (int i = 0; i < PrevBallEntityList.Count; i++)
        {
            // Each ball is rebuilt from its pre-battle snapshot plus the Exp its party entry holds
            // now. Snapshot i is paired with party entry i, so the party order must not change
            // between Init and this point.
            PlayerBallEntity entity = SVC.Enhance.GetPowerUpBall(PrevBallEntityList[i], PlayerEntityList[i].Exp);
            SVC.Ball.UpdateParam(entity, -1);
        }

        RankUp();
    }

    /// <summary>
    /// ランクアップ
    /// </summary>
    private void RankUp()
    {
        // An unchanged rank goes straight to the rewards. Otherwise stamina is refilled and
        // EarnItem waits for the cut-in's AfterEvent.
        if (GD.M.PlayerEntity.Value.Rank == PrevPlayerLevel)
        {
            EarnItem();
            return;
        }

        SVC.CStatus.StaminaMax();

        // ランクアップのカットイン再生
        BaseCutin cutin = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.RankUp))).GetComponent<BaseCutin>();
        cutin.Play("RankUp", null);
        cutin.AfterEvent = () => EarnItem();
    }

    /// <summary>
    /// アイテム獲得
    /// </summary>
    private void EarnItem()
    {
        List<CommonRewardEntity> LotRewardList = SVC.Reward.GetLotReward(StageInfo);
        // A first-clear reward, when present, takes slot 0 ahead of the lot rewards.
        if (IsFirstClear)
        {
            StageRewardEntity FirstRewardEntity = SVC.Reward.GetFirstReward(StageInfo);
            RewardList.Add(FirstRewardEntity);
        }

        foreach (CommonRewardEntity reward in LotRewardList)
        {
            RewardList.Add(reward);
        }

        for (int i = 0; i < RewardList.Count; i++)
        {
            // Every reward is granted here, before any reveal, so PlayEarnItem only animates them.
            // Reward i is placed under the "Item" child of ItemList[i], so there must be at least
            // as many slots as rewards.
            SVC.Reward.Earn(RewardList[i], true, PresentOrigin.Battle, string.Empty);
            CommonThumb Thumb = CommonThumb.CreatePrefab(RewardList[i], ItemList[i].transform.Find("Item"));
            Thumb.SetVisibleAroundWhiteLine(true);
        }

        PlayEarnItem();
    }

    /// <summary>
    /// 再生
    /// </summary>
    private void PlayEarnItem()
    {
        // Each call reveals RewardList[RewardIndex] and schedules the next one after half the clip
        // length. After the last reward it moves on to EarnCoin. For example, with a 1.0 s clip
        // and three rewards, the reveals start at 0, 0.5 and 1.0 s and EarnCoin runs at 1.5 s.
        if (RewardIndex >= RewardList.Count)
        {
            EarnCoin();
            return;
        }

        // SE再生
        GRAudioManager.Instance.PlaySE(ResourcesData.SeItemGet, false);

        // 再生
        ItemList[RewardIndex].gameObject.SetActive(true);
        ItemList[RewardIndex].Play("GetPerformance");

        // 経過時間
        float Time = IsSkip ? 0 : EarnItemAnimationClip.length / 2;

        // しばらくして次の再生
        Observable.Timer(TimeSpan.FromSeconds(Time)).Subscribe(_ =>
        {
            RewardIndex++;
            PlayEarnItem();
        }).AddTo(this);
        // With a zero delay after a skip, the slot is set to the clip's last frame instead of
        // playing the clip through.
        if (Time == 0)
        {
            ItemList[RewardIndex].Animator.PlayEndFrame(EarnItemAnimationClip);
        }
    }

    /// <summary>
    /// アイテム獲得
    /// </summary>
    private void EarnCoin()
    {
        int GetMoney = StageInfo.Coin;
        // The balance is read before AddItem, so the label counts from the old total to old +
        // StageInfo.Coin over coin_animation_time.
        int CurrentMoney = SVC.Item.GetItemCount(ItemKey.Coin);
        int NextMoney = CurrentMoney + GetMoney;
        SVC.Item.AddItem(ItemKey.Coin, GetMoney, PresentOrigin.Battle);
        CoinText.DOTextInt(CurrentMoney, NextMoney, GM.I.GetParam("coin_animation_time"), it => $"{it}");
        ShowButton();
    }

    /// <summary>
    /// ボタン表示
    /// </summary>
    private void ShowButton()
    {
        OkButton.gameObject.SetActive(true);
        ShareButton.gameObject.SetActive(true);
        SkipButton.gameObject.SetActive(false);
        // SaveClearReward is the callback of the button group animation, so saving and the server
        // log go through that animator.
        ButtonAnimator.Play("BtnGroup", SaveClearReward);
    }

    /// <summary>
    /// 獲得した報酬などを保存
    /// </summary>
    private void SaveClearReward()
    {
        GD.M.SavePlayerData();
        // Sends the whole RewardList, first-clear and lot rewards, as the comma list built by
        // GetCommaRewardList.
        SVC.Server.RequestQuestClearActionLog(StageInfo.AreaId, StageInfo.StageId, SVC.Reward.GetCommaRewardList(RewardList));
    }
}
