// Stand-in for Unity's built-in components and services: plain physics, input from the host,
// time, scenes, and drawing, sound and animation that only keep what was asked of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { E }

    /// <summary>Answers from what the host set: Down and Up hold for the first frame after a press or release.</summary>
    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        static Dictionary<string, (bool held, int down, int up)> buttons = new Dictionary<string, (bool, int, int)>();

        internal static void Clear() { axes.Clear(); buttons.Clear(); }
        internal static void Set(string name, bool held)
        {
            buttons.TryGetValue(name, out var b);
            if (held) buttons[name] = (true, Time.frameCount + 1, b.up);
            else buttons[name] = (false, b.down, Time.frameCount + 1);
        }

        public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
        public static float GetAxis(string name) { return GetAxisRaw(name); }
        public static bool GetButton(string name) { return buttons.TryGetValue(name, out var b) && b.held; }
        public static bool GetButtonDown(string name) { return buttons.TryGetValue(name, out var b) && b.down == Time.frameCount; }
        public static bool GetButtonUp(string name) { return buttons.TryGetValue(name, out var b) && b.up == Time.frameCount; }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown("key " + key); }
        public static string[] GetJoystickNames() { return Host.Joysticks; }
    }

    public static class Debug
    {
        public static void Log(object message) { if (Host.Verbose) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (Host.Verbose) Console.WriteLine("Warning: " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct LayerMask { public int value; }

    #region physics
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

    /// <summary>No gravity and no collision response: velocity moves the body each physics step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Collision { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        /// <summary>Half the size of the collider's local box.</summary>
        internal abstract Vector3 Extents();

        internal bool Overlaps(Collider other)
        {
            Bounds(out Vector3 aMin, out Vector3 aMax);
            other.Bounds(out Vector3 bMin, out Vector3 bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        /// <summary>World axis-aligned bounds of the rotated, scaled local box.</summary>
        void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 e = Vector3.Scale(Extents(), transform.lossyScale);
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            Vector3 half = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            Vector3 c = transform.TransformPoint(center);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents() { return size / 2; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents() { return new Vector3(radius, radius, radius); }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 Extents() { return new Vector3(radius, Math.Max(height / 2, radius), radius); }
    }
    #endregion

    #region drawing, sound, animation
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float pixelWidth = 1920;
        public float pixelHeight = 1080;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>Plain perspective projection: pixels from the bottom left, z the depth in front.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = pixelHeight / 2 / (float)Math.Tan(fieldOfView * Math.PI / 360);
            if (p.z == 0) return new Vector3(pixelWidth / 2, pixelHeight / 2, 0);
            return new Vector3(pixelWidth / 2 + p.x / p.z * scale, pixelHeight / 2 + p.y / p.z * scale, p.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material shared;
        private Material own;

        public Material sharedMaterial { get { return own ?? shared; } set { shared = value; own = null; } }
        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get { return own ?? (own = shared == null ? new Material() : new Material(shared)); }
            set { own = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Projector : Behaviour { }

    /// <summary>Alive until its duration has passed since it started.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        private float startTime;
        internal override void OnAwake() { startTime = Time.time; }
        public bool IsAlive() { return Time.time - startTime < duration; }
    }

    public class AnimationClip : Object { public float length; }

    public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } }

    public class Animator : Behaviour
    {
        /// <summary>The clip the host says is playing on layer 0.</summary>
        public AnimationClip clip;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }
    }

    public class AudioClip : Object { }

    /// <summary>Nothing is heard: what was played goes to Host.Played.</summary>
    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Host.Played.Add(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Host.Played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { Host.Played.Add(clip); }
    }
    #endregion
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A load happens at the end of the frame: every object not kept is destroyed, then the host builds the scene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex < Host.BuildScenes.Count ? Host.BuildScenes[sceneBuildIndex] : "Scene " + sceneBuildIndex;
        }
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
    }
}
