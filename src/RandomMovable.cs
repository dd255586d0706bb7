/*
 * Wanders endlessly: each Move picks a random point in the min–max range, offsets it 0.4 toward
 * the side the object starts on, faces the object along the move by the sign of its x scale, and
 * tweens there over 5 to 7 seconds, calling Move again on completion until stopped.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// ランダムに移動するクラス
/// </summary>
public class RandomMovable : BaseMovable
{
    private Tween MoveTween;

    public Vector2 MovingRangeMax { private get; set; }
    public Vector2 MovingRangeMin { private get; set; }

    void Start()
    {
        Move();
    }

    public override void Move()
    {
        base.Move();
        // base.Move runs first, and IsStop then ends the loop without starting a new tween.
        if (IsStop)
        {
            return;
        }
        Vector2 targetPosition = new Vector2(0f, 0f);
        targetPosition.x = UnityEngine.Random.Range(MovingRangeMin.x, MovingRangeMax.x);
        targetPosition.y = UnityEngine.Random.Range(MovingRangeMin.y, MovingRangeMax.y);

        //移動目標に向かうのに邪魔な要素を出す
        var scale = transform.localScale;
        var disturbance = Vector2.zero;
        if (transform.position.x > targetPosition.x)
        {
            // 左側に行きそうだった場合邪魔を現状より右側にする
            disturbance.x = 0.4f;
            scale = new Vector3(Mathf.Abs(scale.x), scale.y, scale.z);
        }
        else
        {
            // 右側に行きそうだった場合邪魔を現状より左側にする
            disturbance.x = -0.4f;
            scale = new Vector3(-Mathf.Abs(scale.x), scale.y, scale.z);
        }
        transform.localScale = scale;

        var TargetPos = targetPosition + disturbance;
        // Speed is passed to DOMove as the tween duration in seconds.
        Speed = UnityEngine.Random.Range(5f, 7f);
        MoveTween = transform.DOMove(TargetPos, Speed).SetEase(Ease.Linear).OnComplete(()=> {
            Move();
        });

    }

    public override void Stop()
    {
        base.Stop();
        MoveTween.Kill();
    }

}
