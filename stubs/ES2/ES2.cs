// Stand-in for Easy Save 2's class ES2 (library stand-in, see README).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Saves values in files: the path "name?tag=key" is the file "name" (relative paths lie under
/// Application.persistentDataPath) holding the entry "key"; a path without a tag is the file's entry "".
/// A file is the JSON object of its entries.
/// </summary>
public static class ES2
{
    static readonly object Gate = new object();
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

    public static void Save<T>(T value, string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        lock (Gate)
        {
            var entries = Read(file) ?? new Dictionary<string, JsonElement>();
            entries[tag] = JsonSerializer.SerializeToElement(value, Options);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(entries));
        }
    }

    /// <summary>The saved value; throws FileNotFoundException or KeyNotFoundException when it was never saved.</summary>
    public static T Load<T>(string path)
    {
        string file, tag;
        Split(path, out file, out tag);
        lock (Gate)
        {
            var entries = Read(file);
            if (entries == null) throw new FileNotFoundException("ES2: no file " + file, file);
            JsonElement value;
            if (!entries.TryGetValue(tag, out value)) throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
            return value.Deserialize<T>(Options);
        }
    }

    /// <summary>With a tag: whether the file holds that entry; without: whether the file exists.</summary>
    public static bool Exists(string path)
    {
        string file, tag;
        bool tagged = Split(path, out file, out tag);
        lock (Gate)
        {
            if (!tagged) return File.Exists(file);
            var entries = Read(file);
            return entries != null && entries.ContainsKey(tag);
        }
    }

    static bool Split(string path, out string file, out string tag)
    {
        int mark = path.IndexOf("?tag=");
        tag = mark < 0 ? string.Empty : path.Substring(mark + 5);
        file = Path.Combine(Application.persistentDataPath, mark < 0 ? path : path.Substring(0, mark));
        return mark >= 0;
    }

    static Dictionary<string, JsonElement> Read(string file)
    {
        if (!File.Exists(file)) return null;
        return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
    }
}
