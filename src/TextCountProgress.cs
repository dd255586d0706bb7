/*
 * Extends TextCount with a fill image and a maximum, so the text reads value/MaxValue and the fill
 * follows value/MaxValue. Callbacks fire when an increasing count reaches the maximum or a
 * decreasing one reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TextCountProgress : TextCount
{
    /// <summary>
    /// Hides TextCount.Callback; callbackMax and callbackMin use this separate type.
    /// </summary>
    public delegate void Callback();

    public Image ProgressImg;

    private int MaxValue = 0;

    public Callback callbackMax;
    public Callback callbackMin;

    protected override void Awake()
    {
        base.Awake();

        Refresh();
    }

    public override void SetCurrentValue(int _value)
    {
        base.SetCurrentValue(_value);

        Refresh();
    }

    public void SetMaxValue(int _value)
    {
        MaxValue = _value;
        Refresh();
    }

    private void Refresh()
    {
        // AfterString is rewritten here, so any inspector value is replaced by a slash plus the
        // maximum.
        AfterString = "/" + MaxValue.ToString();
        textObj.text = value.ToString() + AfterString;
        if (value == 0) {
            ProgressImg.fillAmount = 0;
        } else {
            ProgressImg.fillAmount = (float)value / (float)MaxValue;
        }
    }

    public void SetMaxCallback(Callback _callback)
    {
        callbackMax = _callback;
    }

    public void SetMinCallback(Callback _callback)
    {
        callbackMin = _callback;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // On the finishing tick, base.FixedUpdate has already run Stopped and cleared inAnimation,
        // so this block is skipped and the Stopped override fires the callbacks instead. On
        // earlier ticks past the limit, such as counting to 120 with MaxValue 100, callbackMax
        // fires on every tick from 100 up.
        if (inAnimation) {
            ProgressImg.fillAmount = (float)value / (float)MaxValue;
            if (value >= MaxValue && increase) {
                if (callbackMax != null) {
                    callbackMax();
                }
            } else if (value <= 0 && !increase) {
                if (callbackMin != null) {
                    callbackMin();
                }
            }
        }
    }

    protected override void Stopped()
    {
        base.Stopped();

        ProgressImg.fillAmount = (float)value / (float)MaxValue;
        if (value >= MaxValue && increase) {
            if (callbackMax != null) {
                callbackMax();
            }
        } else if (value <= 0 && !increase) {
            if (callbackMin != null) {
                callbackMin();
            }
        }
    }
}
