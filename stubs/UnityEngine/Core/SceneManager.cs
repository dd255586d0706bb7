// Stand-in for Unity's UnityEngine.SceneManagement (engine stand-in, see README): scenes built from the player's scene table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        static int nextHandle = 1;
        internal readonly int handle = nextHandle++;
        internal readonly string name;
        internal bool loaded, unloaded;
        internal SceneData(string name) { this.name = name; }

        internal GameObject[] Roots() =>
            GameObject.liveObjects.Where(g => !g.destroyed && g.transform.parentTransform == null && g.sceneData == this).ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded && !data.unloaded;

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene o) => data == o.data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => data?.handle ?? 0;
    }

    public static class SceneManager
    {
        // Filled by the player: scene name -> builder that creates the scene's root objects.
        public static readonly Dictionary<string, Action> SceneTable = new Dictionary<string, Action>();

        internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad") { loaded = true };
        static readonly List<SceneData> scenes = new List<SceneData>();
        static SceneData active, building;

        // The scene a new root object belongs to: the one being built, else the active one.
        internal static SceneData SceneForNewObject => building ?? ActiveData;

        static SceneData ActiveData
        {
            get
            {
                if (active == null) { active = new SceneData("Untitled") { loaded = true }; scenes.Add(active); }
                return active;
            }
        }

        /// <summary>
        /// Internal in this stub, whereas Unity's SceneManager.GetActiveScene is public.
        /// </summary>
        internal static Scene GetActiveScene() => new Scene(ActiveData);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.data;
            return true;
        }

        public static Scene GetSceneByName(string name) => new Scene(scenes.LastOrDefault(s => s.name == name && !s.unloaded));

        // Built at the start of the next frame, as Unity loads a scene in the next frame.
        public static void LoadScene(string sceneName)
        {
            SceneData data = Begin(sceneName);
            if (data != null) EngineLoop.Post(() => Finish(data, LoadSceneMode.Single, null));
        }

        // The scene is built at the start of the next frame; the operation is done after it is built.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneData data = Begin(sceneName);
            if (data == null) return null;
            var op = new AsyncOperation();
            EngineLoop.Post(() => Finish(data, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = scenes.LastOrDefault(s => s.name == sceneName && !s.unloaded);
            if (data == null) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            // Unity refuses to unload the last loaded scene and returns null, but this stub
            // unloads any loaded scene, even the only one.
            EngineLoop.Post(() => { Unload(data); op.Complete(); });
            return op;
        }

        static SceneData Begin(string sceneName)
        {
            if (!SceneTable.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var data = new SceneData(sceneName);
            scenes.Add(data);
            return data;
        }

        static void Finish(SceneData data, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in scenes.ToArray())
                    if (old != data && old.loaded) Unload(old);
            building = data;
            Lifecycle.Suspend();
            try { SceneTable[data.name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = null; }
            data.loaded = true;
            if (mode == LoadSceneMode.Single || active == null || active.unloaded) active = data;
            Lifecycle.Resume();
            op?.Complete();
        }

        static void Unload(SceneData data)
        {
            if (data.unloaded) return;
            foreach (GameObject root in data.Roots()) Lifecycle.DestroyNow(root);
            data.unloaded = true;
            scenes.Remove(data);
            if (active == data) active = scenes.LastOrDefault(s => s.loaded);
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = building = null;
            DontDestroyScene = new SceneData("DontDestroyOnLoad") { loaded = true };
        }
    }
}
