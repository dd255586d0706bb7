// Stand-in for Unity's UnityEngine.Resources and ResourceRequest (engine stand-in, see README): prefabs from the game's prefab table, blank placeholders for other assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static Dictionary<string, JsonElement> table;
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // The prefab table: resource "Prefabs.json" of a loaded assembly (Assembly-CSharp), path -> object spec.
        static Dictionary<string, JsonElement> Table
        {
            get
            {
                if (table != null) return table;
                var found = new Dictionary<string, JsonElement>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic) continue;
                    string res = a.GetManifestResourceNames().FirstOrDefault(n => n == "Prefabs.json" || n.EndsWith(".Prefabs.json"));
                    if (res == null) continue;
                    using Stream s = a.GetManifestResourceStream(res);
                    using JsonDocument doc = JsonDocument.Parse(s, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject()) found[p.Name] = p.Value.Clone();
                    table = found;
                }
                return found;
            }
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            if (type == typeof(Object)) type = typeof(GameObject);
            if (loaded.TryGetValue((path, type), out Object cached) && cached != null) return cached;
            Table.TryGetValue(path, out JsonElement spec);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(GameObject))
            {
                GameObject.assetBuildDepth++;
                // With no spec at the path this still gives a new empty GameObject named after the
                // path's last part, where Unity returns null when nothing is at the path.
                try { asset = spec.ValueKind == JsonValueKind.Object ? ObjectTable.Build(spec) : new GameObject(name); }
                finally { GameObject.assetBuildDepth--; }
                if (spec.ValueKind != JsonValueKind.Object || !spec.TryGetProperty("name", out _)) asset.name = name;
            }
            else
            {
                // Likewise any other type gets a blank placeholder rather than null, unless it is
                // abstract or lacks a parameterless constructor.
                asset = Placeholder(type, name);
                if (asset != null && spec.ValueKind == JsonValueKind.Object && spec.TryGetProperty("values", out JsonElement values))
                    ObjectTable.SetValues(asset, values);
            }
            if (asset != null) loaded[(path, type)] = asset;
            return asset;
        }

        // The request finishes on the next frame, as an asynchronous load would.
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            EngineLoop.Post(() => { request.asset = Load(path, type); request.Complete(); });
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Every cached asset is dropped, used or not, so later loads build new objects, while
            // Unity unloads only assets nothing references.
            loaded.Clear();
            var op = new AsyncOperation();
            EngineLoop.Post(op.Complete);
            return op;
        }

        // A blank asset of the type that carries the name (sprites and textures 100x100, as a new RectTransform).
        internal static Object Placeholder(Type type, string name)
        {
            Object asset;
            if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(100, 100);
            else if (type == typeof(TextAsset)) asset = new TextAsset("");
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static void Reset()
        {
            loaded.Clear();
            table = null;
        }
    }
}
