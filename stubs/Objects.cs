// Stand-in for Unity's UnityEngine objects, scene, messages and frames, so that the scripts under src/ can run
// outside Unity. It is no part of the game: only the members that the scripts call, and what the host needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Alive => !destroyed;

        // Unity's rule: a destroyed object tests as false and as null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;
        public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Engine.Copy(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here; Unity delays it until after the current Update
            // loop.
            if (obj is GameObject g) Engine.Destroy(g, true);
            else if (obj != null) obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => c.Alive).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            // Unity runs Awake on an active object during AddComponent, while this stub waits for
            // the next Engine.Frame.
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault(c => c.Alive);
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).OfType<T>().FirstOrDefault();

        // "/Root/Child/..." from a root of the scene, or a bare name anywhere in it.
        public static GameObject Find(string name)
        {
            // Inactive objects are found here as well, unlike Unity's Find, which returns only
            // active ones.
            if (!name.StartsWith("/")) return Engine.Scene().FirstOrDefault(g => g.name == name);
            string[] parts = name.Substring(1).Split('/', 2);
            GameObject root = Engine.roots.FirstOrDefault(g => g.name == parts[0]);
            return root == null || parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        // What the engine delivers by name: trigger contacts, animation events, OnBecameInvisible.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is skipped silently, whereas Unity's default
            // SendMessage logs an error.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(b, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal override bool Alive => !destroyed && !owner.destroyed;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float until;
            public int frame;
        }

        public static void print(object message) => System.Diagnostics.Debug.WriteLine(message);

        // Runs at once up to the first yield; then resumes after Update, each frame or when its WaitForSeconds is over.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine();
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines() => routines.Clear();

        internal void Resume()
        {
            foreach (var r in routines.ToArray())
                if (Alive && routines.Contains(r) && r.frame < Engine.frame && r.until <= Engine.time) Step(r);
        }

        void Step(Routine r)
        {
            r.frame = Engine.frame;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                if (!top.MoveNext()) { r.stack.Pop(); continue; }
                if (!routines.Contains(r)) return;
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds wait) r.until = Engine.time + wait.seconds;
                return;
            }
            routines.Remove(r);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        // A child keeps its place relative to its parent, and so moves with it.
        public Vector3 position
        {
            // Only the parent's position is added here; Unity's world position also applies the
            // parent's rotation and scale.
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set { Vector3 world = position; Attach(value); position = world; }
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent == null) Engine.roots.Add(gameObject); else newParent.children.Add(this);
        }

        internal Vector3 localPosition { get => local; set => local = value; }
        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }

        public bool IsChildOf(Transform other) => ReferenceEquals(this, other) || parentTransform != null && parentTransform.IsChildOf(other);
        public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);
        public void Translate(Vector3 translation) => position += translation;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The host's handle on the engine: the scene, the frame loop, prefabs.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int frame;
        internal static float time;
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        // Raised just before an object is destroyed, while it still answers, as Unity's physics does for contacts.
        public static event Action<GameObject> Destroying;

        internal static IEnumerable<GameObject> Scene() => roots.ToArray().SelectMany(Tree);
        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Tree(t.gameObject)));

        // A prefab is an asset: out of the scene, only copied by Instantiate.
        public static GameObject Prefab(GameObject g)
        {
            roots.Remove(g);
            return g;
        }

        public static void Clear()
        {
            foreach (var g in roots.ToArray()) Destroy(g, false);
        }

        // One frame: Awake, then Start for what is new, Update, then the coroutines.
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            MonoBehaviour[] live = Behaviours();
            foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in live.Where(b => !b.started && b.enabled && b.Alive)) { b.started = true; Send(b, "Start"); }
            foreach (var b in Behaviours().Where(b => b.started && b.enabled && b.Alive)) Send(b, "Update");
            foreach (var b in Behaviours()) b.Resume();
            Input.Clear();
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        // A message is looked up by name from the component's own type down to its bases, public or not.
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            try { method?.Invoke(b, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Destroy(GameObject g, bool announce)
        {
            if (g.destroyed) return;
            if (announce) Destroying?.Invoke(g);
            // No OnDestroy is sent, unlike Unity.
            foreach (var child in Tree(g).ToArray()) child.destroyed = true;
            g.transform.Attach(null);
            roots.Remove(g);
        }

        // Instantiate: the object, its children and its components, with their public and [SerializeField] fields;
        // arrays are copied, and references inside the copied tree point at the copies.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, parent, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToArray())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, while Unity adds "(Clone)" to it.
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (var c in original.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in original.transform.children.ToArray()) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (!(value is Array a)) return value;
            var b = (Array)a.Clone();
            for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
            return b;
        }
    }
}
