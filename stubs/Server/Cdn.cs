// Stand-in for the game's CDN (server stand-in, see README): master data and the cross-promotion file packed as GRParseManager unpacks them, asset bundles encrypted as HogeUtil decrypts them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStub
{
    static class Cdn
    {
        const string ManifestName = "Map";

        public static Response Handle(Request req)
        {
            string p = req.Path;
            string[] masters = { "version", "game", "area", "event_area" };
            foreach (var name in masters)
                if (p == "/prd/" + name + ".json.encrypted.zip") return Response.Bytes(Pack(name + ".json", File.ReadAllText(Path.Combine(GameServer.FilesDir, "master", name + ".json"))), "application/zip");
            if (p == "/gear_bridge/prd/gear_bridge_cs.json.encrypted.zip")
                return Response.Bytes(Pack("gear_bridge_cs.json", File.ReadAllText(Path.Combine(GameServer.FilesDir, "gear_bridge.json"))), "application/zip");

            // /prd/resources/<resource version>/Android/<bundle>
            var parts = p.Split('/');
            if (parts.Length == 6 && parts[1] == "prd" && parts[2] == "resources" && parts[4] == "Android" && ReleasedResourceVersions().Contains(parts[3]))
            {
                var bundle = BuildBundle(parts[5]);
                if (bundle != null) return Response.Bytes(Hoge(bundle));
            }
            return Response.NotFound();
        }

        /// <summary>A zip with one entry: the text with every char XORed with 49, as GRParseManager.GetUnzipData reverses it.</summary>
        static byte[] Pack(string entryName, string text)
        {
            var chars = text.Select(c => (char)(c ^ 49)).ToArray();
            using var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var s = zip.CreateEntry(entryName).Open())
            {
                var bytes = Encoding.UTF8.GetBytes(chars);
                s.Write(bytes, 0, bytes.Length);
            }
            return ms.ToArray();
        }

        // android_res_version of every released_resource row of the master data
        static HashSet<string> ReleasedResourceVersions()
        {
            var set = new HashSet<string>();
            foreach (var file in Directory.GetFiles(Path.Combine(GameServer.FilesDir, "master"), "*.json"))
            {
                var master = JsonNode.Parse(File.ReadAllText(file))["gameMaster"].AsObject();
                if (master["released_resource"] is JsonArray rows)
                    foreach (var row in rows.Skip(2)) set.Add(row["android_res_version"].ToString());
            }
            return set;
        }

        /// <summary>The bundle in the stand-ins' bundle format, or the manifest bundle "Map" listing every bundle with its hash; null if unknown.</summary>
        static byte[] BuildBundle(string name)
        {
            var spec = JsonNode.Parse(File.ReadAllText(Path.Combine(GameServer.FilesDir, "bundles.json")))["bundles"].AsObject();
            if (name == ManifestName)
            {
                var manifest = new JsonObject();
                foreach (var kv in spec)
                    manifest[kv.Key] = new JsonObject
                    {
                        ["hash"] = Convert.ToHexString(MD5.HashData(BuildBundle(kv.Key))).ToLowerInvariant(),
                        ["dependencies"] = kv.Value["dependencies"]?.DeepClone() ?? new JsonArray(),
                    };
                var map = new JsonObject
                {
                    ["name"] = ManifestName,
                    ["assets"] = new JsonObject { ["AssetBundleManifest"] = new JsonObject { ["type"] = "AssetBundleManifest" } },
                    ["manifest"] = manifest,
                };
                return Encoding.UTF8.GetBytes(map.ToJsonString());
            }
            if (!spec.ContainsKey(name)) return null;
            var bundle = new JsonObject { ["name"] = name, ["assets"] = spec[name]["assets"]?.DeepClone() ?? new JsonObject() };
            return Encoding.UTF8.GetBytes(bundle.ToJsonString());
        }

        /// <summary>HogeUtil.DeHoge in reverse (the same XOR): the first 49 bytes XORed with (byte)(length + key), or the key if that is 0.</summary>
        static byte[] Hoge(byte[] plain)
        {
            int key = BundleKey();
            byte x = (byte)(plain.Length + key);
            if (x == 0) x = (byte)key;
            var result = (byte[])plain.Clone();
            for (int i = 0; i < result.Length && i < 49; i++) result[i] = (byte)(result[i] ^ x);
            return result;
        }

        // The key ships with the game in Data.bytes (an Easy Save file: tag "ABCryptKey").
        static int BundleKey()
        {
            var file = JsonNode.Parse(File.ReadAllText(Path.Combine(GameServer.FilesDir, "Data.bytes")));
            return (int)file["ABCryptKey"];
        }
    }
}
