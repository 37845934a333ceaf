// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and scene-wired
// (persistent) listeners kept as target + method name + the event's own arguments or one fixed argument.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool fixedArgument;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        protected List<Delegate> runtime = new List<Delegate>();

        /// <summary>Host API: a listener wired in the scene that receives the event's own arguments.</summary>
        public void AddPersistentListener(Object target, string methodName) =>
            persistent.Add(new PersistentCall { target = target, methodName = methodName });
        /// <summary>Host API: a listener wired in the scene with one fixed argument (none when null).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument) =>
            persistent.Add(new PersistentCall { target = target, methodName = methodName, fixedArgument = true, argument = argument });

        public int GetPersistentEventCount() => persistent.Count;
        public string GetPersistentMethodName(int index) => persistent[index].methodName;
        public Object GetPersistentTarget(int index) => persistent[index].target;
        public void RemoveAllListeners() => runtime.Clear();

        protected void InvokeAll(params object[] args)
        {
            foreach (var p in persistent.ToList())
            {
                if (p.target == null) continue;
                var callArgs = p.fixedArgument ? (p.argument == null ? new object[0] : new[] { p.argument }) : args;
                // The method is chosen at each Invoke by name and by the runtime types of the
                // arguments, and a null argument fits any reference-type parameter. Unity instead
                // fixes a persistent call's signature when the listener is wired.
                var m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == p.methodName && Fits(x.GetParameters(), callArgs));
                if (m == null) { Debug.LogError($"UnityEvent: no method {p.methodName} on {p.target.name}"); continue; }
                m.Invoke(p.target, callArgs);
            }
            foreach (var d in runtime.ToList()) d.DynamicInvoke(args);
        }

        static bool Fits(ParameterInfo[] ps, object[] args) =>
            ps.Length == args.Length && ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(b => b);

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var c = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent)
                c.persistent.Add(new PersistentCall
                {
                    target = map != null && p.target != null && map.TryGetValue(p.target, out var t) ? t : p.target,
                    methodName = p.methodName, fixedArgument = p.fixedArgument,
                    argument = p.argument is Object o && map != null && map.TryGetValue(o, out var a) ? a : p.argument
                });
            return c;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => runtime.Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(arg0, arg1);
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => runtime.Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(arg0, arg1, arg2);
    }
}
