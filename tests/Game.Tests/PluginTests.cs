/*
 * Checks two UI helpers by pumping the engine loop by hand: a tween that counts an integer up
 * inside a Text component, and an accordion whose toggling leaves only the last opened item open.
 */
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PluginTests
{
    [Fact]
    public void DOTextInt_CountsTextUpToEndValue()
    {
        // Resetting the loop first makes the elapsed time below start from zero for this test.
        EngineLoop.Reset();
        var text = new GameObject("Coin").AddComponent<Text>();
        text.DOTextInt(0, 100, 1f);
        // Halfway through the one-second tween, the shown value lies strictly between the start
        // and end values.
        EngineLoop.RunSeconds(0.5f);
        Assert.InRange(int.Parse(text.text), 1, 99);
        // Another 0.6 seconds brings the total to 1.1, past the duration, so the text settles on
        // exactly the end value.
        EngineLoop.RunSeconds(0.6f);
        Assert.Equal("100", text.text);
    }

    [Fact]
    public void GRAccordion_KeepsOneItemOpen()
    {
        EngineLoop.Reset();
        var accordion = new GameObject("Accordion").AddComponent<GRAccordion>();
        var first = new AccordionItem { ContentObject = new GameObject("First") };
        var second = new AccordionItem { ContentObject = new GameObject("Second") };
        accordion.Items = new List<AccordionItem> { first, second };

        accordion.ToggleItem(first);
        // Opening the second item must close the first one and also deactivate the first item's
        // content object.
        accordion.ToggleItem(second);

        Assert.False(first.Open);
        Assert.False(first.ContentObject.activeSelf);
        Assert.True(second.Open);
        Assert.True(second.ContentObject.activeSelf);
    }
}
