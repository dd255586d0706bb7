// Stand-in for Unity's scene and prefab deserialisation (engine stand-in, see README): builds objects from the JSON object spec shared by the scene and prefab tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // Spec: {"name": "...", "components": ["TypeName", ...], "values": {"TypeName.field": value}, "children": [specs], "active": true}
    public static class ObjectTable
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static GameObject Build(JsonElement spec, Transform parent = null)
        {
            Lifecycle.Suspend();
            GameObject go = null;
            try { go = BuildTree(spec, parent); }
            finally { Lifecycle.Resume(go); }
            return go;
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
                    holder = go.components.FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName)
                        ?? (typeName == "GameObject" ? (object)go : null);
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
            if (type == typeof(bool)) return v.GetBoolean();
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) return v.ValueKind == JsonValueKind.Null ? null : Convert(v, under);
            return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
        }
    }
}
