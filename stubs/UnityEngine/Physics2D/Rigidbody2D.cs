// Stand-in for Unity's UnityEngine.Rigidbody2D (engine stand-in, see README).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Rigidbody2D() { Physics2D.Register(this); }

        public Vector2 velocity { get; set; }
        public float drag { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }

        internal float slowTime; // how long the body has been slower than the sleep tolerance

        internal bool IsDynamic => !isKinematic;
        internal float InverseMass => isKinematic || mass <= 0f ? 0f : 1f / mass;
    }
}
