// Stand-in for Unity's scene and prefab deserialisation (engine stand-in, see README): builds objects from the JSON object spec shared by the scene and prefab tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // Spec: {"name": "...", "components": ["TypeName", ...], "values": {"TypeName.field": value}, "children": [specs], "active": true,
    //   "refs": {"TypeName.field(.field...)": "path" or ["path", ...] or null (the field stays empty)}, "calls": {"TypeName.event": ["(path:)TypeName.Method", ...]}}
    // A path names an object of what is built: in a prefab relative to its root ("" is the root), in a scene "Root/Child/...".
    public static class ObjectTable
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static GameObject Build(JsonElement spec, Transform parent = null)
        {
            Lifecycle.Suspend();
            GameObject go = null;
            try
            {
                go = BuildTree(spec, parent);
                Transform root = go.transform;
                Link(spec, go, path => path == "" ? root : root.Find(path));
            }
            finally { Lifecycle.Resume(go); }
            return go;
        }

        // A scene's root objects; Awake runs once all of them are built and linked.
        public static GameObject[] BuildScene(JsonElement roots)
        {
            Lifecycle.Suspend();
            var built = new List<GameObject>();
            try
            {
                foreach (JsonElement spec in roots.EnumerateArray()) built.Add(BuildTree(spec, null));
                Func<string, Transform> find = path =>
                {
                    string[] parts = path.Split(new[] { '/' }, 2);
                    Transform root = built.FirstOrDefault(g => g.name == parts[0])?.transform;
                    return root == null || parts.Length == 1 ? root : root.Find(parts[1]);
                };
                int n = 0;
                foreach (JsonElement spec in roots.EnumerateArray()) Link(spec, built[n++], find);
            }
            finally { Lifecycle.Resume(built.ToArray()); }
            return built.ToArray();
        }

        // Children first, so the parent's serialized fields can take the children named after them.
        static GameObject BuildTree(JsonElement spec, Transform parent)
        {
            var go = new GameObject(spec.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
            if (parent != null) go.transform.SetParent(parent, false);
            if (spec.TryGetProperty("active", out JsonElement a) && a.ValueKind == JsonValueKind.False) go.selfActive = false;
            if (spec.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildTree(child, go.transform);
            if (spec.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type t = FindType(c.GetString());
                    if (t == null) Debug.LogError("ObjectTable: unknown component " + c.GetString() + " on " + go.name);
                    else go.AddComponent(t);
                }
            if (spec.TryGetProperty("values", out JsonElement values)) SetValues(go, values);
            return go;
        }

        // The component of that type (by name, else the first one of that type or a subtype).
        static Component ComponentOf(GameObject go, string typeName)
        {
            Type type = null;
            return go.components.FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName)
                ?? go.components.FirstOrDefault(c => (type ??= FindType(typeName)) != null && type.IsInstanceOfType(c));
        }

        // References and stored event calls, once the whole tree exists (the children's specs in child order).
        static void Link(JsonElement spec, GameObject go, Func<string, Transform> find)
        {
            int specChildren = spec.TryGetProperty("children", out JsonElement children) ? children.GetArrayLength() : 0;
            if (spec.TryGetProperty("refs", out JsonElement refs))
                foreach (JsonProperty r in refs.EnumerateObject())
                {
                    string[] chain = r.Name.Split('.');
                    Component c = ComponentOf(go, chain[0]);
                    if (c == null || !SetRef(c, chain, 1, r.Value, find, go, specChildren)) Debug.LogError("ObjectTable: cannot link " + r.Name + " on " + go.name);
                }
            if (spec.TryGetProperty("calls", out JsonElement calls))
                foreach (JsonProperty e in calls.EnumerateObject())
                {
                    int dot = e.Name.LastIndexOf('.');
                    Component c = dot < 0 ? null : ComponentOf(go, e.Name.Substring(0, dot));
                    var ev = c == null ? null : GetMember(c, e.Name.Substring(dot + 1)) as Events.UnityEventBase;
                    foreach (JsonElement call in e.Value.EnumerateArray())
                    {
                        string text = call.GetString();
                        int colon = text.LastIndexOf(':'), mdot = text.LastIndexOf('.');
                        Transform at = colon < 0 ? go.transform : find(text.Substring(0, colon));
                        Component target = at == null || mdot <= colon ? null : ComponentOf(at.gameObject, text.Substring(colon + 1, mdot - colon - 1));
                        if (ev == null || !ev.AddPersistentCall(target, text.Substring(mdot + 1)))
                            Debug.LogError("ObjectTable: cannot add " + text + " to " + e.Name + " on " + go.name);
                    }
                }
            for (int i = 0; i < specChildren; i++) Link(children[i], go.transform.GetChild(i).gameObject, find);
        }

        static object GetMember(object holder, string member)
        {
            for (Type t = holder.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(holder);
                PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanRead) return p.GetValue(holder);
            }
            return null;
        }

        static bool SetRef(object holder, string[] chain, int i, JsonElement value, Func<string, Transform> find, GameObject go, int specChildren)
        {
            FieldInfo f = null;
            for (Type t = holder.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(chain[i], Members | BindingFlags.DeclaredOnly);
            if (f == null) return false;
            if (i < chain.Length - 1)
            {
                object inner = f.GetValue(holder) ?? Activator.CreateInstance(f.FieldType, true);
                if (!SetRef(inner, chain, i + 1, value, find, go, specChildren)) return false;
                f.SetValue(holder, inner);
                return true;
            }
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            Func<JsonElement, object> target = p =>
            {
                Transform t = p.ValueKind == JsonValueKind.Null ? null : find(p.GetString());
                return t == null ? null : type == typeof(GameObject) ? t.gameObject : typeof(Transform).IsAssignableFrom(type) ? t : (object)t.GetComponent(type);
            };
            object old = f.GetValue(holder);
            if (value.ValueKind != JsonValueKind.Array) f.SetValue(holder, target(value));
            else
            {
                object[] items = value.EnumerateArray().Select(target).ToArray();
                var list = (System.Collections.IList)(f.FieldType.IsArray ? Array.CreateInstance(type, items.Length) : Activator.CreateInstance(f.FieldType));
                for (int n = 0; n < items.Length; n++) if (f.FieldType.IsArray) list[n] = items[n]; else list.Add(items[n]);
                f.SetValue(holder, list);
            }
            // The child that was made for the empty field (not one of the spec's children) gives way to the linked object.
            GameObject made = old as GameObject ?? (old as Component)?.gameObject;
            if (made != null && made.name == f.Name && made.transform.parentTransform == go.transform
                && go.transform.children.IndexOf(made.transform) >= specChildren) Lifecycle.DestroyNow(made);
            return true;
        }

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type cached)) return cached;
                Type found = null;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                    found = all.FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Object).IsAssignableFrom(t));
                    if (found != null) break;
                }
                if (found != null) types[name] = found;
                return found;
            }
        }

        // "TypeName.member": value, on the object's component of that type (or on the asset itself).
        internal static void SetValues(Object target, JsonElement values)
        {
            foreach (JsonProperty p in values.EnumerateObject())
            {
                int dot = p.Name.LastIndexOf('.');
                string typeName = dot < 0 ? "" : p.Name.Substring(0, dot), member = p.Name.Substring(dot + 1);
                object holder = target;
                if (target is GameObject go)
                    holder = typeName == "GameObject" ? go : ComponentOf(go, typeName);
                if (holder == null || !SetMember(holder, member, p.Value))
                    Debug.LogError("ObjectTable: cannot set " + p.Name + " on " + target.name);
            }
        }

        static bool SetMember(object holder, string member, JsonElement value)
        {
            for (Type t = holder.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(holder, Convert(value, f.FieldType)); return true; }
                PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(holder, Convert(value, p.PropertyType)); return true; }
            }
            return false;
        }

        static object Convert(JsonElement v, Type type)
        {
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(string[])) return v.EnumerateArray().Select(e => e.GetString()).ToArray();
            if (type == typeof(bool)) return v.GetBoolean();
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type); // an asset (clip, sprite...) by its path
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                float[] c = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                return type == typeof(Vector2) ? new Vector2(c[0], c[1]) : (object)new Vector3(c[0], c[1], c.Length > 2 ? c[2] : 0f);
            }
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) return v.ValueKind == JsonValueKind.Null ? null : Convert(v, under);
            return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
        }
    }
}
