/*
 * Shakes this transform's local position with DOTween, around the position captured in Start.
 */
using DG.Tweening;
using UnityEngine;

public class UIShaker : MonoBehaviour
{
    public float Time = 6.0f;
    public float Power = 20.0f;
    public int Count = 150;
    public float Random = 90.0f;
    public bool PlayOnAwake;

    private Vector3 defaultPos;

    // Use this for initialization
    private void Start()
    {
        defaultPos = transform.localPosition;
        if (PlayOnAwake)
        {
            Shake();
        }
    }

    public void Shake()
    {
        // Snapping back to the captured position first keeps repeated shakes from drifting when a
        // new shake interrupts one in progress.
        transform.localPosition = defaultPos;
        // The false and true arguments turn off snapping and turn on fade-out; SetUpdate(true)
        // makes the tween ignore the time scale.
        transform.DOShakePosition(Time, Power, Count, Random, false, true).SetUpdate(true);
    }
}
