// Stand-in for Unity's UnityEngine.EventSystems.EventSystem and UIBehaviour (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    // Base of the UI components: the lifecycle messages as overridable methods.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    // The input hub. current is null while every event system is disabled (the scripts disable theirs to block input).
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The most recently enabled event system that is still enabled.
        public static EventSystem current => systems.Count > 0 ? systems[systems.Count - 1] : null;

        protected override void OnEnable() { systems.Remove(this); systems.Add(this); }
        protected override void OnDisable() => systems.Remove(this);
    }
}
