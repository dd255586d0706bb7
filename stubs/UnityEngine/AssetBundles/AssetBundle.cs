// Stand-in for Unity's UnityEngine.AssetBundle: reads the stand-in's bundle format (UTF-8 JSON, see README) (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> Loaded = new List<AssetBundle>();
        readonly Dictionary<string, JsonElement> specs = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        JsonElement manifest;

        AssetBundle() { }

        // Null (with an error logged) for bytes that are not a bundle, or when a bundle of that name is already loaded.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            JsonElement root;
            try { root = JsonDocument.Parse(Encoding.UTF8.GetString(binary)).RootElement; }
            catch (Exception) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
            if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("name", out var name) || name.ValueKind != JsonValueKind.String)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            lock (Loaded)
            {
                Loaded.RemoveAll(b => b == null);
                if (Loaded.Any(b => b.name == name.GetString()))
                {
                    Debug.LogError("The AssetBundle 'Memory' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
                var bundle = new AssetBundle { name = name.GetString() };
                if (root.TryGetProperty("assets", out var list) && list.ValueKind == JsonValueKind.Object)
                    foreach (var asset in list.EnumerateObject()) bundle.specs[asset.Name] = asset.Value.Clone();
                if (root.TryGetProperty("manifest", out var manifest)) bundle.manifest = manifest.Clone();
                Loaded.Add(bundle);
                return bundle;
            }
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        // The same object is returned on each load of a name until the bundle is unloaded with true.
        public Object LoadAsset(string name, Type type)
        {
            string key = Find(name);
            if (key == null) return null;
            if (!assets.TryGetValue(key, out var asset) || asset == null)
            {
                asset = AssetFactory.Create(key, specs[key], manifest);
                if (asset == null) return null;
                assets[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // By the asset's path or its short name, letter case ignored.
        string Find(string name)
        {
            if (name == null) return null;
            if (specs.ContainsKey(name)) return name;
            foreach (var key in specs.Keys)
                if (string.Equals(AssetFactory.ShortName(key), name, StringComparison.OrdinalIgnoreCase)) return key;
            return null;
        }

        // true also destroys the assets loaded from this bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var asset in assets.Values) if (asset != null) DestroyImmediate(asset);
            assets.Clear();
            lock (Loaded) Loaded.Remove(this);
            DestroyImmediate(this);
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            List<AssetBundle> all;
            lock (Loaded) { all = new List<AssetBundle>(Loaded); }
            foreach (var bundle in all) if (bundle != null) bundle.Unload(unloadAllObjects);
        }
    }
}
