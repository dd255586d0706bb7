// Stand-in for Unity's UnityEngine.AssetBundleManifest: the "manifest" table of the stand-in's manifest bundle (engine stand-in, see README).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, (Hash128 hash, string[] dependencies)> bundles = new Dictionary<string, (Hash128, string[])>();

        internal AssetBundleManifest(JsonElement table)
        {
            if (table.ValueKind != JsonValueKind.Object) return;
            foreach (var entry in table.EnumerateObject())
            {
                var hash = entry.Value.TryGetProperty("hash", out var h) ? Hash128.Parse(h.GetString()) : default;
                var deps = entry.Value.TryGetProperty("dependencies", out var d) && d.ValueKind == JsonValueKind.Array
                    ? d.EnumerateArray().Select(x => x.GetString()).ToArray() : new string[0];
                bundles[entry.Name] = (hash, deps);
            }
        }

        public string[] GetAllAssetBundles() => bundles.Keys.ToArray();

        public Hash128 GetAssetBundleHash(string assetBundleName) => bundles.TryGetValue(assetBundleName, out var b) ? b.hash : default;

        // Direct and indirect dependencies, each once, the bundle itself excluded.
        public string[] GetAllDependencies(string assetBundleName)
        {
            var found = new List<string>();
            var stack = new Stack<string>();
            stack.Push(assetBundleName);
            while (stack.Count > 0)
            {
                if (!bundles.TryGetValue(stack.Pop(), out var b)) continue;
                foreach (var dep in b.dependencies)
                    if (dep != assetBundleName && !found.Contains(dep)) { found.Add(dep); stack.Push(dep); }
            }
            return found.ToArray();
        }
    }
}
