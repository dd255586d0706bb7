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
        static readonly Touch[] none = new Touch[0];
        static readonly Queue<Touch[]> frames = new Queue<Touch[]>();
        static Touch[] touches => frames.Count > 0 ? frames.Peek() : none;

        // The player hands in the touches of the coming frames, one Feed a frame in turn; each lasts one frame.
        public static void Feed(params Touch[] frameTouches) => frames.Enqueue(frameTouches ?? none);

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        // Button 0 follows the first finger, as on a phone.
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);

        internal static void EndFrame() { if (frames.Count > 0) frames.Dequeue(); }
        internal static void Reset() => frames.Clear();
    }
}
