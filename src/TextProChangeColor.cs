/*
 * Switches a TextMeshPro label between a default look (text, color and material) and an alternate
 * color and material. Setting AfterText writes the text, then applies the default look when the
 * text equals DefaultText and the alternate one otherwise.
 */
using TMPro;
using UniRx;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextProChangeColor : MonoBehaviour
{
	[SerializeField]
	private Color DefaultColor;

	[SerializeField]
	private Color AfterColor;

	[SerializeField]
	private Material DefaultMaterial;

	[SerializeField]
	private Material AfterMaterial;

	private string DefaultText;

	public TextMeshProUGUI Text { get; set; }
	
	public string AfterText     
	{
		get
		{
			return _AfterText;
		}

		set
		{
			_AfterText = value;

			Text.text = value;

			if (IsDefaultText(value))
			{
				// Re-applies the whole default look, including DefaultText itself.
				Init(value);
			}
			else
			{
				UpdateAfterColor();
			}
		}
	}

	private string _AfterText;

	private void Awake()
	{
		Text = GetComponent<TextMeshProUGUI>();
	}

	public void Init(string DefaultText, Color DefaultColor, Material DefaultMaterial)
	{
		this.DefaultColor    = DefaultColor;
		this.DefaultMaterial = DefaultMaterial;

		Init(DefaultText);
	}

	public void Init(string DefaultText, Material DefaultMaterial)
	{
		this.DefaultMaterial = DefaultMaterial;

		Init(DefaultText);
	}

	public void Init(string DefaultText, Color DefaultColor)
	{
		this.DefaultColor = DefaultColor;

		Init(DefaultText);
	}

	public void Init(string DefaultText)
	{
		this.DefaultText = DefaultText;

		// Text is assigned in Awake; before that, only DefaultText is stored and nothing is drawn.
		if(Text)
		{
			UpdateDefault();
		}
	}

	public void UpdateDefault()
	{
		this.Text.text          = DefaultText;
		this.Text.color         = DefaultColor;
		this.Text.fontMaterial = DefaultMaterial;
	}

	public void UpdateAfterColor()
	{
		this.Text.color         = AfterColor;
		this.Text.fontMaterial = AfterMaterial;

	}

	public bool IsDefaultText(string Text)
	{
		return Text == DefaultText;
	}

	public void NoChangeAfterColor()
	{
		// Copies the current defaults, so later Init calls that change them do not carry over to
		// the alternate look.
		AfterColor    = DefaultColor;
		AfterMaterial = DefaultMaterial;
	}

}
