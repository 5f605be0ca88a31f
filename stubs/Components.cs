// Stand-in for the Unity engine: physics, input, time, logging, settings, animation, sound, rendering and
// inspector attributes, as far as src/ calls them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box: center and size in the object's space, scaled by its localScale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            var s = transform.localScale;
            var half = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2;
            var middle = transform.position + transform.rotation * center;
            return (middle - half, middle + half);
        }

        internal bool Overlaps(Collider other)
        {
            var (a0, a1) = Bounds();
            var (b0, b1) = other.Bounds();
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void MovePosition(Vector3 position) => transform.position = position;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode switch
            {
                ForceMode.Force => force / mass * Engine.FrameTime,
                ForceMode.Acceleration => force * Engine.FrameTime,
                ForceMode.Impulse => force / mass,
                _ => force
            };
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Engine.Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, LeftShift, RightShift, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;
        public static bool anyKeyDown => Engine.down.Count > 0;
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);

        /// <summary>-1, 0 or 1 from the keys held: A/D and the side arrows, W/S and the up and down arrows.</summary>
        public static float GetAxis(string axisName)
        {
            var (minus, plus) = axisName == "Horizontal"
                ? (new[] { KeyCode.A, KeyCode.LeftArrow }, new[] { KeyCode.D, KeyCode.RightArrow })
                : (new[] { KeyCode.S, KeyCode.DownArrow }, new[] { KeyCode.W, KeyCode.UpArrow });
            return (plus.Any(Engine.held.Contains) ? 1 : 0) - (minus.Any(Engine.held.Contains) ? 1 : 0);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static void Quit() => Engine.quit = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public float volume { get => level; set => level = Math.Clamp(value, 0f, 1f); }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var origin = rect is null ? Vector3.zero : rect.position;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return rect is not null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
