/*
 * Labels the button and opens a URL, both taken from localized word entries.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PresentTwitterButton : CommonButton
{
	private void Start()
	{
	  this.Text.text = GM.I.GetWord( "twitter_button" );
	}
	
  protected override void OnButtonDown()
  {
    Application.OpenURL( GM.I.GetWord( "twitter_url" ) );
  }
}
