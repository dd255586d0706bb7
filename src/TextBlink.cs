/*
 * Blinking text that also recolours either its Outline effects or its text colour, chosen by
 * Target. Play starts the base blink and switches to the blink colour, and Stop stops it and
 * restores the default colour.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextBlink : BlinkCanvasGroup
{
    public enum TargetType
    {
        Outline,
        Text
    }

    [SerializeField] private Color DefaultOutLineColor;
    [SerializeField] private Color BlinkOutLineColor;
    [SerializeField] private TargetType Target;
    public Text Text { get; set; }

    protected override void Awake()
    {
        Text = GetComponent<Text>();
        base.Awake();
    }

    public override void Play()
    {
        // Ignored while already blinking, so a repeated Play neither restarts the base blink nor
        // reapplies the colour.
        if (IsBlink)
        {
            return;
        }

        base.Play();
        ChangeColor(BlinkOutLineColor);
    }

    public override void Stop()
    {
        base.Stop();
        ChangeColor(DefaultOutLineColor);
    }

    private void ChangeColor(Color Color)
    {
        switch (Target)
        {
            case TargetType.Outline:
                // Every Outline component on the text object gets the colour.
                foreach (Outline outline in Text.GetComponents<Outline>())
                {
                    outline.effectColor = Color;
                }

                break;
            case TargetType.Text:
                Text.color = Color;
                break;
        }
    }
}
