// Stand-in for the Unity engine's script lifecycle (engine stand-in, see README): AddComponent, Awake/OnEnable/OnDisable/OnDestroy by reflection, serialized field filling, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxFillDepth = 3;
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static int suspended;
        static readonly List<GameObject> pendingActivation = new List<GameObject>();

        // ---- message lookup ----
        internal static MethodInfo FindMessage(Type type, string name, Type[] args)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                    found = t.GetMethod(name, Declared, null, args, null);
                methodCache[(type, name)] = found;
                return found;
            }
        }

        internal static object Call(Component target, string message, params object[] args) => CallOn(target, message, args);

        internal static object CallOn(object target, string message, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), message, args.Select(a => a.GetType()).ToArray());
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            return null;
        }

        internal static bool SendMessage(MonoBehaviour target, string methodName, object value)
        {
            Type[] args = value == null ? Type.EmptyTypes : new[] { value.GetType() };
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, Declared, null, args, null) ?? t.GetMethod(methodName, Declared, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
                return true;
            }
            return false;
        }

        // ---- suspension: while a scene or a copy is being built, Awake/OnEnable wait until it is complete ----
        internal static void Suspend() => suspended++;
        // built: the roots of what was built, in order; they are activated before anything else waiting.
        internal static void Resume(params GameObject[] built)
        {
            built = built.Where(g => g != null).ToArray();
            if (--suspended > 0)
            {
                foreach (GameObject first in built)
                {
                    pendingActivation.RemoveAll(g => g.transform.IsChildOf(first.transform));
                    pendingActivation.Add(first);
                }
                return;
            }
            foreach (GameObject first in built) SyncTree(first);
            while (pendingActivation.Count > 0)
            {
                GameObject[] batch = pendingActivation.ToArray();
                pendingActivation.Clear();
                foreach (GameObject go in batch) SyncTree(go);
            }
        }

        // ---- AddComponent ----
        internal static Component Add(GameObject go, Type type, bool fill)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type.FullName); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null && !req.IsAbstract) go.AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attachedObject = go;
            go.components.Add(c);
            if (go.live && c is Behaviour b) behaviours.Add(b);
            // Unity's AddComponent leaves a new script's null object references as they are; with
            // fill set, this stub fills them as FillFields describes, which can create child
            // objects and placeholder assets.
            if (fill) FillFields(c, go, 0, new HashSet<Type> { type });
            if (go.live) Sync(c);
            return c;
        }

        // Serialized fields of a Component/GameObject type that are null (and not [HideInInspector]) get a child object named after the field;
        // null strings, arrays, lists and serializable classes become empty values, as Unity's deserialisation leaves them.
        internal static void FillFields(object target, GameObject owner, int depth, HashSet<Type> chain)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) && f.IsDefined(typeof(HideInInspector), false)) continue; // the inspector cannot set it: it stays null
                object value = null;
                if (ft == typeof(string)) value = "";
                else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    if (owner == null) continue;
                    GameObject child = owner.transform.Find(f.Name)?.attachedObject;
                    Component existing = child != null && ft != typeof(GameObject) ? child.GetComponent(ft) : null;
                    if (existing != null) value = existing;
                    else if (child != null && ft == typeof(GameObject)) value = child;
                    else if (child != null && typeof(Transform).IsAssignableFrom(ft)) value = child.transform;
                    else
                    {
                        if (depth >= MaxFillDepth || chain.Contains(ft) || (ft != typeof(GameObject) && ft.IsAbstract)) continue;
                        if (child == null)
                        {
                            child = new GameObject(f.Name, owner.live);
                            child.transform.SetParent(owner.transform, false);
                        }
                        if (ft == typeof(GameObject)) value = child;
                        else if (typeof(Transform).IsAssignableFrom(ft)) value = child.transform;
                        else
                        {
                            chain.Add(ft);
                            value = AddFilled(child, ft, depth + 1, chain);
                            chain.Remove(ft);
                        }
                    }
                }
                else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && f.DeclaringType.Assembly.GetName().Name == "Assembly-CSharp"
                    && depth < MaxFillDepth && !chain.Contains(ft))
                    value = Resources.Placeholder(ft, f.Name);
                else if (IsSerializableClass(ft) && depth < MaxFillDepth && !chain.Contains(ft))
                {
                    value = Activator.CreateInstance(ft, true);
                    chain.Add(ft);
                    FillFields(value, owner, depth + 1, chain);
                    chain.Remove(ft);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        static Component AddFilled(GameObject go, Type type, int depth, HashSet<Type> chain)
        {
            Component c = Add(go, type, false);
            if (c != null) FillFields(c, go, depth, chain);
            return c;
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            && t.Namespace?.StartsWith("System") != true;

        // Fields that Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized].
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                        yield return f;
        }

        // ---- activation state ----
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!go.live) return;
            if (suspended > 0 && nowActive) { pendingActivation.Add(go); return; }
            SyncTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.attachedObject == null || !b.attachedObject.live) return;
            if (suspended > 0 && b.enabledSelf) { pendingActivation.Add(b.attachedObject); return; }
            Sync(b);
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.attachedObject);
        }

        // Brings one component's messages in line with its state: Awake once when first active, OnEnable/OnDisable on changes.
        internal static void Sync(Component c)
        {
            GameObject go = c.attachedObject;
            if (c.destroyed || go == null || !go.live) return;
            bool active = !go.dying && go.activeInHierarchy;
            if (active && suspended > 0) { pendingActivation.Add(go); return; }
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed || go.destroyed) return;
                active = !go.dying && go.activeInHierarchy;
            }
            if (!(c is Behaviour b)) return;
            bool enable = active && b.enabledSelf;
            if (enable && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!enable && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable");
            }
            if (!active && b is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the Transform of " + obj.name + " is not permitted; destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree) g.dying = true;
            foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Sync(c);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c.awoken && !c.destroyed) { c.awoken = false; Call(c, "OnDestroy"); }
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                GameObject.liveObjects.Remove(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
            if (c.awoken) { c.awoken = false; Call(c, "OnDestroy"); }
            c.attachedObject?.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (c is Behaviour b) behaviours.Remove(b);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.children) Collect(t.attachedObject, into);
        }
    }
}
