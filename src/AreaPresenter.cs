/*
 * Sets up the area selection scene: each area scroll view is bound to the shared tab toggle and
 * scrolled to AreaScrollPosY, the tab for SVC.Stage.StageTypeValue is selected, the back button
 * clears that stage type and returns Home, and the event marker is set from SVC.Event.IsInEvent
 * now and again one second later.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class AreaPresenter : BaseScenePresenter
{
    [SerializeField]
    private List<AbstractAreaScrollRect> Views = new List<AbstractAreaScrollRect>();

    [SerializeField]
    private GameObject BackButtonObject;

    [SerializeField]
    private AreaTabToggle TabToggle;

    [SerializeField]
    private OnceCommonButton TutorialDummyButton;
    [SerializeField]
    private GameObject EventPoint;

    protected override void Start()
    {
        base.Start();

        Views.ForEach(view =>
        {
            view.Init(TabToggle);

            view.verticalNormalizedPosition = GM.I.AreaScrollPosY;
            view.VisibleRefresh();
        });

        // 現在選択中のタブに変更
        TabToggle.SetTab(SVC.Stage.StageTypeValue);

        // Turned on only after the initial SetTab, so that first selection runs with the flag at
        // its earlier value.
        TabToggle.IsPlaySeWithChangeTab = true;

        var _backButton = this.BackButtonObject.GetComponentInChildren<CommonButton>();
        _backButton.Event = () =>
        {
            // マップ入場中のエリアをリセット
            SVC.Stage.StageTypeValue = StageType.None;
            SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.Home);
        };

        // イベントポイント更新開始（タイマー取得が非同期処理のため、遅延させる）
        Observable.Timer(TimeSpan.FromSeconds(1))
            .Subscribe(_ => EventPoint.SetActive(SVC.Event.IsInEvent()))
            .AddTo(this);

        // Sets the marker right away; the delayed subscription above overwrites it one second
        // later.
        EventPoint.SetActive(SVC.Event.IsInEvent());
    }
}
