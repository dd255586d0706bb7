// Stand-in for the IGAWorks analytics plug-in for Android: sessions and retention events are
// logged, nothing is sent.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }

    /// <summary>The Java-side proxy of the popup listener; it hands the calls on to the listener.</summary>
    public class AJPLiveOpsPopupUnityEventListener : IgawLiveOpsPopupUnityEventListener
    {
        private readonly IgawLiveOpsPopupUnityEventListener listener;

        public AJPLiveOpsPopupUnityEventListener(IgawLiveOpsPopupUnityEventListener listener) { this.listener = listener; }

        public void onPopupClick() { listener.onPopupClick(); }

        public void onCancelPopupBtnClick() { listener.onCancelPopupBtnClick(); }
    }

    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() { Debug.Log("Igaworks: init"); }

        public static class Common
        {
            public static void startSession() { Debug.Log("Igaworks: session start"); }

            public static void endSession() { Debug.Log("Igaworks: session end"); }
        }

        public static class Adbrix
        {
            public static void retention(string name, string param) { Debug.Log("Igaworks: " + name + " " + param); }
        }
    }
}
