/*
 * Drives a ball's visuals: sprites and optional effects set in Init, state animations through the
 * inherited Play, and the active-skill turn counter with its OK/GO icons. Several callbacks return
 * to the idle BallMove animation only if their own state is still playing, so a newer animation is
 * not cut off. The operation-turn effect and the skill-wait effect share OperationTurnEffect. The
 * skill path runs second so it can hide the normal effect when the turn count is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 表示管理
/// </summary>
public class BallView : BaseAnimator {

    //サムネイル
    [SerializeField]
    protected Image ThumbSprite;

    //スキルシャドウ
    [SerializeField]
    protected Image SkillShadow;

    //ボール背景
    [SerializeField]
    protected Image BallBg;

    //属性アイコン
    [SerializeField]
    protected Image TypeIcon;

    //スキル使用可能ターンまでの残りターンのアイコン
    [SerializeField]
    protected Image SkillCountIcon;

    //スキル使用可能ターンまでの残りターンのテキスト
    [SerializeField]
    protected Text SkillUsableTurnText;

    //スキルGOアイコン
    [SerializeField]
    protected Image SkillGoIcon;

    //スキルOKアイコン
    [SerializeField]
    protected Image SkillOkIcon;

    //スキル使用中フォーカスエフェクトプレハブ
    [SerializeField]
    protected GameObject ActiveSkillEffect;

    //現在操作するボールであることするエフェクトプレハブ
    [SerializeField]
    protected GameObject OperationTurnEffect;

    //現在操作可能なボールであることを示すエフェクト
    [SerializeField]
    protected Animator SkillTurnEffect;

    //発動後移動軌跡
    [SerializeField]
    protected GameObject SkillTrail;

    //パッシブアイコン
    [SerializeField]
    protected BlinkManyImage PassiveIcon;

    //アクティブスキル
    public ActiveSkillUsable SkillUsable {
        get {
            return _SkillUsable != null ?
                _SkillUsable : 
                _SkillUsable = GetComponent<ActiveSkillUsable>();
        }
    }
    private ActiveSkillUsable _SkillUsable;

    //スキル使用可能ターンまでの残りターンのアイコンパス
    protected string SkillCountIconFilePath;

    //スキルOKアイコンパス
    protected string SkillOkIconFilePath;

    public virtual void Init(BallEntity Entity, bool IsCerulean) {
        
        //サムネイル指定
        if (!IsCerulean) {
            // When IsCerulean is true, the thumbnail and shadow keep whatever sprite they already
            // had.
            var Sprite = GRResourceCommon.LoadSprite(ResourcesData.BallPath + Entity.ThumbnailImage);
            ThumbSprite.sprite = Sprite;
            SkillShadow.sprite = Sprite;
        }

        //移動トレイル初期化
        if (this.SkillTrail != null) {
            SkillTrail.GetComponent<SpeedHideable>()
                .Init(GetComponent<Rigidbody2D>(), GM.I.GetParam("trail_delete_speed"));
        }

        //ボールの背景の画像をセット
        if (this.BallBg != null) {
            // Rarity is appended to the name, so Rare 3 loads SkillIconPath + "K_BallBack03".
            var TempSprite = GRResourceCommon.LoadSprite(ResourcesData.SkillIconPath + "K_BallBack0" + Entity.Rare);
            BallBg.sprite = TempSprite;
        }

        //ボールタイプアイコン
        if (this.TypeIcon != null) {
            var Sprite = GRResourceCommon.LoadSprite(SVC.Ball.GetTypeIcon(Entity));
            TypeIcon.sprite = Sprite;
        }

        //現在Operation中であることのエフェクト
        if (this.OperationTurnEffect != null) {
            // The operation effect starts hidden until SetVisibleOperationTurnEffect shows it.
            this.OperationTurnEffect.SetActive(false);
        }

        PlayBallAppear();
    }

    protected virtual void PlayBallAppear() {
        this.Play("BallAppear", () => {
            // Switches to idle only if BallAppear is still the playing state, so an animation
            // started in the meantime is kept.
            if (this.Animator.IsPlay("Base Layer.BallAppear")) {
                PlayIdle();
            }
        });
    }

    public virtual void PlayIdle() {
        this.Play("BallMove");
    }

    public void OnDamage() {
        this.Play("BallDamage", () => {
            if (this.Animator.IsPlay("Base Layer.BallDamage")) {
                this.PlayIdle();
            }
        });
    }

    public void OnKill(Action AfterEvent) {
        this.Play("BallKill", () => {
            // Unlike the other states, there is no return to idle; AfterEvent runs through
            // SafeCall once the kill animation's callback fires.
            AfterEvent.SafeCall();
        });
    }

    public void OnLight() {
        this.Play("Light");
    }

    public void OnSleep(Action AfterAction) {

        //テキストマイアニメーションが走った後、動いていない表示にする
        this.Play("Vibration");

        // The timer is tied to this component with AddTo, so if the component is destroyed first,
        // neither PlayIdle nor AfterAction runs.
        Observable
            .Timer(TimeSpan.FromSeconds(GM.I.GetParam("sleep_turn_interval")))
            .Subscribe(_ => {
                PlayIdle();
                AfterAction();
            })
            .AddTo(this);
    }

    //---------------------紐づき更新

    /// <summary>
    /// Operation中ボールであることの表示の変更
    /// </summary>
    /// <param name="Visible"></param>
    public void SetVisibleOperationTurnEffect(bool Visible, bool IsStartTurn = false) {
        // Without OperationTurnEffect the method returns before any animation, so the skill-wait
        // effect is not updated either.
        if (this.OperationTurnEffect == null) return;

        //プレゼン
        if (Visible) {
            Play("BallJumpLoop");
        }
        else {
            PlayIdle();
        }

        // Must come before the skill-wait call, which may hide this effect again when the turn
        // count is 0.
        OperationTurnEffect.SetActive(Visible);

        //スキル発動待機エフェクト
        SetVisibleSkillTurnEffect(Visible, IsStartTurn);
    }

    /// <summary>
    /// スキル発動待機表示の変更
    /// </summary>
    /// <param name="Visible"></param>
    private void SetVisibleSkillTurnEffect(bool Visible, bool IsStartTurn) {
        // Only a ball whose active skill counter has reached 0 swaps the normal operation effect
        // for the skill-wait effect.
        if (SkillUsable.Turn != 0) return;

        //通常オペエフェクトを非表示
        OperationTurnEffect.SetActive(false);

        //スキル待機エフェクト
        this.SkillTurnEffect.gameObject.SetActive(Visible);

        //表示を終了するだけ終了
        if (!Visible) return;

        //すでにスキル使用待機状態ならループ再生する
        if (this.SkillUsable.IsReadyActiveSkill) {
            // A ready skill only loops SkillTurnEffect. Otherwise the same trigger plays on this
            // animator and on SkillTurnEffect: "Skill_In" at turn start and
            // "SkillLoopAnimation_Before" at other times.
            SkillTurnEffect.Play("SkillLoopAnimation");
        }
        else {
            //ターン開始時の演出変更
            var Trigger = IsStartTurn ? "Skill_In" : "SkillLoopAnimation_Before";
            Play(Trigger);
            SkillTurnEffect.Play(Trigger);
        }
    }

    /// <summary>
    /// パッシブスキル取得
    /// </summary>
    /// <param name="SkillIconList"></param>
    public void OnChangeSkillIconList(List<string> SkillIconList) {
        if (PassiveIcon == null) return;
        this.PassiveIcon.TextList = SkillIconList;
    }

    /// <summary>
    /// Conditional removes calls to this method from builds without UNITY_EDITOR defined. In maker
    /// mode it freezes the animator by setting its speed to 0.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    protected void StopBallAnimation() {
        if (GM.I.MakerData.IsMakerMode) {
            this.Animator.speed = 0;
        }
    }

    /// <summary>
    /// アクティブスキル状態変更
    /// </summary>
    /// <param name="IsReady"></param>
    public void AvailableActiveSkill(bool IsReady) {
        // Swaps the turn counter for an icon: IsReady true shows GO and false shows OK, and the
        // active skill effect follows IsReady. OnResetActiveSkill undoes this.
        this.SkillUsableTurnText.gameObject.SetActive(false);
        this.SkillCountIcon.gameObject.SetActive(false);
        this.SkillOkIcon.gameObject.SetActive(!IsReady);
        this.SkillGoIcon.gameObject.SetActive(IsReady);

        OnChangeActiveSkillEffect(IsReady);
    }

    public void OnResetActiveSkill() {
        this.SkillUsableTurnText.gameObject.SetActive(true);
        this.SkillCountIcon.gameObject.SetActive(true);
        this.SkillOkIcon.gameObject.SetActive(false);
        this.SkillGoIcon.gameObject.SetActive(false);
    }

    public void OnChangeSkillUsableTurn(int Turn) {
        this.SkillUsableTurnText.text = Turn.ToString();
    }

    //-------------------表示更新

    /// <summary>
    /// アクティブスキルエフェクト
    /// </summary>
    public void OnChangeActiveSkillEffect(bool IsActive) {
        if (ActiveSkillEffect == null) return;
        ActiveSkillEffect.SetActive(IsActive);
    }

    /// <summary>
    /// 移動軌跡
    /// </summary>
    public void ShowSkillTrail() {
        if (SkillTrail == null) return;
        SkillTrail.SetActive(true);

        // Each call adds another Particle_Skill instance as a child, in addition to enabling
        // SkillTrail; both use the same Rigidbody2D and delete speed.
        var Trail = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/Ingame/Effect/Particle_Skill"), this.transform);
        Trail.GetComponent<ParticleTrail>()
            .Init(GetComponent<Rigidbody2D>(), GM.I.GetParam("trail_delete_speed"));
    }

    /// <summary>
    /// 任意のプレハブをインスタンス化
    /// </summary>
    /// <param name="Path"></param>
    public void InstantiateEffect(string Path) {
        var Prefab = GRResourceCommon.LoadPrefab(Path);
        // The effect is placed at this ball's position with no rotation and parented to it, so it
        // follows the ball.
        Instantiate(Prefab, this.gameObject.transform.position, Quaternion.identity, this.transform);
    }
}
