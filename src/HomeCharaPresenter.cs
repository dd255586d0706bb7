/*
 * Runs one home-screen character slot through the states Absent, Hide (after Visit), Stand (after
 * a tap or Stand) and back to Absent (after Vanish). Visit creates the character view under
 * CharaWrap, tints it, plays its entry and starts repeating squat-idle animations, and it can
 * record the visit in saved player data. A tap while hidden makes the character stand, gives coins
 * and shows a balloon; a tap while standing plays a touch animation. Stand saves an end time and
 * starts a timer that calls Vanish. The disposers let a new Visit or Stand cancel earlier loops,
 * and every loop is also tied to the view's lifetime.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Outpost.CommonView.Animation;

/// <summary>
/// ホーム画面のキャラを管理するクラス
/// </summary>
public class HomeCharaPresenter : MonoBehaviour {

    //インナークラス
    /// <summary>
    /// キャラクターの状態
    /// </summary>
    private enum CharaState {
        /// <summary>
        /// 存在しない（初回起動時）状態
        /// </summary>
        Absent,
        /// <summary>
        /// 隠れている状態
        /// </summary>
        Hide,
        /// <summary>
        /// 立っている状態
        /// </summary>
        Stand,
    }


    /// <summary>
    /// Chooses whether Visit positions the character by gaze or by foot.
    /// </summary>
    [SerializeField]
    bool AdjustByGaze = true;
    /// <summary>
    /// Animation names; where a name is empty, the loop or step that uses it is skipped.
    /// </summary>
    [SerializeField]
    [Header("アニメーション名設定")]
    string AnimIn = "Chara_In_Eye";
    [SerializeField]
    string AnimIdol = "Chara_Idol_Eye";
    [SerializeField]
    string AnimIdolAppealLaughing = "Chara_Idol_Appeal_Look_Eye";
    [SerializeField]
    string AnimIdolAppealGlance = "Chara_Idol_Appeal_Look_Eye2";
    [SerializeField]
    string AnimIdolAppealJump = "Chara_Idol_Appeal_Jump_Eye";
    [SerializeField]
    string AnimAppear = "Chara_Appearance_Eye";
    [SerializeField]
    string AnimStandIdol = "Chara_Stand_Idol";
    [SerializeField]
    string AnimStandIdolAppeal = "Chara_Stand_Idol_Appeal";
    [SerializeField]
    string AnimStandTouch = "Chara_Stand_Touch";
    [SerializeField]
    string AnimVanish = "Chara_Vanish";

    /// <summary>
    /// ホーム画面をタッチすると呼び出される
    /// </summary>
    [SerializeField]
    private Button TouchPanel;
    /// <summary>
    /// タップのカウント
    /// </summary>
    private int TapCountTillNoteDisplay;
    /// <summary>
    /// アニメによってキャラクタの位置が変わるのでその対策
    /// </summary>
    [SerializeField]
    private Transform CharaWrap;
    /// <summary>
    /// キャラが生成するUIのバルーンを親オブジェクトにする
    /// </summary>
    [SerializeField]
    private Transform BalloonWrap;
    /// <summary>
    /// アニメーション制御
    /// </summary>
    [SerializeField]
    private BaseAnimator AnimController;
    /// <summary>
    /// 草の上に乗せているオブジェクトのアニメーション
    /// </summary>
    [SerializeField]
    private SpineAnimator BushAnimController;
    /// <summary>
    /// キャラクターに色載せを行う割合のつまみ
    /// </summary>
    [SerializeField]
    [Header("色乗せ%")]
    [Range(0, 100)]
    private int Alpha;
    /// <summary>
    /// 立っていると表示されるキャラクタ
    /// </summary>
    private HomeCharaView Chara;
    /// <summary>
    /// キャラの状態
    /// </summary>
    private CharaState State;
    /// <summary>
    /// キャラの「しゃがみ待機」アニメ繰り返し用Disposer
    /// </summary>
    private IDisposable SquatLookAnimDisposer;
    /// <summary>
    /// キャラの「しゃがみ待機2」アニメ繰り返し用Disposer
    /// </summary>
    private IDisposable SquatJumpAnimDisposer;
    /// <summary>
    /// キャラの「立ち待機」アニメ繰り返し用Disposer
    /// </summary>
    private IDisposable StandAppealAnimDisposer;
    /// <summary>
    /// キャラの消滅用Disposer
    /// </summary>
    private IDisposable VanishAnimDisposer;
    /// <summary>
    /// このドアがエリア何番か
    /// </summary>
    public int AreaNum;
    /// <summary>
    /// アニメ演出に「ブッシュ」があるのか
    /// 茂みっぽくなっているがブッシュだ
    /// </summary>
    [SerializeField]
    private bool HasBushSwingAnim = true;

    /// <summary>
    /// The state starts as Absent, so the first Visit skips destroying a previous view; the
    /// animator stays hidden until Visit.
    /// </summary>
    private void Awake() {
        State = HomeCharaPresenter.CharaState.Absent;
        TouchPanel
        .OnClickAsObservable()
        .Subscribe(_ => OnTapPanel())
        .AddTo(this);


        //一旦待機アニメーション用のキャラを隠しておく
        ActivateAnimator(false);
    }

    private void Start() {
        if (BushAnimController != null) {
            // The bush loops "roop" from the start; ShakeBush returns it to this loop after each
            // swing.
            BushAnimController.Play("roop", true);
        }
    }
    /// <summary>
    /// 出現
    /// </summary>
    public void Visit(BallEntity Entity, bool ShouldAddData)
    {
        //ドア用キャラアニメのアクティブ状態を変更
        ActivateAnimator(true);

        //待機状態でないのにキャラが存在していたら削除する
        if (State != HomeCharaPresenter.CharaState.Absent && Chara != null)
        {
            // A view left over from a Hide or Stand state is destroyed before the new one is made.
            GameObject.Destroy(Chara.gameObject);
        }

        // Disposing stops the old idle loops and any pending vanish timer, so they cannot act on
        // the new character.
        if (SquatLookAnimDisposer != null) { SquatLookAnimDisposer.Dispose(); }
        if (SquatJumpAnimDisposer != null) { SquatJumpAnimDisposer.Dispose(); }
        if (StandAppealAnimDisposer != null) { StandAppealAnimDisposer.Dispose(); }
        if (VanishAnimDisposer != null) { VanishAnimDisposer.Dispose(); }

        State = HomeCharaPresenter.CharaState.Hide;
        var lObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/09_Story/StoryPart/Chara01"), CharaWrap);
        Chara = lObj.GetComponent<HomeCharaView>();
        Chara.Init(Entity);
        var lCharaColor = GlobalParameter.HomeOverlayColor;
        // The 0 to 100 slider becomes an alpha value between 0 and 1; for example, 40 gives 0.4.
        lCharaColor.a = (Alpha / 100f);
        GRUtil.AddColor(Chara.CharaImage, lCharaColor);
        //キャラクター登場
        PlayAnimation(AnimIn);
        ShakeBush();
        //微調整用コンポーネント
        var lCharaPositionAdjuster = Chara.CharaImage.GetComponent<CharaPositionAdjuster>();
        if (AdjustByGaze == true) {
            lCharaPositionAdjuster.AdjustByGaze();
        } else {
            lCharaPositionAdjuster.AdjustByFoot();
        }

        //しゃがみ待機アニメーション繰り返しON
        StartSquatIdolAnimation();

        if (ShouldAddData == true) {
            //訪問情報を追加
            var lCharaEntity = new PlayerHomeCharaEntity();
            // The id is one past the largest id in the list, so it never repeats a seated one.
            lCharaEntity.Id = GD.M.PlayerHomeCharaList.Select(c => c.Id).DefaultIfEmpty().Max() + 1;
            lCharaEntity.BallId = Entity.BallId;
            lCharaEntity.AreaNum = this.AreaNum;
            // The maximum value stands for "not standing yet" until Stand writes a real end time.
            lCharaEntity.StandEndTime = int.MaxValue;

            GD.M.PlayerHomeCharaList.Add(lCharaEntity);
            GD.M.PlayerEntity.Value.LastCharaVisitAt = GRTimeUtil.GetNow();
            GD.M.SavePlayerData();
        }
    }

    /// <summary>
    /// しゃがみ待機アニメーション開始
    /// </summary>
    private void StartSquatIdolAnimation() {
        this.PlaySquatIdolLook();
        this.PlaySquatIdolJump();
    }

    /// <summary>
    /// しゃがみ待機アニメーション（キャラクター周囲がキラキラしながら笑う or 目だけそちらに行く）
    /// </summary>
    private void PlaySquatIdolLook() {
        if (string.IsNullOrEmpty(AnimIdolAppealLaughing)) {
            return;
        }
        if (string.IsNullOrEmpty(AnimIdolAppealGlance)) {
            return;
        }
        // The period is drawn once for each call. Integer Random.Range excludes its upper bound,
        // so it is a whole number of seconds from 10 to 19 and stays the same on every repeat.
        this.SquatLookAnimDisposer = Observable
        .Interval(TimeSpan.FromSeconds(UnityEngine.Random.Range(10, 20)))
        .Subscribe(_ => {
            //適当抽選して再生するアニメーションを変える。立ち時間に比べ頻繁には行わない。笑うは目立つので少な目。
            int lRandom = UnityEngine.Random.Range(0, 100);
            // Draws of 0 to 44 (45 of the 100 values) choose the laughing animation; the rest
            // choose the glance.
            int lRate = 45; //目立つ方が出る確率。ここでは45％。
            if (lRandom < lRate) {
                PlayAnimations(AnimIdolAppealLaughing, AnimIdol);
            } else {
                PlayAnimations(AnimIdolAppealGlance, AnimIdol);
            }
            ShakeBush();
        })
        .AddTo(this.Chara);
    }

    /// <summary>
    /// しゃがみ待機アニメーション（キャラクターがぴょんぴょんする）
    /// </summary>
    private void PlaySquatIdolJump() {
        //ジャンプしない定義（フルカスタマイズだけに使いたい）もあり得るので
        //空判定する
        if (string.IsNullOrEmpty(AnimIdolAppealJump)) {
            return;
        }

        // The jump plays every 30 seconds, then returns to the squat idle.
        this.SquatJumpAnimDisposer = Observable
        .Interval(TimeSpan.FromSeconds(30))
        .Subscribe(_ => {
            PlayAnimations(AnimIdolAppealJump, AnimIdol);
            ShakeBush();
        })
        .AddTo(this.Chara);
    }

    /// <summary>
    /// 立ちアイドルアニメーション（キャラクター周囲がキラキラする）
    /// </summary>
    private void PlayStandIdolAppeal() {
        //立ちアニメ定義がない場合処理を行わない
        if (string.IsNullOrEmpty(AnimStandIdolAppeal)) {
            return;
        }

        // The float form of Random.Range includes both bounds, so the period can be any fraction
        // of a second from 10 to 20.
        var lInterval = Observable
        .Interval(TimeSpan.FromSeconds(UnityEngine.Random.Range(10f, 20f)));
        this.StandAppealAnimDisposer = lInterval
        .Subscribe(_ => {
            PlayAnimations(AnimStandIdolAppeal, AnimStandIdol);
            ShakeBush();
        })
        .AddTo(this.Chara);
    }

    /// <summary>
    /// 立ちアイドルアニメーションと報酬獲得を実装
    /// </summary>
    void Stand() {
        //コメント参照：[リスト]共通変数（Home_chara_reward_max）[リスト]共通変数（Home_chara_reward_min）[リスト]共通変数（Home_chara_stand_interval_max）[リスト]共通変数（Home_chara_stand_interval_min）
        this.Stand(GetCharaStandInterval());

        // The stand appeal loop starts after Stand(float) has already stopped both squat loops.
        PlayStandIdolAppeal();

        // Integer Random.Range excludes the maximum; with a minimum of 10 and a maximum of 20, the
        // reward is 10 to 19 coins.
        int lCoin = GetCharaRewardInterval();
        SVC.Item.AddItem(ItemKey.Coin, lCoin, PresentOrigin.Home);

        SVC.Ana.IncreaseAnalyticsCount(AnalyticsService.CountType.TappedHomeFriends, 1);


        //画面上に表示する処理
        //通常ゲーム内でゲットしたらUIに表示されるものと微妙に違う
        var lItemGetObj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/10_Home/10_Home_ryukyu/10_Home_ItemGet"), BalloonWrap);
        var lHomeItemGet = lItemGetObj.GetComponent<HomeItemGet>();
        lHomeItemGet.Init(lCoin);
    }
    /// <summary>
    /// キャラを立たせる
    /// </summary>
    /// <param name="Interval">立ってからいなくなるまでの時間</param>
    public void Stand(float Interval) {
        // Only the squat loops are stopped here; the vanish timer below replaces
        // VanishAnimDisposer.
        if (SquatLookAnimDisposer != null) { SquatLookAnimDisposer.Dispose(); }
        if (SquatJumpAnimDisposer != null) { SquatJumpAnimDisposer.Dispose(); }

        State = HomeCharaPresenter.CharaState.Stand;
        PlayAnimations(AnimAppear, AnimStandIdol);
        ShakeBush();
        var lTime = Interval;

        //ホーム画面再生時に使用する為にデータベース情報は保存
        var lCharaEntity = GD.M.PlayerHomeCharaList.FirstOrDefault(x => x.AreaNum == this.AreaNum);
        // Only the first saved entry for this area is updated. If there is none, the character
        // still vanishes on the timer.
        if(lCharaEntity != null) {
            // The end time is now plus the interval, both truncated to int; for example, now 1000
            // and an interval of 12.7 give 1012.
            lCharaEntity.StandEndTime = (int)GRTimeUtil.GetNow() + (int)lTime;
        }

        //時間が経過したらいなくなるようにする
        this.VanishAnimDisposer = Observable
        .Timer(TimeSpan.FromSeconds(lTime))
        .Subscribe(_ => {
            // Vanish(true) also removes this area's saved entry.
            this.Vanish(true);
        })
        .AddTo(this.Chara);
    }
    /// <summary>
    /// 消滅させる
    /// </summary>
    /// <param name="ShouldDeleteData"></param>
    public void Vanish(bool ShouldDeleteData) {
        State = HomeCharaPresenter.CharaState.Absent;

        if (ShouldDeleteData == true)
        {
            // All saved entries for this area are removed.
            GD.M.PlayerHomeCharaList.Delete(x => x.AreaNum == this.AreaNum);
        }

        // The view is destroyed and Chara is cleared only when the vanish animation ends.
        // PlayAnimation skips the whole call, including this callback, when this object is
        // inactive.
        PlayAnimation(AnimVanish, () => {
            ActivateAnimator(false);
            GameObject.Destroy(Chara.gameObject);
            Chara = null;
        });
        ShakeBush();

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeHomeHide, false);
    }


    /// <summary>
    /// タップされたら発火するメソッド
    /// </summary>
    void OnTapPanel() {
        // The counter goes up on every tap in any state, but it is reset only when the balloon is
        // shown.
        TapCountTillNoteDisplay++;

        //隠れている時→立ちアイドルを再生して報酬を渡す
        if (State == HomeCharaPresenter.CharaState.Hide) {
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeHomeTap, false);
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeHomeTapCoin, false);
            Stand();
        }
        //立っている時にタップされた時→タッチアニメーションを再生
        else if (State == HomeCharaPresenter.CharaState.Stand) {
            PlayAnimation(AnimStandTouch);

            //吹き出しはランダムな回数タップしたら出す
            if (UnityEngine.Random.Range(5, 10) < TapCountTillNoteDisplay) {
                Chara.ShowEnjoyIcon();
                TapCountTillNoteDisplay = 0;
            }
        }
    }

    /// <summary>
    /// キャラ立待機時間をGm.Iから引っ張る機能である
    /// </summary>
    /// <returns></returns>
    public static float GetCharaStandInterval() {
        // Static, so a caller can draw a stand interval and pass it to Stand(float).
        var lIntervalMin = GM.I.GetParam("home_chara_stand_interval_min");
        var lIntervalMax = GM.I.GetParam("home_chara_stand_interval_max");
        return UnityEngine.Random.Range(lIntervalMin, lIntervalMax);
    }
    /// <summary>
    /// キャラ報酬の幅を取ってくる
    /// </summary>
    /// <returns></returns>
    public int GetCharaRewardInterval() {
        var lIntervalMin = (int)GM.I.GetParam("home_chara_reward_min");
        var lIntervalMax = (int)GM.I.GetParam("home_chara_reward_max");
        return UnityEngine.Random.Range(lIntervalMin, lIntervalMax);
    }

    //アニメーションを再生し、アニメーション終了時の処理を行う
    private void PlayAnimation(string AnimName, Action AfterCB = null) {
        //アニメーションが決まっていなかったりアクティブでない場合は想定通りの動きをしない為、処理を終了
        if (this.gameObject.activeSelf == false) return;
        // With no animation name, the callback runs at once, so any follow-up step such as cleanup
        // still happens.
        if (string.IsNullOrEmpty(AnimName) == true) {
            AfterCB.SafeCall();
            return;
        }
        AnimController.Play(AnimName, AfterCB);
    }

    //アニメーションを再生し、アニメーション終了時に別のアニメーションの再生する
    private void PlayAnimations(string FirstAnimName, string SecondAnimName) {
        //アニメーションが決まっていなかったりアクティブでない場合は想定通りの動きをしない為、処理を終了
        if (this.gameObject.activeSelf == false) return;
        // The second animation starts when the first ends, and it has no callback of its own.
        AnimController.Play(FirstAnimName, () => { AnimController.Play(SecondAnimName, null); });
    }

    //「揺れ」アニメーションを再生し、終了時点でループアニメーションに戻す
    private void ShakeBush() {
        if (BushAnimController == null) return;
        if (HasBushSwingAnim == false) return;

        // Plays the swing once, then returns to the looping animation.
        BushAnimController.Play("swing", false, 0, () => {
            BushAnimController.Play("roop", true);
        });
    }

    //UI表示パターン切り替えが裏画面に響かないように切ったり付けたりする場所
    private void ActivateAnimator(bool IsActive) {
        // The animator object's active state is toggled only if one is assigned.
        if (AnimController != null) {
            AnimController.gameObject.SetActive(IsActive);
        }
    }
}
