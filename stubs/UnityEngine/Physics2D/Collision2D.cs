// Stand-in for Unity's UnityEngine.Collision2D, ContactPoint2D and RaycastHit2D (engine stand-in, see README).
namespace UnityEngine
{
    public class Collision2D
    {
        /// <summary>
        /// Unlike Unity's Collision2D, this keeps no otherRigidbody, contactCount or GetContact,
        /// only the fields set here.
        /// </summary>
        internal Collision2D(Collider2D other, Collider2D self, Rigidbody2D otherBody, Vector2 relative, params ContactPoint2D[] contacts)
        {
            collider = other; otherCollider = self; rigidbody = otherBody; relativeVelocity = relative; this.contacts = contacts;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
        {
            this.point = point; this.normal = normal; this.collider = collider; this.otherCollider = otherCollider;
        }

        public Vector2 point { get; }
        public Vector2 normal { get; }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Unlike Unity's RaycastHit2D, this holds no point, normal or fraction, only the collider
        /// and the distance.
        /// </summary>
        internal RaycastHit2D(Collider2D collider, float distance) { this.collider = collider; this.distance = distance; }

        public Collider2D collider { get; }
        public float distance { get; }
    }
}
