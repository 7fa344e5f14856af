// Stands in for UnityEngine.Physics2D: overlap queries over the active colliders, and the fixed
// step that moves rigidbodies and sends OnTriggerEnter2D when two colliders start to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Active and enabled colliders and active rigidbodies, in the order they were enabled.
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static long nextId;
        // Pairs (keyed by both ids) overlapping after the last step.
        static HashSet<(long, long)> touching = new HashSet<(long, long)>();

        static Physics2D()
        {
            Engine.onReset += () =>
            {
                foreach (Collider2D c in colliders) c.registered = false;
                foreach (Rigidbody2D b in bodies) b.registered = false;
                colliders.Clear();
                bodies.Clear();
                touching.Clear();
            };
        }

        internal static void Register(Collider2D c)
        {
            if (c.registered) return;
            c.registered = true;
            c.id = ++nextId;
            colliders.Add(c);
        }

        internal static void Unregister(Collider2D c)
        {
            if (!c.registered) return;
            c.registered = false;
            colliders.Remove(c);
        }

        internal static void Register(Rigidbody2D b)
        {
            if (b.registered) return;
            b.registered = true;
            bodies.Add(b);
        }

        internal static void Unregister(Rigidbody2D b)
        {
            if (!b.registered) return;
            b.registered = false;
            bodies.Remove(b);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            First(Circle(point, radius), layerMask);

        /// <summary>Colliders touching the world-aligned box with corners pointA and pointB.</summary>
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) =>
            First(Box(pointA, pointB), layerMask);

        /// <summary>Fills results with up to results.Length colliders; returns how many it stored.</summary>
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask) =>
            All(Circle(point, radius), results, layerMask);

        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask) =>
            All(Box(pointA, pointB), results, layerMask);

        static Shape Circle(Vector2 p, float r) => new Shape { circle = true, cx = p.x, cy = p.y, hx = r, hy = r };

        static Shape Box(Vector2 a, Vector2 b) => new Shape
        {
            cx = (a.x + b.x) / 2f, cy = (a.y + b.y) / 2f,
            hx = Math.Abs(a.x - b.x) / 2f, hy = Math.Abs(a.y - b.y) / 2f
        };

        static bool Hits(Collider2D c, Shape area, int layerMask) =>
            (layerMask & (1 << c.gameObject.layer)) != 0 && c.GetShape().Overlaps(area);

        static Collider2D First(Shape area, int layerMask)
        {
            foreach (Collider2D c in colliders)
                if (Hits(c, area, layerMask)) return c;
            return null;
        }

        static int All(Shape area, Collider2D[] results, int layerMask)
        {
            int n = 0;
            foreach (Collider2D c in colliders)
            {
                if (n == results.Length) break;
                if (Hits(c, area, layerMask)) results[n++] = c;
            }
            return n;
        }

        /// <summary>
        /// One physics step, run by the frame loop after each FixedUpdate pass: moves every active
        /// Rigidbody2D by velocity * dt, then sends OnTriggerEnter2D to both objects of each pair of
        /// colliders that started to overlap, when one of them has a Rigidbody2D (on itself or a
        /// parent) and their layers collide. A pair that separates can enter again.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D b in bodies)
            {
                Vector2 v = b.velocity;
                if (v.x == 0f && v.y == 0f) continue;
                Vector3 p = b.transform.position;
                b.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
            }

            // Sweep and prune: colliders sorted by the left edge of their box; each is tested
            // against those whose left edge lies before its right edge.
            int count = colliders.Count;
            var all = new Collider2D[count];
            var shapes = new Shape[count];
            var left = new float[count];
            for (int i = 0; i < count; i++)
            {
                all[i] = colliders[i];
                shapes[i] = all[i].GetShape();
                left[i] = shapes[i].cx - shapes[i].hx;
            }
            var order = new int[count];
            for (int i = 0; i < count; i++) order[i] = i;
            Array.Sort((float[])left.Clone(), order);
            var layers = new int[count];
            var hasBody = new bool[count];
            for (int i = 0; i < count; i++)
            {
                layers[i] = all[i].gameObject.layer;
                hasBody[i] = all[i].attachedRigidbody != null;
            }

            var now = new HashSet<(long, long)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int oi = 0; oi < count; oi++)
            {
                int i = order[oi];
                float right = shapes[i].cx + shapes[i].hx;
                for (int oj = oi + 1; oj < count; oj++)
                {
                    int j = order[oj];
                    if (left[j] > right) break;
                    if (!(hasBody[i] || hasBody[j]) || !LayerSettings.Collide(layers[i], layers[j])) continue;
                    if (!shapes[i].Overlaps(shapes[j])) continue;
                    Collider2D a = all[i], c = all[j];
                    var key = a.id < c.id ? (a.id, c.id) : (c.id, a.id);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(a.id < c.id ? (a, c) : (c, a));
                }
            }
            touching = now;

            // A collider switched off by an earlier message gets no more messages this step.
            foreach ((Collider2D a, Collider2D c) in entered)
            {
                if (a.registered && c.registered)
                    a.gameObject.SendMessage("OnTriggerEnter2D", c, SendMessageOptions.DontRequireReceiver);
                if (a.registered && c.registered)
                    c.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
