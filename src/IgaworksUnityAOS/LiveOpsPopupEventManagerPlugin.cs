/*
 * Creates the Java popup event manager from the current Unity activity and an
 * AJPLiveOpsPopupUnityEventListener built around the C# listener, so Java callbacks reach it.
 */
using UnityEngine;

namespace IgaworksUnityAOS
{
	class LiveOpsPopupEventManagerPlugin
	{
		AndroidJavaObject popupEventMgrAndroidObject;

		public LiveOpsPopupEventManagerPlugin(IgawLiveOpsPopupUnityEventListener listener)
		{

			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			popupEventMgrAndroidObject = new AndroidJavaObject("com.igaworks.unity.plugin.IgawLiveOpsPopupEventManager", currentActivity, new AJPLiveOpsPopupUnityEventListener(listener));
		}
	}
}
