// Stand-in for Unity's scene graph: Object, GameObject, Component, Transform and MonoBehaviour, with the engine's rules for messages, lookups, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        public HideFlags hideFlags;
        // Set when Destroy takes effect at the frame's end; a destroyed object compares equal to null.
        internal bool destroyed;
        // Set at once by Destroy: the lookups skip the object, but it stays readable until the frame ends.
        internal bool dying;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals compares references only, so a destroyed object is not Equals(null) here, unlike
        /// Unity, whose Equals follows the same rules as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.dying) return;
            obj.dying = true;
            Host.destroyQueue.Add(obj);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CloneTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component comp) comp.Remap(map);
            copy.transform.SetRoot(Host.Target);
            copy.transform.SetScene(parent != null ? parent.gameObject.scene : Host.Target);
            if (copy.activeInHierarchy) Host.ActiveChanged(copy, true);
            return map[original];
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.SceneObjects())
                if (go.activeInHierarchy && !go.Dying)
                    foreach (Component c in go.components)
                        if (c is T t && !c.dying) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Scene scene;
        internal bool active = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            components.Add(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            transform.SetRoot(Host.Target);
            transform.SetScene(Host.Target);
            foreach (Type t in types)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool Dying { get { return dying || (transform.parent != null && transform.parent.gameObject.Dying); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Host.behaviours.Add(b);
                if (activeInHierarchy) Host.Enable(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public static GameObject Find(string path)
        {
            // The first name is matched against root objects only, so a single name finds only a
            // root here; Unity's Find finds an active object of that name anywhere in the
            // hierarchy.
            string[] names = path.TrimStart('/').Split('/');
            foreach (GameObject root in Host.Roots)
            {
                if (root.name != names[0] || !root.active || root.dying) continue;
                Transform t = root.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.name == names[i] && c.gameObject.active && !c.gameObject.dying);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Host.SceneObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy && !go.Dying);
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = (GameObject)source.Copy();
            go.dying = false;
            go.components = new List<Component>();
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.dying) continue;
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                copy.Reset();
                go.components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour b) Host.behaviours.Add(b);
            }
            go.transform.children = new List<Transform>();
            go.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(go.transform);
            foreach (Transform child in source.transform.children)
                if (!child.gameObject.dying) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        // A copy made by Instantiate starts fresh: engine state is cleared here.
        internal virtual void Reset() { dying = false; }

        // Points the copy's references to objects inside the copied hierarchy at their copies, and
        // gives each UnityEvent its own copy; other values stay shared, as materials do.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only Object and UnityEvent fields are handled, so a List or a serializable
                    // class stays one instance shared by original and copy; Unity's Instantiate
                    // gives the copy its own.
                    object value = f.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
                    else if (value is Events.UnityEventBase e) f.SetValue(this, e.Copy());
                }
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isEnabled;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void Reset()
        {
            base.Reset();
            awoken = started = isEnabled = false;
            coroutines = new List<Coroutine>();
        }

        /// <summary>
        /// This stub starts a coroutine even on an inactive object, while Unity logs an error and
        /// starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            coroutines.Add(c);
            c.Step(this);
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Time.time + time, frame = Host.frameCount });
        }
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        internal bool done;
        int frame;
        float resumeAt;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        internal bool Ready { get { return !done && frame < Host.frameCount && Time.time >= resumeAt; } }

        internal void Step(MonoBehaviour owner)
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
            frame = Host.frameCount;
            if (done) owner.coroutines.Remove(this);
            else resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        Vector3 LossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.LossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.LossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.LossyScale;
                localPosition = Vector3.Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), new Vector3(1 / s.x, 1 / s.y, 1 / s.z));
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else if (gameObject.scene != null) gameObject.scene.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else SetRoot(gameObject.scene);
                // Only position and rotation are kept; localScale is left as is, while Unity's
                // parent setter also keeps the world scale.
                position = p;
                rotation = r;
            }
        }

        internal void SetRoot(Scene scene)
        {
            if (scene != null && parentTransform == null) scene.roots.Add(gameObject);
        }

        internal void SetScene(Scene scene)
        {
            if (gameObject.scene != null) gameObject.scene.objects.Remove(gameObject);
            gameObject.scene = scene;
            if (scene != null) scene.objects.Add(gameObject);
            foreach (Transform child in children) child.SetScene(scene);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parentTransform != null ? parentTransform.children : null;
            // On a root object this does nothing, while Unity reorders the scene's roots.
            if (siblings == null) return;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        // Children by path, inactive ones too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == n);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        /// <summary>
        /// Width and height come from sizeDelta alone; Unity computes rect from the anchors too, so
        /// the two agree only when the anchors meet at one point.
        /// </summary>
        public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
    }

    public struct Rect
    {
        public float width, height;
    }

    public class Scene
    {
        internal string name;
        internal List<GameObject> roots = new List<GameObject>();
        // Every object of the scene in creation order, the order messages are sent in.
        internal List<GameObject> objects = new List<GameObject>();
    }
}
