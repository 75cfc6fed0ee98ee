// Stand-in for the game engine's core scripting API (UnityEngine), not the engine: it holds only the
// members that src/ and the console start in example/ call. The scene is a list of GameObjects,
// Awake, Start and Update run by name as the engine runs them, a key pressed by the host is down for
// one frame, and PlayOneShot records clip names. Nothing is drawn and no sound is made.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Puts a new GameObject with the original's name into the scene at position. Nothing is
        /// drawn, so the rotation is not kept.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return new GameObject(original.name) { position = position };
        }
    }

    public class GameObject : Object
    {
        public Vector3 position;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// The new object belongs to the scene that runs (Engine.objects).
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Adds a new component of type T and runs its Awake, if it has one.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        /// <summary>
        /// The first component of type T on this object, or null when there is none.
        /// </summary>
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Names of the clips played in the last frame, in the order they were played.
        /// </summary>
        public static readonly List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
        }
    }

    public enum KeyCode
    {
        Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// The host presses key: GetKeyDown reads it as down during the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return System.Math.Min(a, b);
        }

        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }
    }

    /// <summary>
    /// The engine's scene and frame loop.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The GameObjects of the scene that runs, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// One frame: each behaviour's Start, before its first Update, then every Update. The keys
        /// pressed before the frame are released after it.
        /// </summary>
        public static void RunFrame()
        {
            AudioSource.played.Clear();
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            Input.down.Clear();
        }

        internal static void Call(Component component, string method)
        {
            MethodInfo found = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
