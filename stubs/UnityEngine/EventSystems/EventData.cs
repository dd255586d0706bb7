// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    // A pointer (tap, drag, scroll) as the player reports it, in screen pixels.
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
    }
}
