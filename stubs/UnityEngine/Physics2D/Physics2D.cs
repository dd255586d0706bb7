// Stand-in for Unity's UnityEngine.Physics2D: the 2D world stepped each FixedUpdate, contacts and their messages, bodies' sleep, CircleCastAll (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>
        /// Gravity is fixed here at Unity's default, while Unity lets it be changed through the
        /// settable Physics2D.gravity.
        /// </summary>
        static readonly Vector2 Gravity = new Vector2(0f, -9.81f);
        const float LinearSleepTolerance = 0.01f, TimeToSleep = 0.5f; // Unity's defaults
        static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();
        static readonly List<Collider2D> Colliders = new List<Collider2D>();
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>(); // pair -> is trigger
        static readonly Dictionary<(Type, string), MethodInfo> Handlers = new Dictionary<(Type, string), MethodInfo>();

        static Physics2D() { EngineLoop.FixedUpdateHook += Step; }

        internal static void Register(Rigidbody2D body) { lock (Bodies) Bodies.Add(body); }
        internal static void Register(Collider2D collider) { lock (Colliders) Colliders.Add(collider); }

        internal static bool IsLive(Collider2D c) => c != null && c.enabled && c.gameObject.live && c.gameObject.activeInHierarchy;

        internal static List<Collider2D> LiveColliders()
        {
            lock (Colliders)
            {
                Colliders.RemoveAll(c => c == null);
                return Colliders.FindAll(IsLive);
            }
        }

        /// <summary>
        /// Unlike Unity's CircleCastAll, this takes no distance, layer mask or depth limits, so
        /// every live collider at any range along the direction is tested.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in LiveColliders())
            {
                float t = c.WorldShape().CircleCast(origin, radius, dir);
                if (!float.IsPositiveInfinity(t)) hits.Add(new RaycastHit2D(c, t));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static void Step()
        {
            float dt = Time.deltaTime;
            List<Rigidbody2D> bodies;
            lock (Bodies) { Bodies.RemoveAll(b => b == null); bodies = Bodies.FindAll(b => b.gameObject.live && b.gameObject.activeInHierarchy); }
            foreach (var body in bodies)
            {
                if (body.IsDynamic) body.velocity = (body.velocity + Gravity * (body.gravityScale * dt)) * (1f / (1f + body.drag * dt));
                // Only the position is integrated; unlike Unity, no body here turns from angular
                // velocity or from contacts.
                if (body.velocity != Vector2.zero) body.transform.position += (Vector3)(body.velocity * dt);
                // As in Unity, a body slower than the sleep tolerance for the time to sleep sleeps, its velocity then zero.
                body.slowTime = body.velocity.magnitude > LinearSleepTolerance ? 0f : body.slowTime + dt;
                if (body.slowTime >= TimeToSleep) body.velocity = Vector2.zero;
            }

            var live = LiveColliders();
            var shapes = live.ConvertAll(c => c.WorldShape());
            var now = new Dictionary<Pair, bool>();
            var touches = new Dictionary<Pair, Collision2D[]>();
            // Every pair is tested whatever its layers, while Unity skips pairs that its layer
            // collision matrix disables.
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D ra = a.AttachedBody, rb = b.AttachedBody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !(ra != null && ra.IsDynamic) && !(rb != null && rb.IsDynamic)) continue;
                    if (!Shape2D.Overlap(shapes[i], shapes[j], out var normal, out var depth)) continue;
                    var pair = new Pair(a, b);
                    now[pair] = trigger;
                    if (!trigger) touches[pair] = Resolve(a, b, ra, rb, shapes[i], shapes[j], normal, depth);
                }

            var before = contacts;
            contacts = now;
            foreach (var old in before)
                if (!now.TryGetValue(old.Key, out var kind) || kind != old.Value)
                    Notify(old.Key, old.Value, "Exit", null);
            foreach (var pair in now)
                Notify(pair.Key, pair.Value, before.TryGetValue(pair.Key, out var kind) && kind == pair.Value ? "Stay" : "Enter", touches.TryGetValue(pair.Key, out var c) ? c : null);
        }

        // Pushes the dynamic bodies apart and bounces them elastically along the contact normal (a static or kinematic side only reflects the other).
        static Collision2D[] Resolve(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb, Shape2D sa, Shape2D sb, Vector2 n, float depth)
        {
            Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
            float ia = ra != null ? ra.InverseMass : 0f, ib = rb != null ? rb.InverseMass : 0f;
            if (ia + ib > 0f)
            {
                if (ia > 0f) ra.transform.position -= (Vector3)(n * (depth * ia / (ia + ib)));
                if (ib > 0f) rb.transform.position += (Vector3)(n * (depth * ib / (ia + ib)));
                float approach = Vector2.Dot(vb - va, n);
                if (approach < 0f)
                {
                    // Bounces here use full restitution and no friction, whereas Unity's default
                    // physics material has zero bounciness, so bodies there mostly stop rather
                    // than rebound.
                    float j = -2f * approach / (ia + ib);
                    if (ia > 0f) ra.velocity = va - n * (j * ia);
                    if (ib > 0f) rb.velocity = vb + n * (j * ib);
                }
            }
            var point = sa.IsCircle ? sa.Center + n * sa.Radius : sb.IsCircle ? sb.Center - n * sb.Radius : (sa.Center + sb.Center) * 0.5f;
            return new[]
            {
                new Collision2D(b, a, rb, vb - va, new ContactPoint2D(point, -n, b, a)),
                new Collision2D(a, b, ra, va - vb, new ContactPoint2D(point, n, a, b)),
            };
        }

        static void Notify(Pair pair, bool trigger, string phase, Collision2D[] touch)
        {
            if (trigger)
            {
                Send(pair.A, "OnTrigger" + phase + "2D", pair.B);
                Send(pair.B, "OnTrigger" + phase + "2D", pair.A);
            }
            else
            {
                Send(pair.A, "OnCollision" + phase + "2D", touch?[0] ?? new Collision2D(pair.B, pair.A, pair.B != null ? pair.B.AttachedBody : null, Vector2.zero));
                Send(pair.B, "OnCollision" + phase + "2D", touch?[1] ?? new Collision2D(pair.A, pair.B, pair.A != null ? pair.A.AttachedBody : null, Vector2.zero));
            }
        }

        // Calls the named message on every script of the collider's object (and of its rigidbody's object), with the argument if it takes one.
        static void Send(Collider2D self, string message, object arg)
        {
            if (self == null) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.AttachedBody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var script in go.GetComponents<MonoBehaviour>())
                {
                    if (script == null) continue;
                    var method = Handler(script.GetType(), message);
                    if (method == null) continue;
                    try { method.Invoke(script, method.GetParameters().Length == 1 ? new[] { arg } : null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
        }

        static MethodInfo Handler(Type type, string message)
        {
            lock (Handlers)
            {
                if (Handlers.TryGetValue((type, message), out var found)) return found;
                MethodInfo method = null;
                for (var t = type; t != null && method == null; t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length <= 1) { method = m; break; }
                return Handlers[(type, message)] = method;
            }
        }

        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D A, B;
            public Pair(Collider2D a, Collider2D b) { A = a; B = b; }
            public bool Equals(Pair o) => ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B);
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) * 31 + RuntimeHelpers.GetHashCode(B);
        }
    }
}
