/*
 * Prepares the enhancement animation scene: the selected ball's element is filled from
 * SVC.Party.SelectBall, material slots are filled in order from SVC.Ball.DeletedBalls with any
 * spare slots hidden, ShowPopupResult is hooked to run after BaseAnimator finishes, and the gauge
 * SE is scheduled shortly after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class BaseEnhancePresenter : BasePerformancePresenter
{
    [SerializeField]
    private GameObject SelectBallParent;
    [SerializeField]
    private List<GameObject> MaterialBallParents;
    [SerializeField]
    private BaseAnimator BaseAnimator;

    protected override void Start()
    {
        var _selectBallElement = SelectBallParent.GetComponentInChildren<CommonBallElement>();
        _selectBallElement.Init(SVC.Party.SelectBall, true);

        foreach (var _inside in MaterialBallParents.Select((Content, Index) => new { Content, Index }))
        {
            var _materialBallElement = _inside.Content.GetComponentInChildren<CommonBallElement>();
            // Slot i shows DeletedBalls[i]; with 3 deleted balls and 5 slots, slots 0 to 2 are
            // filled and slots 3 and 4 hide both their element and their Trail child.
            if (_inside.Index < SVC.Ball.DeletedBalls.Count)
            {
                _materialBallElement.Init(SVC.Ball.DeletedBalls[_inside.Index], false);
            }
            else
            {
                _materialBallElement.gameObject.SetActive(false);
                _inside.Content.transform.Find("Trail").gameObject.SetActive(false);
            }
        }
        // アニメーション終了後にポップアップを表示させるAfterEventをセット
        BaseAnimator.AfterEvent = ShowPopupResult;

        // 強化確定SEをここから鳴らす
        Observable.Timer(TimeSpan.FromSeconds(0.01f))
            .Subscribe(_ =>
            {
                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeGaugeUp);
            })
            .AddTo(this);

        // Called last, once every element, AfterEvent and the SE timer are in place.
        base.Start();
    }
}
