// Stand-in for Unity's UnityEngine.ParticleSystem (engine stand-in, see README): timing and play state kept; no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        // The main settings, read and written through the system they belong to.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration => system.duration;
            public float startLifetimeMultiplier { get => system.startLifetime; set => system.startLifetime = value; }
        }

        bool playing = true;

        public MainModule main => new MainModule(this);
        [SerializeField] float m_Duration = 5f;
        public float duration { get => m_Duration; set => m_Duration = value; }
        [SerializeField] float m_StartLifetime = 5f;
        public float startLifetime { get => m_StartLifetime; set => m_StartLifetime = value; }
        [SerializeField] Vector3 m_StartRotation3D;
        public Vector3 startRotation3D { get => m_StartRotation3D; set => m_StartRotation3D = value; }
        public bool isPlaying => playing && gameObject.activeInHierarchy;

        public void Play() => playing = true;
        public void Stop() => playing = false;
    }
}
