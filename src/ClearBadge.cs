/*
 * Shows one of three result badges under this object. Case 0 enables the Clear image and 1 the
 * First image; 2 enables the Lost image and writes the score into its text, and other values
 * change nothing. Badges are only switched on here, never off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearBadge : BaseAnimator
{
	Image Clear;
	Image First;
	Image Lost;
	Text Text_Lost;

	protected override void Awake()
	{
		base.Awake();
		// Children named Clear, First and Lost, plus Text_Lost under Lost, must exist for these
		// lookups to succeed.
		Clear = transform.Find("Clear").GetComponent<Image>();
		First = transform.Find("First").GetComponent<Image>();
		Lost = transform.Find("Lost").GetComponent<Image>();
		Text_Lost = Lost.transform.Find("Text_Lost").GetComponent<Text>();
	}

	public void switchBadge(int i, int score)
	{
		switch (i) { 
			case 0:
				Clear.gameObject.SetActive(true);
				break;
			case 1:
				First.gameObject.SetActive(true);
				break;
			case 2:
				Lost.gameObject.SetActive(true);
				Text_Lost.text = score.ToString();
				break;
		}

	}
}
