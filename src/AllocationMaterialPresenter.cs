/*
 * Runs the point-allocation screen for SVC.Party.SelectBall by comparing Profile.BeforeEntity, the
 * allocation last saved, with Profile.AfterEntity, the pending one. Profile gets SetVisibleOk so
 * it can enable OK, and a per-frame poll of AfterEntity.KemoPoint keeps NO in step. OK saves
 * AfterEntity and makes it the new BeforeEntity, NO drops pending edits, and Reassign buys a reset
 * of the saved points through a confirmation popup. Each of these paths ends with InitAfterEntity
 * and ResetDiff.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx;

public class AllocationMaterialPresenter : BaseScenePresenter
{
    [SerializeField]
    public CommonButton Button_Reassign;
    [SerializeField]
    public CommonButton Button_NO;
    [SerializeField]
    public CommonButton Button_OK;
    [SerializeField]
    private BallAllocationProfile Profile;

    protected override void Start()
    {
        base.Start();
        // The presenter itself only ever passes false to SetVisibleOk, so enabling OK is left to
        // Profile through this callback.
        Profile.Init(SVC.Party.SelectBall, SetVisibleOk);

        Profile.InitAfterEntity();

        UpdateResetButtonEnable();
        UpdateCancelButtonEnable();
        // Nothing is pending at start, so NO and OK begin disabled; the poll in Bind re-evaluates
        // NO from its first frame.
        Button_NO.SetEnabled(false);
        Button_OK.SetEnabled(false);

        Bind();
    }

    private void Bind()
    {
        // ポイントが変化したらボタンの状態を更新
        Observable.EveryUpdate().Select(_ => Profile.AfterEntity.KemoPoint).DistinctUntilChanged()
            .Subscribe(point =>
            {
                // DistinctUntilChanged lets the first frame's value through and then only frames
                // where KemoPoint changed; AddTo disposes the poll together with this component.
                UpdateCancelButtonEnable();
            }).AddTo(this);

        Button_Reassign.Event = () =>
        {
            // ポップアップ（コピペ）
            var _popup = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.ConfirmPurchaseKemoPReset)))
                .GetComponent<PopupCommon>();


            var _title = GM.I.GetWord("popup_kemop_reset_title");
            var _desc = GM.I.GetWord("popup_kemop_reset_desc");
            _popup.Init(_title, _desc, true);

            _popup.OkEvent = () =>
            {
                // 課金処理
                SVC.Purchase.PurchaseKemoPReset(SVC.Party.SelectBall.Id, () =>
                {
                    Button_Reassign.SetEnabled(false);
                    SetVisibleOk(false);
                    var _entity = Profile.BeforeEntity;
                    // BeforeEntity is read into a local, reset through ref and written back, so
                    // InitAfterEntity below runs against the reset values.
                    SVC.Enhance.ResetAllocationPoint(ref _entity);
                    Profile.BeforeEntity =_entity;
                    Profile.InitAfterEntity();

                    // リセット履歴をサーバーに送信
                    SVC.Server.RequestKemoPResetSpendLog();
                    // 分析イベントの送信
                    SVC.Ana.SendPurchaseKemoPResetLogEvent();

                    // The popup is hidden only from inside the purchase callback, after the reset
                    // and both logs have been sent.
                    _popup.Hide();

                    // diffの情報をリセット
                    Profile.ResetDiff();
                });
            };
            _popup.ThirdEvent = () => Application.OpenURL(GM.I.GetWord("setting_url_leagal"));
        };

        Button_NO.Event = () =>
        {
            Profile.InitAfterEntity();
            Profile.ResetDiff();
            SetVisibleOk(false);
        };
        Button_OK.Event = () =>
        {
            Button_NO.SetEnabled(false);
            SVC.Entity.SetPlayerBallEntity(Profile.AfterEntity);

            // 分析の送信
            var _usedKemoP = Profile.BeforeEntity.KemoPoint - Profile.AfterEntity.KemoPoint;

            // Taken before BeforeEntity is overwritten below: 10 points before and 4 after counts
            // 6, while after the overwrite the difference would be 0.
            SVC.Ana.IncreaseAnalyticsCount(AnalyticsService.CountType.UsedKemoPoint, _usedKemoP);

            // From here on, diffs and the Reassign state are measured against the allocation just
            // saved.
            Profile.BeforeEntity = Profile.AfterEntity;
            UpdateResetButtonEnable();
            Profile.InitAfterEntity();
            SetVisibleOk(false);

            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceKemoP);

            // diffの情報をリセット
            Profile.ResetDiff();
        };
    }

    private void UpdateResetButtonEnable()
    {
        // Reassign stays enabled while the five saved points sum to non-zero; for example Hp 3
        // with the rest at 0 sums to 3 and enables it.
        var _tmp = new[]{
            Profile.BeforeEntity.PointHp, Profile.BeforeEntity.PointAttack,
            Profile.BeforeEntity.PointSpeed, Profile.BeforeEntity.PointWeight, Profile.BeforeEntity.PointLuck
        }.Sum() == 0;
        Button_Reassign.SetEnabled(!_tmp);
    }

    /// <summary>
    /// 割り振りの差分がなくなったらキャンセルボタンを非活性にする
    /// </summary>
    private void UpdateCancelButtonEnable()
    {
        // Sums each stat's change from BeforeEntity to AfterEntity; for example Hp raised by 2
        // with the rest unchanged gives 2, which enables NO.
        var _tmp = new[]{
            Profile.AfterEntity.PointHp - Profile.BeforeEntity.PointHp, Profile.AfterEntity.PointAttack - Profile.BeforeEntity.PointAttack,
            Profile.AfterEntity.PointSpeed - Profile.BeforeEntity.PointSpeed, Profile.AfterEntity.PointWeight - Profile.BeforeEntity.PointWeight, Profile.AfterEntity.PointLuck - Profile.BeforeEntity.PointLuck
        }.Sum() == 0;
        Button_NO.SetEnabled(!_tmp);
    }

    /// <summary>
    /// OKボタンの活性状態を設定する
    /// </summary>
    /// <param name="Visible">活性にするか</param>
    private void SetVisibleOk(bool Visible)
    {
        // Sets the enabled state of OK, not its visibility.
        Button_OK.SetEnabled(Visible);
    }
}
