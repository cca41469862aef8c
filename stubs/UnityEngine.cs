// Stand-in for the Unity engine, not served and not rebuilt: the members the scripts call, and
// Engine, with which the start runs frames and begins a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject()
        {
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy) script.Turn(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Turn(value);
        }

        void Turn(bool on)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Turn(on);
            foreach (var child in Engine.objects.Where(c => c.transform.parent == transform && c.activeSelf).ToList()) child.Turn(on);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Send(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        internal void Turn(bool on)
        {
            if (on && !awoken) { awoken = true; Send("Awake"); }
            Send(on ? "OnEnable" : "OnDisable");
        }

        public void Invoke(string methodName, float time) =>
            Engine.timers.Add((this, methodName, Engine.frame + Engine.Frames(time)));

        public void CancelInvoke(string methodName) =>
            Engine.timers.RemoveAll(t => t.target == this && t.method == methodName);

        public static void print(object message) => Console.Error.WriteLine(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field in this stub: moving a parent doesn't move its children, unlike Unity,
        /// where position is in world space and follows the parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        public int childCount => Engine.objects.Count(g => g.transform.parent == this);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion { }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for the life of the process in this stub, unlike Unity, which saves
        /// them between runs.
        /// </summary>
        static Dictionary<string, object> saved = new Dictionary<string, object>();
        static T Get<T>(string key, T unset) => saved.TryGetValue(key, out var value) && value is T t ? t : unset;
        public static int GetInt(string key) => Get(key, 0);
        public static void SetInt(string key, int value) => saved[key] = value;
        public static string GetString(string key) => Get(key, "");
        public static void SetString(string key, string value) => saved[key] = value;
    }

    public enum KeyCode { None, N }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, int due)> timers = new();
        internal static int frame;
        internal static KeyCode keyDown;

        internal static int Frames(float seconds) => (int)Math.Round(seconds / FrameTime);

        public static void NewScene()
        {
            objects.Clear();
            timers.Clear();
        }

        public static void Run(float seconds, KeyCode key = KeyCode.None)
        {
            for (int end = frame + Frames(seconds); frame < end; key = KeyCode.None)
            {
                frame++;
                keyDown = key;
                var scripts = Object.FindObjectsOfType<MonoBehaviour>();
                foreach (var script in scripts.Where(s => !s.started)) { script.started = true; script.Send("Start"); }
                // Start and Update reach every active script even when enabled is false, unlike
                // Unity, which skips disabled behaviours.
                foreach (var script in scripts) script.Send("Update");
                foreach (var timer in timers.Where(t => t.due <= frame).ToList())
                    if (timers.Remove(timer)) timer.target.Send(timer.method);
            }
            keyDown = KeyCode.None;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        /// <summary>
        /// Jumps straight to the target in this stub, unlike Unity, where the agent walks there
        /// over later frames.
        /// </summary>
        public void SetDestination(Vector3 target)
        {
            transform.position = target;
        }
    }
}
