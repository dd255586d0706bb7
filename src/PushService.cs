using System;
using Firebase.Messaging;

public class PushService
{
	public PushService()
	{
		UniLocalNotification.Initialize();
	}

	/// <summary>
	/// Writes go straight to the player entity; nothing here saves it.
	/// </summary>
	public bool EnableNoti {
		get {
			return GD.M.PlayerEntity.Value.EnableNoti;
		}
		set {
			GD.M.PlayerEntity.Value.EnableNoti = value;
		}
	}

	public bool EnableAPFullNoti {
		get {
			return GD.M.PlayerEntity.Value.EnableAPFullNoti;
		}
		set {
			GD.M.PlayerEntity.Value.EnableAPFullNoti = value;
		}
	}

	public void SetSubscribeAll(bool IsSubscribe)
	{
		SetSubscribe (IsSubscribe);
		EnableNoti = IsSubscribe;
		EnableAPFullNoti = IsSubscribe;
	}

	/// <summary>
	/// Google Firebaseに購読のオンオフを伝える
	/// </summary>
	public void SetSubscribe(bool IsSubscribe)
	{
		PermitPush ();

		// Each call adds another handler to these Firebase events, and none is removed here.
		FirebaseMessaging.TokenReceived +=
			(object sender, TokenReceivedEventArgs token) => {
				//This callback fires after FirebaseMessaging.TokenRegistrationOnInitEnabled
				// has been set to true since the device does not have a registration token.
				// This callback may also fire anytime afterwards the token changes
				// due to the periodic game or underlying token changes.
		};

		FirebaseMessaging.MessageReceived += (object sender, MessageReceivedEventArgs e) => {
			//アプリ起動中の場合はここでPush通知を受けることができる
		};

		if (IsSubscribe) {
			FirebaseMessaging.Subscribe ("common");
		} else {
			FirebaseMessaging.Unsubscribe ("common");
		}
	}

	void PermitPush()
	{
	}

	public void SetLocalPush()
	{
		if (EnableNoti) {
			foreach(var push in GD.M.PushList){
				UniLocalNotification.Register(push.Time, push.Desc, push.Title);
			}
		}

		if (EnableAPFullNoti) {
			// Registered only when the max-stamina time exceeds interval × not-send-count. For
			// example, interval 300 and count 2 skip any value up to 600.
			int now = SVC.CStatus.GetMaxStaminaTimeUtil ();

			int INTERVAL_TIME = (int)GM.I.GetParam("take_stamina_interval");
			int NOT_SEND_COUNT = (int)GM.I.GetParam("stamina_noti_not_send_count");

			int adjusted_time = INTERVAL_TIME * NOT_SEND_COUNT;
			if(adjusted_time < now){
				UniLocalNotification.Register (now, GM.I.GetWord("stamina_noti_desc"), GM.I.GetWord("stamina_noti_title"));
			}
		}
	}

	public void DeleteLocalPush()
	{
		UniLocalNotification.CancelAll ();
		UniLocalNotification.CleanIconBadge ();
	}

    public bool ShouldShowPushPermission()
    {
		if (GD.M.PlayerEntity.Value.IsPushOnAppealed) {
			return false;
		}
		if (SVC.Tutorial.IsFinishTutorial () == false) {
			return false;
		}

		// The flag is set before returning true, so this returns true at most once. It is set only
		// after the tutorial is finished.
		GD.M.PlayerEntity.Value.IsPushOnAppealed = true;

		return true;
    }
}
