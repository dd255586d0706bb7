// Stand-in for the shape geometry under Unity's 2D physics: circles, convex polygons and edge segments in world space (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        public bool IsCircle;
        public Vector2 Center;
        public float Radius;
        public List<Vector2[]> Pieces = new List<Vector2[]>(); // closed polygons (3+ points) or segments (2 points)
        public bool Closed;

        public static Shape2D Of(Collider2D collider) => collider.WorldShape();

        public static Shape2D Circle(Vector2 center, float radius) => new Shape2D { IsCircle = true, Center = center, Radius = radius };

        public static Shape2D Polygon(Transform transform, Vector2 offset, Vector2[] local, bool closed)
        {
            var shape = new Shape2D { Closed = closed };
            var world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = transform.TransformPoint((Vector3)(offset + local[i]));
            if (closed && world.Length >= 3) shape.Pieces.Add(world);
            else for (int i = 0; i + 1 < world.Length; i++) shape.Pieces.Add(new[] { world[i], world[i + 1] });
            var sum = Vector2.zero;
            foreach (var p in world) sum += p;
            shape.Center = world.Length > 0 ? sum / world.Length : (Vector2)transform.position;
            return shape;
        }

        // True when a and b overlap; normal is the unit direction from a towards b, depth the penetration.
        public static bool Overlap(Shape2D a, Shape2D b, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = 0f;
            if (a.IsCircle && b.IsCircle)
            {
                var d = b.Center - a.Center;
                float dist = d.magnitude;
                if (dist >= a.Radius + b.Radius) return false;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = a.Radius + b.Radius - dist;
                return true;
            }
            if (a.IsCircle) return CircleVsPieces(a, b, out normal, out depth);
            if (b.IsCircle)
            {
                bool hit = CircleVsPieces(b, a, out normal, out depth);
                normal = -normal;
                return hit;
            }
            if (!a.Closed && !b.Closed) return false; // edges don't collide with edges
            bool any = false;
            foreach (var pa in a.Pieces)
                foreach (var pb in b.Pieces)
                    if (Sat(pa, pb, out var n, out var dep) && dep > depth) { any = true; normal = n; depth = dep; }
            return any;
        }

        static bool CircleVsPieces(Shape2D circle, Shape2D shape, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = 0f;
            bool any = false;
            foreach (var piece in shape.Pieces)
            {
                var closest = ClosestOnBoundary(piece, circle.Center);
                var d = closest - circle.Center;
                float dist = d.magnitude;
                bool inside = piece.Length >= 3 && Contains(piece, circle.Center);
                if (!inside && dist >= circle.Radius) continue;
                var n = dist > 1e-6f ? (inside ? -d / dist : d / dist) : (shape.Center - circle.Center).normalized;
                float dep = inside ? circle.Radius + dist : circle.Radius - dist;
                if (!any || dep > depth) { normal = n; depth = dep; any = true; }
            }
            return any;
        }

        /// <summary>
        /// Each closed piece is separated as one convex polygon, while Unity first splits a concave
        /// PolygonCollider2D into convex parts.
        /// </summary>
        static bool Sat(Vector2[] a, Vector2[] b, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero; depth = float.MaxValue;
            foreach (var poly in new[] { a, b })
            {
                int edges = poly.Length >= 3 ? poly.Length : 1;
                for (int i = 0; i < edges; i++)
                {
                    var e = poly[(i + 1) % poly.Length] - poly[i];
                    var axis = new Vector2(-e.y, e.x).normalized;
                    if (axis == Vector2.zero) continue;
                    Project(a, axis, out float minA, out float maxA);
                    Project(b, axis, out float minB, out float maxB);
                    float overlap = Mathf.Min(maxA - minB, maxB - minA);
                    if (overlap <= 0f) return false;
                    if (overlap < depth) { depth = overlap; normal = axis; }
                }
            }
            if (Vector2.Dot(Centroid(b) - Centroid(a), normal) < 0f) normal = -normal;
            return true;
        }

        static void Project(Vector2[] poly, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue; max = float.MinValue;
            foreach (var p in poly) { float v = Vector2.Dot(p, axis); if (v < min) min = v; if (v > max) max = v; }
        }

        static Vector2 Centroid(Vector2[] poly)
        {
            var sum = Vector2.zero;
            foreach (var p in poly) sum += p;
            return sum / poly.Length;
        }

        static IEnumerable<(Vector2, Vector2)> Edges(Vector2[] piece)
        {
            int edges = piece.Length >= 3 ? piece.Length : 1;
            for (int i = 0; i < edges; i++) yield return (piece[i], piece[(i + 1) % piece.Length]);
        }

        static Vector2 ClosestOnBoundary(Vector2[] piece, Vector2 p)
        {
            var best = piece[0];
            float bestDist = float.MaxValue;
            foreach (var (s, e) in Edges(piece))
            {
                var q = ClosestOnSegment(s, e, p);
                float d = (q - p).sqrMagnitude;
                if (d < bestDist) { bestDist = d; best = q; }
            }
            return best;
        }

        static Vector2 ClosestOnSegment(Vector2 s, Vector2 e, Vector2 p)
        {
            var d = e - s;
            float len2 = d.sqrMagnitude;
            if (len2 < 1e-12f) return s;
            return s + d * Mathf.Clamp01(Vector2.Dot(p - s, d) / len2);
        }

        static bool Contains(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        // Distance along the unit direction dir at which a circle of radius r leaving origin first touches this shape (0 if it starts inside).
        public float CircleCast(Vector2 origin, float r, Vector2 dir)
        {
            if (Overlap(Circle(origin, r), this, out _, out _)) return 0f;
            if (IsCircle) return RayCircle(origin, dir, Center, Radius + r);
            float best = float.PositiveInfinity;
            foreach (var piece in Pieces)
                foreach (var (s, e) in Edges(piece))
                    best = Mathf.Min(best, RayCapsule(origin, dir, s, e, r));
            return best;
        }

        static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float radius)
        {
            var m = o - c;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - radius * radius;
            float disc = b * b - cc;
            if (disc < 0f) return float.PositiveInfinity;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0f ? t : float.PositiveInfinity;
        }

        static float RayCapsule(Vector2 o, Vector2 d, Vector2 s, Vector2 e, float r)
        {
            float best = Mathf.Min(RayCircle(o, d, s, r), RayCircle(o, d, e, r));
            var seg = e - s;
            float len = seg.magnitude;
            if (len < 1e-6f) return best;
            var u = seg / len;
            var n = new Vector2(-u.y, u.x);
            float dn = Vector2.Dot(d, n);
            if (Mathf.Abs(dn) < 1e-9f) return best;
            foreach (var side in new[] { 1f, -1f })
            {
                float t = Vector2.Dot(s + n * (r * side) - o, n) / dn;
                if (t < 0f) continue;
                float along = Vector2.Dot(o + d * t - s, u);
                if (along >= 0f && along <= len) best = Mathf.Min(best, t);
            }
            return best;
        }
    }
}
