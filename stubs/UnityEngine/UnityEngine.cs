// A stand-in for the Unity engine: the part of its API that the game's scripts call, and a plain
// frame loop (Engine.Frame) that the start drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// True for any non-null reference, even after Destroy; in Unity a destroyed object
        /// converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        // Copies the object and each of its components with their fields, as of a prefab.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // This stub ignores the rotation argument; Unity applies it to the copy.
            var copy = new GameObject(original.name);
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform.localPosition = position;
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // This stub deactivates and flags the object at once; Unity delays the actual
            // destruction until after the current Update loop.
            obj.SetActive(false);
            obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            // Objects made before the first scene loads are in no scene: prefabs.
            if (Engine.loaded)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeSelf { get; private set; } = true;
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
    }

    /// <summary>
    /// This stub invokes only Start, FixedUpdate and Update; Unity also sends Awake, OnEnable and
    /// other messages.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new() { x = v.x, y = v.y };
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    /// <summary>
    /// Here each frame runs exactly one 0.02 s step, whereas Unity measures deltaTime per frame and
    /// may run FixedUpdate zero or several times a frame.
    /// </summary>
    public static class Time
    {
        // One fixed step a frame.
        public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random generator = new();
        public static float value => (float)generator.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Input
    {
        // The buttons held down; the start and the tests set them.
        public static readonly HashSet<string> held = new();

        public static bool GetButton(string buttonName) => held.Contains(buttonName);
    }

    public class Collider2D : Component { }

    // A box of size, centred on its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only box colliders, unrotated, are tested here; Unity checks every 2D collider shape.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector3 centre = box.transform.localPosition;
                float dx = Math.Max(Math.Abs(point.x - centre.x) - box.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - centre.y) - box.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    return box;
                }
            }
            return null;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // The console stands in for the speaker.
    public class AudioSource : Component
    {
        public AudioClip clip;
        private float end;
        public bool isPlaying => clip && Time.time < end;

        public void Play()
        {
            end = Time.time + clip.length;
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // The frame loop: the start registers its scene builders and calls Frame once a frame.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        public static bool quit { get; internal set; }
        internal static bool loaded;
        internal static string next;

        public static void Frame()
        {
            if (next != null)
            {
                string scene = next;
                next = null;
                loaded = true;
                objects.Clear();
                scenes[scene]();
                Console.WriteLine("scene: " + scene);
            }
            Each("FixedUpdate");
            Each("Update");
            objects.RemoveAll(o => o.destroyed);
            Time.time += Time.fixedDeltaTime;
        }

        // Objects made during the pass join it.
        static void Each(string method)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (var behaviour in objects[i].components.OfType<MonoBehaviour>())
                {
                    if (!objects[i].activeSelf)
                    {
                        break;
                    }
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, method);
                }
            }
        }

        static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
    }
}
