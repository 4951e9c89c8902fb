// Stand-in for the Unity engine's built-in components (audio, rendering, physics bodies and
// colliders, particles, animation), gizmos and inspector attributes: they keep what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;

        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : default;
    }

    public class Renderer : Behaviour
    {
        Material shared;

        public Material material
        {
            get => shared ?? (shared = new Material());
            set => shared = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Rigidbody : Component
    {
        public float drag;
        public bool isKinematic;
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    /// <summary>
    /// A contact that the host sends with OnCollisionEnter.
    /// </summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class ParticleSystem : Component
    {
        bool emitting;

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// A struct, as in Unity, whose enabled writes through to its system.
        /// </summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// The clip it plays.
        /// </summary>
        public string playing;

        public void CrossFade(string animation) => playing = animation;
    }

    /// <summary>
    /// There is no renderer: what is drawn is kept in lists.
    /// </summary>
    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static readonly List<(Vector3 center, float radius)> spheres = new List<(Vector3, float)>();

        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));

        public static void DrawWireSphere(Vector3 center, float radius) => spheres.Add((center, radius));
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

// Imported by src/ with nothing used from them. A namespace with no type is not seen from another
// assembly, so each holds one internal marker.
namespace UnityEngine.AI
{
    class Imported
    {
    }
}

namespace UnityEngine.EventSystems
{
    class Imported
    {
    }
}

namespace UnityEngine.Advertisements
{
    class Imported
    {
    }
}
