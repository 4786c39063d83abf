// Stand-in for the Unity engine's math, physics and plain components (UnityEngine, UnityEngine.UI,
// UnityEngine.AI): value holders for what the scripts set and read, and a sphere Raycast. Unity
// can't run here, and nothing is rendered, animated, heard or navigated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);

        public float magnitude => MathF.Sqrt(Dot(this, this));

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>A rotation kept as its Euler angles in degrees.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue => new Color(0, 0, 1);

        public static Color white => new Color(1, 1, 1);

        public static Color green => new Color(0, 1, 0);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static float PingPong(float t, float length)
        {
            var r = t - MathF.Floor(t / (length * 2)) * length * 2;
            return length - MathF.Abs(r - length);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Component
    {
        /// <summary>Each renderer has its own material.</summary>
        public Material material { get; set; } = new Material();
    }

    /// <summary>A sphere around its object, for Raycast; the host sends the trigger and collision messages.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider whose sphere the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var dir = direction * (1 / direction.magnitude);
            var best = maxDistance;
            hitInfo = default;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                var toCenter = collider.transform.position - origin;
                var along = Vector3.Dot(toCenter, dir);
                var inside = collider.radius * collider.radius - (Vector3.Dot(toCenter, toCenter) - along * along);
                var distance = along - MathF.Sqrt(Math.Max(inside, 0));
                if (toCenter.magnitude > collider.radius && along > 0 && inside >= 0 && distance <= best)
                {
                    best = distance;
                    hitInfo.collider = collider;
                }
            }

            return hitInfo.collider is not null;
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is ignored here; in Unity it is drawn above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        /// <summary>
        /// This stub stores the value as given, while Unity's Slider clamps it to its minValue and
        /// maxValue, which are 0 and 1 by default.
        /// </summary>
        public float value;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        /// <summary>
        /// This stub does no clamping, while Unity keeps fillAmount between 0 and 1.
        /// </summary>
        public float fillAmount = 1;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public Vector3 destination;
        public bool isStopped;

        public void Stop() => isStopped = true;
    }
}
