/*
 * Tints UI Images, Texts, Outlines and CustomOutlines by multiplying each element's stored base
 * color by one shared color, in edit mode as well as play mode. GetColorComponents gathers every
 * such component under this object and records its current color as the base. After that, changing
 * the serialized color in the inspector reapplies the tint through OnValidate. Because the base
 * colors are kept, applying a tint again replaces the previous one instead of compounding it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

[ExecuteInEditMode()]
public class ColorGroup : MonoBehaviour
{
	[SerializeField][Header("乗算色")] private Color _multipleColor;
	[SerializeField][Space(10)][Header("色が変更される要素一覧")] private List<ImageColor> _images;
	[SerializeField] private List<TextColor> _texts;
	[SerializeField] private List<OutlineColor> _outlines;
	[SerializeField] private List<CustomOutlineColor> _customOutlines;

	/// <summary>
	/// Holds the last value assigned through MultipleColor, while the tint itself is computed from
	/// _multipleColor.
	/// </summary>
	private Color _localMultipleColor;

	public Color MultipleColor
	{
		get
		{
			return _localMultipleColor;
		}
		set
		{
			_localMultipleColor = value;
			OnSetMultipleColor();
		}
	}

	/// <summary>
	/// Runs in the editor when a serialized field changes and pushes the inspector color through
	/// the setter.
	/// </summary>
	void OnValidate()
	{
		MultipleColor = _multipleColor;
	}

	/// <summary>
	/// Reapplies the tint whenever the stored local color differs from the serialized one.
	/// </summary>
	void Update()
	{
		if (_localMultipleColor != _multipleColor)
		{
			MultipleColor = _localMultipleColor;
		}
	}

	public void GetColorComponents()
	{
		_images.Clear();
		_texts.Clear();

		MultipleColor = new Color32(255, 255, 255, 255);
		// Each wrapper snapshots the component's current color as its base, so capture should
		// happen while the elements are untinted. For example, a base of (1,0.5,0.5) tinted by
		// (0.5,0.5,0.5) becomes (0.5,0.25,0.25).
		_images = GetComponentsInChildren<Image>()
			.Select(image => new ImageColor(image))
			.ToList()
			;
		_texts = GetComponentsInChildren<Text>()
			.Select(text => new TextColor(text))
			.ToList()
			;
		_outlines = GetComponentsInChildren<Outline>()
			.Select(outline => new OutlineColor(outline))
			.ToList()
			;
		_customOutlines = GetComponentsInChildren<CustomOutline>()
			.Select(outline => new CustomOutlineColor(outline))
			.ToList()
			;
	}

	/// <summary>
	/// Applies the serialized color to every wrapper in all four lists, each multiplying base by
	/// tint componentwise with alpha included.
	/// </summary>
	private void OnSetMultipleColor()
	{
		foreach(ImageColor Color in _images)
		{
			Color.SetMultipleColor(_multipleColor);
		}
		foreach (TextColor Color in _texts)
		{
			Color.SetMultipleColor(_multipleColor);
		}
		foreach (OutlineColor Color in _outlines)
		{
			Color.SetMultipleColor(_multipleColor);
		}
		foreach (CustomOutlineColor Color in _customOutlines)
		{
			Color.SetMultipleColor(_multipleColor);
		}
	}

	[Serializable]
	public class ImageColor
	{
		[SerializeField] private Image _image;
		[SerializeField] private Color _baseColor;

		public ImageColor(Image image)
		{
			_image = image;
			_baseColor = image.color;
		}

		public void SetMultipleColor(Color multipleColor)
		{
			// If the referenced image is missing, it is skipped instead of written.
			if (_image != null)
			{
				_image.color = _baseColor * multipleColor;
			}
		}
	}

	[Serializable]
	public class TextColor
	{
		[SerializeField] private Text _text;
		[SerializeField] private Color _baseColor;

		public TextColor(Text text)
		{
			_text = text;
			_baseColor = text.color;
		}

		public void SetMultipleColor(Color multipleColor)
		{
			_text.color = _baseColor * multipleColor;
		}
	}

	[Serializable]
	public class OutlineColor
	{
		[SerializeField] private Outline _outline;
		[SerializeField] private Color _baseColor;

		public OutlineColor(Outline outline)
		{
			_outline = outline;
			_baseColor = outline.effectColor;
		}

		public void SetMultipleColor(Color multipleColor)
		{
			_outline.effectColor = _baseColor * multipleColor;
		}
	}

	[Serializable]
	public class CustomOutlineColor
	{
		[SerializeField] private CustomOutline _outline;
		[SerializeField] private Color _baseColor;

		public CustomOutlineColor(CustomOutline outline)
		{
			_outline = outline;
			_baseColor = outline.m_EffectColor;
		}

		public void SetMultipleColor(Color multipleColor)
		{
			_outline.m_EffectColor = _baseColor * multipleColor;
		}
	}
}
