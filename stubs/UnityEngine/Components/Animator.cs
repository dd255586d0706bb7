// Stand-in for Unity's UnityEngine.Animator and AnimatorStateInfo (engine stand-in, see README): every state ends at once, one frame after it starts;
// the base layer starts in the controller's default state and follows its transitions (both given by the prefab table).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string layerName, stateName;

        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public int nameHash => fullPathHash;
        public float normalizedTime { get; internal set; }

        // True for the state's own name or its "Layer.State" path.
        public bool IsName(string name) => name == stateName || name == layerName + "." + stateName;
    }

    public class Animator : Behaviour
    {
        // The state each layer is in: which, from which normalized time, since which frame.
        sealed class LayerState { public string name; public float weight; public string state = ""; public float start; public int frame; }

        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        [NonSerialized] readonly List<LayerState> layers = new List<LayerState> { new LayerState { name = "Base Layer", weight = 1f } };
        [NonSerialized] readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        [SerializeField] RuntimeAnimatorController m_Controller;
        // The controller's part that the scripts wait on: the default state and transitions "From -> To on Condition",
        // taken once From has ended if the condition holds: "end" (none), a bool parameter's name (true) or "Name = n" (an integer parameter).
        [SerializeField] string defaultState = "";
        [SerializeField] string[] transitions = new string[0];

        public Animator() { layers[0].frame = Time.frameCount; }

        [SerializeField] float m_Speed = 1f;
        public float speed { get => m_Speed; set => m_Speed = value; }
        [SerializeField] AnimatorUpdateMode m_UpdateMode;
        public AnimatorUpdateMode updateMode { get => m_UpdateMode; set => m_UpdateMode = value; }
        public int layerCount => layers.Count;

        // A new controller starts the default state of every layer again.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; foreach (LayerState l in layers) { l.state = ""; l.start = 0f; l.frame = Time.frameCount; } }
        }

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            int hash = (int)h;
            lock (hashNames) hashNames[hash] = name;
            return hash;
        }

        // Layer 0 is "Base Layer"; any other layer name is taken to exist (the controller asset is missing) and gets the next index.
        public int GetLayerIndex(string layerName)
        {
            int i = layers.FindIndex(l => l.name == layerName);
            if (i >= 0) return i;
            layers.Add(new LayerState { name = layerName, frame = Time.frameCount });
            return layers.Count - 1;
        }

        public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex >= 0 && layerIndex < layers.Count) layers[layerIndex].weight = weight; }

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            LayerState l = layers[layer < 0 || layer >= layers.Count ? 0 : layer];
            int dot = stateName.LastIndexOf('.');
            l.state = dot >= 0 && stateName.Substring(0, dot) == l.name ? stateName.Substring(dot + 1) : stateName;
            l.start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            l.frame = Time.frameCount;
        }

        // The hash of a state's name or path, as given by StringToHash.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            string name;
            lock (hashNames) if (!hashNames.TryGetValue(stateNameHash, out name)) { Debug.LogWarning("Animator.Play: no state with hash " + stateNameHash); return; }
            Play(name, layer, normalizedTime);
        }

        // States change at once: there are no transitions.
        public bool IsInTransition(int layerIndex) => false;

        // The state's time reaches its end one frame after it started, unless the animator is stopped (speed 0, disabled or inactive).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= layers.Count) return default;
            LayerState l = layers[layerIndex];
            bool ended = Time.frameCount > l.frame && speed != 0f && isActiveAndEnabled;
            if (layerIndex == 0 && l.state == "") l.state = defaultState;
            if (layerIndex == 0 && ended && Follow(l)) ended = false;
            return new AnimatorStateInfo
            {
                layerName = l.name, stateName = l.state,
                fullPathHash = StringToHash(l.name + "." + l.state), shortNameHash = StringToHash(l.state),
                normalizedTime = ended ? Mathf.Max(1f, l.start) : l.start,
            };
        }

        // The first transition from the layer's ended state whose condition holds: its target starts now.
        bool Follow(LayerState l)
        {
            foreach (string[] t in transitions.Select(t => t.Split(new[] { " -> ", " on " }, StringSplitOptions.None)))
            {
                if (t[0] != l.state || !Holds(t[2])) continue;
                l.state = t[1]; l.start = 0f; l.frame = Time.frameCount;
                return true;
            }
            return false;
        }

        bool Holds(string condition)
        {
            string[] c = condition.Split(" = ");
            parameters.TryGetValue(StringToHash(c[0]), out object value);
            return condition == "end" || (c.Length == 1 ? value is true : value is int n && n.ToString() == c[1]);
        }
    }
}
