/*
 * On tap, loads and instantiates the common popup prefab and fills it with the localized ball
 * power-up title and description.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BallPowerupButton : CommonButton
{
  protected override void OnButtonDown()
  {
    PopupCommon CommonPopup = Instantiate( GRResourceCommon.LoadPrefab( PopupExt.ObtainPath( Popup.Common ), true ) ).GetComponent<PopupCommon>();
    string Title = GM.I.GetWord( "ball_powerup_title" );
    string Desc = GM.I.GetWord( "ball_powerup_desc" );

    CommonPopup.Init( Title, Desc );
  }
}
