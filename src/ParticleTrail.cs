/*
 * Points a particle trail along the velocity of the Rigidbody2D given to Init. Each frame it
 * rotates RotationObject to the velocity angle and sets the start rotation of every listed
 * particle system. Init also passes the rigidbody and speed on to SpeedHideable. The per-frame
 * stream reads TargetRigidbody, so Init must run before the first update after Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class ParticleTrail : MonoBehaviour {

    private Rigidbody2D TargetRigidbody;
    // ボールから Hideable に渡すの何倍、スピードが遅かったら引き取らせるか
    private float TrailDeleteSpeed;

    [SerializeField]
    private List<UnityEngine.ParticleSystem> ParticleList;

    [SerializeField]
    private GameObject RotationObject;

    [SerializeField]
    private SpeedHideable SpeedHideable; 

    void Start(){
        // 毎フレームベロシティの方向を計算して、パーティクルを書ける
        Observable.EveryUpdate()
            .Select(_ => TargetRigidbody.velocity)
            .Subscribe(direction => {
                // パーティクル本体がクルっ回しも方向によって調整する必要がある。
                var rotate = GRMathUtil.Vector2ToDegree(direction);
                RotationObject.transform.localRotation = Quaternion.Euler(0,0,rotate);

                // パーティクルの生成方向も変える
                foreach(var particle in ParticleList){
                    // The arguments are in (x, y) order, so the angle is measured from +y towards
                    // +x, in radians. A velocity of (1, 0) gives π/2, and (0, 1) gives 0.
                    float radian = Mathf.Atan2(
                            direction.x,
                            direction.y
                    );
                    particle.startRotation3D = new Vector3(0, 0, radian);
                }
            }).AddTo(gameObject);
    }

    // Paramの初期化
    public void Init(Rigidbody2D TargetRigidbody, float TrailDeleteSpeed){
        this.TargetRigidbody = TargetRigidbody;
        this.TrailDeleteSpeed = TrailDeleteSpeed;

        this.SpeedHideable.Init(TargetRigidbody, TrailDeleteSpeed);
    }
}
