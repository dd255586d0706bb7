/*
 * Shows the play-time button and its reward badge. The badge is recomputed on Start and then every
 * second from a freshly fetched list. Tapping the button opens the PlayTime popup with the list
 * cached at Start and today's play time divided by 60.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using System;

public class PlayTimePresenter : MonoBehaviour
{
	[SerializeField] CommonButton PlayTimeButton;
	[SerializeField] Image Image_Icon;

	PlayTimeModel Model;
	List<PlayTimeEntity> RewardList;

	void Start()
	{
		Model = gameObject.AddComponent<PlayTimeModel>();

		RewardList = Model.GetTodayPlayTimeList();

		UpdateImageIcon();

		// バインド
		Bind();
	}

	private void Bind()
	{
		//---------------------------------------------------------

		// 1 秒毎に報酬通知バッジの表示を登録
		Observable.Interval( TimeSpan.FromSeconds( 1 ) )
						.Subscribe( _ => UpdateImageIcon() )
						.AddTo( this );


		//---------------------------------------------------------

		PlayTimeButton.Event = () =>
					  {
						  var popup = Instantiate( GRResourceCommon.LoadPrefab( PopupExt.ObtainPath(Popup.PlayTime) ) ).GetComponent<PopupPlayTime>();
						  // The division is integer division, so a TodayPlayTime of 150 is passed
						  // as 2.
						  popup.Init( RewardList, (GD.M.PlayerEntity.Value.TodayPlayTime / 60) );
					  };
	}

	/// <summary>
	/// ボタンの上に報酬通知バッジを付けるかどうかを毎秒判定する
	/// </summary>
	void UpdateImageIcon()
	{
		// The list is fetched again on each tick, so the badge follows the current week value.
		bool showImage = Model.HasPlayTimeReward(Model.GetTodayPlayTimeList(), GD.M.PlayerEntity.Value.TodayPlayTime / 60 );
		Image_Icon.gameObject.SetActive( showImage );
	}
}
