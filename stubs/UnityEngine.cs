// Stand-in for Unity's engine API (UnityEngine) as the game's scripts call it. No renderer, no
// physics solver and no audio: objects, components, transforms, messages and the frame loop
// (Engine.cs) do the engine's part so that the scripts run as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroys at once (Unity waits for the frame's end), with OnDisable and OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.DestroyNow();
            obj.destroyed = true;
        }
        /// <summary>
        /// Unity applies DontDestroyOnLoad only to root objects and warns for a child, while this
        /// stub sets the scene of any object it is given, parented or not.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? (target as Component)?.gameObject).scene = null;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Engine.SceneInfo scene = Engine.activeScene;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.type) == null) AddComponent(require.type);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            if (activeInHierarchy && !Engine.deferAwake) (component as MonoBehaviour)?.Wake();
            return component;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            // The walk up the parents never checks activeInHierarchy, unlike Unity, whose
            // GetComponentInParent by default returns only components on active objects.
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }
        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            var before = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            foreach (var g in Hierarchy())
            {
                if (value && g.activeInHierarchy && !Engine.deferAwake)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) b.Wake();
                if (!value && before.Contains(g))
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) b.Disabled();
            }
        }

        /// <summary>
        /// Unity throws for a tag that is not defined in its tag list. This stub has no such list,
        /// so any string is accepted and a tag with no active match gives null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Calls the named method, private ones too, on every behaviour of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (b) Engine.Call(b, methodName, value);
        }

        internal void DestroyNow()
        {
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.ToList()) c.DestroyNow();
            transform.parent?.children.Remove(transform);
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        internal virtual void DestroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                var behaviour = this as MonoBehaviour;
                if (behaviour == null || !behaviour.awake || !gameObject.activeInHierarchy) return;
                Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal void Wake()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awake)
            {
                awake = true;
                Engine.Call(this, "Awake");
            }
            if (enabled && !destroyed) Engine.Call(this, "OnEnable");
        }
        internal void Disabled()
        {
            if (awake && enabled) Engine.Call(this, "OnDisable");
        }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (gameObject.activeInHierarchy) Disabled();
            destroyed = true;
            if (awake) Engine.Call(this, "OnDestroy");
            Engine.behaviours.Remove(this);
            base.DestroyNow();
        }

        /// <summary>
        /// If the object is inactive, Step returns before the routine runs and the coroutine is
        /// never scheduled. Unity logs an error in that case, while here the call does nothing
        /// without a word.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            return coroutine;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Moving under an inactive parent, or out from under one, sends no OnEnable or OnDisable
        /// here. In Unity, a change of activeInHierarchy caused by SetParent does send them.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // Transforms carry no scale in this stub, so world position and rotation combine only
            // the parents' positions and rotations. Unity's also apply each parent's scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * Mathf.Deg2Rad / 2;
            Vector3 n = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(half));
        }
        /// <summary>Unity's order: around z, then x, then y.</summary>
        public static Quaternion Euler(Vector3 e) =>
            AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, Vector3.forward);
        public Vector3 eulerAngles
        {
            get
            {
                float ex = (float)Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
                float ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            // A zero forward gives identity without a word here, whereas Unity logs a message
            // about the zero viewing vector before returning identity.
            if (forward.sqrMagnitude < 1e-10f) return identity;
            Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized, u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float time, deltaTime, timeSinceLevelLoad, realtimeSinceStartup;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }

    public static class Input
    {
        internal static Dictionary<Enum, float> now = new Dictionary<Enum, float>(), last = new Dictionary<Enum, float>();
        public static bool GetKeyDown(KeyCode key) => now.ContainsKey(key) && !last.ContainsKey(key);
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TimeJumpGame");
        public static string dataPath => AppContext.BaseDirectory;
        public static string version = "0.1";
        /// <summary>Runs OnApplicationQuit on live behaviours and ends the host's loop.</summary>
        public static void Quit()
        {
            foreach (var b in Engine.behaviours.ToList())
                if (b && b.gameObject.activeInHierarchy) Engine.Call(b, "OnApplicationQuit");
            Engine.running = false;
        }
    }

    /// <summary>Kept as JSON in persistentDataPath/prefs.json, so a key survives a restart.</summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Dictionary<string, string> Read() => System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        /// <summary>
        /// Every Set call reads the whole file, changes one key and writes the file back at once.
        /// Unity keeps prefs in memory and writes them on PlayerPrefs.Save or when the application
        /// quits.
        /// </summary>
        static void Write(string key, object value)
        {
            var prefs = Read();
            prefs[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
        static string Get(string key) => Read().TryGetValue(key, out string value) ? value : null;
        public static bool HasKey(string key) => Get(key) != null;
        public static void SetInt(string key, int value) => Write(key, value);
        public static void SetFloat(string key, float value) => Write(key, value);
        public static void SetString(string key, string value) => Write(key, value);
        public static int GetInt(string key) => int.TryParse(Get(key), out int value) ? value : 0;
        public static float GetFloat(string key) => float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value) ? value : 0;
        public static string GetString(string key) => Get(key) ?? "";
    }

    /// <summary>Public fields only, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try
            {
                using var document = JsonDocument.Parse(json);
                foreach (FieldInfo field in objectToOverwrite.GetType().GetFields())
                    if (document.RootElement.TryGetProperty(field.Name, out JsonElement value))
                        field.SetValue(objectToOverwrite, value.Deserialize(field.FieldType, options));
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        public static string processorType => File.Exists("/proc/cpuinfo")
            ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name"))?.Split(':')[1].Trim() : System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static string graphicsDeviceName => "none (no renderer)";
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public struct Resolution
    {
        public int width, height;
    }
    public static class Screen
    {
        public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };
        public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
    public class Display
    {
        public static Display[] displays = { new Display() };
    }
    public static class QualitySettings
    {
        static int level = 2;
        public static int vSyncCount = 1;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class Texture : Object
    {
        public int width, height;
    }
    /// <summary>Pixels stay blank (there is no renderer); the PNG is real.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            BigGustave.PngBuilder.Create(width, height, true).Save(stream);
            return stream.ToArray();
        }
        public bool LoadImage(byte[] data)
        {
            BigGustave.Png png = BigGustave.Png.Open(data);
            width = png.Width;
            height = png.Height;
            return true;
        }
    }
    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// This returns the Camera of the first active object tagged MainCamera, even if that
        /// camera is disabled or the object has none. Unity returns the first enabled camera with
        /// that tag.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    /// <summary>Keeps its parameters, the triggers set in order and the state played.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public string playing;
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
        public void Play(string stateName) => playing = stateName;
    }

    public class AnimationClip : Object
    {
        public float length;
    }
    public class AnimationState
    {
        public string name;
        public float speed = 1, time, length;
    }
    /// <summary>Holds the clips the host gives it; the host raises their animation events.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public string playing;
        public bool isPlaying => playing != null;
        public AnimationState this[string name] => states[name];
        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { name = newName, length = clip.length };
            this.clip ??= clip;
            clip.name ??= newName;
        }
        public bool Play() => Play(clip?.name ?? states.Keys.FirstOrDefault());
        public bool Play(string animation)
        {
            playing = animation;
            return animation != null;
        }
        public void Stop() => playing = null;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
    public class MeshCollider : Collider { }
    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) => gameObject = other;
    }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    /// <summary>Moves by its velocity each fixed step unless kinematic; no collisions, no gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;
        public CollisionDetectionMode collisionDetectionMode;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Force, Acceleration and Impulse all take force times deltaTime over mass here. In
            // Unity, Acceleration ignores mass and Impulse takes no time step. For example, with
            // mass 2, deltaTime 0.5 and a force of 4 in Impulse mode, velocity grows by 1 here but
            // by 2 in Unity.
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime / mass;
        }
        /// <summary>
        /// The position is set at once, where Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }
    public static class Physics
    {
        /// <summary>
        /// The body is empty, so this has no effect here, while Unity stops collisions between the
        /// two colliders. No collisions are computed in this stub anyway.
        /// </summary>
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }
    public class AsyncOperation : YieldInstruction { }

    /// <summary>Runs until its next yield; the frame loop resumes it when its wait is over.</summary>
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool realtime, endOfFrame;
        internal int yieldedFrame;

        internal bool Alive => owner && owner.gameObject.activeInHierarchy;
        internal bool Ready => Time.frameCount > yieldedFrame && (realtime ? Time.realtimeSinceStartup : Time.time) >= resumeAt;

        internal void Step()
        {
            Engine.coroutines.Remove(this);
            if (!Alive || !routine.MoveNext()) return;
            object current = routine.Current;
            endOfFrame = current is WaitForEndOfFrame;
            realtime = current is WaitForSecondsRealtime;
            // A yielded Coroutine or AsyncOperation is not a WaitForSeconds, so it counts as zero
            // seconds and the routine resumes on a later frame. Unity waits until the yielded
            // coroutine or operation has finished.
            float seconds = (current as WaitForSeconds)?.seconds ?? 0;
            resumeAt = (realtime ? Time.realtimeSinceStartup : Time.time) + seconds;
            yieldedFrame = Time.frameCount;
            Engine.coroutines.Add(this);
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public class PlayableDirector : Behaviour
    {
        public PlayState state;
        public void Play() => state = PlayState.Playing;
    }
}
