// Stand-in for Unity's Object.Instantiate (engine stand-in, see README): a live deep copy of an object tree and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const string GameAssembly = "Assembly-CSharp";

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.attachedObject;
            if (source == null)
            {
                Object copy = (Object)CopyInstance(original, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Lifecycle.Suspend();
            GameObject root = null;
            try
            {
                var pairs = new List<(Component from, Component to)>();
                root = CopyTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation ?? Quaternion.identity; }
                else if (parent != null && worldStays) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            }
            finally { Lifecycle.Resume(root); }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true) { tag = src.tag };
            go.selfActive = src.selfActive;
            map[src] = go;
            go.transform.CopyLayout(src.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.attachedObject = go;
                go.components.Add(copy);
                if (copy is Behaviour b)
                {
                    b.enabledSelf = ((Behaviour)c).enabledSelf;
                    Lifecycle.behaviours.Add(b);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.attachedObject.destroyed) continue;
                GameObject childCopy = CopyTree(child.attachedObject, map, pairs);
                childCopy.transform.parentTransform = go.transform;
                childCopy.sceneData = null;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        // Game scripts: the fields Unity serializes. Stand-in classes keep their state in private fields: all but [NonSerialized].
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == GameAssembly;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    // A backing field marked [field: SerializeField] is skipped here because it is
                    // compiler-generated, while Unity serializes it and so copies it on
                    // Instantiate.
                    if (game && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !UnitySerializable(f.FieldType)
                        || f.IsDefined(typeof(CompilerGeneratedAttribute), false))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            // A game's [Serializable] struct is copied field by field below, so its references into the tree are remapped.
            bool gameStruct = t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly.GetName().Name == GameAssembly;
            if (v is Object || v is string || (t.IsValueType && !gameStruct) || v is Delegate) return v;
            if (v is Array array && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            // A [Serializable] class instance that is reached twice in one clone maps to a single
            // shared copy through map, and a null field stays null. Unity serializes such fields
            // inline, so the clone gets a separate copy for each reference and a new instance in
            // place of null.
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true && depth < 10)
                return CopyInstance(v, map, depth + 1);
            return v;
        }

        static object CopyInstance(object v, Dictionary<object, object> map, int depth)
        {
            Type t = v.GetType();
            object copy = t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            if (copy is Object o && o.instanceId == 0) o.instanceId = Object.NewId();
            map[v] = copy;
            CopyFields(v, copy, map, depth);
            return copy;
        }

        static bool UnitySerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && UnitySerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializableElement(t.GetGenericArguments()[0]);
            return UnitySerializableElement(t);
        }

        static bool UnitySerializableElement(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
            || (!t.IsAbstract && !t.IsInterface && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(t));
    }
}
