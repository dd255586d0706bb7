/*
 * Destroys its GameObject after a delay, either at once or after playing a BaseAnimator state.
 * Start caches the BaseAnimator and starts the serialized Timer unless it is zero.
 */
using System;
using UnityEngine;
using UniRx;

public class DeleteTimer : MonoBehaviour
{
    [SerializeField]
    private float Timer;

    private BaseAnimator Animator;

    // Start is called before the first frame update
    void Start()
    {
        Animator = GetComponent<BaseAnimator>();
        // A zero Timer waits for an outside TimerStart call instead.
        if(Timer == 0)
            return;
        TimerStart(Timer);
    }

    public void TimerStart(float Time, string StateName = "")
    {
        Observable.Timer(TimeSpan.FromSeconds(Time)).Subscribe(_ =>
        {
            // An empty state name or missing BaseAnimator skips the animation and destroys
            // immediately.
            if(StateName == string.Empty || Animator == null)
            {
                Destroy(this.gameObject);
                return;
            }

            Animator.Play(StateName, ()=> 
            {
                Destroy(this.gameObject);
            });

        }).AddTo(this);
    }
}
