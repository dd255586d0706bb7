/*
 * Makes the home reward box tappable. Init binds a click handler for one reward and replaces any
 * earlier binding. A tap plays the touch animation and opens a video-ad appeal popup. Confirming
 * it sets IsOpen, which blocks later taps, and requests a reward video for AdZone.VideoHome. The
 * first callback uses up one remaining view and grants the reward; the second plays the vanish
 * animation and then deactivates the box.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ItemBox : MonoBehaviour
{
	[SerializeField] private Button				ItemButton;

	/// <summary>
	/// Becomes true once the ad is confirmed, and from then on taps are ignored.
	/// </summary>
	private bool					IsOpen;
	private PopupVideoAd			PopupAppealVideo;
	private System.IDisposable		ClickEventDisposer;

	public void Init(CommonRewardEntity Info)
	{
		if (null != ClickEventDisposer)
			ClickEventDisposer.Dispose();

		ClickEventDisposer = ItemButton.OnClickAsObservable()
									.Subscribe( _ =>
												{
													if ( IsOpen )
														return;

													GetComponent<BaseAnimator>().Play( "LuckyBeast_Touch" );

													// ポップアップ表示
													PopupAppealVideo = Instantiate( GRResourceCommon.LoadPrefab( PopupExt.ObtainPath( Popup.HomeLuckyBeast ) ) )
															.GetComponent<PopupVideoAd>();

													PopupAppealVideo.VideoDescription.text = GM.I.GetWord( "popup_home_video_description" );

													PopupAppealVideo.OkEvent = () =>
															{
																IsOpen = true;
																PopupAppealVideo.Hide();
																SVC.Ad.ShowRewardVideoAd( AdZone.VideoHome,
																		() =>
                                                                        {
                                                                            // 消費
                                                                            var playerVideoEntity = SVC.Entity.GetPlayerVideoEntity(AdZone.VideoHome);
                                                                            // This count is the remaining-view count that
                                                                            // HomeModel.CanShowVideoRewad checks before showing
                                                                            // the box.
                                                                            playerVideoEntity.Count--;

                                                                            OnReceiveReward(Info);
                                                                            SVC.Ana.SendHomeVideoAdLogEvent();
                                                                        },() => {
                                                                            GetComponent<BaseAnimator>().Play( "LuckyBeast_Vanish", () =>
                                                                            {
                                                                                gameObject.SetActive(false);
                                                                            } );
                                                                        });
															};
												} )
									.AddTo( this );
	}

	/// <summary>
	/// リーイニング報酬を獲得した
	/// </summary>
	private void OnReceiveReward( CommonRewardEntity Info )
	{
		// 報酬獲得
		SVC.Reward.Earn( Info, true, PresentOrigin.VideoAd );

		// 次の報酬取得タイミングを設定
		SVC.Ad.SetNextHomeRewardTriggerDisplayTime();

		// Player data is saved after the reward is granted and the next display time is set.
		GD.M.SavePlayerData();

		// やくそく
		if ( null != PopupAppealVideo )
		{
			// The reference is cleared only when the hide finishes.
			PopupAppealVideo.Hide( () => { PopupAppealVideo = null; } );
		}

		// 獲得ポップアップ
		var popup = Instantiate( GRResourceCommon.LoadPrefab( PopupExt.ObtainPath(Popup.Home) ) ).GetComponent<PopupHome>();
		popup.Init( Info );
	}
}
