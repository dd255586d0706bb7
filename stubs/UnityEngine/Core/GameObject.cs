// Stand-in for Unity's UnityEngine.GameObject (engine stand-in, see README): components, activation, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        [ThreadStatic] internal static int assetBuildDepth;

        internal readonly List<Component> components = new List<Component>();
        internal bool live, dying;
        internal bool selfActive = true;
        internal SceneData sceneData;
        Transform ownTransform;

        public GameObject(string name) : this(name, assetBuildDepth == 0) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            // Every object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform, so a lookup for RectTransform finds one on every object.
            ownTransform = new RectTransform();
            ownTransform.attachedObject = this;
            this.components.Add(ownTransform);
            if (live)
            {
                liveObjects.Add(this);
                sceneData = SceneManager.SceneForNewObject;
            }
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, where Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => selfActive;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.attachedObject.selfActive) return false;
                return true;
            }
        }
        public Scene scene => new Scene(ownTransform.root.gameObject.sceneData);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (was != now) Lifecycle.ActiveChanged(this, now);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ownTransform;
            return Lifecycle.Add(this, type, true);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        Component GetComponentInChildren(Type type, bool includeInactive) => ComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        Component GetComponentInParent(Type type)
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                if (!t.attachedObject.activeInHierarchy) continue;
                Component c = t.attachedObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        internal IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform child in ownTransform.children.ToArray())
                foreach (Component c in child.attachedObject.ComponentsInChildren(type, includeInactive)) yield return c;
        }

        // Calls the method on every MonoBehaviour of this object and its children (active ones).
        public void BroadcastMessage(string methodName, object parameter)
        {
            bool found = false;
            foreach (Component c in ComponentsInChildren(typeof(MonoBehaviour), false).ToArray())
                found |= Lifecycle.SendMessage((MonoBehaviour)c, methodName, parameter);
            if (!found) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- static finds ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string trimmed = name.TrimStart('/');
            string[] parts = trimmed.Split('/');
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentTransform;
                    ok = t != null && t.attachedObject.name == parts[i];
                }
                if (ok && (!name.StartsWith("/") || t.parentTransform == null)) return go;
            }
            return null;
        }
    }
}
