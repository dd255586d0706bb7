// Stand-in for Unity's UnityEngine.Component and Behaviour (engine stand-in, see README).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedObject;
        internal bool awoken, started;

        public GameObject gameObject => attachedObject;
        public Transform transform => attachedObject?.transform;
        public string tag { get => attachedObject.tag; set => attachedObject.tag = value; }
        /// <summary>
        /// The tag is compared as plain text, so a tag that is not defined just gives false here,
        /// where Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string t) => attachedObject.tag == t;

        public T GetComponent<T>() => attachedObject.GetComponent<T>();
        public Component GetComponent(Type type) => attachedObject.GetComponent(type);
        public T[] GetComponents<T>() => attachedObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => attachedObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => attachedObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => attachedObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => attachedObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => attachedObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool enableCalled;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                Lifecycle.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledSelf && attachedObject != null && !destroyed && attachedObject.activeInHierarchy;
    }
}
