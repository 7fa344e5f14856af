// Stands in for UnityEngine.Events: UnityEvent with 0-2 arguments, its inspector-wired (persistent) listeners and UnityAction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>One listener wired as the inspector would; serialized so Instantiate copies and remaps it.</summary>
    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;

        /// <summary>Calls the target's public method of that name with the event's arguments.</summary>
        public void Invoke(object[] args)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            MethodInfo method = FindMethod(args);
            if (method == null && args.Length > 0)
            {
                // A listener may take none of the event's arguments.
                args = Array.Empty<object>();
                method = FindMethod(args);
            }
            if (method == null)
            {
                Debug.LogError("UnityEvent: no public method " + methodName + " on " + target.GetType().Name);
                return;
            }
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, Convert(args, method.GetParameters()), null);
        }

        MethodInfo FindMethod(object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                bool fits = true;
                for (int i = 0; i < ps.Length; i++)
                    if (!Fits(args[i], ps[i].ParameterType)) fits = false;
                if (fits) return m;
            }
            return null;
        }

        static bool Fits(object arg, Type type)
        {
            if (arg == null) return !type.IsValueType;
            if (type.IsInstanceOfType(arg)) return true;
            return arg is IConvertible && (type.IsPrimitive || type == typeof(string));
        }

        static object[] Convert(object[] args, ParameterInfo[] ps)
        {
            var result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type type = ps[i].ParameterType;
                result[i] = args[i] == null || type.IsInstanceOfType(args[i])
                    ? args[i]
                    : System.Convert.ChangeType(args[i], type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return result;
        }
    }

    /// <summary>Persistent listeners run first, then those added at run time (which Instantiate does not copy).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> runtimeCalls;

        /// <summary>Host call: wires a listener as the inspector would.</summary>
        public void AddPersistentListener(UnityEngine.Object target, string methodName)
        {
            if (persistentCalls == null) persistentCalls = new List<PersistentCall>();
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void AddCall(Delegate call)
        {
            if (call == null) return;
            if (runtimeCalls == null) runtimeCalls = new List<Delegate>();
            runtimeCalls.Add(call);
        }

        /// <summary>Calls the persistent listeners and returns a snapshot of the run-time ones for the caller to run.</summary>
        protected Delegate[] InvokePersistent(params object[] args)
        {
            if (persistentCalls != null)
                foreach (PersistentCall call in persistentCalls.ToArray())
                    call.Invoke(args);
            return runtimeCalls == null ? Array.Empty<Delegate>() : runtimeCalls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(arg0)) call(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(arg0, arg1); // no listeners are added at run time to two-argument events
        }
    }
}
