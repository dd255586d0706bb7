/*
 * Leaves a trail of footprint sprites behind a moving body: each time the base class reports that
 * the paint distance has been travelled, it records the heading and position, then after a delay
 * spawns a fading print rotated to that heading. With IsFlip set, successive prints alternate
 * flipX.
 */
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// 足跡を表示させるクラス
/// </summary>
public class FootPainter : AbstractDistanceEvent
{
    [SerializeField]
    private GameObject PaintObject;

    private string PaintFile;
    private float DelayInterval;
    private bool IsFlip;
    private bool FlipFlag;

    private Rigidbody2D _SelfRigidBody;
    private Rigidbody2D SelfRigidBody
    {
        get
        {
            if (_SelfRigidBody != null)
            {
                return _SelfRigidBody;
            }
            return _SelfRigidBody = GetComponent<Rigidbody2D>();
        }
    }

    public void Init(string PaintFile, bool IsFlip)
    {
        base.Init();
        this.PaintFile = PaintFile;
        this.IsFlip = IsFlip;
        this.EventDistance = GM.I.GetParam("paint_distance");
    }

    protected override void DistanceEvent()
    {
        base.DistanceEvent();

        // Heading and position are captured now, so the delayed print lands where the body was,
        // not where it is after the delay.
        var degree = GRMathUtil.Vector2ToDegree(SelfRigidBody.velocity);
        var paintPosition = transform.position;
        Observable.Timer(TimeSpan.FromSeconds(GM.I.GetParam("paint_delay_interval")))
        .Subscribe(_ =>
        {
            if (IsFlip)
            {
                // FlipFlag toggles inside the timer callback, so the alternation follows the order
                // in which prints appear.
                FlipFlag = !FlipFlag;
            }
            GameObject paint = Instantiate(PaintObject, new Vector3(paintPosition.x, paintPosition.y, 1f), Quaternion.Euler(new Vector3(0, 0, degree)));
            SpriteRenderer paintRenderer = paint.GetComponent<SpriteRenderer>();
            paintRenderer.sprite = GRResourceCommon.LoadSprite(ResourcesData.FootStepsPath + PaintFile);
            paintRenderer.flipX = FlipFlag;
            paint.GetComponent<FadeSprite>().SetFadeTime(GM.I.GetParam("paint_fade_time"));
        })
        .AddTo(this);
    }
}
