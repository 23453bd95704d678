// Stand-in for the Unity engine: Camera, Animator, physics, particles, audio, text and asset classes (not the real engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? _aspect;
        public float orthographicSize { get; set; } = 5;
        /// <summary>Screen.width / Screen.height unless set.</summary>
        public float aspect { get => _aspect ?? (float)Screen.width / Screen.height; set => _aspect = value; }
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        /// <summary>The first camera tagged "MainCamera", else the first camera.</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? allCameras.FirstOrDefault();
    }

    /// <summary>Keeps the state last played and fires the host's clip events (Host.RegisterClipEvent).</summary>
    public class Animator : Behaviour
    {
        float stateTime;
        readonly HashSet<int> fired = new HashSet<int>();
        public float speed { get; set; } = 1;
        /// <summary>Stand-in extra: the state last played.</summary>
        public string CurrentState { get; private set; }
        /// <summary>Stand-in extra: the controller's entry state, played each time the animator is enabled (like Unity).</summary>
        public string defaultState;

        public void Play(string stateName) => Enter(stateName);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1) => Enter(stateName);
        internal void Enter(string state) { CurrentState = state; stateTime = 0; fired.Clear(); }

        // Clip time runs with scaled time and the animator's speed; each event fires once per play.
        internal void Advance(float deltaTime)
        {
            if (CurrentState == null || !Host.clipEvents.TryGetValue(CurrentState, out var events)) return;
            stateTime += deltaTime * speed;
            for (int i = 0; i < events.Count; i++)
            {
                if (events[i].time > stateTime || !fired.Add(i)) continue;
                foreach (var c in gameObject.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Host.Send(c, events[i].method);
            }
        }
    }

    /// <summary>Records forces (not simulated); a non-kinematic body with gravity falls in the fixed step.</summary>
    public class Rigidbody : Component
    {
        Vector3 velocity;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>Stand-in extra: forces passed to AddForce.</summary>
        public readonly List<Vector3> Forces = new List<Vector3>();
        public void AddForce(Vector3 force) { Forces.Add(force); }

        // Unity's default gravity, -9.81 world units a second squared; the scene's scale turns it into local units.
        internal void Fall(float step)
        {
            if (isKinematic || !useGravity) { velocity = Vector3.zero; return; }
            velocity += new Vector3(0, -9.81f, 0) * step;
            transform.position += velocity * step;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class ParticleSystem : Component
    {
        bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { system = this };
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public struct MainModule
        {
            internal ParticleSystem system;
            public bool playOnAwake { get => system.playOnAwake; set => system.playOnAwake = value; }
        }
    }

    /// <summary>Records what is asked (no sound).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        /// <summary>Stand-in extra: how many times Play was called.</summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }
    public class Font : Object { }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
    }
}
