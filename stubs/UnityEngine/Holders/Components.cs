// Stand-in for Unity's audio, camera, rendering, animation, particle and 2D physics components (Unity engine, not on this machine): plain holders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Plays nothing: Play sets isPlaying until Pause; no clip ever ends.</summary>
    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour { }

    /// <summary>Screen pixels are world units, as the stand-in RectTransformUtility takes them.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        public Camera() { s_All.Add(this); }

        // The first live active camera; a "Main Camera" is made when the scene has none.
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                foreach (Camera c in s_All) if (c.isActiveAndEnabled) return c;
                return new GameObject("Main Camera").AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class SpriteRenderer : Component
    {
        [field: SerializeField] public Material sharedMaterial { get; set; }
    }

    /// <summary>Keeps the parameters set on it; no states play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [field: SerializeField] public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) => m_Params[name] = value;
        public void SetInteger(string name, int value) => m_Params[name] = value;
    }

    /// <summary>A clip as a view holds it: its length and its events.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>A clip's event: the method called at its time, with its optional argument.</summary>
    [System.Serializable]
    public class AnimationEvent
    {
        public string functionName, stringParameter;
        public int intParameter;
        public float time;
    }

    /// <summary>Plays its default clip over the frame loop while active, firing each event at its time by SendMessage to the object's scripts.</summary>
    public class Animation : Behaviour
    {
        internal static readonly List<Animation> s_Playing = new List<Animation>();
        [field: SerializeField] public AnimationClip clip { get; set; }
        [field: SerializeField] public bool playAutomatically { get; set; } = true;
        float m_Time;
        int m_NextEvent;
        bool m_On;

        // As Unity does, the default clip starts by itself each time the component becomes active and enabled.
        internal void SetOn(bool on)
        {
            if (on && !m_On && playAutomatically) Play();
            m_On = on;
        }

        /// <summary>Starts the default clip from its beginning unless it is already playing; false when there is none to play.</summary>
        public bool Play()
        {
            if (clip == null || !isActiveAndEnabled) return false;
            if (s_Playing.Contains(this)) return true;
            m_Time = 0; m_NextEvent = 0;
            s_Playing.Add(this);
            return true;
        }

        internal static void AdvanceAll(float deltaTime)
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (a.m_Destroyed || a.clip == null) { s_Playing.Remove(a); continue; }
                if (a.isActiveAndEnabled) a.Advance(deltaTime);
            }
        }

        void Advance(float deltaTime)
        {
            m_Time += deltaTime;
            AnimationEvent[] events = clip.events.OrderBy(e => e.time).ToArray();
            while (m_NextEvent < events.Length && events[m_NextEvent].time <= m_Time && s_Playing.Contains(this))
                Fire(events[m_NextEvent++]);
            if (m_Time >= clip.length && m_NextEvent >= events.Length) s_Playing.Remove(this);
        }

        // Each script with the method gets the argument its parameter takes, as Unity passes it.
        void Fire(AnimationEvent e)
        {
            bool found = false;
            foreach (Component c in m_GameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), e.functionName, 1);
                object arg = m == null ? null : m.GetParameters()[0].ParameterType == typeof(string) ? e.stringParameter : (object)e.intParameter;
                found |= Engine.Call(c, e.functionName, arg, m != null);
            }
            if (!found) Debug.LogError($"AnimationEvent '{e.functionName}' on animation '{clip.name}' has no receiver!");
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool m_Loop = true;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
        }
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
