// Stand-in for Unity's UnityEngine.PlayerPrefs (engine stand-in, see README): kept in PlayerPrefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, float> floats;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.DataRoot, "PlayerPrefs.json");

        static Dictionary<string, float> Values
        {
            get
            {
                string path = FilePath;
                if (floats == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    floats = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(path)) : new Dictionary<string, float>();
                }
                return floats;
            }
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out float v) ? v : defaultValue;

        // Written through to the file at once, so nothing is lost when the process ends.
        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(floats));
        }
    }
}
