// Stand-in for the Unity engine, written from the game's calls: the scene, its objects and the frame loop.
using System.Reflection;

namespace UnityEngine
{
    // The engine's own part, driven by the host: scenes, frames, messages, triggers.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal static float time;
        internal static string next;
        static List<(GameObject, GameObject)> touching = new List<(GameObject, GameObject)>();

        public static void Load(string name)
        {
            objects.Clear();
            touching.Clear();
            scene = name;
            scenes[name]();
            Send("Awake");
            Send("Start");
        }

        // One frame with these keys down: Update, repeating invokes, trigger contacts, then a scene load.
        public static void Frame(params string[] keys)
        {
            time += 1;
            Input.keys = keys;
            Send("Update");
            foreach(var b in Behaviours())
                b.RunInvokes();
            Triggers();
            if(next != null)
            {
                var name = next;
                next = null;
                Load(name);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(string message, params object[] args)
        {
            foreach(var b in Behaviours())
                if(b.gameObject.activeInHierarchy)
                    b.Send(message, args);
        }

        // Two colliders entering the same whole-number cell.
        static void Triggers()
        {
            var live = objects.Where(o => o.activeInHierarchy && o.GetComponent<Collider2D>() != null).ToList();
            var now = new List<(GameObject, GameObject)>();
            for(int i = 0; i < live.Count; i++)
            {
                for(int j = i + 1; j < live.Count; j++)
                {
                    if(Cell(live[i]) == Cell(live[j]))
                        now.Add((live[i], live[j]));
                }
            }
            // Unity sends OnTriggerEnter2D only when a Rigidbody2D is involved and a collider is a
            // trigger; here any two colliders in the same cell get it.
            foreach(var (a, b) in now.Except(touching).ToList())
            {
                foreach(var m in a.components.OfType<MonoBehaviour>())
                    m.Send("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                foreach(var m in b.components.OfType<MonoBehaviour>())
                    m.Send("OnTriggerEnter2D", a.GetComponent<Collider2D>());
            }
            touching = now;
        }

        static (double, double) Cell(GameObject o)
        {
            return (Math.Round(o.transform.position.x), Math.Round(o.transform.position.y));
        }
    }

    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be cloned here and rotation is ignored. Unlike Unity, the copy
            // gets no Awake or Start call, and child objects are not copied.
            var from = (GameObject)original;
            var go = new GameObject(from.name) { tag = from.tag };
            foreach(var c in from.components.Skip(1))
                go.components.Add(c.CloneTo(go));
            go.transform.position = position;
            return go;
        }

        public static void Destroy(Object obj)
        {
            // Removal is immediate here, while Unity destroys at the end of the frame. A Component
            // passed in is ignored, whereas Unity removes it.
            Engine.objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        // A prefab is in no scene.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if(!prefab)
                Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity would also call OnEnable or OnDisable.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneTo(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;

        public void Translate(Vector3 translation)
        {
            position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        class Repeat
        {
            public string method;
            public float next, rate;
        }

        List<Repeat> repeats = new List<Repeat>();

        // Time is counted in frames.
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeats.Add(new Repeat { method = methodName, next = Engine.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            repeats.RemoveAll(r => r.method == methodName);
        }

        internal void RunInvokes()
        {
            foreach(var r in repeats.ToList())
            {
                while(repeats.Contains(r) && r.next <= Engine.time)
                {
                    r.next += r.rate;
                    Send(r.method);
                }
            }
        }

        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
