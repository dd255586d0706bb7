/*
 * Tracks the player's stamina regeneration and the coin count shown on the status bar.
 * TakeStaminaFromDiffTime grants the stamina earned since LastTakeStaminaAt, capped at the room
 * left below MaxStamina. It keeps the unfinished part of an interval so that time is not lost. A
 * per-second countdown in TakeStaminaTimeUntil then adds one stamina each time it runs out. Init
 * relies on Awake having already created TakeStaminaTimeUntil, because it writes to it. The UI
 * methods fill gauges and texts from player data, and GetCoin tweens ViewCoin toward the item
 * count.
 */
using System;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using UniRx;

public class CommonStatusModel : MonoBehaviour
{
    public ReactiveProperty<int> ViewCoin { get; private set; }
    public ReactiveProperty<int> TakeStaminaTimeUntil { get; set; }

    public void Init()
    {
        ViewCoin = new ReactiveProperty<int>();
        TakeStaminaFromDiffTime();
    }

    private void Awake()
    {
        TakeStaminaTimeUntil = new ReactiveProperty<int>();
    }

    #region 時間で変化するステータス
    /// <summary>
    /// 前回ゲームをプレイした時刻とスタミナ分割間隔から回復するスタミナ数を計算
    /// </summary>
    public void TakeStaminaFromDiffTime()
    {
        // Worked example with interval 300, 750 seconds elapsed and stamina 5/10: rate is 2, so
        // stamina becomes 7. The remainder is 150, so LastTakeStaminaAt becomes now-150 and the
        // countdown shows 150.
        long now = GRTimeUtil.GetNow();
        // 最後にゲームをプレイしてから経過した時間（秒)
        long diffTime = (int)( now - GD.M.PlayerEntity.Value.LastTakeStaminaAt );
        // スタミナの回復間隔
        int interval = (int)GM.I.GetParam("take_stamina_interval");
        // 経過時間から回復スタミナ量を計算
        int rate = (int)(diffTime / interval);
        // 最大スタミナ量と現在のスタミナ量から回復できる最大値を計算
        int maxSumStamina = GD.M.PlayerEntity.Value.MaxStamina - GD.M.PlayerEntity.Value.Stamina;
        // Stamina above the maximum would give a negative room, so it is clamped to 0 and nothing
        // is taken away.
        if ( maxSumStamina < 0 ) { maxSumStamina = 0; }
        // 回復スタミナ量が回復できる最大値を超えていたら丸める
        if ( rate > maxSumStamina ) { rate = maxSumStamina; }

        // 減った時間だけプレイヤーにスタミナを付与
        GD.M.PlayerEntity.Value.Stamina += rate;

        // 登録されるスタミナ回復時刻も調整して加算分の時刻はカットする(プレイ中の時間も有効のため)
        int stockDiffTime = 0;
        // Once stamina is full, the leftover seconds are dropped, so the next countdown starts
        // from a whole interval.
        if ( GD.M.PlayerEntity.Value.Stamina != GD.M.PlayerEntity.Value.MaxStamina ) {
            stockDiffTime = (int)(diffTime % interval);
        }

        GD.M.PlayerEntity.Value.LastTakeStaminaAt = now - stockDiffTime;

        TakeStaminaTimeUntil.Value = interval - stockDiffTime;
    }

    public void DecreaceStaminaTimeUtil()
    {
        // スタミナがマックスになっていたら表示だけ減らさず収入もない
        if ( SVC.CStatus.IsMaxStamina() ) { return; }

        // UntilUpdate
        if ( TakeStaminaTimeUntil.Value > 1 ) {
            // The countdown only counts down while it is above 1, so reaching 1 is treated as the
            // moment of recovery.
            TakeStaminaTimeUntil.Value -= 1;
        } else {
            // 1にするとパラメータ反映忘れを起こしそうなため回復間隔の時間で復帰するように。
            SVC.CStatus.AddStamina(1);
            // The countdown restarts from the configured interval rather than the previous value,
            // so a changed parameter takes effect right away.
            TakeStaminaTimeUntil.Value = (int)GM.I.GetParam("take_stamina_interval");
        }
    }

    #endregion

    #region UIの更新処理

    public void UpdateStaminaUI(TextMeshProUGUI StaminaText, Image StaminaGage)
    {
        // At zero stamina the gauge is set to empty directly instead of being divided out.
        if ( GD.M.PlayerEntity.Value.Stamina != 0) {
            StaminaGage.fillAmount = (float)GD.M.PlayerEntity.Value.Stamina / (float)GD.M.PlayerEntity.Value.MaxStamina;
        } else {
            StaminaGage.fillAmount = 0.0f;
        }

        StaminaText.text = $"{GD.M.PlayerEntity.Value.Stamina}/{GD.M.PlayerEntity.Value.MaxStamina} ";
    }


    public void UpdateExpUI(TextMeshProUGUI ExpText, Image ExpGage)
    {
        int rank = GD.M.PlayerEntity.Value.Rank;
        int currentExp = SVC.CStatus.GetCurrentExp();
        int needExp = 0;

        // Rank is used as an index into PlayerLevelList for the exp needed. A rank past the end of
        // the list shows a full gauge and the level_max word.
        if (rank < GD.M.PlayerLevelList.Count)
        {
            needExp = GD.M.PlayerLevelList[rank].Exp;
            ExpGage.fillAmount = (float)currentExp / (float)needExp;
            ExpText.text = $"{currentExp}/{needExp} ";
        }
        else
        {
            ExpGage.fillAmount = 1.0f;
            ExpText.text = GM.I.GetWord("level_max");
        }
    }

    #endregion

    #region 値を更新したらUIの演出付きで更新する

    public void GetCoin(int Coin)
    {
        // Coin is the change in count: a gain animates ViewCoin over coin_animation_time, while
        // zero or a loss sets it immediately.
        if ( Coin > 0 ) {
            DOTween.To(() => ViewCoin.Value,
                    (n) => ViewCoin.Value = n,
                    SVC.Item.GetItemCount(ItemKey.Coin),
                GM.I.GetParam("coin_animation_time"));
        } else {
            ViewCoin.Value = SVC.Item.GetItemCount(ItemKey.Coin);
        }
    }


    #endregion
}
