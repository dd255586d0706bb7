/*
 * Shows a numerator over a denominator with an optional title. The numerator text stays bound to a
 * ReactiveProperty and blinks while it exceeds the denominator.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class TextFraction : MonoBehaviour
{
	[SerializeField]
	private Text Text_Numerator;

	[SerializeField]
	private Text Text_Denominator;

	[SerializeField]
	private Text Text_Title;

	public void Init(int Numerator, int Denominator, string Title = "")
	{
		Text_Denominator.text = Denominator.ToString();
		Text_Numerator.text   = Numerator.ToString();

		// An empty Title leaves the existing title text untouched.
		if (Title != string.Empty)
		{
			Text_Title.text = Title;
		}

		// Each Init creates a new property and captures Denominator by value. Subscribing emits
		// the current value at once, so blinking starts immediately if Numerator already exceeds
		// Denominator. The numerator Text must carry a TextBlink component.
		this.Numerator = new ReactiveProperty<int>(Numerator);
		this.Numerator
		    .Subscribe(numerator => 
		               {
			               Text_Numerator.text = numerator.ToString();

			               if(numerator > Denominator)
			               {
				               Text_Numerator.GetComponent<TextBlink>().Play();
			               }
			               else
			               {
				               Text_Numerator.GetComponent<TextBlink>().Stop();
			               }

		               })
			.AddTo(this);
	}

	public ReactiveProperty<int> Numerator 
	{ get; set; }
}
