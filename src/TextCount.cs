/*
 * Animates an integer shown in a Text from its current value toward a target, stepping a fixed
 * amount each FixedUpdate and appending AfterString to every rendering. CountStart sets the target
 * and the step, FixedUpdate advances and clamps, and Stopped ends the run and invokes the
 * completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TextCount : MonoBehaviour
{
    public delegate void Callback();

    public Text textObj;
    public string AfterString = string.Empty;
    public int DefaultValue = 0;

    public int CountFrame = 120;

    protected int value;
    private int nextValue;
    private int countPer;
    protected bool increase;
    protected bool inAnimation = false;

    public Callback callback;

    protected virtual void Awake()
    {
        value = DefaultValue;
        textObj.text = value.ToString() + AfterString;
    }

    public void CountStart(int newValue)
    {
        CountStart(newValue, CountFrame);
    }

    public void CountStart(int newValue,int _countFrame)
    {
        // An equal target starts nothing, and the callback does not fire.
        if (value != newValue) {
            nextValue = newValue;
            // The step is ceil(newValue / frames), with a minimum of 1; counting to 240 over 120
            // frames steps by 2 per tick. The step comes from the target, not the distance, so a
            // target at or below zero steps by 1.
            countPer = Mathf.Max(1, (int)Mathf.Ceil((float)newValue / (float)_countFrame));
            if (value < nextValue) {
                increase = true;
            } else {
                increase = false;
            }
            inAnimation = true;
        }
    }

    public void SetCompleteCallback(Callback _callback)
    {
        callback = _callback;
    }

    public bool IsAnimation() {
        return inAnimation;
    }

    public int GetCurrentValue()
    {
        return value;
    }

    public virtual void SetCurrentValue(int _value)
    {
        // Sets the value without animating and without stopping a run in progress.
        value = _value;
        textObj.text = value.ToString() + AfterString;
    }

    protected virtual void FixedUpdate()
    {
        if (inAnimation) {
            bool IsFinish = false;
            if (increase) {
                value += countPer;
                // Overshoot is clamped to the target, so the last step can be shorter: counting 0
                // to 5 by 2 shows 2, 4, 5.
                if (value >= nextValue) {
                    value = nextValue;
                    IsFinish = true;
                }
            } else {
                value -= countPer;
                if (value <= nextValue) {
                    value = nextValue;
                    IsFinish = true;
                }
            }

            textObj.text = value.ToString() + AfterString;

            if (IsFinish) {
                Stopped();
            }
        }
    }

    protected virtual void Stopped()
    {
        inAnimation = false;

        if (callback != null) {
            callback();
        }
    }
}
