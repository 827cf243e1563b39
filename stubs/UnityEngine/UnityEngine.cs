// Stand-in for the Unity engine and its UI, which can't be had here (DOTween.cs stands in for the
// tween library's namespace): only the members that the game's scripts call, plain, with no
// rendering. Host does the engine's part: Host.Frame runs one frame, Host.Assets holds what
// Resources.Load returns, Host.Device keeps what a device would show (URLs, sounds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Instantiating a component here gives a shallow copy of it alone, still pointing at the
        /// original GameObject, unlike Unity, which clones the whole GameObject and returns the
        /// copy's matching component.
        /// </summary>
        public static Object Instantiate(Object original) { return original.Clone(); }
        public static T Instantiate<T>(T original) where T : Object { return (T)original.Clone(); }
        public static void Destroy(Object obj) { Host.destroyQueue.Add(obj); }

        internal virtual Object Clone() { return Copy(); }
        internal Object Copy() { return (Object)MemberwiseClone(); }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Neither OnEnable nor OnDisable is called here, unlike Unity, which sends them to the
        /// object's enabled behaviours when it is activated or deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!value) Host.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Host.Add(behaviour);
        }

        /// <summary>
        /// The Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
        /// null here, unlike Unity, which returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !active) return;
            if (transform is T own) found.Add(own);
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        internal override Object Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)") { active = active };
            foreach (Component component in components) copy.Attach((Component)component.Copy());
            foreach (Transform child in transform.children) ((GameObject)child.gameObject.Clone()).transform.SetParent(copy.transform);
            return copy;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component component in components) component.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool wasEnabled = isEnabled;
                isEnabled = value;
                // Disabling never calls OnDisable, and enabling calls OnEnable even on an inactive
                // GameObject, unlike Unity, which sends each only while the object is active.
                if (value && !wasEnabled) Host.Call(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(new Host.Routine { owner = this, body = routine });
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Call(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>The engine's part of the game loop, called by the host program in place of Unity.</summary>
    public static class Host
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float resumeAt; }

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static int frameCount;

        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static readonly List<string> Device = new List<string>();

        /// <summary>Runs one frame: Start once, Update, due coroutine steps and Invokes, OnGUI, then Destroy.</summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Running()) Call(behaviour, "Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && frameCount >= routine.frame && Time.time >= routine.resumeAt) Step(routine);
            }
            foreach (MonoBehaviour behaviour in Running()) Call(behaviour, "OnGUI");

            foreach (Object obj in destroyQueue.ToArray())
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.MarkDestroyed();
                    gameObject.transform.SetParent(null);
                }
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static List<MonoBehaviour> Running()
        {
            return behaviours.Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToList();
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviour.started = false;
            behaviours.Add(behaviour);
            // Awake and OnEnable run at once even on an inactive GameObject, unlike Unity, which
            // waits until the object is first activated.
            Call(behaviour, "Awake");
            Call(behaviour, "OnEnable");
        }

        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            // Only WaitForSeconds is understood; any other yielded value, a nested IEnumerator
            // included, waits one frame, unlike Unity, which runs a yielded IEnumerator to its end
            // first.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frameCount + 1;
            routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            routines.Add(routine);
        }

        internal static void Call(Behaviour behaviour, string methodName)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                // An exception from a message leaves Frame and skips the rest of that frame,
                // unlike Unity, which logs it and goes on calling other scripts.
                try { method.Invoke(behaviour, null); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    /// <summary>Keeps what was last drawn; nothing is rendered.</summary>
    public static class GUI
    {
        public static Color color = new Color(1, 1, 1, 1);
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // An unknown name creates and caches a new Shader, unlike Unity, where Shader.Find
            // gives null for a shader it can't find.
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only names set through SetColor count, and GetColor of any other name throws, unlike
        /// Unity, where a material has its shader's properties from the start.
        /// </summary>
        public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName); }
        public Color GetColor(string propertyName) { return colors[propertyName]; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Stands in for a particle effect that plays for duration seconds from when it is added.</summary>
    public class ParticleSystem : Component
    {
        readonly float startTime = Time.time;
        public float duration;
        public bool IsAlive() { return Time.time < startTime + duration; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>An asset the host registered, else a text file under Resources beside the program.</summary>
        public static Object Load(string path)
        {
            if (Host.Assets.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Host.Device.Add("url " + url); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Host.Device.Add("sound " + clip.name); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        /// <summary>Moves the UI focus here; nothing is drawn for it.</summary>
        public void Select() { }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        /// <summary>
        /// A plain field: setting it raises no event, unlike Unity's Toggle, whose isOn setter
        /// notifies onValueChanged.
        /// </summary>
        public bool isOn;
    }
}
