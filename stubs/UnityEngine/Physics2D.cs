// Stand-in for the Unity engine (plain own code, not Unity's): 2D bodies, colliders and contact messages, with no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>Shapes are rounded boxes, unrotated: a box has half its size, a circle its radius.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 half => Vector2.zero;
        internal virtual float round => 0;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal bool Touches(Vector2 center, Vector2 otherHalf, float otherRound)
        {
            Vector2 at = transform.position;
            float dx = Math.Max(0, Math.Abs(center.x - at.x) - half.x - otherHalf.x);
            float dy = Math.Max(0, Math.Abs(center.y - at.y) - half.y - otherHalf.y);
            float r = round + otherRound;
            return dx * dx + dy * dy <= r * r;
        }

        internal bool Touches(Collider2D other) => Touches(other.transform.position, other.half, other.round);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float round => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half => size * 0.5f;
    }

    /// <summary>Taken as a box of its size.</summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 half => size * 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => _touching = new HashSet<(Collider2D, Collider2D)>();

        static Collider2D[] Colliders() => Engine.Components<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();

        /// <summary>Enabled colliders of active objects that overlap the circle, triggers included.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => c.Touches(point, Vector2.zero, radius)).ToArray();

        /// <summary>Moves the bodies, then tells each pair that begins to overlap, one of them with a body.</summary>
        internal static void Step(float dt)
        {
            // Bodies move only by their velocity, with no gravity, unlike Unity, where a body
            // falls under a gravity scale of 1 by default.
            foreach (var body in Engine.Components<Rigidbody2D>())
                if (body.gameObject.activeInHierarchy) body.transform.position += (Vector3)(body.velocity * dt);
            var all = Colliders().OrderBy(c => c.id).ToArray();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Rigidbody2D a = bodies[i], b = bodies[j];
                    if ((a is null && b is null) || ReferenceEquals(a, b)) continue;
                    if (all[i].Touches(all[j])) now.Add((all[i], all[j]));
                }
            // Only the start of an overlap is reported, unlike Unity, which also sends Stay and
            // Exit messages for collisions and triggers.
            var began = now.Where(pair => !_touching.Contains(pair)).ToArray();
            _touching = now;
            foreach (var (a, b) in began)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a, b, trigger);
                Tell(b, a, trigger);
            }
        }

        /// <summary>The collider's object and its body's object hear of the other collider.</summary>
        static void Tell(Collider2D self, Collider2D other, bool trigger)
        {
            var body = self.attachedRigidbody;
            foreach (var target in new[] { self.gameObject, body?.gameObject }.Where(t => t != null).Distinct())
            {
                if (trigger) Engine.Message(target, "OnTriggerEnter2D", other);
                else Engine.Message(target, "OnCollisionEnter2D", new Collision2D(other));
            }
        }
    }
}
