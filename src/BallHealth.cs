/*
 * Holds ball hit points in a reactive value, with optional GetHpEvent and SetHpEvent hooks that
 * redirect reads and writes elsewhere, plus the side, luck and status flags that other ball
 * components read. The setter applies, in order, first-time initialization, invulnerability,
 * clamping to the maximum, the set hook and death handling.
 */
using System;
using UnityEngine;

/// <summary>
/// ボールのヒットポイント
/// </summary>
public class BallHealth : CharaHealth
{
    public enum State
    {
        Idle,
        Attack,
    }

    [SerializeField]
    private State _BallState;

    public override int Hp
    {
        get
        {
            if (GetHpEvent != null)
            {
                return GetHpEvent();
            }
            return ReactiveHp.Value;
        }

        set
         {
            // 体力初期化がされていない時(0)は体力を初期化する
            if (MaxHp == 0)
            {
                MaxHp = value;
                ReactiveHp.Value = value;
                return;
            }

            // 無敵中ならば体力の更新をしない
            if (IsMuteki)
            {
                return;
            }
            if (IsForceMuteki)
            {
                return;
            }

            // 体力の最大値を越す場合は体力を最大値にする
            if (value >= MaxHp)
            {
                value = MaxHp;
            }

            // With a set hook installed, the clamped value is forwarded, and the death checks here
            // are skipped.
            if (SetHpEvent != null)
            {
                // セットする体力をイベントに送る
                SetHpEvent(value);
                return;
            }
            // 既に死んでいる場合は体力を変更しない
            if (ReactiveHp.Value == 0)
            {
                return;
            }
            // 体力を０にするとき
            if (value <= 0)
            {
                ReactiveHp.Value = 0;
                // 死亡処理初回のみ呼ぶ
                GetComponent<IDeadable>().Dead();
            }
            else
            {
                ReactiveHp.Value = value;
            }
        }
    }

    public State BallState { get { return _BallState; } set { _BallState = value; } }

    public Func<int> GetHpEvent { get; set; }

    public Action<int> SetHpEvent { get; set; }

    public bool IsAlly { get; set; }

    public bool IsOperation { get; set; }

    public int Luck { get; set; }

    public bool IsAttackWeakPoint { get; set; }

    public bool IsSleeping { get; set; }

    public bool IsPoison { get; set; }
}
