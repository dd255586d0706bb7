/*
 * Receives popup click and cancel callbacks from the Android plugin through the listener interface
 * and re-raises them as C# events. Constructing it creates the plugin bridge, with this object as
 * the listener.
 */
using System;

namespace IgaworksUnityAOS
{
	class LiveOpsPopupEventManager : IgawLiveOpsPopupUnityEventListener
	{
		LiveOpsPopupEventManagerPlugin mLiveOpsPopupEventManagerPlugin;
		public event EventHandler<EventArgs> OnPopupClick = delegate {};
		public event EventHandler<EventArgs> OnCancelPopupBtnClick = delegate {};


		public LiveOpsPopupEventManager()
		{
			mLiveOpsPopupEventManagerPlugin = new LiveOpsPopupEventManagerPlugin (this);
		}

		void IgawLiveOpsPopupUnityEventListener.onPopupClick()
		{
			if (OnPopupClick != null) 
			{
				OnPopupClick (this, EventArgs.Empty);
			}
		}
		void IgawLiveOpsPopupUnityEventListener.onCancelPopupBtnClick()
		{
			if (OnCancelPopupBtnClick != null) 
			{
				OnCancelPopupBtnClick (this, EventArgs.Empty);
			}
		}
	}
}
