// Stands in for the Unity player itself: scenes, the frame loop on a simulated clock, the lifecycle
// of components, coroutines, Destroy and Instantiate. Driven by the player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Advances a simulated clock by exactly 1/60 s per Step, with fixed steps of 0.02 s, so
    /// elapsed time depends only on how many frames ran, while Unity measures the real time that
    /// passes between frames.
    /// </summary>
    public static class Engine
    {
        public static event Action onReset;
        public static bool quitRequested;
        public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static List<string> openedUrls = new List<string>();

        public static IReadOnlyList<GameObject> roots => sceneRoots; // scene roots and those kept across loads, in order

        internal const double FrameTime = 1.0 / 60.0, FixedStep = 0.02;
        internal static readonly List<GameObject> sceneRoots = new List<GameObject>(), assets = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static double time, fixedTime, levelLoadTime, awayTime; // awayTime: time away, seen only by the real-time clock
        internal static int frameCount;
        internal static bool inFixedUpdate;
        internal static string activeScene = "";
        static bool loading, inEndOfFrame;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly List<(string name, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();

        public static void Reset()
        {
            foreach (var go in sceneRoots) MarkDestroyed(go);
            foreach (var go in assets) MarkDestroyed(go);
            foreach (var asset in resources.Values) asset.destroyed = true;
            sceneRoots.Clear(); assets.Clear(); resources.Clear(); scenes.Clear();
            coroutines.Clear(); destroys.Clear(); loads.Clear();
            Resources.ClearCache();
            time = fixedTime = levelLoadTime = awayTime = 0; frameCount = 0;
            inFixedUpdate = inEndOfFrame = loading = false;
            activeScene = "";
            quitRequested = false;
            openedUrls.Clear();
            Input.Clear();
            Debug.logger.logEnabled = true;
            Application.ResetPlatform();
            PlayerPrefs.Load();
            onReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            resources[path] = asset;
        }

        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(Transform), true);
            if (parent != null) go.transform.SetParent(parent, false);
            else assets.Add(go);
            return go;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            foreach (var root in sceneRoots.ToArray())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            activeScene = name;
            levelLoadTime = time;
            loading = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading = false; }
            foreach (var root in sceneRoots.ToArray())
                if (root.activeSelf) Activate(root);
        }

        public static void Step()
        {
            frameCount++;
            time += FrameTime;
            while (fixedTime + FixedStep <= time + 1e-9)
            {
                fixedTime += FixedStep;
                inFixedUpdate = true;
                RunStarts();
                CallAll("FixedUpdate");
                try { Physics2D.Simulate((float)FixedStep); }
                catch (Exception e) { Debug.LogException(e); }
                inFixedUpdate = false;
            }
            RunStarts();
            // Only Update is sent each frame. Unity also sends LateUpdate after Update and after
            // the coroutines waiting on null, and this loop never calls a LateUpdate method.
            CallAll("Update");
            RunCoroutines();
            inEndOfFrame = true;
            RunCoroutines();
            inEndOfFrame = false;
            RunDestroys();
            while (loads.Count > 0)
            {
                var (name, op) = loads[0];
                loads.RemoveAt(0);
                LoadScene(name);
                op.isDone = true;
            }
        }

        public static void Run(double seconds)
        {
            double end = time + seconds;
            while (time < end - 1e-9) Step();
        }

        public static void Away(double seconds)
        {
            Broadcast("OnApplicationFocus", false);
            Broadcast("OnApplicationPause", true);
            awayTime += seconds;
            Broadcast("OnApplicationPause", false);
            Broadcast("OnApplicationFocus", true);
        }

        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);

        internal static bool HasScene(string name) => scenes.ContainsKey(name);
        internal static void QueueLoad(string name, AsyncOperation op) => loads.Add((name, op));

        // ---- lifecycle ----

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in sceneRoots) AddActive(root, list);
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf) return;
            list.Add(go);
            foreach (var child in go.transform.children) AddActive(child.gameObject, list);
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void OnComponentAdded(Component c)
        {
            if (!c.gameObject.isAsset && !loading && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed || loading) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || loading || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
        }

        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.enableCalled && !c.destroyed && IsEnabled(c) && c.gameObject.activeInHierarchy)
            {
                c.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) Wake(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void RunStarts()
        {
            foreach (var go in ActiveObjects())
                for (int i = 0; i < go.components.Count; i++)
                {
                    var c = go.components[i];
                    if (c.enableCalled && !c.started && !c.destroyed && go.activeInHierarchy)
                    {
                        c.started = true;
                        if (Call(c, "Start") is IEnumerator routine && c is MonoBehaviour m) StartCoroutine(m, routine);
                    }
                }
        }

        static void CallAll(string method)
        {
            foreach (var go in ActiveObjects())
                for (int i = 0; i < go.components.Count; i++)
                {
                    var c = go.components[i];
                    if (c.started && c.enableCalled && !c.destroyed) Call(c, method);
                }
        }

        static void Broadcast(string message, object value)
        {
            foreach (var go in ActiveObjects())
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed) Send(c, message, value);
        }

        internal static void MakeAsset(GameObject go, bool wasActive)
        {
            if (wasActive) Deactivate(go);
            go.isAsset = true;
            foreach (var child in go.transform.children) MakeAsset(child.gameObject, false);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();

        static List<MethodInfo> Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var list)) return list;
            list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return methods[(type, name)] = list;
        }

        static readonly Dictionary<(Type, string), MethodInfo> plain = new Dictionary<(Type, string), MethodInfo>();

        static object Call(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!plain.TryGetValue(key, out var m))
                plain[key] = m = Methods(key.Item1, method).Find(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(m, c, null);
        }

        internal static bool Send(Component c, string message, object value)
        {
            var list = Methods(c.GetType(), message);
            if (list.Count == 0) return false;
            var none = list.Find(x => x.GetParameters().Length == 0);
            var one = list.Find(x => x.GetParameters().Length == 1 && Fits(x.GetParameters()[0].ParameterType, value));
            var m = value != null ? one ?? none : none ?? one;
            if (m == null) return false;
            Invoke(m, c, m == none ? null : new[] { Arg(m.GetParameters()[0].ParameterType, value) });
            return true;
        }

        static bool Fits(Type t, object v) =>
            v == null || t.IsInstanceOfType(v) || (t.IsPrimitive && v.GetType().IsPrimitive);

        static object Arg(Type t, object v) =>
            v == null ? (t.IsValueType ? Activator.CreateInstance(t) : null) : t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t);

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: " + owner.name + " is inactive, the coroutine does not run.");
                return null;
            }
            var co = new Coroutine(owner);
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.readyFrame = co.wait is WaitForEndOfFrame && !inEndOfFrame ? frameCount : frameCount + 1;
                if (co.wait is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed) co.done = true;
            if (co.done || frameCount < co.readyFrame) return false;
            if (co.wait is WaitForEndOfFrame) return inEndOfFrame;
            if (inEndOfFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return time >= co.resumeTime - 1e-6;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (Ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroy: a Transform goes only with its GameObject."); return; }
            // Objects marked as assets are queued and destroyed like scene objects here, while
            // Unity's Destroy refuses an asset and logs an error instead.
            destroys.Add((obj, time + delay));
        }

        static void RunDestroys()
        {
            for (int i = 0; i < destroys.Count;)
            {
                var (obj, at) = destroys[i];
                if (at > time + 1e-9) { i++; continue; }
                destroys.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (!go.isAsset && go.activeInHierarchy) Deactivate(go);
                CallOnDestroy(go);
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                else { sceneRoots.Remove(go); assets.Remove(go); }
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                if (c is MonoBehaviour m) StopCoroutines(m);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
            foreach (var child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- Instantiate and serialized fields ----

        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Instantiate: nothing to copy (null, or neither a GameObject nor a Component).");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(src, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            sceneRoots.Add(root);
            if (root.activeSelf && !loading) Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType(), false) { layer = src.layer, tag = src.tag };
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) go.transform.AttachClone(CloneTree(child.gameObject, map).transform);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                if (TryCopy(f.GetValue(src), map, depth, out var value)) f.SetValue(dst, value);
        }

        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var mapped)) result = mapped; return true; }
            var t = v.GetType();
            if (depth > 8) return false;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), map, depth + 1, out var e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(TryCopy(e, map, depth + 1, out var x) ? x : null);
                result = list;
                return true;
            }
            if (!IsSerializableClass(t)) return false;
            result = Activator.CreateInstance(t, true);
            CopyFields(v, result, map, depth + 1);
            return true;
        }

        internal static void ApplyDefaults(object obj, int depth = 0)
        {
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var t = f.FieldType;
                if (t.IsValueType || f.GetValue(obj) != null) continue;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (IsList(t)) v = Activator.CreateInstance(t);
                else if (depth < 8 && IsSerializableClass(t)) { v = Activator.CreateInstance(t, true); ApplyDefaults(v, depth + 1); }
                if (v != null) f.SetValue(obj, v);
            }
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializableClass(Type t)
        {
            if (!t.IsClass || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return false;
            for (var b = t; b != null; b = b.BaseType)
                if (b.FullName == "UnityEngine.Events.UnityEventBase") return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fields.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
            return fields[type] = list;
        }
    }
}
