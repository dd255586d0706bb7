/*
 * Works like the image blinker, but writes each entry straight into a TextMeshPro label and
 * rotates TextList so the entries repeat in order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BlinkManyTextPro : BlinkManyObject
{
	[SerializeField] private TextMeshProUGUI BlinkText;

	protected override void Awake()
	{
		base.Awake();
		if(BlinkText == null)
		{
			BlinkText = GetComponent<TextMeshProUGUI>();
		}
	}

	protected override void UpdateText()
	{
		if(TextList.Count == 0)
		{
			return;
		}
		BlinkText.text = TextList[0];
		string Content = TextList[0];
		TextList.RemoveAt(0);
		TextList.Add(Content);
	}
}
