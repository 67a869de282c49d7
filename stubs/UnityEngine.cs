// Stand-in for the Unity engine (UnityEngine): objects, components, the frames and coroutines, with only the
// members that src/ and the player call. Nothing is rendered; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// worldPositionStays is ignored, since positions are plain fields here.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            GameObject copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            copy.Wake();
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Instantiate(original, parent, true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject passes the cast here, whereas Unity's Destroy also takes a
            // component and removes just that component.
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.roots.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake runs on activation here; Unity also calls OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            Wake();
            return component;
        }

        /// <summary>
        /// A message that no script handles passes silently here; Unity's SendMessage logs an error
        /// by default.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName);
            }
        }

        public static GameObject Find(string path)
        {
            // A name without '/' matches only an active root here, while Unity's Find matches an
            // active object of that name anywhere in the hierarchy.
            string[] parts = path.Split('/', 2);
            GameObject root = Engine.roots.FirstOrDefault(g => g.activeSelf && g.name == parts[0]);
            Transform found = parts.Length == 1 ? root?.transform : root?.transform.Find(parts[1]);
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        /// <summary>
        /// Any tag is accepted here, whereas Unity throws for a tag not defined in its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(g => g.tag == tag).ToArray();
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Awake for each script not yet awoken, here and below, where the object is active in the hierarchy.
        internal void Wake()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Engine.Call(script, "Awake");
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Wake();
            }
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component component in components)
            {
                copy.Attach(component.Clone());
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.coroutines.Add((this, routine));
            Engine.Step(this, routine);
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field, not composed with the parent's position. Moving a parent here leaves its
        /// children where they were, unlike in Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            if (parent == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
        }

        // A child's name, or a path of names separated by '/'.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return found;
        }

        internal override Component Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;

        public Rect rect => new Rect { width = offsetMax.x - offsetMin.x, height = offsetMax.y - offsetMin.y };
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
    }

    public class SerializeField : Attribute
    {
    }

    // An orthographic camera over a 1920 x 1080 screen.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Gives the first active camera here, whereas Unity's Camera.main is the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Active().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / 1080;
            return transform.position + new Vector3((position.x - 960) * unit, (position.y - 540) * unit, position.z);
        }
    }

    public static class Input
    {
        /// <summary>
        /// Settable here so the player can place the mouse; Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    // What the host calls: one frame at a time.
    public static class Engine
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        // True while a coroutine waits, a script has not started or a scene is to load.
        public static bool busy => coroutines.Count > 0 || SceneManager.loading || Scripts().Any(s => !s.started);

        // The objects active in the hierarchy, parents before their children.
        public static IEnumerable<GameObject> Active()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return g.activeSelf ? g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(g) : Enumerable.Empty<GameObject>();
        }

        static List<MonoBehaviour> Scripts()
        {
            return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        public static void Frame()
        {
            var waiting = coroutines.ToList();
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                if (Call(script, "Start") is IEnumerator routine)
                {
                    script.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour script in scripts.Where(s => !s.gameObject.destroyed && s.gameObject.activeInHierarchy))
            {
                Call(script, "Update");
            }
            foreach (var (owner, routine) in waiting.Where(coroutines.Contains))
            {
                Step(owner, routine);
            }
            destroyed.ForEach(Remove);
            destroyed.Clear();
            SceneManager.Load();
        }

        // A coroutine goes on once a frame after Update while its object is active; a WWW is done at once.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            if (!owner.gameObject.destroyed && owner.gameObject.activeInHierarchy)
            {
                try
                {
                    // The yielded value is never read, so every yield waits one frame. Unity first
                    // waits out a WaitForSeconds or a pending download.
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (!more)
            {
                coroutines.Remove((owner, routine));
            }
        }

        internal static object Call(MonoBehaviour script, string method)
        {
            try
            {
                return script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Remove(GameObject g)
        {
            if (g.transform.parent == null)
            {
                roots.Remove(g);
            }
            else
            {
                g.transform.parent.children.Remove(g.transform);
            }
            MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }
    }
}
