// Stands in for UnityEngine.Transform and RectTransform: hierarchy, position, scale and a z rotation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 ownPosition;
        [SerializeField] float ownAngle;
        [SerializeField] Vector3 ownScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => ownPosition; set => ownPosition = value; }
        public Vector3 localScale { get => ownScale; set => ownScale = value; }
        public Vector3 position
        {
            get => parentTransform != null ? parentTransform.TransformPoint(ownPosition) : ownPosition;
            set => ownPosition = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value;
        }
        public Vector3 lossyScale => parentTransform != null ? Mul(parentTransform.lossyScale, ownScale) : ownScale;

        float worldAngle => parentTransform != null ? parentTransform.worldAngle + ownAngle : ownAngle;
        public Vector3 eulerAngles
        {
            get => new Vector3(0f, 0f, Normalize(worldAngle));
            set => ownAngle = value.z - (parentTransform != null ? parentTransform.worldAngle : 0f);
        }
        public Vector3 localEulerAngles
        {
            get => new Vector3(0f, 0f, Normalize(ownAngle));
            set => ownAngle = value.z;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            float m = axis.magnitude;
            // Only the axis's z share is applied, whereas Unity turns about the whole axis. An
            // axis of (0,0,2) with 30 adds 30 degrees, an axis of (1,0,1) adds 30/√2 ≈ 21.2, and
            // an axis with no z part adds nothing.
            if (m > 0f) ownAngle = Normalize(ownAngle + angle * axis.z / m);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var v = ownPosition + Turn(Mul(ownScale, point), ownAngle);
            return parentTransform != null ? parentTransform.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var v = Turn((parentTransform != null ? parentTransform.InverseTransformPoint(point) : point) - ownPosition, -ownAngle);
            return new Vector3(Div(v.x, ownScale.x), Div(v.y, ownScale.y), Div(v.z, ownScale.z));
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (var p = parent; p != null; p = p.parentTransform)
                if (p == this) { Debug.LogError("SetParent: " + name + " cannot go under itself."); return; }
            Vector3 pos = position, scale = lossyScale;
            float angle = worldAngle;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this); else Engine.sceneRoots.Remove(gameObject);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.isAsset) Engine.sceneRoots.Add(gameObject);
            if (parent != null && parent.gameObject.isAsset && !gameObject.isAsset) Engine.MakeAsset(gameObject, wasActive);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = new Vector3(0f, 0f, angle);
                var ps = parent != null ? parent.lossyScale : Vector3.one;
                ownScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.OnActiveChanged(gameObject, wasActive);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Add(this); }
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
            t.ownPosition = ownPosition; t.ownAngle = ownAngle; t.ownScale = ownScale;
            t.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (var c in children) c.parentTransform = t;
            children.Clear();
            gameObject.SetTransform(t);
            destroyed = true;
        }

        internal void AttachClone(Transform child)
        {
            child.parentTransform = this;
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
        [SerializeField] Vector2 rectSize = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get => rectSize; set => rectSize = value; }
    }
}
