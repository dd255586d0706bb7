/*
 * Steers a rigidbody toward Destination every frame after HomingStart makes it kinematic: the
 * velocity heading turns by at most RotateSpeed degrees per frame toward the target, at Speed
 * divided by the global time scale. Within 0.2 units the body snaps to the destination, stops,
 * ends the per-frame updates and calls EndEvent.
 */
using UnityEngine;
using UniRx;
using System;

[RequireComponent(typeof(Rigidbody2D))]
/// <summary>
/// 指定された位置にホーミングさせるクラス
/// </summary>
public class Homing : MonoBehaviour
{
    private Rigidbody2D _Rigidbody;
    private IDisposable HomingObservable;
    private readonly float RotateSpeed = 15f;
    private readonly float Speed = 5f;

    public Vector3 Destination { get; set; }

    public Action EndEvent { get; set; }

    public Rigidbody2D Rigidbody
    {
        get
        {
            if (_Rigidbody == null)
            {
                return _Rigidbody = GetComponent<Rigidbody2D>();
            }
            return _Rigidbody;
        }
    }

    /// <summary>
    /// ホーミングを開始する
    /// </summary>
    public void HomingStart()
    {
        Rigidbody.isKinematic = true;
        HomingObservable = Observable.EveryUpdate()
        .Subscribe(_ =>
        {
            HomingUpdate();
        })
        .AddTo(this);
    }

    //ホーミングをする
    private void HomingUpdate()
    {
        //目的地へのベクトルを算出
        Vector3 targetVector = Destination;

        //本体の位置を取得
        Vector3 nowVector = transform.position;

        //目的地に到達したか
        if(Vector3.Distance(targetVector, nowVector) < 0.2f)
        {
            Rigidbody.isKinematic = false;
            Rigidbody.velocity = Vector2.zero;
            transform.position = Destination;
            HomingObservable.Dispose();
            GRUtil.SafeCall(EndEvent);
            return;
        }

        //目的地への角度を取得
        Vector3 targetDirection = targetVector - nowVector;
        float targetRotation = Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg;

        // Example: a heading of 0 with the target at 40 degrees gives an angle of 40, so the
        // direction becomes 15; within 15 degrees the current heading is kept rather than snapped.
        float angle = Mathf.DeltaAngle(HomingDirection, targetRotation);
        float direction = HomingDirection;

        if (Mathf.Abs(angle) < RotateSpeed)
        {
            // 見つめている時
        }
        else if (angle > 0)
        {
            // 右回転
            direction += RotateSpeed;
        }
        else
        {
            // 左回転
            direction -= RotateSpeed;
        }
        SetHomingVelocity(direction, Speed);
    }


    /// <summary>
    /// The heading comes from the current velocity, so a zero velocity reads as 0 degrees, along
    /// +x, since Atan2(0,0) is 0.
    /// </summary>
    private float HomingDirection
    {
        get
        {
            var velocity = Rigidbody.velocity;
            return Mathf.Atan2(velocity.y, Rigidbody.velocity.x) * Mathf.Rad2Deg;
        }
    }

    //本体の向きから力を加える
    private void SetHomingVelocity(float direction, float speed)
    {
        float SpeedX = Mathf.Cos(direction * Mathf.Deg2Rad) * speed;
        float SpeedY = Mathf.Sin(direction * Mathf.Deg2Rad) * speed;

        // Example: a speed of 5 at a global time scale of 0.5 becomes a velocity of 10.
        SpeedX /= GM.I.GlobalTimeScale;
        SpeedY /= GM.I.GlobalTimeScale;

        // 本体の方向に力を設定する
        Rigidbody.velocity = new Vector2(SpeedX, SpeedY);
    }
}
