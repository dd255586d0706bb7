/*
 * Base for blinkers that cycle through a list of strings. Assigning TextList blinks for two or
 * more entries, shows one entry steadily, and hides on an empty list. Awake starts the group
 * transparent and hooks UpdateText to BlinkEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BlinkManyObject : BlinkCanvasGroup
{
	private List<string> _TextList = new List<string>();

	public List<string> TextList
	{
		get
		{
			return _TextList;
		}
		set
		{
			_TextList = value;
			if (TextList.Count > 1)
			{
				CanvasGroup.alpha = 1;
				Play();
			}
			else if(TextList.Count == 1)
			{
				Stop();
				CanvasGroup.alpha = 1f;
			}
			else
			{
				Hide();
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		CanvasGroup.alpha = 0f;
		BlinkEvent = UpdateText;
	}

	protected abstract void UpdateText();

	public override void Stop()
	{
		base.Stop();
		// Stop also advances the display, so a one-entry list shows its only item.
		UpdateText();
	}
}
