// Stand-in for Unity's UnityEngine.AudioSource (engine stand-in, see README): nothing is heard; clips are blank placeholders of no length.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [System.NonSerialized] bool playing;

        [SerializeField] AudioClip m_Clip;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        [SerializeField] float m_Volume = 1f;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        [SerializeField] bool m_Loop;
        public bool loop { get => m_Loop; set => m_Loop = value; }

        // Without a clip nothing plays.
        public void Play() => playing = clip != null;

        public void Stop() => playing = false;

        // A blank clip ends as soon as it starts; a looping one plays until Stop.
        public bool isPlaying => playing && loop && clip != null && isActiveAndEnabled;
    }
}
