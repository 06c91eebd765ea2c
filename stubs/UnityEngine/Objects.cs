// Stand-in for the Unity engine: scene objects, components and the frame loop
// that Unity runs, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps one global scene list and runs frames only when Engine.Frame is called; each frame
    /// sends Start, taps, Update, due repeating invokes and trigger entries by reflection, then
    /// drops destroyed objects and advances time.
    /// </summary>
    public class Object
    {
        public string name = "";

        // Carried out at the end of the current frame, as in Unity.
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
                Engine.Doomed.Add(obj);
        }

        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which applies it to the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject { name = original.name + "(Clone)", tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only sets the flag, while Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Invokes.Add(new Engine.Invoke { Target = this, Method = methodName, Next = Time.fixedTime + time, Rate = repeatRate });

        public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.Target == this);
    }

    // The engine's own part: the scene and the frame loop.
    public static class Engine
    {
        internal class Invoke { public MonoBehaviour Target; public string Method; public float Next, Rate; }

        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static readonly List<Invoke> Invokes = new List<Invoke>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // An empty scene at time 0.
        public static void Reset()
        {
            Objects.Clear();
            Doomed.Clear();
            Invokes.Clear();
            touching.Clear();
            Time.fixedTime = 0;
        }

        // One frame; a tap sends OnMouseDown to the tapped object before the updates.
        public static void Frame(GameObject tapped = null)
        {
            List<MonoBehaviour> behaviours = Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Any tapped object gets OnMouseDown here, while Unity sends it only to objects with a
            // collider.
            if (tapped != null)
                foreach (MonoBehaviour b in tapped.components.OfType<MonoBehaviour>().ToList())
                    Send(b, "OnMouseDown");
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeSelf))
                Send(b, "Update");
            foreach (Invoke i in Invokes.Where(i => i.Next <= Time.fixedTime).ToList())
            {
                i.Next += i.Rate;
                Send(i.Target, i.Method);
            }
            Collide();
            Objects.RemoveAll(Doomed.Contains);
            Doomed.Clear();
            Time.fixedTime += 0.02f;
        }

        // OnTriggerEnter2D to both objects when two boxes, one of them a trigger, begin to overlap.
        static void Collide()
        {
            List<BoxCollider2D> boxes = Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Unlike Unity, no Rigidbody2D is needed, box sizes ignore localScale, and no
                    // exit or stay messages are ever sent.
                    if (!(a.isTrigger || b.isTrigger) || Math.Abs(pa.x - pb.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(pa.y - pb.y) >= (a.size.y + b.size.y) / 2)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(m, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        // Calls a script's message by name; an exception goes to the error output and the frame goes on.
        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
