// Stand-in for UnityEngine.Events (Unity engine, not on this machine): UnityEvent with persistent (view-bound) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;   // the inspector's static argument (int, float, string, bool), or null
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Calls;

        List<PersistentCall> Persistent => m_PersistentCalls ??= new List<PersistentCall>();
        protected List<Delegate> Calls => m_Calls ??= new List<Delegate>();

        /// <summary>Stand-in only: binds target's public method by name, as Unity's inspector does (the view loader calls it).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) => Persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        public int GetPersistentEventCount() => Persistent.Count;
        public void RemoveAllListeners() => Calls.Clear();

        // Persistent listeners run first, then the runtime ones; listeners on destroyed objects are skipped, as in Unity.
        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in Persistent.ToArray())
            {
                if (call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                object[] a = call.argument != null ? new[] { call.argument } : args;
                MethodInfo m = FindMethod(call.target.GetType(), call.methodName, a);
                if (m == null) { Debug.LogWarning("UnityEvent: no public method " + call.methodName + " on " + call.target.GetType().Name); continue; }
                m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : a, null);
            }
        }

        protected IEnumerable<T> LiveCalls<T>() where T : Delegate
            => Calls.ToArray().Where(d => !(d.Target is Object o && o == null)).Cast<T>();

        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            MethodInfo[] ms = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name).ToArray();
            return ms.FirstOrDefault(m => args.Length == 1 && m.GetParameters().Length == 1
                                          && (args[0] == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
                   ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Calls.Add(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in LiveCalls<UnityAction>()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// This generic event has no AddListener or RemoveListener, unlike Unity, so the shown code
        /// gives it only persistent listeners.
        /// </summary>
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> a in LiveCalls<UnityAction<T0>>()) a(arg0); }
    }
}
