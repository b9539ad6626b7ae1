// Stand-in for Unity's audio, camera, rendering, animation, particle and 2D physics components (Unity engine, not on this machine): plain holders.
using System.Collections.Generic;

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

    /// <summary>No clips: Play starts nothing and fires no animation events.</summary>
    public class Animation : Behaviour
    {
        public bool Play() => false;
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
