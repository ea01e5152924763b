// Stand-in for the Unity engine: only what the scripts, the start and the tests call, and a frame loop.
// No rendering, gravity or collisions: the start's commands stand for those.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public record struct Color(float a);

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s and constant, where Unity's deltaTime is a property that varies from
        /// frame to frame.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    // set by the start; a frame releases the buttons at its end
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttonsDown = new HashSet<string>();

        /// <summary>
        /// An axis never set reads 0 here; Unity throws for an axis that is not set up, and smooths
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Removes the object at once and ignores anything that is not a GameObject; Unity destroys
        /// at the end of the frame and can destroy components.
        /// </summary>
        public static void Destroy(Object obj) => GameObject.all.Remove(obj as GameObject);

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        // the objects of the level, active or not
        public static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public static GameObject Find(string name) => all.Find(o => o.active && o.name == name);

        // the components of type T on active objects
        internal static List<T> Active<T>() => all.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable calls, and children stay active, unlike
        /// Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public void SendMessage(string methodName, object value)
        {
            components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Call(methodName, value));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 place;
        List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => place;
            set
            {
                children.ForEach(child => child.position = child.position + value + new Vector3(-place.x, -place.y, -place.z));
                place = value;
            }
        }

        public void Translate(Vector3 translation) => position = position + translation;
        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class MonoBehaviour : Component
    {
        // the running coroutines, with the frames left before each goes on
        public static Dictionary<IEnumerator, int> coroutines = new Dictionary<IEnumerator, int>();
        bool started;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>
        /// Coroutines go on here after their object is deactivated, where Unity stops them; nothing
        /// is returned, unlike Unity's Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Resume(routine);

        static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines[routine] = routine.Current is WaitForSeconds wait ? (int)Math.Round(wait.seconds / Time.deltaTime) : 1;
            }
            else
            {
                coroutines.Remove(routine);
            }
        }

        // calls one of the script's own methods, private ones too, as the engine does
        internal void Call(string methodName, params object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }

        // one frame of Time.deltaTime, on active objects only
        public static void RunFrame()
        {
            foreach (MonoBehaviour script in GameObject.Active<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            GameObject.Active<MonoBehaviour>().ForEach(s => s.Call("FixedUpdate"));
            // gravityScale is never read, so bodies fall only by their set velocity; Unity adds
            // gravity.
            foreach (Rigidbody2D body in GameObject.Active<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                body.transform.Translate(new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime));
            }
            GameObject.Active<MonoBehaviour>().ForEach(s => s.Call("Update"));
            coroutines.Keys.ToList().FindAll(c => --coroutines[c] <= 0).ForEach(Resume);
            Input.buttonsDown.Clear();
        }
    }

    public record WaitForSeconds(float seconds);

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
        public int sortingOrder;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        // a force held over one fixed step of 0.02 s, on a mass of 1
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    // a box of the given size, centred on its object's position
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // the first enabled box collider of an active object that no axis (x, y, across the ray) separates from the ray
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float scale = distance / (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float x = direction.x * scale, y = direction.y * scale;
            return new RaycastHit2D
            {
                collider = GameObject.Active<BoxCollider2D>().Find(box =>
                {
                    float dx = box.transform.position.x - origin.x, dy = box.transform.position.y - origin.y;
                    return box.enabled && Math.Abs(dx - x / 2) <= (Math.Abs(x) + box.size.x) / 2 && Math.Abs(dy - y / 2) <= (Math.Abs(y) + box.size.y) / 2
                        && Math.Abs(x * dy - y * dx) <= (Math.Abs(x) * box.size.y + Math.Abs(y) * box.size.x) / 2;
                })
            };
        }
    }
}

namespace UnityEngine.UI { }

namespace UnityEngine.SceneManagement
{
    // keeps no scenes: it prints the one asked for
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Console.WriteLine($"loads scene {sceneName}");
        public static void LoadScene(int sceneBuildIndex) => Console.WriteLine($"loads scene {sceneBuildIndex}");
    }
}
