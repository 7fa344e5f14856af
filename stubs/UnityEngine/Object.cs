// Stands in for UnityEngine.Object: the base of every engine object, with Unity's "destroyed == null".
using System;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // Equals stays by reference so collections are safe
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad: " + go.name + " is not a root object, so it is not kept.");
            go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.ActiveObjects())
                foreach (var c in go.components)
                    if (c is T t && !c.destroyed) return t;
            return null;
        }
    }
}
