// Stand-in for the asset loading inside Unity's AssetBundle: makes the object that one asset entry of the stand-in's bundle format describes (engine stand-in, see README).
using System;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetFactory
    {
        // A GameObject comes from the prefab table under its name (a Resources path), else it is an empty asset;
        // TextAsset carries "text"; the manifest bundle's AssetBundleManifest reads the bundle's "manifest" table; the rest are named placeholders.
        public static Object Create(string key, JsonElement spec, JsonElement manifest)
        {
            string typeName = spec.ValueKind == JsonValueKind.Object && spec.TryGetProperty("type", out var t) ? t.GetString() : "GameObject";
            string name = ShortName(key);
            Object asset;
            switch (typeName)
            {
                case "GameObject": return Resources.Load<GameObject>(key);
                case "AssetBundleManifest": asset = new AssetBundleManifest(manifest); break;
                case "TextAsset": asset = new TextAsset(spec.TryGetProperty("text", out var text) ? text.GetString() : ""); break;
                default:
                    var type = ObjectTable.FindType(typeName);
                    if (type == null) { Debug.LogError("AssetBundle stand-in: unknown asset type " + typeName); return null; }
                    asset = Resources.Placeholder(type, name);
                    break;
            }
            if (asset != null) asset.name = name;
            return asset;
        }

        // "Prefabs/UI/Foo.prefab" -> "Foo": Unity finds an asset by its path or by this short name.
        public static string ShortName(string key)
        {
            var name = key.Substring(key.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : name;
        }
    }
}
