/*
 * Base for a scene that plays one animation clip and can skip to its end. Start runs the shared
 * scene setup, then plays at once if PlayOnAwake is set; otherwise Bind waits for a touch to end.
 * Skipping jumps the clip to its final frame and calls ShowPopupResult.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// What : 演出シーン基底
/// </summary>
public abstract class BasePerformancePresenter : BaseScenePresenter
{
    [SerializeField]
    private Animator	Animator;		// 演出アニメーター
    [SerializeField]
    private AnimationClip	AnimClip;	// 演出クリップ
    [SerializeField]
    private CommonButton	SkipButton;	// スキップボタン

    [SerializeField]
    private bool	PlayOnAwake = false;

    protected		bool	IsShowPopup;

    protected override void Start()
    {
        base.Start();
        if (PlayOnAwake)
        {
            Play();
        }
        Bind();
    }

    // バインド処理
    protected virtual void Bind()
    {
        // タッチ終了時に演出を再生する
        if (!PlayOnAwake)
        {
            // First() lets only the first ended touch start the clip, and AddTo drops the watch
            // when this object is destroyed.
            Observable.EveryUpdate()
                .Where(_ => TouchManager.GetPhase() == TouchManager.ControlPhase.Ended)
                .First().Subscribe(_ => Play())
                .AddTo(this);
        }
        if (SkipButton != null)
        {
            SkipButton.Event = Skip;
        }
    }

    // 演出を再生する
    protected virtual void Play()
    {
        Animator.Play(AnimClip.name);
    }

    // 演出を飛ばす
    private void Skip()
    {
        // アニメーションの演出を一瞬で完了させ、結果表示させる。
        AnimatorExt.PlayEndFrame(Animator, AnimClip);
        ShowPopupResult();
    }

    protected virtual void ShowPopupResult()
    {
        IsShowPopup = true;
    }
}
