// Stands in for UnityEngine.GameObject: a named holder of components in the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, dontDestroyOnLoad;
        bool selfActive = true;

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components) : this(name, typeof(Transform), false)
        {
            Engine.sceneRoots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool asset)
        {
            this.name = name;
            isAsset = asset;
            SetTransform((Transform)Activator.CreateInstance(transformType, true));
        }

        internal void SetTransform(Transform t)
        {
            t.gameObject = this;
            if (transform == null) components.Add(t); else components[components.IndexOf(transform)] = t;
            transform = t;
        }

        internal void SetActiveRaw(bool value) => selfActive = value;

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.OnActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (!componentType.IsInstanceOfType(transform)) transform.ReplaceWith((Transform)Activator.CreateInstance(componentType, true));
                return transform;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            Engine.ApplyDefaults(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                    if (!c.destroyed && Engine.Send(c, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage: nothing on " + name + " takes " + methodName + ".");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/');
                foreach (var root in Engine.sceneRoots)
                {
                    if (root.name != parts[0] || !root.activeSelf) continue;
                    var t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                        t = t.children.Find(c => c.name == parts[i] && c.gameObject.activeSelf);
                    if (t != null) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Engine.ActiveObjects()) if (go.name == name) return go;
            return null;
        }
    }
}
