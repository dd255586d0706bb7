/*
 * Holds an animation-end threshold and plays a voice clip through GRAudioManager's PlaySE.
 */
using UnityEngine;

/// <summary>
/// モデル
/// </summary>
public class BallModel : MonoBehaviour {

    //残りフレームがこの値ならアニメーション再生終了判定をする
    public readonly float PlayAnimationLengthThrethold = 0.2f;

    public void PlayVoice(string voice) {
        GRAudioManager.Instance.PlaySE(voice, false);
    }
}
