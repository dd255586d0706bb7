/*
 * Drives a LongTouchEventPanel with a 1.0 s threshold through two presses in virtual time,
 * counting each callback it raises.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FrameClockTests
{
    // LongTouchEventPanel's timers (UniRx Timer/Timestamp on the frame clock) tell a long press from a short one in virtual time.
    [Fact]
    public void LongTouchEventPanel_TellsLongPressFromShortPress()
    {
        EngineLoop.Reset();
        var panel = new GameObject("Panel").AddComponent<LongTouchEventPanel>();
        panel.LongTime = 1.0;
        int start = 0, fill = 0, up = 0, cancel = 0;
        panel.StartEvent = () => start++;
        panel.FillEvent = () => fill++;
        panel.UpEvent = () => up++;
        panel.CancelEvent = () => cancel++;
        EngineLoop.Step();
        var pointer = new PointerEventData(null);

        panel.OnPointerDown(pointer);
        EngineLoop.RunSeconds(0.3f);
        panel.OnPointerUp(pointer);
        EngineLoop.RunSeconds(1.5f);
        // A 0.3 s press, under 1.0 s, raises only cancel, even after 1.5 s more.
        Assert.Equal((0, 0, 0, 1), (start, fill, up, cancel));

        panel.OnPointerDown(pointer);
        EngineLoop.RunSeconds(0.6f);
        // At 0.6 s, start has fired but not fill; by 1.2 s, fill and up follow.
        Assert.Equal((1, 0), (start, fill));
        EngineLoop.RunSeconds(0.6f);
        panel.OnPointerUp(pointer);
        Assert.Equal((1, 1, 1, 1), (start, fill, up, cancel));
    }
}
