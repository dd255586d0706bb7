// Stand-in for Unity's UnityEngine.Input and Touch (engine stand-in, see README): fed by the player with Input.Feed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];

        // The player hands in the touches of the coming frame; they last one frame.
        public static void Feed(params Touch[] frameTouches) => touches = frameTouches ?? new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        // Button 0 follows the first finger, as on a phone.
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);

        internal static void EndFrame() => touches = new Touch[0];
        internal static void Reset() => touches = new Touch[0];
    }
}
