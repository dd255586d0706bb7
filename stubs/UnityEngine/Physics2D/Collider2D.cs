// Stand-in for Unity's UnityEngine.Collider2D and its shapes Box/Circle/Edge/PolygonCollider2D (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        protected Collider2D() { Physics2D.Register(this); }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // Number of colliders overlapping this one (itself excluded), written into results as far as it reaches.
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            if (!Physics2D.IsLive(this)) return 0;
            var self = Shape2D.Of(this);
            foreach (var other in Physics2D.LiveColliders())
            {
                if (other == this || (other.isTrigger && !contactFilter.useTriggers)) continue;
                if (Shape2D.Overlap(self, Shape2D.Of(other), out _, out _))
                {
                    if (count < results.Length) results[count] = other;
                    count++;
                }
            }
            return count < results.Length ? count : results.Length;
        }

        internal Rigidbody2D AttachedBody => GetComponentInParent<Rigidbody2D>();
        internal abstract Shape2D WorldShape();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape2D WorldShape()
        {
            var h = size * 0.5f;
            return Shape2D.Polygon(transform, offset, new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }, true);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D WorldShape()
        {
            var scale = transform.lossyScale;
            return Shape2D.Circle((Vector2)transform.TransformPoint((Vector3)offset), radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)));
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Shape2D WorldShape() => Shape2D.Polygon(transform, offset, points, false);
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] paths = { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        // The first path; setting it leaves the collider with that single path.
        public Vector2[] points { get => paths.Length > 0 ? paths[0] : new Vector2[0]; set => paths = new[] { value }; }
        public int pathCount => paths.Length;
        public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();

        internal override Shape2D WorldShape()
        {
            var shape = Shape2D.Polygon(transform, offset, points, true);
            for (int i = 1; i < paths.Length; i++) shape.Pieces.AddRange(Shape2D.Polygon(transform, offset, paths[i], true).Pieces);
            return shape;
        }
    }

    public struct ContactFilter2D
    {
        /// <summary>
        /// This stub has only this field; Unity's filter also has layer-mask, depth and
        /// normal-angle options.
        /// </summary>
        public bool useTriggers;
    }
}
