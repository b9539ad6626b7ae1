// Stand-in for the Unity player's frame loop, Time, coroutines and yield instructions (Unity engine, not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>Stand-in-only: the host drives the engine with RunFrame.</summary>
    public static class PlayerLoop
    {
        public static event Action Tweens;
        public static event Action Resetting;
        public static void RunFrame(float deltaTime) => Engine.RunFrame(deltaTime);
        public static void Reset() { Engine.ResetAll(); Resetting?.Invoke(); }
        internal static void RunTweens() { try { Tweens?.Invoke(); } catch (Exception e) { Debug.LogException(e); } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_Poll;
        bool m_Done; int m_StartFrame = Time.frameCount;
        public bool allowSceneActivation { get; set; } = true;
        // Done on a frame after the start, once the work behind it reports done.
        public bool isDone
        {
            get
            {
                if (!m_Done && Time.frameCount > m_StartFrame && (m_Poll == null || m_Poll()) && allowSceneActivation) { m_Done = true; OnDone(); }
                return m_Done;
            }
        }
        /// <summary>
        /// Progress jumps from 0 straight to 1 when scene activation is allowed, with no values
        /// between, unlike Unity, which reports loading progress rising towards 0.9 before the
        /// operation completes.
        /// </summary>
        public float progress => isDone ? 1f : allowSceneActivation ? 0f : 0.9f;
        internal virtual void OnDone() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly object s_NextFrame = new object();
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait; int m_WaitFrame; float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) { m_Owner = owner; m_Routine = routine; m_MethodName = methodName; m_Stack.Push(routine); }
        internal void Stop() { m_Done = true; m_Owner.m_Coroutines.Remove(this); }
        bool Ready()
        {
            switch (m_Wait)
            {
                case null: return true;
                case Coroutine c: return c.m_Done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
            }
            if (Time.frameCount <= m_WaitFrame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time >= m_WaitUntil;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
        internal void Step()
        {
            while (!m_Done && Ready())
            {
                m_Wait = null;
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); if (m_Stack.Count == 0) Stop(); continue; }
                var y = top.Current;
                if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { m_Stack.Push(e2); continue; }
                m_Wait = y ?? s_NextFrame;
                m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
            }
        }
    }

    internal static class Engine
    {
        internal sealed class Invocation { public string Method; public float Time, Repeat; public Invocation(string m, float t, float r) { Method = m; Time = t; Repeat = r; } }
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
        static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
        static readonly HashSet<Object> s_Destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly object Keep = new object();

        internal static IEnumerable<GameObject> SceneObjects() => s_Objects.ToArray().Where(g => !g.m_Destroyed && g.InScene);

        internal static void RunFrame(float dt)
        {
            // Unlike Unity, deltaTime here is not capped by a maximum delta time, so one long step
            // passes its whole length into Time.time, and realtimeSinceStartup advances by the
            // given step rather than by the wall clock.
            Time.unscaledDeltaTime = dt; Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime; Time.unscaledTime += dt; Time.realtimeSinceStartup += dt; Time.frameCount++;
            var mbs = s_Behaviours.ToArray();
            foreach (var mb in mbs) if (mb.m_OnEnabled && !mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per frame, before Update, whatever the step, and
            // deltaTime keeps the frame's value inside it; Unity instead runs FixedUpdate zero or
            // more times a frame to keep pace with fixedDeltaTime and reports fixedDeltaTime as
            // deltaTime there.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var mb in mbs) if (mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) Call(mb, name);
            foreach (var mb in mbs)
            {
                if (mb.m_Destroyed) continue;
                foreach (var co in mb.m_Coroutines.ToArray()) co.Step();
                foreach (var inv in mb.m_Invokes.ToArray())
                {
                    if (inv.Time > Time.time || mb.m_Destroyed || !mb.m_Invokes.Contains(inv)) continue;
                    if (inv.Repeat > 0) inv.Time += inv.Repeat; else mb.m_Invokes.Remove(inv);
                    Call(mb, inv.Method);
                }
            }
            foreach (var op in s_Pending.ToArray()) if (op.isDone) s_Pending.Remove(op);
            Animation.AdvanceAll(Time.deltaTime);
            foreach (var mb in mbs) if (mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) Call(mb, "LateUpdate");
            PlayerLoop.RunTweens();
            foreach (var d in s_DestroyQueue.ToArray())
                if (d.time <= Time.time) { s_DestroyQueue.Remove(d); DestroyNow(d.obj); }
        }

        internal static void ResetAll()
        {
            foreach (var g in s_Objects.ToArray()) if (g.transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Pending.Clear(); s_DestroyQueue.Clear(); Animation.s_Playing.Clear(); s_Destroying.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1;
            Application.ResetState(); PlayerPrefs.s_Path = null; Resources.s_Cache.Clear(); AssetBundle.s_Loaded.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (s_Methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            return s_Methods[(type, name, argc)] = m;
        }

        internal static bool Call(Object target, string name, object arg = null, bool hasArg = false)
        {
            var m = FindMethod(target.GetType(), name, hasArg ? 1 : 0) ?? (hasArg ? FindMethod(target.GetType(), name, 0) : null);
            if (m == null) return false;
            object result = null;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static void Send(IEnumerable<GameObject> gos, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var g in gos.ToArray())
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) found |= Call(c, name, value, value != null);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // Brings every behaviour's Awake/OnEnable/OnDisable in line with its object's active state.
        internal static void Refresh(GameObject go, bool subtree = true)
        {
            foreach (var g in subtree ? go.Subtree(true).ToArray() : new[] { go })
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c is Animation an && !an.m_Destroyed) an.SetOn(an.m_Enabled && g.activeInHierarchy);
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject != g) continue;
                    if (!mb.m_Awoken && g.activeInHierarchy) { mb.m_Awoken = true; Call(mb, "Awake"); }
                    if (mb.m_Destroyed || !mb.m_Awoken) continue;
                    bool on = mb.m_Enabled && g.activeInHierarchy;
                    if (on && !mb.m_OnEnabled) { mb.m_OnEnabled = true; Call(mb, "OnEnable"); }
                    else if (!on && mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false; Call(mb, "OnDisable");
                        if (!g.activeInHierarchy) mb.StopAllCoroutines();
                    }
                }
        }

        internal static void QueueDestroy(Object obj, float t) => s_DestroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed || !s_Destroying.Add(o)) return;
            try
            {
                if (o is GameObject go)
                {
                    var all = go.Subtree(true).ToArray();
                    foreach (var g in all) foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour mb && mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
                    foreach (var g in all)
                    {
                        foreach (var c in g.m_Components.ToArray()) DestroyComponent(c);
                        g.m_Destroyed = true; s_Objects.Remove(g);
                    }
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                }
                else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
                else if (o is Component c) { DestroyComponent(c); c.m_GameObject?.m_Components.Remove(c); }
                else o.m_Destroyed = true;
            }
            finally { s_Destroying.Remove(o); }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
                mb.StopAllCoroutines(); mb.m_Invokes.Clear();
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        internal static void BroadcastAll(string name, object arg = null, bool hasArg = false)
        {
            foreach (var mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed && mb.m_GameObject.InScene) Call(mb, name, arg, hasArg);
        }

        internal static RectTransform MakeRect(GameObject go)
        {
            var old = go.transform;
            var r = new RectTransform { m_GameObject = go, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            r.m_Children.AddRange(old.m_Children);
            foreach (var ch in r.m_Children) ch.m_Parent = r;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = r;
            go.m_Components[0] = r; old.m_Destroyed = true;
            return r;
        }

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !Regex.IsMatch(a.GetName().Name, "^(System|Microsoft|netstandard|mscorlib|Newtonsoft|xunit)")).SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
            t = all.FirstOrDefault(x => x.FullName == name)
                ?? all.FirstOrDefault(x => x.Name == name && (x.Namespace ?? "").StartsWith("UnityEngine"))
                ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
            return s_Types[name] = t;
        }

        // Instantiate: copies the tree, then remaps references that point inside it to the copies.
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var o = (Object)JsonUtility.Create(original.GetType());
                o.m_Name = original.m_Name + "(Clone)"; if (o.m_InstanceID == 0) o.m_InstanceID = Object.NextId();
                CopyFields(original, o, map);
                return o;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var copy = CloneTree(src, map);
            foreach (var kv in map.ToArray()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            copy.m_Name = src.m_Name + "(Clone)";
            var st = src.transform; var ct = copy.transform;
            if (parent != null) { ct.m_Parent = parent; parent.m_Children.Add(ct); }
            copy.m_Template = false;
            if (pos.HasValue) { ct.position = pos.Value; ct.rotation = rot.Value; }
            else if (parent != null && worldStays) { ct.position = st.position; ct.rotation = st.rotation; }
            Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var st = src.transform;
            var go = new GameObject(src.m_Name, st is RectTransform, true) { m_Active = src.m_Active, tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            map[src] = go;
            var ct = go.transform; map[st] = ct;
            ct.m_LocalPosition = st.m_LocalPosition; ct.m_LocalRotation = st.m_LocalRotation; ct.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && ct is RectTransform cr) { cr.anchorMin = sr.anchorMin; cr.anchorMax = sr.anchorMax; cr.pivot = sr.pivot; cr.sizeDelta = sr.sizeDelta; }
            foreach (var c in src.m_Components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go; n.hideFlags = c.hideFlags; go.m_Components.Add(n); map[c] = n;
                if (n is Behaviour b) b.m_Enabled = ((Behaviour)c).m_Enabled;
                if (n is MonoBehaviour mb) s_Behaviours.Add(mb);
            }
            foreach (var ch in st.m_Children)
            {
                var cc = CloneTree(ch.m_GameObject, map);
                cc.m_Template = false; cc.transform.m_Parent = ct; ct.m_Children.Add(cc.transform);
            }
            return go;
        }

        static readonly Type[] s_EngineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object), typeof(ScriptableObject) };
        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && Array.IndexOf(s_EngineBases, t) < 0; t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return s_Fields[type] = l.ToArray();
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                // Every instance field declared below the engine base classes is copied unless
                // marked NonSerialized, including private fields without SerializeField, which
                // Unity's Instantiate leaves at the clone's own initial values.
                var v = f.IsDefined(typeof(NonSerializedAttribute), false) ? Keep : Copy(f.GetValue(src), map);
                if (v != Keep) f.SetValue(dst, v);
            }
        }
        static object CopyElem(object e, Dictionary<object, object> map) { var r = Copy(e, map); return r == Keep ? e : r; }
        static object Copy(object v, Dictionary<object, object> map)
        {
            object m;
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out m) ? m : o;
                case string _: return v;
                // Delegates are copied here, with targets inside the cloned tree swapped for their
                // copies; Unity does not serialize delegate fields, so its clone keeps its own
                // initial value for them.
                case Delegate d:
                    var list = d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray();
                    return Delegate.Combine(list);
                case Array a when a.Rank == 1: // Unity serializes no other arrays: a clone keeps its own initial value
                    if (map.TryGetValue(a, out m)) return m;
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length); map[a] = r;
                    for (int i = 0; i < a.Length; i++) r.SetValue(CopyElem(a.GetValue(i), map), i);
                    return r;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsValueType)
            {
                foreach (var f in Fields(t)) if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) { var fv = Copy(f.GetValue(v), map); if (fv != Keep) f.SetValue(v, fv); }
                return v;
            }
            if (map.TryGetValue(v, out m)) return m;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t); map[v] = l;
                foreach (var e in (IList)v) l.Add(CopyElem(e, map));
                return l;
            }
            var ns = t.Namespace ?? "";
            // The map makes two fields that share one plain serializable object share one copy,
            // and a null field stays null; Unity's serializer without SerializeReference writes
            // each reference separately, giving separate copies, and fills null fields of such
            // classes with new instances.
            if ((t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System")) || ns.StartsWith("UnityEngine"))
            {
                var c = JsonUtility.Create(t); map[v] = c;
                CopyFields(v, c, map);
                return c;
            }
            return Keep;
        }
    }
}
