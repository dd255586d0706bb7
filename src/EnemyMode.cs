/*
 * Tracks an enemy's failure count and moves it through a repeating Normal, Anger, Silence cycle.
 * Every mode check runs through ChangeModeSubject, which is fed by each change of the count and by
 * each turn. The subject is filtered by IsChangeMode, so a mode changes only when the current
 * mode's condition holds. Init must run before any other member is used, because it creates the
 * reactive values and the subject.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 敵の怒りモードを所持するクラス
/// </summary>
public class EnemyMode : AbstractTurnUpdatable {

    //プロパティ
    /// <summary>
    /// 現在の状態
    /// </summary>
    public ReactiveProperty<EnemyAttackMode> Mode { get; set; }

    /// <summary>
    /// 失敗カウント
    /// </summary>
    public int DamageCount {
        get {
            return this.ReactiveDamageCount.Value;
        }
        set {
            // In Anger, writes count down instead of setting: the difference from the current
            // value is subtracted. For example, if the count is 5 and 7 is assigned, the result is
            // 5 - (7 - 5) = 3. In Silence, writes are ignored.
            switch (Mode.Value) {
                case EnemyAttackMode.Normal:
                    ReactiveDamageCount.Value = value;
                    break;
                case EnemyAttackMode.Anger:
                    ReactiveDamageCount.Value -= value - ReactiveDamageCount.Value;
                    break;
                case EnemyAttackMode.Silence:
                    //なにもしない
                    break;
            }
        }
    }

    //フィールド
    /// <summary>
    /// 失敗カウント
    /// </summary>
    public ReactiveProperty<int> ReactiveDamageCount;
    /// <summary>
    /// 各状態遷移になるための失敗回数
    /// </summary>
    private List<int> ModeChangeDamageList;
    /// <summary>
    /// 状態遷移を行う判定をするSubject
    /// </summary>
    public Subject<Unit> ChangeModeSubject;

    //メソッド
    //初期化
    public void Init(List<int> ModeChangeDamageList) {
        this.ModeChangeDamageList = ModeChangeDamageList;
        this.Mode = new ReactiveProperty<EnemyAttackMode>(EnemyAttackMode.Normal);
        this.ReactiveDamageCount = new ReactiveProperty<int>(0);
        this.ChangeModeSubject = new Subject<Unit>();

        //モードの変更条件である失敗回数に達した時に遷移する
        this.ChangeModeSubject.Where(_ => this.IsChangeMode()).Subscribe(_ => this.ChangeNextMode()).AddTo(this.gameObject);
        //失敗回数に変更が合った時にモードチェンジを呼ぶ
        //上記でややこしくしているのは内部状態に依存したフラグ判定を、タイミングを一つに固定したい為
        this.ReactiveDamageCount.Subscribe(_ => this.ChangeModeSubject.OnNext(Unit.Default));


    }
    /// <summary>
    /// ターン経過によるモード変更処理
    /// </summary>
    public override void ExcuteTurn() {
        this.ChangeModeSubject.OnNext(Unit.Default);
    }

    /// <summary>
    /// 現在のモードで遷移に必要な失敗回数
    /// </summary>
    /// <returns></returns>
    public int GetMaxCount() {
        //モードがリストよりも多いなら最大値にして、一生失敗回数が足りない状態にしている
        if ((int)this.Mode.Value >= this.ModeChangeDamageList.Count) return int.MaxValue;

        return this.ModeChangeDamageList[(int)this.Mode.Value];
    }

    //非公開メソッド
    //モードチェンジの条件判定
    //通常状態　　  ：カウントが規定値以上でモードチェンジ
    //ほんき状態    ：失敗回数が0以下になるとモードチェンジ
    //おもしろくない状態：規定ターン経過でモードチェンジ
    private bool IsChangeMode() {
        switch (this.Mode.Value) {
            case EnemyAttackMode.Normal:
                return this.DamageCount >= this.GetMaxCount();
            case EnemyAttackMode.Anger:
                return this.DamageCount <= 0;
            case EnemyAttackMode.Silence:
                // Silence ends when the turn counter inherited from the base class reaches zero.
                return this.Turn == 0;
        }

        return false;
    }

    /// <summary>
    /// 次のモードに遷移する
    /// 普通→本気→おもしろくない→普通…
    /// </summary>
    private void ChangeNextMode() {
        // Modulo 3 cycles through the enum values 0, 1 and 2, going from 2 back to 0.
        var lNextModeIndex = ((int)this.Mode.Value + 1) % 3;
        var lNextMode = (EnemyAttackMode)Enum.ToObject(typeof(EnemyAttackMode), lNextModeIndex);
        //残り回数を取得。ほんき状態時の初期値やおもしろくない時のダメージ回数を算出するのに使う
        var NewDamageCount = this.DamageCount - this.GetMaxCount();
        //モードチェンジ
        this.Mode.Value = lNextMode;
        //ダメージカウント、ターンの書き換え
        if(this.Mode.Value == EnemyAttackMode.Anger) {
            //ほんき状態　ダメージを最大値と残り失敗回数から引く
            this.DamageCount = this.GetMaxCount() + NewDamageCount;
        }
        // Writing to ReactiveDamageCount directly gets past the Silence setter, which ignores
        // writes. The turn counter is then set to Silence's own threshold.
        if(this.Mode.Value==EnemyAttackMode.Silence) {
            //おもしろくない状態　失敗状態をリセットしターンを決められた値に
            this.ReactiveDamageCount.Value = 0;
            this.Turn = this.GetMaxCount();
        }

        //SE再生
        switch (this.Mode.Value) {
            case EnemyAttackMode.Anger:
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeBossAnger, false);
                break;
            case EnemyAttackMode.Silence:
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeBossImpatience, false);
                break;
        }
    }
}
