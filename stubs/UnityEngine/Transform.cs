// Stands in for UnityEngine.Transform and RectTransform: hierarchy, position, scale and a z rotation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] float m_LocalAngle;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 position
        {
            get => m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition;
            set => m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
        }
        public Vector3 lossyScale => m_Parent != null ? Mul(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

        float worldAngle => m_Parent != null ? m_Parent.worldAngle + m_LocalAngle : m_LocalAngle;
        public Vector3 eulerAngles
        {
            get => new Vector3(0f, 0f, Normalize(worldAngle));
            set => m_LocalAngle = value.z - (m_Parent != null ? m_Parent.worldAngle : 0f);
        }
        public Vector3 localEulerAngles
        {
            get => new Vector3(0f, 0f, Normalize(m_LocalAngle));
            set => m_LocalAngle = value.z;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            float m = axis.magnitude;
            if (m > 0f) m_LocalAngle = Normalize(m_LocalAngle + angle * axis.z / m);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var v = m_LocalPosition + Turn(Mul(m_LocalScale, point), m_LocalAngle);
            return m_Parent != null ? m_Parent.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var v = Turn((m_Parent != null ? m_Parent.InverseTransformPoint(point) : point) - m_LocalPosition, -m_LocalAngle);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (var p = parent; p != null; p = p.m_Parent)
                if (p == this) { Debug.LogError("Cannot make " + name + " a child of itself."); return; }
            Vector3 pos = position, scale = lossyScale;
            float angle = worldAngle;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this); else Engine.sceneRoots.Remove(gameObject);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.isAsset) Engine.sceneRoots.Add(gameObject);
            if (parent != null && parent.gameObject.isAsset && !gameObject.isAsset) Engine.MakeAsset(gameObject, wasActive);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = new Vector3(0f, 0f, angle);
                var ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.OnActiveChanged(gameObject, wasActive);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Add(this); }
            else if (Engine.sceneRoots.Remove(gameObject)) Engine.sceneRoots.Add(gameObject);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) == null) return null;
            return t;
        }

        public Transform FindChild(string n) => Find(n);

        internal void ReplaceWith(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition; t.m_LocalAngle = m_LocalAngle; t.m_LocalScale = m_LocalScale;
            t.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (var c in children) c.m_Parent = t;
            children.Clear();
            gameObject.SetTransform(t);
            destroyed = true;
        }

        internal void AttachClone(Transform child)
        {
            child.m_Parent = this;
            children.Add(child);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        static float Normalize(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    }
}
