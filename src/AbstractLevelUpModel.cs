/*
 * Runs an experience gain as a chain of per-level steps. AddExp fills the gauge up to the next
 * level's cumulative threshold, then, after a CulcSpeed timer, either finishes or raises Level and
 * recurses with the leftover. Exp is a running total, thresholds come from GetSumNeedExp, and
 * subclasses persist changes through SetLevel and SetExp. Init must run first, since it creates
 * the reactive properties.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
public abstract class AbstractLevelUpModel : MonoBehaviour {
    /// <summary>
    /// Backed by ReactiveLevel, so it is unusable before Init; each write is also persisted through
    /// SetLevel.
    /// </summary>
    private int Level {
        get {
            return ReactiveLevel.Value;
        }
        set {
            ReactiveLevel.Value = value;
            SetLevel(value);
        }
    }
    private int _Exp;
    private int Exp {
        get {
            return _Exp;
        }
        set {
            _Exp = value;
            SetExp(value);
            ExpSubject.OnNext(value);
        }
    }

    public UniRx.ReactiveProperty<int> ReactiveLevel {
        get;
        private set;
    }

    public UniRx.Subject<int> ExpSubject = new UniRx.Subject<int>();

    public UniRx.ReactiveProperty<bool> IsMaxLevelValue {
        get;
        private set;
    }

    public UniRx.ReactiveProperty<float> BeforeAmount {
        get;
        private set;
    }

    public int RewardExp {
        get;
        set;
    }

    public int PrevExp {
        get;
        set;
    }

    public bool IsSkip {
        get;
        set;
    }

    private bool IsCulcFinish;
    private Action ExpActionEvent;

    public void Init(int Level, int Exp) {
        this.Exp = Exp;
        PrevExp = Exp;
        ReactiveLevel = new UniRx.ReactiveProperty<int>(Level);
        // Must follow the creation of ReactiveLevel, because IsMaxLevel reads Level.
        IsMaxLevelValue = new UniRx.ReactiveProperty<bool>(IsMaxLevel());
        float Amount = GetGaugeAmount(Exp);
        BeforeAmount = new UniRx.ReactiveProperty<float>(Amount);
    }

    public void AddExp(int Exp, Action AfterEvent, float CulcSpeed = 0f) {
        if (Exp < 0) {
            FinishCulc(AfterEvent);
            return;
        }
        if (IsMaxLevel()) {
            FinishCulc(AfterEvent);
            return;
        }

        int BeforeExp = this.Exp;
        int NextNeedExp = GetNextNeedExp();

        // Example with the next threshold at 30: a total of 20 plus 25 gives FillExp 45 and
        // remainder 15, and FillExp is clamped to 30; a remainder of exactly zero still levels up.
        int FillExp = BeforeExp + Exp;
        int remainder = FillExp - NextNeedExp;
        FillExp = FillExp <= NextNeedExp ? FillExp : NextNeedExp;

        // Writing the start value and then the clamped value publishes both on ExpSubject, marking
        // the start and end of this fill.
        this.Exp = BeforeExp;
        this.Exp = FillExp;

        ExpActionEvent = () => {
            if (remainder < 0) {
                FinishCulc(AfterEvent);
                return;
            }
            Level += 1;
            BeforeAmount.Value = 0f;
            IsMaxLevelValue.Value = IsMaxLevel();
            AddExp(remainder, AfterEvent, CulcSpeed);
        };

        // With IsSkip set, each recursive call also runs its step at once, so the whole chain
        // completes here and the timer below is dropped by its Where filter.
        if (IsSkip) {
            CulcSpeed = 0f;
            GRUtil.SafeCall(ExpActionEvent);
        }
        Observable.Timer(TimeSpan.FromSeconds(CulcSpeed))
                  .Where(_ => !IsSkip)
                  .Subscribe(_ => 
        {
            GRUtil.SafeCall(ExpActionEvent);
        });
    }

    private void FinishCulc(Action FinishEvent) {
        IsCulcFinish = true;
        GRUtil.SafeCall(FinishEvent);
    }

    public void SkipCulc() {
        if (IsCulcFinish) {
            return;
        }
        IsSkip = true;
        GRUtil.SafeCall(ExpActionEvent);
    }

    public float GetGaugeAmount(int Exp) {
        return (float)(Exp - GetSumNeedExp(Level)) / (float)(GetNextNeedExp() - GetSumNeedExp(Level));
    }
    private int GetNextLevel() {
        int NextLevel = Level + 1;
        int MaxLevel = GetMaxLevel();
        return NextLevel <= MaxLevel ? NextLevel : MaxLevel;
    }
    public int GetNextNeedExp() {
        return GetSumNeedExp(GetNextLevel());
    }
    public bool IsMaxLevel() {
        return Level == GetMaxLevel();
    }

    protected abstract void SetLevel(int Level);
    protected abstract void SetExp(int Exp);
    protected abstract int GetSumNeedExp(int Level);
    protected abstract int GetMaxLevel();
}
