// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.EventSystems). Not the engine: plain objects, the life cycle, a frame loop that the
// host steps and plain 2D physics, so that the game's scripts run here. No rendering, no sound.
// Only the members that src/ calls, written from those callers, plus the host's part (Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Host.ScheduleDestroy(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Here a child makes its root survive scene loads; Unity applies DontDestroyOnLoad
            // only to root objects and warns, keeping nothing, when given a child.
            if (go) go.transform.root.gameObject.kept = true;
        }
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Host.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        public static Object Instantiate(Object original) => Host.Copy(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Copy(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Host.Copy(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Copy(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;
        internal string scene;
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Host.buildingAsset;
            scene = Host.sceneBeingBuilt ?? SceneManager.activeName;
            // Every object gets a RectTransform here, even outside a canvas; in Unity a plain
            // object has a Transform, so a cast to RectTransform that works here can fail there.
            var t = new RectTransform { gameObject = this };
            transform = t;
            components.Add(t);
            if (!asset) Host.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !asset && !destroyed;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Host.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Host.Create(type);
            c.gameObject = this;
            Host.ApplyDefaults(c);
            components.Add(c);
            if (Live) Host.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.asset) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>
        /// Matches the exact name only; Unity's Find also accepts a path such as a/b and walks the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            // An object with no method of that name is passed over silently here; Unity's
            // SendMessage by default logs an error when nothing receives it.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Host.Call(b, methodName, value);
        }
        /// <summary>
        /// Any string compares here; Unity reports an error for a tag that is not defined in the
        /// project.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && gameObject != null && gameObject.Live && gameObject.activeInHierarchy && b.awoken)
                    Host.Call(b, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, Host.RoutineName(routine));
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return Host.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, methodName);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Host.StopCoroutines(this, (string)null);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            // No Awake or OnEnable is called on the new instance here, unlike Unity, which calls
            // both on CreateInstance.
            var o = (ScriptableObject)Activator.CreateInstance(type);
            Host.ApplyDefaults(o);
            return o;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation = true;
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// Looks only at direct children with that exact name; Unity's Transform.Find also takes a
        /// path such as Arm/Hand.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentTransform) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, lossy = lossyScale; Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (p != null && p.gameObject.asset) MarkAsset(gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(Div(lossy.x, ps.x), Div(lossy.y, ps.y), Div(lossy.z, ps.z));
            }
            if (gameObject.Live) Host.ActivationChanged(gameObject, was);
        }
        static void MarkAsset(GameObject go)
        {
            go.asset = true;
            Host.objects.Remove(go);
            foreach (var c in go.transform.children) MarkAsset(c.gameObject);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);
        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRot = localRot * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Read and written as localPosition's x and y here; in Unity anchoredPosition is measured
        /// from the anchor point, so the two agree only when the anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Assumes a centred pivot and sizeDelta as the full size: 100 by 100 gives x = y = -50;
        /// Unity's rect also follows the pivot and, with spread anchors, the parent's size.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Sprite : Object { }
    // A text file among the Resources.
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Renderer : Component { public bool enabled = true; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    /// <summary>
    /// Parameters are only stored: there is no state machine, any name is accepted, and a trigger
    /// stays true until overwritten, whereas Unity warns about unknown parameters and resets a
    /// trigger once a transition consumes it.
    /// </summary>
    public class Animator : Behaviour
    {
        public bool logWarnings = true;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string n, bool v) => parameters[n] = v;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void SetTrigger(string n) => parameters[n] = true;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop only flip this flag, so isPlaying never turns false by itself as a
        /// finished Unity particle system's does.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Assumes an orthographic camera looking along +z and ignores its rotation: with
        /// orthographicSize 5 on a 1280 by 720 screen, a point 8.89 units right of the camera maps
        /// to x = 1280; Unity also applies the camera's rotation, projection and viewport.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
            return new Vector3(((p.x - c.x) / w + 0.5f) * Screen.width, ((p.y - c.y) / h + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable fields here; in Unity these are read-only properties that report the
        /// real window.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Stays LinuxPlayer unless a caller sets it; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName => SceneManager.activeName;
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        /// <summary>
        /// Only records the URL; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);
        /// <summary>
        /// Only raises the flag and the program goes on running, while Unity's player quits.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 and reseeded by Host.Reset, so runs repeat exactly; Unity seeds its
        /// generator differently at start and gives another sequence for the same seed.
        /// </summary>
        static System.Random rng = new System.Random(1);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// Never returns max, since NextDouble stays below 1, while Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI, Rad2Deg = 180f / PI, Deg2Rad = PI / 180f, Infinity = float.PositiveInfinity;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(params float[] v) => v.Max();
        public static int Max(params int[] v) => v.Max();
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(params float[] v) => v.Min();
        public static int Min(params int[] v) => v.Min();
        /// <summary>
        /// Uses a fixed tolerance of 1e-5: 1000 and 1000.001 differ here, while Unity scales its
        /// tolerance with the magnitudes and treats such large values as equal.
        /// </summary>
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-5f;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Axis(float deg, float ax, float ay, float az)
        {
            double h = deg * Math.PI / 360.0, s = Math.Sin(h);
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(h));
        }
        // Unity's order: around z, then x, then y.
        public static Quaternion Euler(Vector3 e) => Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Vector3 eulerAngles
        {
            get
            {
                // rotation matrix of R = Ry * Rx * Rz, then read the angles back
                float m12 = 2 * (y * z - w * x);
                float ex = (float)Math.Asin(Math.Clamp(-m12, -1f, 1f));
                float ey, ez;
                if (Math.Abs(m12) < 0.99999f)
                {
                    ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                else
                {
                    ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                    ez = 0;
                }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
            set => this = Euler(value);
        }
        static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; if (a >= 359.9999f) a = 0; return a; }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Joins keys with straight lines and holds the end values outside them: keys (0,0) and
        /// (2,10) give 5 at t = 1; Unity uses each key's tangents and the curve's wrap modes.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// Only the keys src uses, numbered from 0 in this order: A is 1 here but 97 in Unity, so a key
    /// code stored as a number does not carry over.
    /// </summary>
    public enum KeyCode
    {
        None, A, C, D, J, K, L, R, U, V, Alpha1, Escape, LeftAlt, LeftArrow, RightArrow, LeftCommand, LeftControl, LeftShift,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public int fingerId;
    }

    // Input is state that the host sets: keys held (a key is "down" in the first frame it is held),
    // touches and axes (a gamepad's sticks and triggers are axes).
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static string[] joystickNames = new string[0];

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !before.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && before.Contains(k);
        /// <summary>
        /// An axis the host never set reads 0 here; Unity throws for an axis name missing from its
        /// input settings and smooths keyboard axes over time.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static string[] GetJoystickNames() => joystickNames;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int i) => touches[i];

        public static void SetKey(KeyCode k, bool down) { if (down) held.Add(k); else held.Remove(k); }
        public static void ReleaseAll() { held.Clear(); touches.Clear(); axes.Clear(); }
        internal static void EndFrame() { before.Clear(); before.UnionWith(held); }
        internal static void Reset() { ReleaseAll(); before.Clear(); joystickNames = new string[0]; }
    }

    // PlayerPrefs: kept in memory, written to a file on Save and at the end of a run, read at start.
    public static class PlayerPrefs
    {
        public static string path = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> prefs;
        static bool hooked;

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                if (!hooked) { hooked = true; AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }
                return prefs;
            }
        }
        static void Set(string key, object v) => Prefs[key] = JsonSerializer.SerializeToElement(v);
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        /// <summary>
        /// Any stored number answers both GetInt, cut toward zero (2.9 gives 2), and GetFloat;
        /// Unity keeps the type each key was set with and returns the default on a mismatch.
        /// </summary>
        public static int GetInt(string key, int d = 0) => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : d;
        public static float GetFloat(string key, float d = 0f) => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : d;
        public static string GetString(string key, string d = "") => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() { if (prefs != null) File.WriteAllText(path, JsonSerializer.Serialize(prefs)); }
        internal static void Forget() => prefs = new Dictionary<string, JsonElement>();
    }

    // Resources.Load: data assets are Resources/<path>.json beside the program ("$type" names the
    // class where the caller doesn't); a field that refers to another asset holds that asset's
    // path. Prefabs are engine assets: the host builds them and registers them under a path.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, null);
        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out var p)) return p;
            if (loaded.TryGetValue(path, out var l)) return l;
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return type == typeof(Sprite) ? new Sprite { name = path } : null;
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
            var node = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            if (node["$type"] != null) { type = Host.FindType((string)node["$type"]); node.Remove("$type"); }
            var asset = (Object)node.Deserialize(type, Host.json);
            asset.name = System.IO.Path.GetFileName(path);
            Host.ApplyDefaults(asset);
            loaded[path] = asset;
            return asset;
        }
        internal static void Reset() { prefabs.Clear(); loaded.Clear(); }
    }

    class AssetPathConverter<T> : JsonConverter<T> where T : Object
    {
        public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) =>
            reader.TokenType == JsonTokenType.String ? (T)Resources.Load(reader.GetString(), t) : null;
        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o) => writer.WriteStringValue(value?.name);
    }
    class AssetPathConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) =>
            (JsonConverter)Activator.CreateInstance(typeof(AssetPathConverter<>).MakeGenericType(t));
    }

    // ---------------------------------------------------------------- physics

    public enum ForceMode2D { Force, Impulse }
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
        FreezePosition = FreezePositionX | FreezePositionY, FreezeAll = FreezePosition | FreezeRotation
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1f, mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }
    }

    public struct Bounds
    {
        public Vector2 min, max;
        public Vector2 center => (min + max) * 0.5f;
        public bool Overlaps(Bounds o, float slack = 0f) =>
            min.x < o.max.x + slack && o.min.x < max.x + slack && min.y < o.max.y + slack && o.min.y < max.y + slack;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb) return rb; } return null; }
        }
        internal Vector2 Center => transform.TransformPoint(offset);
        internal virtual Vector2 Extents => Vector2.zero;
        public Bounds bounds { get { Vector2 c = Center, e = Extents; return new Bounds { min = c - e, max = c + e }; } }
        internal Vector2 Abs(Vector2 v) => new Vector2(Math.Abs(v.x), Math.Abs(v.y));
        internal virtual bool OverlapsCircle(Vector2 p, float r)
        {
            Bounds b = bounds;
            float cx = Mathf.Clamp(p.x, b.min.x, b.max.x), cy = Mathf.Clamp(p.y, b.min.y, b.max.y);
            return (new Vector2(cx, cy) - p).sqrMagnitude <= r * r;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box stays aligned with the world axes, so scale sizes it but rotation is ignored,
        /// unlike Unity, where a box collider turns with its transform.
        /// </summary>
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return Abs(new Vector2(size.x * s.x, size.y * s.y)) * 0.5f; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 Extents => new Vector2(WorldRadius, WorldRadius);
        internal override bool OverlapsCircle(Vector2 p, float r) => (Center - p).magnitude <= WorldRadius + r;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>
        /// A polygon acts as a centred box reaching its farthest point on each axis: points from 0
        /// to 2 in x give a box from -2 to 2; Unity collides with the polygon's actual shape.
        /// </summary>
        internal override Vector2 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float ex = points.Max(p => Math.Abs(p.x * s.x)), ey = points.Max(p => Math.Abs(p.y * s.y));
                return new Vector2(ex, ey);
            }
        }
    }

    public struct ContactPoint2D { public Vector2 point, normal; }
    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int AllLayers = -1;

        // The project's layer collision matrix: pairs of layers whose colliders never meet.
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(pair); else ignoredLayers.Remove(pair);
        }

        internal static List<Collider2D> Colliders(int mask) =>
            Host.objects.Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            Vector2 d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                float t; Vector2 n;
                if (!RayHit(c, origin, d, out t, out n) || t > distance + 1e-4f || t >= bestT) continue; // bodies rest within a hair of the ground
                bestT = t;
                best = new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t };
            }
            return best;
        }

        static bool RayHit(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            n = -d; t = 0;
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - circle.Center;
                float r = circle.WorldRadius, b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
                if (cc <= 0) return true;
                float disc = b * b - cc;
                if (b > 0 || disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - circle.Center).normalized;
                return true;
            }
            Bounds bb = c.bounds;
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? bb.min.x : bb.min.y, hi = axis == 0 ? bb.max.x : bb.max.y;
                if (Math.Abs(da) < 1e-8f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                Vector2 nn = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; n = nn; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers) =>
            Colliders(layerMask).Where(c => c.OverlapsCircle(point, radius)).ToArray();

        // One fixed step: bodies move by velocity and gravity, solid bodies rest on solid colliders,
        // then contacts that began or ended send their trigger and collision messages.
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>
        /// Contacts here have no bounce, friction or mass: a body that meets a solid collider is
        /// pushed out along one axis and its speed on that axis set to 0, and collider rotation is
        /// ignored; OnCollisionStay2D and OnTriggerStay2D are never sent, unlike Unity.
        /// </summary>
        internal static void Step(float dt)
        {
            var all = Colliders(AllLayers);
            foreach (var rb in Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r).ToList())
            {
                if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt + rb.force / rb.mass * dt;
                rb.force = Vector2.zero;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) rb.angularVelocity = 0;
                if (rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
                var own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
                var solids = rb.isKinematic ? new List<Collider2D>() : all.Where(c => !c.isTrigger && c.attachedRigidbody != rb).ToList();
                MoveAxis(rb, own, solids, new Vector2(rb.velocity.x * dt, 0), true);
                MoveAxis(rb, own, solids, new Vector2(0, rb.velocity.y * dt), false);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((!ra && !rb) || (ra && ra == rb)) continue;
                    if (ignoredLayers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    // A pair of solid colliders counts whenever either has a rigidbody, so a
                    // kinematic body also gets collision messages against static or other
                    // kinematic colliders, which Unity leaves out by default.
                    bool solid = !a.isTrigger && !b.isTrigger;
                    if (Touch(a, b, solid ? 0.01f : 0f)) now.Add((a, b));
                }
            foreach (var p in now.Where(p => !contacts.Contains(p)).ToList()) Message(p, true);
            foreach (var p in contacts.Where(p => !now.Contains(p)).ToList()) Message(p, false);
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Touch(Collider2D a, Collider2D b, float slack)
        {
            if (a is CircleCollider2D ca) return b.OverlapsCircle(ca.Center, ca.WorldRadius + slack);
            if (b is CircleCollider2D cb) return a.OverlapsCircle(cb.Center, cb.WorldRadius + slack);
            return a.bounds.Overlaps(b.bounds, slack);
        }

        static void MoveAxis(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> solids, Vector2 step, bool xAxis)
        {
            if (step.x == 0 && step.y == 0) return;
            rb.transform.position += (Vector3)step;
            foreach (var mine in own)
                foreach (var other in solids)
                {
                    Bounds a = mine.bounds, b = other.bounds;
                    if (!a.Overlaps(b)) continue;
                    float push = xAxis
                        ? (step.x > 0 ? b.min.x - a.max.x : b.max.x - a.min.x)
                        : (step.y > 0 ? b.min.y - a.max.y : b.max.y - a.min.y);
                    if (Math.Abs(push) > Math.Abs(xAxis ? step.x : step.y) + 0.5f) continue; // began inside: let it out
                    rb.transform.position += xAxis ? new Vector3(push, 0, 0) : new Vector3(0, push, 0);
                    if (xAxis) rb.velocity.x = 0; else rb.velocity.y = 0;
                }
        }

        static void Message((Collider2D a, Collider2D b) p, bool enter)
        {
            if (p.a.isTrigger || p.b.isTrigger)
            {
                string m = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                Send(p.a, m, p.b);
                Send(p.b, m, p.a);
            }
            else
            {
                string m = enter ? "OnCollisionEnter2D" : "OnCollisionExit2D";
                Vector2 point = (p.a.bounds.center + p.b.bounds.center) * 0.5f;
                // The contact point is the midpoint of the two bounds' centres and the normal runs
                // from centre to centre; Unity reports the actual contact points and surface
                // normals.
                Send(p.a, m, new Collision2D { collider = p.b, contacts = new[] { new ContactPoint2D { point = point, normal = (p.a.Center - p.b.Center).normalized } } });
                Send(p.b, m, new Collision2D { collider = p.a, contacts = new[] { new ContactPoint2D { point = point, normal = (p.b.Center - p.a.Center).normalized } } });
            }
        }
        static void Send(Collider2D target, string method, object arg)
        {
            if (!target || !target.gameObject.activeInHierarchy) return;
            target.gameObject.SendMessage(method, arg);
            var rb = target.attachedRigidbody;
            if (rb && rb.gameObject != target.gameObject) rb.gameObject.SendMessage(method, arg);
        }
    }

    // ---------------------------------------------------------------- the host's part

    // What a scene and the Unity player do for the game: the frame loop, the life cycle, copies,
    // destroys, coroutines, prefabs and scene builders, and the wiring of placeholders.
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static bool buildingAsset;
        internal static string sceneBeingBuilt;
        public static readonly List<Exception> errors = new List<Exception>();
        internal static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new AssetPathConverterFactory(), new JsonStringEnumConverter() }
        };

        // A clean engine: no objects, no prefabs or scene builders, time 0, empty PlayerPrefs.
        public static void Reset(int seed = 1)
        {
            // The last run's scene is unloaded as the engine does it: OnDisable, then OnDestroy.
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); routines.Clear(); destroys.Clear(); sceneBuilders.Clear();
            errors.Clear(); Physics2D.contacts.Clear(); Physics2D.ignoredLayers.Clear(); Resources.Reset(); Input.Reset(); PlayerPrefs.Forget();
            Time.time = 0; Time.frameCount = 0; Time.timeScale = 1f; Time.deltaTime = 0; Time.realtimeSinceStartup = 0;
            Random.InitState(seed);
            SceneManager.Reset();
            Application.openedURLs.Clear(); Application.quitRequested = false;
            buildingAsset = false; sceneBeingBuilt = null;
        }

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;
        public static void RegisterPrefab(string path, Object prefab) => Resources.prefabs[path] = prefab;

        // A prefab: an object outside the scene, with no life cycle, that Instantiate copies.
        public static GameObject NewPrefab(string name)
        {
            buildingAsset = true;
            try { return new GameObject(name); } finally { buildingAsset = false; }
        }

        // Runs frames of 0.02 s of game time each.
        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            // Each frame lasts exactly fixedDeltaTime times timeScale and runs one FixedUpdate
            // while timeScale is above 0; in Unity deltaTime is measured from the real clock and a
            // frame may run zero or several fixed steps.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Advances by the fixed step whatever timeScale is, so realtimeSinceStartup counts
            // frames, not the real clock as in Unity.
            Time.realtimeSinceStartup += Time.fixedDeltaTime;
            StartPending();
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            StartPending();
            Each("Update");
            Resume(c => c.frame < Time.frameCount && !(c.wait is WaitForFixedUpdate) && !(c.wait is WaitForEndOfFrame)
                && (!(c.wait is WaitForSeconds) || Time.time >= c.until - 1e-4f)
                && (!(c.wait is Coroutine other) || other.done));
            Each("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            SceneManager.LoadPending();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.awoken && b.gameObject.Live && b.gameObject.activeInHierarchy;

        static void StartPending()
        {
            foreach (var b in behaviours.ToList())
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    var r = Call(b, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(b, e, "Start");
                }
        }

        static void Each(string method)
        {
            foreach (var b in behaviours.ToList())
                if (Runs(b) && b.started) Call(b, method, null);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var type = t; type != null && m == null; type = type.BaseType)
                m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }

        // Calls a message on a behaviour as the engine does: by name, any visibility, with the
        // argument where the method takes one; an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            var m = arg != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0) ?? FindMethod(b.GetType(), name, 1);
            if (m == null) return null;
            if (m.GetParameters().Length == 1 && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }
        static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) { Awake(b); if (b.enabled) Call(b, "OnEnable", null); }
        }
        static void Awake(MonoBehaviour b) { b.awoken = true; Call(b, "Awake", null); }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (!go.Live) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            Walk(go, now);
        }
        static void Walk(GameObject go, bool now)
        {
            if (now && !go.activeSelf) return;
            foreach (var b in go.GetComponents<MonoBehaviour>())
            {
                if (now) { if (!b.awoken) Awake(b); if (b.enabled && b && go.activeInHierarchy) Call(b, "OnEnable", null); }
                else
                {
                    if (b.enabled && b.awoken) Call(b, "OnDisable", null);
                    StopCoroutines(b, (string)null);
                }
            }
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Walk(child.gameObject, now);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null) return;
            destroys.Add((obj, Time.time + t));
        }
        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Walk(go, false);
                go.transform.parent?.children.Remove(go.transform);
                Kill(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                if (c is MonoBehaviour mb) { Call(mb, "OnDestroy", null); StopCoroutines(mb, (string)null); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy", null);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
        }
        // Destroys at once every scene object that matches (scene changes).
        internal static void Unload(Func<GameObject, bool> which)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && which(g)).ToList())
            {
                if (go.activeInHierarchy) Walk(go, false);
                Kill(go);
            }
        }

        // ---------------------------------------------------------- coroutines
        internal static string RoutineName(IEnumerator e)
        {
            string n = e?.GetType().Name ?? "";
            return n.StartsWith("<") && n.Contains('>') ? n.Substring(1, n.IndexOf('>') - 1) : n;
        }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.gameObject.Live && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) routines.Add(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object cur = co.stack.Peek().Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                co.frame = Time.frameCount;
                if (cur is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }
        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in routines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
                if (!ready(co)) continue;
                Advance(co);
                if (co.done) routines.Remove(co);
            }
        }
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in routines.Where(c => c.owner == (object)owner && (name == null || c.name == name)).ToList()) { co.done = true; routines.Remove(co); }
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in routines.Where(c => c.owner == (object)owner && c.stack.Contains(routine)).ToList()) { co.done = true; routines.Remove(co); }
        }

        // ---------------------------------------------------------- copies and the serializer

        // Like the serializer: a public field of a [Serializable] plain class, a list or an array is never null.
        internal static void ApplyDefaults(object o, int depth = 0)
        {
            if (o == null || depth > 6) return;
            foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.DeclaringType.Namespace?.StartsWith("UnityEngine") == true && !(o is AnimationCurve)) continue;
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (Serializable(t)) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (Serializable(t)) ApplyDefaults(v, depth + 1);
                else if (v is IList list && !(v is Array a && a.Rank != 1))
                    foreach (var item in list) if (item != null && Serializable(item.GetType())) ApplyDefaults(item, depth + 1);
            }
        }
        static bool Serializable(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
            && t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null
            && !(t.IsGenericType);

        // Like the engine, a component needs no parameterless constructor.
        internal static Component Create(Type t) => (Component)(t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject so)
            {
                var c = (ScriptableObject)Activator.CreateInstance(so.GetType());
                // Copies each field's value as it stands, so a list or array in the copy is the
                // same object as in the original, and private fields of game classes keep their
                // defaults; Unity's Instantiate duplicates a ScriptableObject's serialized data.
                foreach (var f in Fields(so.GetType(), typeof(ScriptableObject))) f.SetValue(c, f.GetValue(so));
                c.name = so.name + "(Clone)";
                return c;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(src, map);
            Transform t = copy.transform;
            t.SetParent(null, false);
            if (position.HasValue) { t.localPosition = position.Value; t.localRotation = rotation.Value; }
            else { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Value is GameObject g) { g.asset = false; g.scene = sceneBeingBuilt ?? SceneManager.activeName; objects.Add(g); }
            Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            buildingAsset = true;
            GameObject go;
            try { go = new GameObject(src.name); } finally { buildingAsset = false; }
            go.tag = src.tag; go.layer = src.layer;
            go.active = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = Create(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }
        static IEnumerable<FieldInfo> Fields(Type t, Type stop)
        {
            for (var type = t; type != null && type != stop && type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || type.Namespace?.StartsWith("UnityEngine") == true)) yield return f;
        }
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            if (from is Transform) return;
            // Public fields of any type are carried over, so a Dictionary, which Unity does not
            // serialize, ends up shared between original and copy, while a private
            // [SerializeField] field is not copied; Unity's copy follows exactly what it
            // serializes.
            foreach (var f in Fields(from.GetType(), typeof(Behaviour)))
                if (f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Behaviour) && f.DeclaringType != typeof(MonoBehaviour))
                    f.SetValue(to, Remap(f.GetValue(from), map, 0));
            ApplyDefaults(to);
        }
        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 6) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            Type t = v.GetType();
            if (v is Array arr && t.GetElementType() is Type et && !et.IsValueType && arr.Rank == 1)
            {
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is Array arr2) return arr2.Clone();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) nl.Add(Remap(item, map, depth + 1));
                return nl;
            }
            if (Serializable(t))
            {
                var n = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(n, Remap(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
        static void Activate(GameObject go)
        {
            foreach (var c in go.components) if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (var child in go.transform.children) foreach (var c in child.gameObject.GetComponentsInChildren<MonoBehaviour>(true)) behaviours.Add(c);
            if (go.activeInHierarchy) Walk(go, true);
        }

        // ---------------------------------------------------------- wiring
        // Fills a component's unassigned public fields of engine types with what its own object
        // holds, else with blank placeholder objects (children of it), as a scene would have wired
        // them. Fields of the game's own classes are left to the host.
        public static T Wire<T>(T c) where T : Component
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || f.GetValue(c) is Object o && o) continue;
                if (t.Namespace?.StartsWith("UnityEngine") != true) continue;
                object v = null;
                if (t == typeof(Sprite)) v = new Sprite { name = f.Name };
                else if (t == typeof(GameObject)) v = Child(c, f.Name).gameObject;
                else if (t == typeof(Transform) || t == typeof(RectTransform)) v = Child(c, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    v = c.GetComponent(t) ?? Child(c, f.Name).AddComponent(t);
                if (v is Collider2D placeholder && placeholder.gameObject != c.gameObject) placeholder.enabled = false; // blank: touches nothing
                if (v != null) f.SetValue(c, v);
            }
            return c;
        }
        static GameObject Child(Component c, string name)
        {
            bool asset = buildingAsset;
            buildingAsset = c.gameObject.asset;
            try
            {
                var go = new GameObject(name);
                go.transform.SetParent(c.transform, false);
                return go;
            }
            finally { buildingAsset = asset; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => name != null && SceneManager.loaded.Contains(name);
        public bool IsValid() => name != null;
    }

    // Scenes are not written: loading one makes it the active scene, destroys what is not kept
    // with DontDestroyOnLoad and runs the builder that the host registered for it, if any.
    public static class SceneManager
    {
        internal static string activeName = "";
        internal static readonly List<string> loaded = new List<string>();
        static string pending;

        public static Scene GetActiveScene() => new Scene { name = activeName };
        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene { name = loaded[index] };
        public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene { name = name } : new Scene();
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; activeName = scene.name; return true; }

        // As in Unity, the load happens at the end of the frame that asked for it.
        public static void LoadScene(string name) => pending = name;
        /// <summary>
        /// The index counts the scenes loaded now, so after a single load index 0 reloads the
        /// active scene and a higher index loads nothing; Unity's index is the scene's place in the
        /// build settings.
        /// </summary>
        public static void LoadScene(int index) => pending = loaded.ElementAtOrDefault(index);

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The scene is unloaded and built inside this call, so its objects exist before the
            // caller yields and allowSceneActivation is never read; Unity loads over later frames,
            // fills progress gradually and stops at 0.9 while activation is off.
            if (mode == LoadSceneMode.Single) Load(name); else Build(name);
            return new AsyncOperation { isDone = true };
        }
        public static bool UnloadScene(string name)
        {
            if (!loaded.Remove(name)) return false;
            Host.Unload(g => g.scene == name && !g.kept);
            if (activeName == name) activeName = loaded.FirstOrDefault() ?? "";
            return true;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }
        static void Load(string name)
        {
            Host.Unload(g => !g.kept);
            loaded.Clear();
            activeName = name;
            Build(name);
        }
        static void Build(string name)
        {
            if (!loaded.Contains(name)) loaded.Add(name);
            if (!Host.sceneBuilders.TryGetValue(name, out var builder)) return;
            string before = Host.sceneBeingBuilt;
            Host.sceneBeingBuilt = name;
            try { builder(); } finally { Host.sceneBeingBuilt = before; }
        }
        internal static void Reset() { activeName = ""; loaded.Clear(); pending = null; }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour { public Color color = Color.white; }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public class Selectable : EventSystems.UIBehaviour { public bool interactable = true; }
    public class Slider : Selectable
    {
        public float minValue, maxValue = 1f;
        float current;
        /// <summary>
        /// Setting value only clamps it here; Unity also rounds it when wholeNumbers is on and
        /// raises onValueChanged when it changes.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn here neither switches off the other toggles of group nor raises
        /// onValueChanged, as Unity's Toggle does.
        /// </summary>
        public bool isOn;
        public ToggleGroup group;
    }
    public class ToggleGroup : EventSystems.UIBehaviour { }
    // A click reaches onClick only while the button is interactable.
    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        /// <summary>
        /// Only interactable is checked; Unity's Button also ignores the click when it is inactive,
        /// disabled or under a CanvasGroup that is not interactable.
        /// </summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData) { if (interactable) onClick.Invoke(); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        event UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}
