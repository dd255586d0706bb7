/*
 * Blinks an Image and swaps its sprite at each faded point, loading the next resource path from
 * TextList.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkManyImage : BlinkManyObject
{
	[SerializeField] private Image BlinkImage;

	protected override void Awake()
	{
		base.Awake();
		if(BlinkImage == null)
		{
			BlinkImage = GetComponent<Image>();
		}
	}

	protected override void UpdateText()
	{
		if(TextList.Count == 0)
		{
			return;
		}
		BlinkImage.sprite = GRResourceCommon.LoadSprite(TextList[0]);
		string Content = TextList[0];
		// Moving the shown entry to the end makes the list cycle, so [a,b,c] becomes [b,c,a].
		TextList.RemoveAt(0);
		TextList.Add(Content);
	}
}
