/*
 * Shows a text coloured by whether it differs from a baseline. Init sets the baseline text in
 * DefaultColor, and setting AfterText shows the new value in AfterColor unless it equals the
 * baseline.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextChangeColor : MonoBehaviour
{
    [SerializeField] private Color DefaultColor;
    [SerializeField] private Color AfterColor;
    private string DefaultText;
    private string _AfterText;
    public Text Text { get; set; }

    public string AfterText
    {
        get => _AfterText;
        set
        {
            _AfterText = value;
            Text.text = value;
            // After Init("10"), setting "12" shows AfterColor and setting "10" shows DefaultColor
            // again.
            if (value == DefaultText)
            {
                Text.color = DefaultColor;
                return;
            }

            Text.color = AfterColor;
        }
    }

    private void Awake()
    {
        // Awake must run before Init or AfterText, since both write through Text.
        Text = GetComponent<Text>();
    }

    public void Init(string DefaultText)
    {
        this.DefaultText = DefaultText;
        Text.text = DefaultText;
        Text.color = DefaultColor;
    }
}
