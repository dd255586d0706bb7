/*
 * Tweens the object to a given position over Speed seconds with a configurable ease; IsMove stays
 * true until the tween completes, and Stop kills the tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 指定された場所に移動するクラス
/// </summary>
public class PositionMovable : BaseMovable
{
    private Tween MoveTween;
    [SerializeField]
    private Ease EaseType = Ease.Linear;

    public bool IsMove { get; set; }

    public void Move(Vector2 Position)
    {
        IsMove = true;
        MoveTween = transform.DOMove(Position, Speed).SetEase(EaseType).OnComplete(() => {
            IsMove = false;
        });
    }

    public override void Stop()
    {
        base.Stop();
        MoveTween.Kill();
    }
}
