// Stands in for UnityEngine.Collider2D and its circle and box shapes. Shapes follow the
// transform's position and lossyScale; a box is taken as the world-aligned box around it.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal bool registered;
        internal long id; // renewed at each registration; names the collider in contact pairs

        /// <summary>The Rigidbody2D on this object or the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal abstract Shape GetShape();

        // Called by the engine's lifecycle when the collider becomes active and enabled / stops being so.
        void OnEnable() { Physics2D.Register(this); }
        void OnDisable() { Physics2D.Unregister(this); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Shape { circle = true, cx = p.x, cy = p.y, hx = r, hy = r };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Shape GetShape()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float w = size.x * Math.Abs(s.x) / 2f, h = size.y * Math.Abs(s.y) / 2f;
            float a = transform.eulerAngles.z * Mathf.Deg2Rad;
            float c = Math.Abs(MathF.Cos(a)), n = Math.Abs(MathF.Sin(a));
            return new Shape { cx = p.x, cy = p.y, hx = c * w + n * h, hy = n * w + c * h };
        }
    }

    /// <summary>A world shape: a circle of radius hx (= hy), or a box of half sizes hx, hy.</summary>
    internal struct Shape
    {
        public bool circle;
        public float cx, cy, hx, hy;

        public bool Overlaps(Shape o)
        {
            if (circle && o.circle)
            {
                float dx = cx - o.cx, dy = cy - o.cy, r = hx + o.hx;
                return dx * dx + dy * dy <= r * r;
            }
            if (circle) return o.TouchesCircle(cx, cy, hx);
            if (o.circle) return TouchesCircle(o.cx, o.cy, o.hx);
            return Math.Abs(cx - o.cx) <= hx + o.hx && Math.Abs(cy - o.cy) <= hy + o.hy;
        }

        /// <summary>For a box: whether the circle reaches it (its nearest point within r).</summary>
        public bool TouchesCircle(float x, float y, float r)
        {
            float dx = x - Math.Clamp(x, cx - hx, cx + hx), dy = y - Math.Clamp(y, cy - hy, cy + hy);
            return dx * dx + dy * dy <= r * r;
        }
    }
}
